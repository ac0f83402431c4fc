/*
 * Lends pooled objects to play "highscore_anim": each enable starts one at (40,50), Recicle
 * returns a single object and OnDisable returns all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighScoreAnim : MonoBehaviour {
	public List<GameObject> objects;

	private List<GameObject> enabledObj;

	void OnEnable() {
		StartAnother();
	}

	void OnDisable() {
		for(int i=0;i<enabledObj.Count;i++) {
			enabledObj[i].SetActive(false);
			objects.Add(enabledObj[i]);
		}

		enabledObj.Clear();
	}

	public void StartAnother() {
		// At least one free object is needed here; an empty list fails at index 0.
		GameObject go = objects[0];
		objects.RemoveAt(0);
		go.SetActive(true);

		go.transform.localPosition = new Vector3(40,50);
		go.animation.PlayQueued("highscore_anim");

		if(enabledObj == null)
			enabledObj = new List<GameObject>();

		enabledObj.Add(go);
	}

	public void Recicle(GameObject go) {
		go.SetActive(false);
		objects.Add(go);
		enabledObj.Remove(go);
	}
}
