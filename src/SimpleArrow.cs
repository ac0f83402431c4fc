/*
 * Passes arrow animation events to the parent HighScoreAnim, either starting another arrow or
 * recycling this one.
 */
using UnityEngine;

public class SimpleArrow : MonoBehaviour {
	public HighScoreAnim parentScript;

	public void PlayAnother() {
		parentScript.StartAnother();
	}

	public void RecicleThis() {
		parentScript.Recicle(gameObject);
	}
}
