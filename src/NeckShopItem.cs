/*
 * Previewing a neck item offers it for sale at its price if locked, or saves it as the neck slot
 * if unlocked, then shows it on the preview character and focuses it.
 */
using UnityEngine;

public class NeckShopItem : Item 
{
	

	public override void Preview ()
	{
		if(!(bool)SavedConfig.instance.unlockedStatus[itemName])
		{
			ShopManager.instance.ShowBuyButon((int)ShopContent.instance.itemPrices[itemName]);
		}
		else
		{
			ShopManager.HideBuyButon();
			SavedConfig.instance.neckSlot = itemName;
		}

		if(ShopManager.instance!=null)
		{
			ShopManager.instance.previewChar.SetNecktem(itemName);
		}

		ShopAction.instance.SetFocus(FocusItem.NeckCloth, itemName);

		ShopAction.lastClick = this;
	}
}
