/*
 * Switches between four screen animators by firing Show on one and Hide on the others. The
 * not-started screen is shown at Start, and showing it also re-shows the game layers. Resuming
 * also sets the movement animator's speed back to 1.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
	private static UIManager instance;
	public static UIManager Instance { get {return instance;} }

public static NoParamEvent resetUI;

	public Animator gameScreen, gameOverScreen, gameNotStarted, pauseMenu;
	
	private void Awake() {
		instance = this;
	}

	private void Start() {
		ShowNotStartedScreen();
	}

	public void ShowNotStartedScreen() {
		gameNotStarted.SetTrigger("Show");
		gameScreen.SetTrigger("Hide");
		gameOverScreen.SetTrigger("Hide");
		GameController.instance.ShowLayers();
	}

	public void ShowGameScreen() {
		gameScreen.SetTrigger("Show");
		gameNotStarted.SetTrigger("Hide");
		gameOverScreen.SetTrigger("Hide");
	}

	public void ShowGameOverScreen() {
		gameOverScreen.SetTrigger("Show");
		gameNotStarted.SetTrigger("Hide");
		gameScreen.SetTrigger("Hide");
	}

	public void PauseGame() {
		pauseMenu.SetTrigger("Show");
		gameScreen.SetTrigger("Hide");
	}

	public void ResumeGame() {
		pauseMenu.SetTrigger("Hide");
		gameScreen.SetTrigger("Show");
		PointToPointMovement.instance.animator.speed = 1;
	}
}
