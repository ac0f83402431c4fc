// Stand-in for NGUI's TweenColor: tweens the colour of the widget on its GameObject.
using UnityEngine;

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	private UIWidget mWidget;

	public Color value {
		get {
			if(mWidget == null)
				mWidget = GetComponent<UIWidget>();
			return mWidget.color;
		}
		set {
			if(mWidget == null)
				mWidget = GetComponent<UIWidget>();
			mWidget.color = value;
		}
	}

	protected override void OnUpdate(float factor) {
		value = Color.Lerp(from, to, factor);
	}
}
