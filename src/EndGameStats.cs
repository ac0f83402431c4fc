/*
 * On every enable, fills the end-of-game labels, records the score in HighScoreManager and saves
 * coins. The continue button stays disabled until EnableContinue runs one second later, which also
 * resets the magnet fields.
 */
using UnityEngine;

public class EndGameStats : MonoBehaviour {

	public static EndGameStats instance { get; private set; }
	public UILabel scoreLabel;
	public UILabel timeLabel;
	public UILabel coinLabel;
	public UILabel worthScore;
	private const string notWorthy = "Score not worthy of HighScore";

	public UIButton continueBut;
	void Awake() {
		instance = this;
	}
	void OnEnable() {
		continueBut.isEnabled = false;
		int score = (int)ScoreSystem.Instance.Score;
		int timeL = (int)ScoreSystem.Instance.LevelDuration;
		scoreLabel.text = GameStats.FormatScore(score);
		timeLabel.text = CommonLibrary.FormatTime(timeL);
		coinLabel.text = ScoreSystem.Instance.Coins.ToString("F0");
		int position = HighScoreManager.instance.AddScore(score,timeL);
		ScoreSystem.Instance.SaveCoins();
		// Any position above 5 is outside the top five.
		if(position > 5) {
			worthScore.text = notWorthy;
		}else{
			worthScore.text = "Nr " + position + " in HighScore";
		}
		// The one-second delay keeps the continue button disabled until EnableContinue runs.
		Invoke("EnableContinue",1);
	}

	void EnableContinue() {
		continueBut.isEnabled = true;
		MagnetController.instance.ResetFields();
	}
}
