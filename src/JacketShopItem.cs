/*
 * Previews a jacket: locked shows its price; unlocked saves the jacket and its two sleeve names
 * from ShopContent; both dress the preview character with the jacket and sleeves.
 */
using UnityEngine;

public class JacketShopItem: Item {
	public override void Preview() {
		if(!(bool)SavedConfig.instance.unlockedStatus[itemName]) {
			ShopManager.instance.ShowBuyButon((int)ShopContent.instance.itemPrices[itemName]);
		}
		else {
			ShopManager.HideBuyButon();
			// itemName must match a jacketItems entry; FindIndex returns -1 otherwise and indexing
			// fails.
			int index = ShopContent.instance.jacketItems.FindIndex(x => x.itemName.Equals(itemName));
			
			string secName   = ShopContent.instance.jacketItems[index].itemNameSec;
			string thirdName = ShopContent.instance.jacketItems[index].itemNameThird;
			

			 
			SavedConfig.instance.jacketSlot  = itemName;
			// itemNameSec becomes the right sleeve and itemNameThird the left, which ItemHandler
			// shows on its front and back sleeve slots.
			SavedConfig.instance.sleeveRightSlot = secName;
			SavedConfig.instance.sleeveLeftSlot = thirdName;
		}
		
		if(ShopManager.instance != null) {
			int index        = ShopContent.instance.jacketItems.FindIndex(x => x.itemName.Equals(itemName));
			
			string secName   = ShopContent.instance.jacketItems[index].itemNameSec;
			string thirdName = ShopContent.instance.jacketItems[index].itemNameThird;

			ShopManager.instance.previewChar.SetJacketItem(itemName,secName,thirdName);
		}
		
		ShopAction.instance.SetFocus(FocusItem.Jacket,itemName);
		ShopAction.lastClick = this;
	}
}
