/*
 * Lists head, neck and jacket items in a random order and records each one's price. The first
 * enabled instance becomes the singleton and runs LoadItems, which registers every item's unlock
 * state with SavedConfig and fills itemPrices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ItemInfo : System.IComparable {
	public string itemName;
	public string itemNameSec;
	public string itemNameThird;
	public int coinCost;

	/// <summary>
	/// A negative value means no key has been drawn yet.
	/// </summary>
	private float sortKey = -1;

	public int CompareTo(object obj) {
		if (obj == null)
			return 1;
		// Each item draws one random key when first compared, so Sort shuffles the shop items by a
		// consistent comparison.
		ItemInfo other = (ItemInfo)obj;
		if (sortKey < 0)
			sortKey = Random.value;
		if (other.sortKey < 0)
			other.sortKey = Random.value;
		return sortKey.CompareTo(other.sortKey);
	}
}

public class ShopContent : MonoBehaviour {
	public List<ItemInfo> headItems, neckItems, jacketItems;
	public Hashtable itemPrices;

	#region Encapsulation
	public static ShopContent instance { get; private set; }

	void OnEnable()
	{
		// Later instances do not reload.
		if (instance == null) {
			instance = this;
			LoadItems ();
		}
	}

	#endregion
	#region LoadItems
	public void LoadItems() {
		// Hashtable.Add throws on a name repeated across the lists.
		itemPrices = new Hashtable ();
		ManageHeadItems ();
		ManageNeckItems ();
		ManageJacketItems ();
	}
	void ManageHeadItems()
	{
		headItems.Sort ();
		for (int i = 0; i < headItems.Count; ++i) {
			// Items costing 0 are registered as unlocked.
			SavedConfig.instance.CheckIfUnlocked(headItems[i].itemName, headItems[i].coinCost == 0);
			itemPrices.Add(headItems[i].itemName, headItems[i].coinCost);
		}
	}
	void ManageNeckItems()
	{
		neckItems.Sort ();
		for (int i = 0; i < neckItems.Count; ++i) {
			SavedConfig.instance.CheckIfUnlocked(neckItems[i].itemName, neckItems[i].coinCost == 0);
			itemPrices.Add(neckItems[i].itemName, neckItems[i].coinCost);
		}
	}
	void ManageJacketItems()
	{
		jacketItems.Sort ();
		for (int i = 0; i < jacketItems.Count; ++i) {
			SavedConfig.instance.CheckIfUnlocked(jacketItems[i].itemName, jacketItems[i].coinCost == 0);
			itemPrices.Add(jacketItems[i].itemName, jacketItems[i].coinCost);
		}
	}
	#endregion
}
