/*
 * Feeds DragList the neck items from ShopContent, their count, NeckShopItem as the entry type and
 * an icon size of 80 by 43.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeckDragList : DragList
{
	protected override List<ItemInfo> items {
		get {
			return ShopContent.instance.neckItems;
		}
	}
	
	protected override int listCount {
		get {
			return ShopContent.instance.neckItems.Count;
		}
	}
	
	protected override System.Type requiredType {
		get {
			return typeof(NeckShopItem);
		}
	}
	
	protected override Vector2 iconDimensions {
		get {
			return (Vector3.right*80 + Vector3.up*43);
		}
	}
}
