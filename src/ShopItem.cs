/*
 * Base class for shop entries: each holds its list and index and must implement Preview.
 */
using UnityEngine;

public abstract class ShopItem : MonoBehaviour {
	public ShopList myList;
	public int itemIndex;
	protected string itemName;
	#region PerviewCommands
	public abstract void Preview();
	public virtual void ShowInfo() {}
	#endregion
}
