using UnityEngine;

/// <summary>
/// A hint arrow at the right screen edge, placed through the UI camera. It slides in as its percent
/// goes from 0 (just outside the edge) to 1 (fully in) and shows the distance to what it points at.
/// </summary>
public class ArrowHelper : MonoBehaviour {
	/// <summary>
	/// Stamped by HelperArrowPool so a reclaimed arrow goes back to the right pool.
	/// </summary>
	public HelperType myType;
	public UILabel distanceLabel;
	/// <summary>
	/// Arrow width in screen pixels; it is the length of the slide.
	/// </summary>
	public float width = 60f;

	/// <summary>
	/// Set once the arrow has fully slid in, that is once its target reached the edge; only Reset
	/// clears it.
	/// </summary>
	public bool PeakReached { get; private set; }

	private Camera uiCamera;
	private Vector3 screenPos;
	private float lastPercent;

	public void Reset() {
		PeakReached = false;
		lastPercent = -1f;
	}

	/// <summary>
	/// Percent is clamped to 0..1 for the position, so negative values park the arrow just outside
	/// the edge. A negative distance blanks the label; others are shown without decimals.
	/// </summary>
	public void HorizontalPercentToWorldPoint(float percent, float viewportY, float distance) {
		if(uiCamera == null)
			uiCamera = UI.instance.uiCamera;

		// Callers work the percent out from the distance to the edge, so a target that steps past
		// the edge between two frames, rather than onto it, shows as the percent turning down.
		if(percent >= 1f || (lastPercent > 0f && percent < lastPercent))
			PeakReached = true;
		lastPercent = percent;

		// The arrow's centre goes from half a width outside the edge to half a width inside it.
		screenPos.x = Screen.width + width * (0.5f - Mathf.Clamp01(percent));
		screenPos.y = viewportY * Screen.height;
		screenPos.z = 0;
		Vector3 pos = uiCamera.ScreenToWorldPoint(screenPos);
		pos.z = transform.position.z;
		transform.position = pos;

		distanceLabel.text = distance < 0 ? string.Empty : distance.ToString("F0");
	}
}
