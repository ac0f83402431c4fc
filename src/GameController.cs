/*
 * Runs the game's lifecycle as a scene singleton. The first game touch while ready spawns a fresh
 * player and starts the generators; StopGame and BackToStart tear the run down; PauseGame and
 * ResumeGame freeze play and restore it after a three-second countdown. Its static properties all
 * read through the instance set in Awake, so other scripts can use them only after that Awake has
 * run. While play is live, two snow particle systems follow the player's speed each frame, and the
 * on/off choice for snow is stored in PlayerPrefs under "snow".
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
	#region Singleton
	public static GameController instance { get; private set; }
	/// <summary>
	/// Each Awake overwrites instance, so if the scene holds more than one controller, the last one
	/// to wake is the one other scripts see.
	/// </summary>
	void Awake() { instance = this; }
	#endregion

	private bool snowEnabled;

	#region Constants
	/// <summary>
	/// These are the bounds for the snow emission rate; Update interpolates between them by player
	/// speed, and 150 is also the idle rate.
	/// </summary>
	private const int minParticles = 150;
	private const int maxParticles = 500;
	#endregion
	#region Public Variables
	public ParticleSystem snowSystemTop;
	public ParticleSystem snowSystemRight;
	public GameObject playerPrefab;
	#endregion
	#region Private Variables
	private bool gameStarted;
	/// <summary>
	/// BackToStart clears this for about 1.1 seconds, so a touch during the reset cannot start a
	/// run.
	/// </summary>
	private bool readyToPlay = true;
	private bool playerIsDead;
	private bool gamePaused;
	private bool touching;
	private GameObject playerInstance;
	private PointToPointMovement playerControl;
	private CameraScoll camScroll;
	private Vector3 playerSpawnPos;
	#endregion
	#region Public Properties
	public static bool OnTouch { get { return instance.touching; } }
	public static bool GameStarted { get { return instance.gameStarted; } }
	public static bool PlayerIsDead { get { return instance.playerIsDead; } }
	/// <summary>
	/// This is null until the first run spawns a player, and Unity's boolean test on the object
	/// also yields null once it is destroyed.
	/// </summary>
	public Transform PlayerRef { get { return playerInstance ? playerInstance.transform : null; } }
	public static bool GamePaused { get { return instance.gamePaused; } }
	public static bool SnowEnabled
	{
		get { return instance.snowEnabled; }
		// Turning snow on restores emission but re-pauses both systems while the game is paused,
		// so SmoothResume restarts them. Turning it off stops emission and calls Play, so flakes
		// already in the air finish instead of hanging frozen. Either way the choice is saved as 1
		// or 0.
		set
		{
			instance.snowEnabled = value;
			if (instance.snowEnabled)
			{
				instance.snowSystemTop.enableEmission = true;
				instance.snowSystemRight.enableEmission = true;

				if (GamePaused)
				{
					instance.snowSystemTop.Pause();
					instance.snowSystemRight.Pause();
				}
			}
			else
			{
				instance.snowSystemTop.enableEmission = false;
				instance.snowSystemRight.enableEmission = false;

				instance.snowSystemTop.Play();
				instance.snowSystemRight.Play();
			}
			PlayerPrefs.SetInt("snow", value ? 1 : 0);
		}
	}
	public bool cantPause { get; private set; }
	#endregion

	void Start()
	{
		camScroll = GetComponent<CameraScoll>();
		// The saved choice defaults to 1, so snow is on at first launch, and it goes through the
		// setter so the particle systems match it.
		GameController.SnowEnabled = PlayerPrefs.GetInt("snow", 1) == 1;
	}

	void Update()
	{
		// Only the first qualifying touch calls StartGame; gameStarted blocks respawning until
		// RestartGame or BackToStart clears it.
		if (TouchMask.TouchForGame && readyToPlay)
		{
			if (!gameStarted)
			{
				StartGame();
				gameStarted = true;
				playerIsDead = false;
			}

			// A held touch is reported only while unpaused, so OnTouch stays false during a pause.
			touching = !GamePaused;
		}
		else touching = false;

		if (!GamePaused && !PlayerIsDead && snowEnabled)
		{
			if(GameStarted)
			{
				// Start speed copies the player's horizontal speed, and Mathf.Lerp clamps its
				// factor: half the maximum speed gives 150 + 0.5 × 350 = 325 particles, and
				// anything at or above the maximum gives 500.
				snowSystemRight.startSpeed = snowSystemTop.startSpeed = PointToPointMovement.instance.Speed.x;
				snowSystemRight.emissionRate = snowSystemTop.emissionRate = Mathf.Lerp(minParticles, maxParticles, PointToPointMovement.instance.Speed.magnitude / MathConstants.PlayerMaxSpeed.magnitude);
			}
			else
			{
				// Before a run starts, the snow hangs still at the minimum rate.
				snowSystemRight.startSpeed = snowSystemTop.startSpeed = 0;
				snowSystemRight.emissionRate = snowSystemTop.emissionRate = minParticles;
			}
		}
	}

	private void StartGame()
	{
		SoundManager.instance.PlayBackgroundMusic();
		#region Player Spawn
		// The spawn point is 75 pixels left of the screen's left edge, on the z = 0 plane, and 3.5
		// units above the touch point's world height.
		playerSpawnPos = Camera.main.ScreenToWorldPoint(new Vector3(-75, 0));
		playerSpawnPos.z = 0;
		playerSpawnPos.y = Camera.main.ScreenToWorldPoint(Input.mousePosition).y + 3.5f;
		// A player left from an earlier run is destroyed first, so only one player exists.
		if (playerInstance != null) Destroy(playerInstance);
		playerInstance = Instantiate(playerPrefab) as GameObject;
		playerControl = playerInstance.GetComponent<PointToPointMovement>();
		playerInstance.SetActive(true);
		playerControl.itemHandler.ForceMapping();
		ShopManager.instance.SetSavedConfig(false);

		if (GameToUIPosition.instance)
			GameToUIPosition.instance.target = playerInstance.transform;
		#endregion
		#region Restart Everything
		// Position and start speed are set before camScroll.Init receives the controller and the
		// transform.
		playerInstance.transform.position = playerSpawnPos;
		playerControl.RestartGame();
		playerControl.Speed = MathConstants.PlayerStartSpeed;
		camScroll.Init(playerControl, playerInstance.transform);
		ScoreSystem.Instance.StartScoring();
		UI.instance.StartToGameScreen();
		GateGenerator.instance.StartGenerator();
		MeshBlocker.instance.StartGen();
		ParalaxDelta.ResetDelta();
		CoinGenerator.Instance.StartCoinGen();
		HelperArrowPool.instance.gameObject.SetActive(true);
		HelperArrowPool.instance.ResetPool();
		CloakSimulator.instance.PrepareStuff();
        UI.instance.StartToGameScreen();
		#endregion
	}

	/// <summary>
	/// Ends a run: kills and hides the player, shows game over and stops the generators. It leaves
	/// gameStarted set, so touches start nothing until RestartGame runs.
	/// </summary>
	public void StopGame()
	{
		SoundManager.instance.PlayMenuMusic();
		KillPlayer();
		playerInstance.SetActive(false);
		UI.instance.GameScreenToGameOver();
		MeshGenerator.instance.ClearMeshData();
		ScoreSystem.Instance.StopScoring();
		GateGenerator.instance.StopGenerator();
		HelperArrowPool.instance.ResetPool();
		MeshBlocker.instance.StopGen();
		ParalaxDelta.ResetDelta();
		ParalaxManager.StopAllLayers();
		CoinGenerator.Instance.ClearCoins();
	}

	/// <summary>
	/// Setting playerIsDead halts the snow updates in Update and the magnet display in GameStats.
	/// </summary>
	public void KillPlayer()
	{
		SoundManager.instance.PlayDeath();
		GameStats.instance.BeginFadingAway();
		PointToPointMovement.instance.animator.SetTrigger("stateChanged");
		PointToPointMovement.instance.animator.SetTrigger("dead");
		playerIsDead = true;
	}

	/// <summary>
	/// Clears gameStarted and gamePaused so the next game touch runs StartGame again; playerIsDead
	/// stays true until that touch.
	/// </summary>
	public void RestartGame()
	{
		transform.position = Vector3.zero;
		gameStarted = false;
		MeshGenerator.instance.Restart();
		MeshBlocker.instance.StartGen();
		gamePaused = false;
	}

	public void ShowLayers()
	{
		ParalaxDelta.ResetDelta();
		ParalaxManager.StartAllLayers();
	}

	/// <summary>
	/// Pauses the snow in mid-air, freezes the player animation and cancels a countdown in
	/// progress. Stopping by name works because ResumeGame starts SmoothResume by the same name.
	/// </summary>
	public void PauseGame()
	{
		snowSystemTop.Pause();
		snowSystemRight.Pause();
		gamePaused = true;
		PointToPointMovement.instance.animator.speed = 0;
		HelperArrowPool.instance.gameObject.SetActive(false);
		StopCoroutine("SmoothResume");
		UI.instance.resumeTimer.text = string.Empty;
		ScoreSystem.Instance.OnPause();
	}

	public void ResumeGame()
	{
		StartCoroutine("SmoothResume");
	}

	/// <summary>
	/// Shows 3, 2 and 1, one scaled-time second each, and only then clears gamePaused and restores
	/// animation, arrows, scoring and snow. cantPause is true for the whole countdown.
	/// </summary>
	System.Collections.IEnumerator SmoothResume()
	{
		cantPause = true;
		UI.instance.resumeTimer.text = "3";
		yield return new WaitForSeconds(1);
		UI.instance.resumeTimer.text = "2";
		yield return new WaitForSeconds(1);
		UI.instance.resumeTimer.text = "1";
		yield return new WaitForSeconds(1);
		gamePaused = false;
		PointToPointMovement.instance.animator.speed = 1;
		UI.instance.resumeTimer.text = string.Empty;
		HelperArrowPool.instance.gameObject.SetActive(true);
		ScoreSystem.Instance.OnResume();
		if (snowEnabled)
		{
			snowSystemTop.Play();
			snowSystemRight.Play();
		}
		
		cantPause = false;
	}

	/// <summary>
	/// Returns to the title state. It tears down like StopGame but without the game-over screen and
	/// stops only the mesh parallax layer. It sets the snow still and minimal, re-arms generation
	/// after 0.1 s and accepts touches one second later.
	/// </summary>
	public System.Collections.IEnumerator BackToStart()
	{
		readyToPlay = false;
		SoundManager.instance.PlayMenuMusic();
		KillPlayer();
		playerInstance.SetActive(false);
		MeshGenerator.instance.ClearMeshData();
		ScoreSystem.Instance.StopScoring();
		GateGenerator.instance.StopGenerator();
		HelperArrowPool.instance.ResetPool();
		MeshBlocker.instance.StopGen();
		ParalaxDelta.ResetDelta();
		ParalaxManager.MeshLayer.StopLayer();
		CoinGenerator.Instance.ClearCoins();

		snowSystemTop.startSpeed = snowSystemRight.startSpeed = 0;
		snowSystemTop.emissionRate = snowSystemRight.emissionRate = minParticles;

		snowSystemTop.Play();
		snowSystemRight.Play();

		yield return new WaitForSeconds(0.1f);
		transform.position = Vector3.zero;
		gameStarted = false;
		MeshBlocker.instance.StartGen();
		ParalaxManager.MeshLayer.StartLayer();
		gamePaused = false;
		yield return new WaitForSeconds(1);
		readyToPlay = true;
	}

	public void ChillTheSnow()
	{
		StartCoroutine(SnowCooler());
	}

	/// <summary>
	/// Step sizes are fixed from the first frame's deltaTime, so at a steady frame time the 0.5 s
	/// loop covers the whole distance: speed 10 at 0.02 s gives 0.4 per frame over 25 frames. The
	/// final assignments set the exact end values when frame times vary.
	/// </summary>
	System.Collections.IEnumerator SnowCooler()
	{
		float t = 0.5f;
		float speedRate = snowSystemTop.startSpeed * Time.deltaTime * 2;
		float emisRate = (snowSystemTop.emissionRate - minParticles) * Time.deltaTime * 2;
		while (t > 0)
		{
			snowSystemTop.startSpeed = snowSystemRight.startSpeed = Mathf.MoveTowards(snowSystemRight.startSpeed, 0, speedRate);
			snowSystemTop.emissionRate = snowSystemRight.emissionRate = Mathf.MoveTowards(snowSystemRight.emissionRate, minParticles, emisRate);
			t -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		snowSystemTop.startSpeed = snowSystemRight.startSpeed = 0;
		snowSystemTop.emissionRate = snowSystemRight.emissionRate = minParticles;
	}
}
