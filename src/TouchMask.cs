/*
 * Each frame, casts every touch through the UI camera and records whether one hits a collider
 * tagged "game". TouchForGame reports that only while the UI is on its start screen.
 */
using UnityEngine;

public class TouchMask : MonoBehaviour {
	public static TouchMask instance { get; private set; }

	public static bool TouchForGame { get { return instance.gameTouch && UI.instance.OnStartScreen; } }

	private bool gameTouch;
	public Touch gameTouchData;
	private RaycastHit rayHit;

	private Camera uiCamera;

	public bool clickedOnTrigger;

	public bool preventStart;

	private bool lockTouch;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Passes the press state to AnimHelper when one exists, and clears preventStart.
	/// </summary>
	void OnPress(bool press) {
		if(AnimHelper.instance != null)
			AnimHelper.instance.UpdateTouchStatus(press);

		clickedOnTrigger = press;
		preventStart = false;
	}

	void Update() {
		// While preventStart is set, game touch detection is skipped until the next NGUI press clears it.
		if(Input.touchCount > 0 && !preventStart) {
			if(uiCamera == null)
				uiCamera = UI.instance.uiCamera;

			// The first touch that hits a "game" collider wins and returns before gameTouch is
			// reset. A hit on any other collider blocks game touches for 0.3 s, and each such hit
			// restarts that delay.
			for(int i=0; i< Input.touchCount; i++) {
				if(Physics.Raycast(uiCamera.ScreenPointToRay(Input.touches[i].position), out rayHit)) {
					if(rayHit.collider.CompareTag("game")) {
						if(!lockTouch) {
							gameTouchData = Input.touches[i];
							gameTouch = true;
							return;
						}
					} else {
						lockTouch = true;
						CancelInvoke("UnlockTouch");
						Invoke("UnlockTouch", 0.3f);
					}
				}
			}
		}
		// Reached when no touch qualifies, so gameTouch reads false for this frame.
		gameTouch = false;
	}

	void UnlockTouch() {
		lockTouch = false;
	}

}
