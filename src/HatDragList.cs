/*
 * Points the generic drag list at ShopContent's head items and requires a HeadShopItem component
 * on each entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class HatDragList: DragList {
	protected override List<ItemInfo> items             { get {return ShopContent.instance.headItems; }}
	
	protected override int listCount                    { get {return ShopContent.instance.headItems.Count; }}
	
	
	protected override System.Type requiredType        { get {return typeof(HeadShopItem); }}
	
	/// <summary>
	/// Icons are 88 by 68; the Vector3 sum converts implicitly to Vector2, dropping z.
	/// </summary>
	protected override Vector2 iconDimensions           { get {return Vector3.right*88+Vector3.up*68;} }
}
