/*
 * Base for a horizontally draggable list of items: subclasses supply the count, item info,
 * component type and icon size. Start builds one item per entry 80 units apart, and Drag keeps the
 * list's x between two anchors.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DragList: MonoBehaviour {

	private const float xOffset = 80f;

	public GameObject template;
	protected virtual int listCount { get { return 0; } }
	protected virtual List<ItemInfo> items { get { return null; } }
	protected virtual Type requiredType { get { return typeof(Item); } }
	protected virtual Vector2 iconDimensions { get { return Vector2.one;} }

	private float rightAnchor;
	private float leftAnchor;
	private Transform mTrans;
	private Vector3 newPos;

	void Start() {
		mTrans = transform;
		CreateItems();
	}

	private void CreateItems() {
		// The list's starting x is the right limit, so it cannot be dragged right of where it
		// began.
		rightAnchor = mTrans.localPosition.x;
		for(int i = 0 ; i < listCount ; i ++) {
			GameObject go = Instantiate(template) as GameObject;
			Transform t = go.transform;
			t.parent = mTrans;
			t.localScale = Vector3.one;
			t.localPosition = Vector3.right * xOffset * i;
			string name = items[i].itemName;
			// requiredType must be Item or a subclass, or the cast yields null.
			Item item = go.AddComponent(requiredType) as Item;
			item.GetRefs();
			item.itemName = name;
			item.icon.spriteName = name;
			// Needs an unlocked flag in SavedConfig for each item name; phase 1 means unlocked,
			// phase 0 locked.
			item.status.spriteName = MathConstants.unlockPhases[(bool)SavedConfig.instance.unlockedStatus[name] ? 1 : 0];
			item.icon.SetDimensions((int)iconDimensions.x,(int)iconDimensions.y);
			item.myList = this;
			// Only the last pass sets the final value: with 5 items, i is 4 and leftAnchor is
			// rightAnchor - 160, which lets the list slide two item widths left.
			leftAnchor = rightAnchor - xOffset * (i - 2);
			item.buton.onClick.Add(new EventDelegate(item,"Preview"));
		}
	}

	public void Drag(Vector2 delta) {
		// Only x is clamped; the y part of the delta is applied unchanged.
		newPos = mTrans.localPosition + (Vector3)delta;
		if(newPos.x < leftAnchor) {
			newPos.x = leftAnchor;
		}
		if(newPos.x > rightAnchor) {
			newPos.x = rightAnchor;
		}
		mTrans.localPosition = newPos;
	}
}
