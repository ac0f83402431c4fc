/*
 * Points the generic drag list at ShopContent's jacket items, requires a JacketShopItem on each
 * entry, and sizes icons at 45 by 55.
 */
using UnityEngine;
using System.Collections.Generic;

public class JacketDragList: DragList {
	protected override List<ItemInfo> items             { get {return ShopContent.instance.jacketItems; }}
	
	protected override int listCount                    { get {return ShopContent.instance.jacketItems.Count; }}
	
	
	protected override System.Type requiredType        { get {return typeof(JacketShopItem); }}
	
	protected override Vector2 iconDimensions           { get {return Vector3.right*45+Vector3.up*55;} }
}
