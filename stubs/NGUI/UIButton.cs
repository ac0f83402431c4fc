// Stand-in for NGUI's UIButton: a click runs its onClick delegates while the button is enabled.
using UnityEngine;
using System.Collections.Generic;

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// NGUI sends OnClick to the object under the finger.
	public void OnClick() {
		if(isEnabled)
			EventDelegate.Execute(onClick);
	}
}
