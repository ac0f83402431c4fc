// Stand-in for NGUI's UITweener: plays a tween once over duration seconds, forward (0 to 1) or in
// reverse, and disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;

	private float mFactor;
	private float mDirection = 1f;

	public AnimationOrTween.Direction direction {
		get { return mDirection < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	public void PlayForward() {
		Play(1f);
	}

	public void PlayReverse() {
		Play(-1f);
	}

	private void Play(float direction) {
		mDirection = direction;
		enabled = true;
	}

	void Update() {
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		if(mFactor >= 1f || mFactor <= 0f) {
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
		} else {
			OnUpdate(mFactor);
		}
	}

	protected abstract void OnUpdate(float factor);
}
