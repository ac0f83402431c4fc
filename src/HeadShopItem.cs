/*
 * Previews a head item: locked shows its price on the buy button, unlocked is equipped in the
 * saved config, and both dress the preview character.
 */
using UnityEngine;

public class HeadShopItem: Item {
	public override void Preview() {
		if(!(bool)SavedConfig.instance.unlockedStatus[itemName]) {
			ShopManager.instance.ShowBuyButon((int)ShopContent.instance.itemPrices[itemName]);
		}
		else {
			ShopManager.HideBuyButon();
			SavedConfig.instance.headSlot = itemName;
		}
		
		if(ShopManager.instance != null) {
			ShopManager.instance.previewChar.SetHeadItem(itemName);
		}

		ShopAction.instance.SetFocus(FocusItem.Hat,itemName);
		ShopAction.lastClick = this;
	}
}
