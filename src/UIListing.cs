/*
 * Shows short on-screen messages from a pool of ten labels, stacked from refPosition in steps of
 * offset. Each message stays at full opacity for preFadeTime, then moves to the fading list, where
 * its alpha falls to zero over fadeTime, and then it returns to the pool. LateUpdate lays out the
 * holding list before the fading list, newest first, so the newest message sits nearest
 * refPosition.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ListItem {
	public Transform goTrans;
	public GameObject go;
	public UILabel label;
	
	/// <summary>
	/// Seconds left in the current phase: first the hold before fading, then the fade itself.
	/// </summary>
	public float timeLeft;
	public int preservedValue;
	/// <summary>
	/// True once fading has begun. AddMessage then treats the item as stale and takes a fresh one.
	/// </summary>
	public bool reachedAlpha;
}

public class UIListing : MonoBehaviour {
	private const float fadeTime = 1;
	private const float preFadeTime = 1;

	private static UIListing instance;
	public static UIListing Instance { get { return instance; } }

	public GameObject template;
	public Vector2 refPosition, offset;
	public List<ListItem> itemPool, preAlphaItems, alphaItems;

	private ListItem item;
	private Vector2 localPos;
	private int index;

	private void Awake() {
		instance = this;
	}

	private void Start() {
		itemPool = new List<ListItem>();
		preAlphaItems = new List<ListItem>();
		alphaItems = new List<ListItem>();

		for (int i = 0; i < 10; i++) {
			var obj = Instantiate(template) as GameObject;
			var trans = obj.transform;

			item = new ListItem();
			item.go = obj;
			item.goTrans = trans;
			item.label = obj.GetComponent<UILabel>();

			trans.parent = transform;
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;

			itemPool.Add(item);
			obj.SetActive(false);
		}
	}

	private void LateUpdate() {
		localPos = refPosition;

		// Looping backward lets items be removed without skipping the next one.
		for (int i=preAlphaItems.Count-1; i>=0; i--) {
			item = preAlphaItems[i];

			if (item.timeLeft > 0) {
				item.goTrans.localPosition = localPos;
				localPos += offset;

				item.timeLeft -= Time.deltaTime;
			} else {
				item.reachedAlpha = true;
				item.timeLeft = fadeTime;

				alphaItems.Add(item);
				preAlphaItems.Remove(item);
			}
		}

		for (int i=alphaItems.Count-1; i>=0; i--) {
			item = alphaItems[i];

			if (item.timeLeft > 0) {
				// Alpha falls linearly: 0.25 s left of a 1 s fade gives an alpha of 0.25.
				item.label.alpha = item.timeLeft / fadeTime;
				item.goTrans.localPosition = localPos;
				localPos += offset;

				item.timeLeft -= Time.deltaTime;
			} else {
				item.preservedValue = 0;
				item.reachedAlpha = false;
				alphaItems.Remove(item);
				itemPool.Add(item);
				item.go.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Passing back the returned item updates that message in place and resets its timer; once it
	/// has started fading or gone back to the pool, a fresh pool item is taken. Returns null before
	/// the game starts, or while all ten labels are shown.
	/// </summary>
	public ListItem AddMessage(string message, ListItem itm = null) {
		if (!GameController.GameStarted) {
			return null;
		}

		if (itm == null || itm.reachedAlpha || itemPool.Contains(itm)) {
			if (itemPool.Count == 0) {
				return null;
			}
			itm = itemPool[0];
			itemPool.RemoveAt(0);
		}

		if (alphaItems.Contains(itm)) {
			alphaItems.Remove(itm);
		}

		itm.go.SetActive(true);
		itm.label.text = message;
		itm.label.alpha = 1;
		itm.timeLeft = preFadeTime;

		// The Contains check keeps a reused holding item from being listed twice.
		if (!preAlphaItems.Contains(itm)) {
			preAlphaItems.Add(itm);
		}

		return itm;
	}
}
