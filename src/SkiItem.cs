/*
 * Shows and buys ski upgrade levels, using the saved ski level and the TeckUpgrades cost table.
 */
using UnityEngine;

public class SkiItem : MonoBehaviour {
	private int level;
	public UILabel levelLabel;



	/// <summary>
	/// Reloads the level from SavedConfig on each enable, since it may have changed while the item
	/// was hidden.
	/// </summary>
	void OnEnable() {
		level = SavedConfig.instance.skiLevel;
		levelLabel.text = level + string.Empty;
	}

	public void Upgrade() {
		if(level >= TeckUpgrades.skiMaxLevel)
			return;
		
		// The cost is read at the current level, so level 3 costs SkiUpgradeCost[3] = 500. Success
		// saves the raised level and flashes green, and too few coins flashes red.
		if(ScoreSystem.Instance.Coins >= TeckUpgrades.SkiUpgradeCost[level]) {
			ScoreSystem.Instance.Coins -= TeckUpgrades.SkiUpgradeCost[level];
			SavedConfig.instance.skiLevel = ++level;
			levelLabel.text = level + string.Empty;
			ShopAction.instance.PlayForward(Color.green);
		}
		else
			ShopAction.instance.PlayForward(Color.red);

		// Coins are saved and the shop label refreshed after either outcome.
		ScoreSystem.Instance.SaveCoins();
		ShopManager.instance.RefreshShopStatus();
	}

	public void ShowInfo() {
		TeckInfo.instance.SetSkiInfo(level);
	}
}
