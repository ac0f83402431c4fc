/*
 * Shows the run's score, coins, multiplier, speed and magnet timer on UI labels. In Start it
 * subscribes to static change events and asks ScoreSystem to push the coin count once.
 * BeginFadingAway fades the magnet icon out over about a second.
 */
using UnityEngine;

public class GameStats : MonoBehaviour
{
	#region Singleton
	public static GameStats instance { get; private set; }
	void Awake() { instance = this; }
	#endregion

	public UILabel scoreLabel;
	public UILabel multiplicatorLabel;
	public UILabel speedLabel;
	public UILabel coinLabel;
	public UILabel magnetTime;
	public UISprite magnetSprite;

	private float lastTime;

	private string bil;
	private string mil;
	private string tho;
	private string hun;

	#region Static Functions
	/// <summary>
	/// Splits the value into base-1000 groups and pads a group to three digits only when a higher
	/// group is shown: 1234567 gives "1.234.567", 1005 gives "1.005", and 0 gives an empty string.
	/// </summary>
	public static string FormatScore(int score)
	{
		string m, p, s, d;

		float units = score % 1000;
		score /= 1000;
		float thousands = score % 1000;
		score /= 1000;
		float millions = score % 1000;
		score /= 1000;
		float billions = score % 1000;

		m = billions > 0 ? billions.ToString() + '.' : string.Empty;
		p = millions > 0 || m != string.Empty ? millions.ToString() + '.' : string.Empty;
		if (billions > 0)
		{
			p = millions < 100 ? '0' + p : p;
			p = millions < 10 ? '0' + p : p;
		}
		s = thousands > 0 || p != string.Empty ? thousands.ToString() + '.' : string.Empty;
		if (p != string.Empty)
		{
			s = thousands < 100 ? '0' + s : s;
			s = thousands < 10 ? '0' + s : s;
		}
		d = units > 0 || s != string.Empty ? units.ToString() : string.Empty;
		if (s != string.Empty)
		{
			d = units < 100 ? '0' + d : d;
			d = units < 10 ? '0' + d : d;
		}
		return m + p + s + d;
	}
	#endregion

	// Use this for initialization
	void Start()
	{
		ScoreSystem.onScoreChange += OnScoreChange;
		ScoreSystem.onCoinChange += OnCoinChange;
		ScoreSystem.onGateMultiplicatorChange += OnGateMultiplicatorChange;
		CoinMagnet.onMagnetTimeChange += OnMagnetTimeChange;
		PointToPointMovement.onSpeedChange += OnSpeedChange;
		ScoreSystem.Instance.UpdateCoinIndicator();
	}

	public void OnScoreChange(int abs)
	{
		scoreLabel.text = FormatScore(abs);
	}

	public void OnCoinChange(float val)
	{
		coinLabel.text = val.ToString("F0");
	}

	public void OnSpeedChange(float val)
	{
		if (GameController.GamePaused) return;

		// The raw speed is shown scaled by 1.5, so 20 reads "30.0 km/h".
		val *= 1.5f;

		speedLabel.text = val.ToString("F1") + " km/h";
	}

	public void OnGateMultiplicatorChange(float val)
	{
		multiplicatorLabel.text = val.ToString("F0");
	}

	public void OnMagnetTimeChange(float time)
	{
		if (GameController.PlayerIsDead)
			return;

		// Above one second the label shows whole seconds at full opacity. From one second down, it
		// shows one decimal and the alpha equals the time, so 0.4 shows "0.4" at 40% opacity.
		if (time > 1)
		{
			magnetTime.text = time.ToString("F0");
			magnetSprite.alpha = 1;

			return;
		}

		if (time > 0)
		{
			magnetTime.text = time.ToString("F1");
			magnetSprite.alpha = time;
			return;
		}

		magnetTime.text = string.Empty;
		magnetSprite.alpha = 0;
	}

	public void BeginFadingAway()
	{
		lastTime = 1;
		// FadeAway reschedules itself each frame, lowering alpha from 1 by the frame time until it
		// reaches zero.
		Invoke("FadeAway", 0);
	}

	void FadeAway()
	{
		if (magnetSprite.alpha > 0)
		{
			lastTime -= Time.deltaTime;
			magnetSprite.alpha = lastTime;
			if (lastTime > 0)
				Invoke("FadeAway", Time.deltaTime);

		}
	}
}
