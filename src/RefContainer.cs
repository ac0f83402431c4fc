/*
 * Holds inspector references to an icon sprite, a status sprite and a button.
 */
using UnityEngine;

public class RefContainer : MonoBehaviour {

	public UISprite icon;
	public UISprite status;
	public UIButton buton;
}
