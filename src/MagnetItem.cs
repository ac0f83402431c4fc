/*
 * Shop entry for the magnet upgrade: OnEnable shows the saved level. Below the maximum, Upgrade
 * either pays the current level's cost, saves the raised level and flashes green, or flashes red;
 * it then saves coins and refreshes the shop either way.
 */
using UnityEngine;

public class MagnetItem : MonoBehaviour 
{
	private int level;

	public UILabel levelLabel;

	void OnEnable()
	{
		level = SavedConfig.instance.magnetLevel;
		levelLabel.text = level + string.Empty;
	}

	public void Upgrade()
	{
		if(level>=TeckUpgrades.magnetMaxLevel)
		{
			return;
		}
		// The cost is indexed by the current level, so entry 1 is the price from level 1 to 2.
		if (ScoreSystem.Instance.Coins >= TeckUpgrades.MagnetUpgradeCost[level])
		{
			ScoreSystem.Instance.Coins -= TeckUpgrades.MagnetUpgradeCost[level];
			SavedConfig.instance.magnetLevel = ++level;
			levelLabel.text = level + string.Empty;

			ShopAction.instance.PlayForward(Color.green);
		}
		else
		{
			ShopAction.instance.PlayForward(Color.red);
		}

		ScoreSystem.Instance.SaveCoins();
		ShopManager.instance.RefreshShopStatus();
	}


	public void ShowInfo()
	{
		TeckInfo.instance.SetMagnetInfo(level);
	}
}
