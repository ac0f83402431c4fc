/*
 * Scores passes through a chain of gates linked by previousGate and nextGate, and hands one helper
 * arrow down that chain. The score state is static, so all gates share the streak, running total
 * and pass counter, and the last gate (no nextGate) clears it on a pass or a miss. The first gate
 * places the arrow by distance. Later gates take the arrow over once their imActive flag is set,
 * and the last gate returns it to the pool.
 */
using UnityEngine;

public class TunelGate : GateLogic {
	public TunelGate previousGate, nextGate;
	public bool imActive;

	/// <summary>
	/// These are static, so every TunelGate shares them: the running chain total shown to the
	/// player and the score of the latest pass.
	/// </summary>
	private static float cScore, thisGateScore;
	private static int streak = 1, scoreMult;

	protected override void OnMissAboveEvent() {
		streak = 1;
		if (nextGate == null) {
			ResetScoreMaker();
		}

		SoundManager.instance.PlayGateMiss();
		GateMissed();
	}

	protected override void OnMissBelowEvent() {
		streak = 1;
		if (nextGate == null) {
			ResetScoreMaker();
		}

		SoundManager.instance.PlayGateMiss();
		GateMissed();
	}

	protected override void OnTriggerEvent() {
		UpdateScore();

		// A pass below medium speed stops every coroutine on the mover and restarts SpeedBoost,
		// aiming at 10% above the current speed.
		if (PointToPointMovement.instance.Speed.magnitude < MathConstants.PlayerMediumSpeed.magnitude) {
			PointToPointMovement.instance.StopAllCoroutines();
			PointToPointMovement.instance.StartCoroutine("SpeedBoost", PointToPointMovement.instance.Speed * 1.1f);
		}

		if (nextGate == null) {
			ResetScoreMaker();
		}

		SoundManager.instance.PlayGateTunel();
		GateTriggered();
	}


	protected override void UpdateHelperArrow() {
		if (previousGate == null) {
			arrowHelper.HorizontalPercentToWorldPoint(distPercent, mainCamera.WorldToViewportPoint(worldEntryPoint).y, cDist * MathConstants.distanceMultiplicator);

			if (activeArrowHelper && arrowHelper.PeakReached && OnScreen()) {
				if (nextGate != null) {
					nextGate.imActive = true;
					imActive = false;
				} else {
					HelperArrowPool.instance.RecicleTunelArrowHelper(arrowHelper);
					arrowHelper.gameObject.SetActive(false);
					arrowHelper = null;
					activeArrowHelper = false;
					imActive = false;
				}
			}
		} else if (imActive) {
			arrowHelper.HorizontalPercentToWorldPoint(0.925f, mainCamera.WorldToViewportPoint(worldEntryPoint).y, -1);

			if (OnScreen()) {
				if (nextGate != null) {
					nextGate.imActive = true;
					imActive = false;
				} else {
					HelperArrowPool.instance.RecicleTunelArrowHelper(arrowHelper);
					arrowHelper.gameObject.SetActive(false);
					arrowHelper = null;
					activeArrowHelper = false;
					imActive = false;
				}
			}
		}
	}

	private bool OnScreen() {
		return mainCamera.WorldToViewportPoint(mTrans.position).x <= 1.05f; // floating point imprecision, add a little more
	}

	private void UpdateScore() {
		// Every fourth pass raises the global gate multiplier by one and restarts this count at
		// zero.
		scoreMult++;

		if (scoreMult >= 4) {
			ScoreSystem.Instance.GateMultiplicator++;
			scoreMult = 0;
		}

		// For example, speed 20, streak 3 and GateMultiplicator 5 give 20 * 3 * 1 = 60. The global
		// score then adds that amount times TimeMultiplicator, doubled while the cloak is on.
		thisGateScore = PointToPointMovement.instance.Speed.magnitude * streak * (ScoreSystem.Instance.GateMultiplicator / 5f);
		ScoreSystem.Instance.Score += thisGateScore * ScoreSystem.Instance.TimeMultiplicator * (CloakSimulator.CloakEnabled ? 2 : 1);
		cScore += thisGateScore;

		FocusedInfo.Instance.DisplayScoreInfo("+" + cScore.ToString("F0"), 1.5f);
		streak++;
	}

	private void ResetScoreMaker() {
		streak = 1;
		cScore = 0;
		scoreMult = 0;
	}
		
	protected override void DisableEvent() {
		if (nextGate == null && arrowHelper != null) {
			HelperArrowPool.instance.RecicleTunelArrowHelper(arrowHelper);
			arrowHelper.gameObject.SetActive(false);
			arrowHelper = null;
		}
		
		activeArrowHelper = false;
	}
}
