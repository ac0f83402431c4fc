/*
 * Sets the frame-rate target and keeps the screen awake. It routes the Escape key through UI
 * screens by game state and offers a shared time formatter.
 */
using UnityEngine;

public class CommonLibrary : MonoBehaviour {

	public GameObject quitInterface;

	void Start() {
		Application.targetFrameRate = 60;
		// -1 is Unity's SleepTimeout.NeverSleep, so the display does not dim during play.
		Screen.sleepTimeout = -1;
	}

	public static void Deactivate(GameObject go) {
		go.SetActive(false);
	}

	/// <summary>
	/// Takes milliseconds: 3723456 gives "01:02:03:456", 5007 gives "00:00:05:007". Hours wrap at
	/// 60.
	/// </summary>
	public static string FormatTime(int time) {
		string ret = string.Empty;
    	int ms  = time % 1000;
    	time    = time / 1000;
    	int secs= time % 60;
    	time    = time / 60;
    	int mins= time % 60;
    	time    = time / 60;
    	int hrs = time % 60;

    	// Hours, minutes and seconds below 10 get a leading zero, and milliseconds are padded to
    	// three digits by the "000" format.
    	ret     = hrs > 9 ? hrs + ":" : "0"+ hrs + ":";
    	ret    += mins > 9 ? mins + ":" : "0" + mins + ":";
    	ret    += secs > 9 ? secs + ":" : "0" + secs + ":";
    	ret    += ms.ToString("000");
    	return ret;
	}

	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			// During a game, Escape toggles pause, or from the game-over screen returns to the
			// start. Outside a game it toggles the quit dialog where quitting is offered, or
			// otherwise goes back one screen.
			if(GameController.GameStarted) {
				if(!UI.instance.onGameOverScreen) {
					if(!GameController.GamePaused) {
						UI.instance.GameScreenToPause();
					}else{
						UI.instance.opposite();
					}
				}else{
					UI.instance.GameOverToStart();
				}
			}else{
				if(UI.instance.onQuitAvailable) {
					quitInterface.SetActive(!quitInterface.activeSelf);
				}else{
					UI.instance.Back();
				}
			}
		}
	}

	public void Quit() {
		Application.Quit();
	}

	public void Cancel() {
		quitInterface.SetActive(false);
	}
}
