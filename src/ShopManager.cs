/*
 * A single static instance drives the shop's unlock label, cost label, coin icon, coin total and
 * buy button. It also applies the saved outfit slots to either a preview character or the player's
 * item handler. unlockStatus is true while the cost view shows and false after HideBuyButon.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
	public static ShopManager instance { get; private set; }
	public static bool unlockStatus { get; private set; }

	public ItemHandler previewChar;

	public UILabel coinAvailable;
	public UILabel coinCostLabel;
	public UILabel unlocked;
	public UISprite coinIcon;

	public GameObject buyButon;

	/// <summary>
	/// Sets the instance first, because HideBuyButon does nothing while instance is null. That call
	/// then starts the shop in its unlocked view.
	/// </summary>
	void Awake() {
		instance = this;
		HideBuyButon();
	}

	/// <summary>
	/// Refreshes the coin label each time the shop is enabled, so totals changed elsewhere show up.
	/// </summary>
	void OnEnable() {
		RefreshShopStatus();
	}


	/// <summary>
	/// True sends the saved head, neck and jacket slots, with both sleeves, to the preview
	/// character. False sends them to the item handler on PointToPointMovement.
	/// </summary>
	public void SetSavedConfig(bool dummy) {
		if(dummy) {
			previewChar.SetHeadItem(SavedConfig.instance.headSlot);
			previewChar.SetNecktem(SavedConfig.instance.neckSlot);
			previewChar.SetJacketItem(SavedConfig.instance.jacketSlot, SavedConfig.instance.sleeveRightSlot, SavedConfig.instance.sleeveLeftSlot);
		} else {
			PointToPointMovement.instance.itemHandler.SetHeadItem(SavedConfig.instance.headSlot);
			PointToPointMovement.instance.itemHandler.SetNecktem(SavedConfig.instance.neckSlot);
			PointToPointMovement.instance.itemHandler.SetJacketItem(SavedConfig.instance.jacketSlot, SavedConfig.instance.sleeveRightSlot, SavedConfig.instance.sleeveLeftSlot);
		}
	}


	public void ShowBuyButon(int cost) {
		if(instance != null) {
			instance.coinCostLabel.enabled = true;
			instance.coinCostLabel.text = "Unlock: " + cost;
			instance.coinIcon.enabled = true;
			instance.unlocked.enabled = false;
			unlockStatus = true;
		}
	}

	public static void HideBuyButon() {
		if(instance != null) {
			instance.coinCostLabel.enabled = false;
			instance.coinIcon.enabled = false;
			instance.unlocked.enabled = true;
			instance.unlocked.text = "Unlocked";
			unlockStatus = false;
		}
	}

	/// <summary>
	/// Reuses the unlocked label for a level requirement, for example "Requires lvl 5", and leaves
	/// unlockStatus as it was.
	/// </summary>
	public static void SetRequirementBuyButon(int lvl) {
		if(instance != null) {
			instance.coinCostLabel.enabled = false;
			instance.coinIcon.enabled = false;
			instance.unlocked.enabled = true;
			instance.unlocked.text = "Requires lvl " + lvl;
		}
	}

	public void RefreshShopStatus() {
		coinAvailable.text = ScoreSystem.Instance.Coins + string.Empty;
	}

	public void EnableBuy() {
		buyButon.SetActive(true);
	}

	public void DisableBuy() {
		buyButon.SetActive(false);
	}
}
