/*
 * A trigger that stops the game when a Player-tagged collider enters it.
 */
using UnityEngine;

public class DeathManagement : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D obj) {

		if(obj.CompareTag("Player")) {
			StopGame();
		}
	}

	void StopGame() {
		GameController.instance.StopGame();
	}
}
