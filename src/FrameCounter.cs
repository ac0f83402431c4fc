/*
 * Averages frames per second over unpaused play. After 30 seconds, below 20 fps it halves the
 * resolution once, and below 30 fps with snow on it turns snow off once.
 */
using UnityEngine;

public class FrameCounter : MonoBehaviour {

	float time;
	int count;

	bool resolutionSet;
	bool snowSet;

	void Update() {
		if(GameController.GameStarted && !GameController.GamePaused) {

			count++;
			time += Time.deltaTime;

			if(!resolutionSet && count / time < 20f && time > 30f) {
				Screen.SetResolution(Screen.width / 2,Screen.height / 2,true);
				resolutionSet = true;
			}

			if(!snowSet && count / time < 30f && time > 30f && GameController.SnowEnabled) {
				Options.instance.ToogleSnow();
				snowSet = true;
			}
		}
	}
}
