using UnityEngine;

/// <summary>
/// Accumulates score while a run is recorded and holds the coin balance.
/// </summary>
public class ScoreSystem : MonoBehaviour {
	/// <summary>
	/// Coin balance given when no save exists.
	/// </summary>
	private const int coinStart = 50;
	#region Static Variables and Status
	private static ScoreSystem instance;

	public static ScoreSystem Instance
	{
		get { return instance; }
	}
	#endregion
	#region Static Events
	public static SingleParamEventInt onScoreChange;
	public static SingleParamEventFloat onCoinChange;
	public static SingleParamEventFloat onGateMultiplicatorChange;
	#endregion

	#region Public Members
	public int GateMultiplicator
	{
		get { return gateMultiplicator;}
		set { gateMultiplicator = value;
			gateMultiplicator = gateMultiplicator < 1 ? 1 : gateMultiplicator;
			if(onGateMultiplicatorChange != null)
				onGateMultiplicatorChange(gateMultiplicator);
		}
	}

	public float GateDistanceReduction
	{
		get {
			// Run length in ms as a fraction of 2 minutes, capped at 1. For example, 60 s gives
			// 0.5.
			return (LevelDuration > 120000.0f?120000.0f:LevelDuration) / 120000.0f;
		}
	}

	public float Score
	{
		get { return score; }
		set { score = value; if(onScoreChange != null) onScoreChange((int)score); }
	}

	public int Coins
	{
		get { return coins; }
		set { coins = value; if(onCoinChange != null) onCoinChange(coins); }
	}

	public float TimeMultiplicator
	{
		// Grows by 1 for each minute of run time, so at 2 minutes it is 3.
		get { return 1f + timeMultiplicator; }
	}

	public float LevelDuration
	{
		get { return ( endTime - startTime ); }
	}
	#endregion

	#region Private Members
	int gateMultiplicator;
	float speedMultiplicator;
	float score;
	int coins;
	float timeMultiplicator;
	#endregion
	#region Timing
	bool recordScore;
	float startTime;
	float lastFrameTime;
	float deltaTime;
	float currentFrameTime;
	float endTime;
	float pauseTime;
	#endregion

	void Awake()
	{
		instance = this;
		LoadCoins ();
	}

	// Use this for initialization
	void Start () {
		PointToPointMovement.onSpeedChange += OnSpeedChange;
	}
	
	// Update is called once per frame
	void Update () {
		if (recordScore && !GameController.GamePaused) {
			currentFrameTime = Time.timeSinceLevelLoad;
			deltaTime = currentFrameTime - lastFrameTime;
			// Score rate is 500 per second times the gate, speed and time factors, doubled while
			// the cloak is on.
			Score += deltaTime * 500.0f * GateMultiplicator * speedMultiplicator * TimeMultiplicator * (CloakSimulator.CloakEnabled? 2:1);
			lastFrameTime = currentFrameTime;
			timeMultiplicator = LevelDuration / 60000.0f;
		}
		// Updated every frame, so LevelDuration keeps tracking the clock after StopScoring.
		endTime = Time.time * 1000f;
		pauseTime += Time.deltaTime;
	}

	public void OnSpeedChange(float val)
	{
		// At medium speed the factor is 2.
		speedMultiplicator = 1 + val/MathConstants.PlayerMediumSpeed.magnitude;
	}

	/// <summary>
	/// Starts the scoring system count performance.
	/// </summary>
	public void StartScoring()
	{
		recordScore = true;

		GateMultiplicator = 1;
		score = 0;
		timeMultiplicator = 0;

		startTime = Time.time * 1000f;
		lastFrameTime = Time.timeSinceLevelLoad;
		UpdateCoinIndicator ();
	}

	/// <summary>
	/// Stops the scoring system count.
	/// </summary>
	public void StopScoring()
	{
		recordScore = false;
		endTime = Time.time * 1000f;
	}

	public void LoadCoins()
	{
		Coins = PlayerPrefs.GetInt ("coins", coinStart);
	}

	public void SaveCoins()
	{
		PlayerPrefs.SetInt ("coins", Coins);
	}

	public void UpdateCoinIndicator()
	{
		// Reassigning raises onCoinChange so the display refreshes.
		Coins = Coins;
	}

	public void OnPause()
	{
		pauseTime = 0;
	}

	public void OnResume()
	{
		// Shifts the start forward by the paused span so pauses do not count toward duration.
		startTime += pauseTime * 1000f;
	}
}
