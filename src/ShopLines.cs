/*
 * Scrolls one of two sets of transforms by moveOffset. index picks set_a or set_b, and the up and
 * down buttons are enabled from where the chosen set's first and last entries sit.
 */
using UnityEngine;

public class ShopLines : MonoBehaviour {
	private int index;

	public UIButton upBut;
	public UIButton downBut;
	public Vector3 moveOffset;

	public Transform[] set_a;
	public Transform[] set_b;

	public Transform[] lines { get {return index == 0 ? set_a : set_b;}}

	void Start() {
		CheckButons();
	}

	public void MoveUp() {
		// A step up happens only while the first line is still above moveOffset.y. Otherwise the
		// press just rechecks the buttons.
		if(lines[0].localPosition.y > moveOffset.y) {
			for(int i=0; i<lines.Length; i++)
				lines[i].localPosition -= moveOffset;
		}

		CheckButons();
	}

	public void MoveDown() {
		if(lines[lines.Length-1].localPosition.y < -moveOffset.y) {
			for(int i=0; i<lines.Length; i++)
				lines[i].localPosition += moveOffset;
		}

		CheckButons();
	}

	private void CheckButons() {
		upBut.isEnabled = downBut.isEnabled = true;
		if(lines[lines.Length-1].localPosition.y >= -moveOffset.y)
			downBut.isEnabled = false;
		if(lines[0].localPosition.y <= moveOffset.y)
			upBut.isEnabled = false;
	}

	/// <summary>
	/// Switching sets reruns the button check, because the other set may sit at a different scroll
	/// position.
	/// </summary>
	public void MakeIndexTwo() {
		index = 1;
		CheckButons();
	}

	public void MakeIndexOne() {
		index = 0;
		CheckButons();
	}

}
