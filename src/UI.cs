/*
 * Moves between screens by firing Animator triggers named by the public string fields. With each
 * trigger it updates flags that other code reads (start screen, game over, quit allowed) and calls
 * into the game controller, movement and cloak singletons. The opposite field holds the command
 * that steps back from the current pause screen: pausing sets it to resume, sub-screens set it to
 * Back, and Back sets it to resume again while the game is paused.
 */
using UnityEngine;

public class UI : MonoBehaviour {
	public static UI instance { get; private set; }
	public bool OnStartScreen {
		get { return onStartScreen; }
		// Setting this to true replays the layers only when replayLayers is armed, and every set
		// arms it. The first set comes from StartScreen, which has already shown the layers, so
		// they are not shown twice.
		private set {
			onStartScreen = value;
			if (onStartScreen && replayLayers) {
				GameController.instance.ShowLayers();
			}
			replayLayers = true;
		}
	}
	public bool onGameOverScreen { get; private set; }
	public bool onQuitAvailable { get; private set; }

	public Animator uiAnimator;
	public Camera uiCamera;
	public UILabel resumeTimer; // Temp timer object
	private bool onStartScreen = false;
	private bool replayLayers = false;
	public Command opposite;

	public string
	startToGameScreen = "startToGameScreen",
	startToMainMenu = "startToMainMenu",
	mainMenuToStart = "mainMenuToStart",
	gameScreenToGameOver = "gameScreenToGameOver",
	gameOverToStart = "gameOverToStart",
	gameScreenToPause = "gameScreenToPause",
	pauseToGameScreen = "pauseToGameScreen",
	pauseToHelp = "pauseToHelp",
	back = "back",
	pauseToHighScores = "pauseToHighScores",
	mainMenuToCustom = "mainMenuToCustom",
	mainMenuToHelp = "mainMenuToHelp",
	mainMenuToOptions = "mainMenuToOptions",
	pauseToOptions = "pauseToOptions",
	mainMenuToHighScores = "mainMenuToHighScores",
	pauseToStart = "pauseToStart",
	pauseToMainMenu = "pauseToMainMenu";


	private void Awake() {
		instance = this;
	}

	private void Start() {
		StartScreen();
	}

	public void StartScreen() {
		GameController.instance.ShowLayers();
		OnStartScreen = true;
		onQuitAvailable = true;
	}

	public void StartToGameScreen() {
		uiAnimator.SetTrigger(startToGameScreen);
		onQuitAvailable = false;
	}

	public void StartToMainMenu() {
		uiAnimator.SetTrigger(startToMainMenu);
		OnStartScreen = false;
		onQuitAvailable = true;
	}

	public void MainMenuToStart() {
		uiAnimator.SetTrigger(mainMenuToStart);
		// Cleared here so the setter below skips the layer replay when returning from the main
		// menu.
		replayLayers = false;
		OnStartScreen = true;
		onQuitAvailable = true;
	}

	public void GameScreenToGameOver() {
		uiAnimator.SetTrigger(gameScreenToGameOver);
		GameController.instance.ChillTheSnow();
		onGameOverScreen = true;
	}

	public void GameOverToStart() {
		TouchMask.instance.preventStart = true;
		uiAnimator.SetTrigger(gameOverToStart);
		GameController.instance.RestartGame();
		OnStartScreen = true;
		onGameOverScreen = false;
		onQuitAvailable = true;
		CloakSimulator.instance.ResetData();

		AdManager.instance.ShowAd();
	}

	public void GameScreenToPause() {
		// Pause and resume both do nothing while the controller forbids pausing, leaving the snow,
		// the animator and opposite unchanged.
		if (GameController.instance.cantPause) {
			return;
		}
		PointToPointMovement.instance.snowSystem.Pause();
		uiAnimator.SetTrigger(gameScreenToPause);
		GameController.instance.PauseGame();
		opposite = new Command(PauseToGameScreen);
	}

	public void PauseToGameScreen() {
		if (GameController.instance.cantPause) {
			return;
		}
		PointToPointMovement.instance.snowSystem.Play();
		uiAnimator.SetTrigger(pauseToGameScreen);
		GameController.instance.ResumeGame();
	}

	public void PauseToHelp() {
		uiAnimator.SetTrigger(pauseToHelp);
		opposite = new Command(Back);
	}

	public void Back() {
		uiAnimator.SetTrigger(back);
		if (GameController.GamePaused) {
			opposite = new Command(PauseToGameScreen);
		}
		// Quit becomes available again only when backing out to a screen outside a running game.
		if (!GameController.GameStarted) {
			onQuitAvailable = true;
		}
	}

	public void PauseToHighScores() {
		uiAnimator.SetTrigger(pauseToHighScores);
		opposite = new Command(Back);
	}

	public void MainMenuToCustom() {
		uiAnimator.SetTrigger(mainMenuToCustom);
		onQuitAvailable = false;
	}

	public void MainMenuToHelp() {
		uiAnimator.SetTrigger(mainMenuToHelp);
		onQuitAvailable = false;
	}

	public void MainMenuToOptions() {
		uiAnimator.SetTrigger(mainMenuToOptions);
		onQuitAvailable = false;
	}

	public void PauseToOptions() {
		uiAnimator.SetTrigger(pauseToOptions);
		opposite = new Command(Back);
	}

	public void MainMenuToHighScores() {
		uiAnimator.SetTrigger(mainMenuToHighScores);
		onQuitAvailable = false;
	}

	public void PauseToStart() {
		uiAnimator.SetTrigger(pauseToStart);
		GameController.instance.StartCoroutine(GameController.instance.BackToStart());
		onQuitAvailable = true;
		CloakSimulator.instance.ResetData();
	}

	public void PauseToMainMenu() {
		// Unlike PauseToStart, this clears the start-screen flag, which also arms replayLayers for
		// the next return to the start screen.
		OnStartScreen = false;
		uiAnimator.SetTrigger(pauseToMainMenu);
		GameController.instance.StartCoroutine(GameController.instance.BackToStart());
		onQuitAvailable = true;
		CloakSimulator.instance.ResetData();
	}

	public void GoPro() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.snowrunnerpro");
	}
}

/// <summary>
/// Parameterless action stored in UI.opposite.
/// </summary>
public delegate void Command();
