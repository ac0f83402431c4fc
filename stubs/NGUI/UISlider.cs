// Stand-in for NGUI's UISlider: a 0..1 value; a change fires onChange.
using UnityEngine;
using System.Collections.Generic;

public class UISlider : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float mValue = 1f;

	public float value {
		get { return mValue; }
		set {
			float val = Mathf.Clamp01(value);
			if(mValue != val) {
				mValue = val;
				EventDelegate.Execute(onChange);
			}
		}
	}
}
