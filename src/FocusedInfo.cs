/*
 * Shows two independent timed messages, for score and coins. Display sets the text, the duration
 * and full alpha, and Update counts down, fading each label and clearing its text once the time
 * runs out.
 */
using UnityEngine;


public class FocusedInfo : MonoBehaviour {
	
	public static FocusedInfo Instance {
		get {
			return instance;
		}
	}

	private static FocusedInfo instance;

	public UILabel scoreInfoLabel;
	public UILabel coinInfoLabel;

	private bool scoreInfoActive;
	private bool coinInfoActive;

	private float remScoreTime;
	private float remCoinInfoTime;

	void Awake() {
		instance = this;
	}

	void Update() {

		if(scoreInfoActive) {
			remScoreTime -= Time.deltaTime;
			// Alpha is remaining time over 0.5, so fading happens only in the last half second:
			// with 1.5 s set, it is 2 at 1 s left and 0.5 at 0.25 s left.
			scoreInfoLabel.alpha = remScoreTime / 0.5f;
			if(remScoreTime < 0f) {
				scoreInfoActive = false;
				scoreInfoLabel.text = string.Empty;
			}
		}

		if(coinInfoActive) {
			remCoinInfoTime -= Time.deltaTime;
			coinInfoLabel.alpha = remCoinInfoTime / 0.5f;
			if(remCoinInfoTime < 0f) {
				coinInfoActive = false;
				coinInfoLabel.text = string.Empty;
			}
		}
	}

	public void DisplayScoreInfo(string message,float time = 1.5f) {
		scoreInfoLabel.text = message;
		remScoreTime = time;
		scoreInfoActive = true;
		scoreInfoLabel.alpha = 1f;
	}

	public void DisplayCoinInfo(string message,float time = 1.5f) {
		coinInfoLabel.text = message;
		remCoinInfoTime = time;
		coinInfoActive = true;
		coinInfoLabel.alpha = 1f;
	}
}
