using UnityEngine;

/// <summary>
/// Hands the touch state to an animator as the "touch" bool.
/// </summary>
public class AnimHelper : MonoBehaviour {
	public static AnimHelper instance { get; private set; }

	public Animator animator;

	void Awake() {
		instance = this;
	}

	public void UpdateTouchStatus(bool status) {
		animator.SetBool("touch", status);
	}
}
