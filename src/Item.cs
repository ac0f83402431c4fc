/*
 * Base shop entry: Preview does nothing here, drags are passed to the owning list horizontally
 * only, and GetRefs copies UI references from a RefContainer.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public string itemName;
	public UISprite icon;
	public UISprite status;
	public UIButton  buton;
	
	public DragList myList;

	public virtual void Preview() {}

	
	void OnDrag (Vector2 delta) {
		delta.y = 0;
		// A 30-unit horizontal drag reaches the list as 20.
		delta.x /= 1.5f;

		myList.Drag(delta);
	}

	public void GetRefs() {
		RefContainer refCont = GetComponent<RefContainer>();

		icon      =  refCont.icon;
		status    =  refCont.status;
		buton     =  refCont.buton;

	}

}
