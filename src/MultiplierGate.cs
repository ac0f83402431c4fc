/*
 * Handles multiplier gates: an airborne pass scores a jump bonus, adds 2 to the gate multiplier
 * and restarts the player's speed boost, while a ground pass adds 1. Misses cut the multiplier to
 * two thirds, rounded down. The arrow helper goes back to its pool once its peak is reached or the
 * gate is disabled.
 */
using UnityEngine;

public class MultiplierGate : GateLogic 
{
	protected override void OnTriggerEvent ()
	{
		if(!PointToPointMovement.instance.OnGroundLevel)
		{
			// The bonus grows with jump distance and speed: 2 and 10 give 500, shown as +500 but
			// added as 1500 with a time multiplier of 1.5 and cloak on.
			float addValue = PointToPointMovement.instance.JumpDistance*PointToPointMovement.instance.Speed.magnitude*25;

			ScoreSystem.Instance.Score += (addValue)*ScoreSystem.Instance.TimeMultiplicator*(CloakSimulator.CloakEnabled ? 2 : 1);
			ScoreSystem.Instance.GateMultiplicator += 2;
			
			FocusedInfo.Instance.DisplayScoreInfo("+"+addValue.ToString("F0"),1.5f);

			// Every coroutine on the player is stopped before SpeedBoost restarts at 1.1 times the
			// current speed.
			PointToPointMovement.instance.StopAllCoroutines();
			PointToPointMovement.instance.StartCoroutine("SpeedBoost", PointToPointMovement.instance.Speed * 1.1f);

			SoundManager.instance.PlayGateFly();
		}
		else
		{
			ScoreSystem.Instance.GateMultiplicator++;
			SoundManager.instance.PlayGateNormal();
		}
		GateTriggered();
	}
	
	protected override void OnMissBelowEvent ()
	{
		// Truncates, so 10 becomes 6 and 1 becomes 0.
		ScoreSystem.Instance.GateMultiplicator = (int)(ScoreSystem.Instance.GateMultiplicator*.666f);
		GateMissed();

		SoundManager.instance.PlayGateMiss();
	}

	protected override void OnMissAboveEvent ()
	{
		// Passing at or above the top of the screen counts like an air pass, without raising the
		// multiplier.
		if (mTarget.position.y >= worldTopPoint.y)
		{
			float addValue = PointToPointMovement.instance.JumpDistance * PointToPointMovement.instance.Speed.magnitude * 25;

			ScoreSystem.Instance.Score += addValue * ScoreSystem.Instance.TimeMultiplicator * (CloakSimulator.CloakEnabled ? 2 : 1);

			FocusedInfo.Instance.DisplayScoreInfo("+" + addValue.ToString("F0"), 1.5f);

			GateTriggered();

			SoundManager.instance.PlayGateNormal();
		}
		else
		{
			ScoreSystem.Instance.GateMultiplicator = (int)(ScoreSystem.Instance.GateMultiplicator*.666f);
			GateMissed();
			
			SoundManager.instance.PlayGateMiss();
		}
	}

	protected override void UpdateHelperArrow()
	{
		arrowHelper.HorizontalPercentToWorldPoint(distPercent,mainCamera.WorldToViewportPoint(worldEntryPoint).y,cDist*MathConstants.distanceMultiplicator);
		if(activeArrowHelper && arrowHelper.PeakReached)
		{
			HelperArrowPool.instance.RecicleMultArrowHelper(arrowHelper);
			arrowHelper.gameObject.SetActive(false);
			arrowHelper = null;
			activeArrowHelper = false;
		}
	}
	
	protected override void DisableEvent()
	{
		if(arrowHelper!=null)
		{
			HelperArrowPool.instance.RecicleMultArrowHelper(arrowHelper);
			arrowHelper.gameObject.SetActive(false);
			arrowHelper = null;
		}
		activeArrowHelper = false;
	}
}
