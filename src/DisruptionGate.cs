/*
 * A gate where passing through the trigger kills the player and counts as a miss, while going
 * above or below counts as triggered and plays the normal gate sound. Its arrow helper comes from
 * the disruption pool and goes back when the arrow peaks or the gate is disabled.
 */
using UnityEngine;

public class DisruptionGate : GateLogic {

	protected override void OnMissAboveEvent ()
	{
		GateTriggered();
		SoundManager.instance.PlayGateNormal();
	}

	protected override void OnMissBelowEvent ()
	{
		GateTriggered();
		SoundManager.instance.PlayGateNormal();
	}

	protected override void OnTriggerEvent ()
	{
		GameController.instance.KillPlayer();
		GateMissed();
	}

	protected override void UpdateHelperArrow() {
		arrowHelper.HorizontalPercentToWorldPoint(distPercent,mainCamera.WorldToViewportPoint(worldEntryPoint).y,cDist * MathConstants.distanceMultiplicator);
		// The helper is returned only while activeArrowHelper is set, and clearing it stops repeat
		// returns.
		if(activeArrowHelper && arrowHelper.PeakReached) {

			HelperArrowPool.instance.RecicleDisrArrowHelper(arrowHelper);
			arrowHelper.gameObject.SetActive(false);
			arrowHelper = null;
			activeArrowHelper = false;

		}
	}

	protected override void DisableEvent ()
	{
		if(arrowHelper != null) {
			HelperArrowPool.instance.RecicleDisrArrowHelper(arrowHelper);
			arrowHelper.gameObject.SetActive(false);
			arrowHelper = null;
		}
		activeArrowHelper = false;
	}
}
