/*
 * Restart handler that sends the UI back to the not-started screen through UIManager.
 */
using UnityEngine;

public class UIControls : MonoBehaviour {
	public void RestartGame() {
		UIManager.Instance.ShowNotStartedScreen();
	}
}
