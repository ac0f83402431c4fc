/*
 * Buys the shop item set by the last SetFocus call. The name overload serves cosmetic items, and
 * the level overload serves magnet and ski upgrades. BuyItem charges coins through ScoreSystem,
 * records the result in SavedConfig, then plays colour and scale animations and refreshes the
 * shop.
 */
using UnityEngine;
/// <summary>
/// Shop action [Singleton]
/// </summary>
public class ShopAction : MonoBehaviour {
	#region Buying Mechanim
	private string itemName;
	private int level;
	private FocusItem itemType;
	public static Item lastClick;
	#endregion
	#region Animaitons
	public TweenColor coinAnim;
	public TweenScale buyAnim;
	#endregion
	#region Private Events
	NoParamEvent buyCommand;
	#endregion
	#region Encapsulation
	public static ShopAction instance{ get; private set; }
	#endregion
	#region Base behavior
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		instance = this;
	}
	#endregion
	#region Public Methods
	public void SetFocus(FocusItem item, string iName) {
		itemName = iName;
		itemType = item;
	}

	public void SetFocus(FocusItem item, int lvl) {
		level = lvl;
		itemType = item;
	}

	public void BuyItem() {
		if(!ShopManager.unlockStatus)
			return;
		int cost = 0;
		// Cosmetics are refused if already unlocked. An upgrade is buyable only at the next level:
		// with skiLevel 2, only level 3 sells, at SkiUpgradeCost[2].
		if (itemType != FocusItem.Magnet && itemType != FocusItem.Ski) {
			if ((bool)SavedConfig.instance.unlockedStatus[itemName])
				return;
			cost = (int)ShopContent.instance.itemPrices[itemName];
		}
		else {
			if(itemType == FocusItem.Magnet) {
				if(SavedConfig.instance.magnetLevel != level - 1)
					return;
				cost = TeckUpgrades.MagnetUpgradeCost[level - 1];
			}
			if(itemType == FocusItem.Ski) {
				if(SavedConfig.instance.skiLevel != level - 1)
					return;
				cost = TeckUpgrades.SkiUpgradeCost[level - 1];
			}
		}
		// Only cosmetic purchases mark unlockedStatus; upgrades just raise the stored level. Both
		// outcomes pulse the button and refresh the shop.
		if (ScoreSystem.Instance.Coins >= cost) {
			PlayForward(Color.green);
			ScoreSystem.Instance.Coins -= cost;
			ScoreSystem.Instance.SaveCoins ();
			switch(itemType)
			{
			case FocusItem.Hat:
			{
				SavedConfig.instance.headSlot = itemName;
				SavedConfig.instance.unlockedStatus[itemName] = true;
				break;
			}
			case FocusItem.NeckCloth:
			{
				SavedConfig.instance.neckSlot = itemName;
				SavedConfig.instance.unlockedStatus[itemName] = true;
				break;
			}
			case FocusItem.Jacket:
			{
				SavedConfig.instance.jacketSlot = itemName;
				// The jacket also sets both sleeves: itemNameSec goes to the right (front) slot and
				// itemNameThird to the left (back) slot.
				int jacketIndex = ShopContent.instance.jacketItems.FindIndex(x => x.itemName.Equals(itemName));
				string sleeveRightFinal = ShopContent.instance.jacketItems[jacketIndex].itemNameSec;
				string sleeveLeftFinal = ShopContent.instance.jacketItems[jacketIndex].itemNameThird;
				SavedConfig.instance.sleeveRightSlot = sleeveRightFinal;
				SavedConfig.instance.sleeveLeftSlot = sleeveLeftFinal;
				SavedConfig.instance.unlockedStatus[itemName] = true;
				break;
			}
			case FocusItem.Magnet:
			{
				SavedConfig.instance.magnetLevel = level;
				break;
			}
			case FocusItem.Ski:
			{
				SavedConfig.instance.skiLevel = level;
				break;
			}
			}
			lastClick.Preview();
		} else {
			PlayForward(Color.red);
		}
		PlayScaleUp();
		ShopManager.instance.RefreshShopStatus ();
	}
	#endregion
	#region Animation Events
	void PlayScaleUp()
	{
		buyAnim.enabled = true;
		buyAnim.PlayForward ();
		// Reverses the scale tween after one forward run.
		Invoke ("PlayScaleDown", buyAnim.duration);
	}

	void PlayScaleDown()
	{
		buyAnim.PlayReverse ();
	}
	
	public void PlayForward(Color color) {
		coinAnim.enabled = true;
		coinAnim.to = color;
		coinAnim.PlayForward ();
		Invoke ("PlayBack", coinAnim.duration);
	}

	public void PlayBack() {
		coinAnim.PlayReverse ();
	}
	#endregion
}
