/*
 * Base for paged three-slot shop windows: subclasses supply the paging and the unlock display, and
 * index and the buttons are shared.
 */
using UnityEngine;

public abstract class ShopList : MonoBehaviour {
	public UISprite slot_I;
	public UISprite slot_II;
	public UISprite slot_III;

	public UIButton prevBut;
	public UIButton nextBut;

	protected int index;


	public abstract void MoveOneWindowBack();
	public abstract void MoveOneWindowForward();

	protected abstract void CheckUnlockStatus();

	/// <summary>
	/// Lets outside code refresh the lock display without paging.
	/// </summary>
	public void ReckeckStatus() {
		CheckUnlockStatus();
	}

}
