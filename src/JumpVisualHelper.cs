/*
 * Marks a jump span: a top bar scaled to the span's width, centred at height 3.1, plus fill
 * markers every 0.5 units at height -1.
 */
using UnityEngine;

public class JumpVisualHelper : MonoBehaviour {
	public Transform top;
	public GameObject fillTemplate;

	private Transform[] parts;
	private GameObject go;
	private Vector3 pos;

	void Start() {
		parts = new Transform[30];

		for(int i=0;i<30;i++) {
			go = Instantiate(fillTemplate) as GameObject;
			parts[i] = go.transform;
			parts[i].parent = transform;
			go.SetActive(false);
		}
	}

	public void SetVisualHelper(float start, float end) {
		top.localScale = new Vector3(end-start,1);
		top.gameObject.SetActive(true);
		
		pos.x = (start+end)/2;
		pos.y = 3.1f;
		
		top.position = pos;
		
		pos.y = -1;
		
		int cont = 0;
		// Start 0 and end 2 give markers at 0, 0.5, 1, 1.5 and 2, five in all; only 30 exist,
		// enough for a span of 14.5 units.
		for(float x=start;x<=end;x+=0.5f) {
			pos.x = x;
			parts[cont].gameObject.SetActive(true);
			parts[cont].position = pos;
			cont++;
		}
	}

	/// <summary>
	/// Hides all 30 markers, however many the last span used.
	/// </summary>
	public void HideHelper() {
		top.gameObject.SetActive(false);
		for(int i=0;i<parts.Length;i++) {
			parts[i].gameObject.SetActive(false);
		}
	}
}
