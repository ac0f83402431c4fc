/*
 * Pages a three-slot window over the levels list, writing each level number into a label and
 * setting each slot sprite from that level's unlock state. Start creates selectedLevels and fills
 * the window at the current index. Each move shifts index by one, refills the labels, and checks
 * unlock state again through SavedConfig.CheckSkiLevel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkiUpgrade : ShopList {
	public UILabel label_slot_I;
	public UILabel label_slot_II;
	public UILabel label_slot_III;

	public List<int> levels;

	private int lastLevel = 1;

	public int[] selectedLevels { get; private set; }


	void Start() {
		selectedLevels = new int[3];
		prevBut.isEnabled = false;

		// levels needs at least three entries for index+2 to stay in range.
		selectedLevels[0] = levels[index];
		SetItemToLevel(label_slot_I,  levels[index]);
		selectedLevels[1] = levels[index+1];
		SetItemToLevel(label_slot_II,  levels[index+1]);
		selectedLevels[2] = levels[index+2];
		SetItemToLevel(label_slot_III,  levels[index+2]);

		CheckUnlockStatus();
	}

	#region implemented abstract members of ShopList

	public override void MoveOneWindowBack ()
	{
		index--;

		nextBut.isEnabled = true;

		selectedLevels[0] = levels[index];
		SetItemToLevel(label_slot_I,  levels[index]);
		selectedLevels[1] = levels[index+1];
		SetItemToLevel(label_slot_II,  levels[index+1]);
		selectedLevels[2] = levels[index+2];
		SetItemToLevel(label_slot_III,  levels[index+2]);
		// Only a back move reaches start index 0, so prev is turned off only here.
		if(index <= 0)
			prevBut.isEnabled = false;
		
		CheckUnlockStatus();
	}

	public override void MoveOneWindowForward ()
	{
		index++;

		prevBut.isEnabled = true;

		selectedLevels[0] = levels[index];
		SetItemToLevel(label_slot_I,  levels[index]);
		selectedLevels[1] = levels[index+1];
		SetItemToLevel(label_slot_II,  levels[index+1]);
		selectedLevels[2] = levels[index+2];
		SetItemToLevel(label_slot_III,  levels[index+2]);
		// With 11 levels the last start index is 8, which shows list positions 8 to 10. That is
		// where next turns off.
		if(index >= levels.Count - 3)
			nextBut.isEnabled = false;

		CheckUnlockStatus();
	}

	private void SetItemToLevel(UILabel item, int level) {
		item.text = level + string.Empty;
	}

	#endregion

	#region implemented abstract members of ShopList

	/// <summary>
	/// The value from CheckSkiLevel is used directly as an index into unlockPhases, so it has to
	/// fall within that array.
	/// </summary>
	protected override void CheckUnlockStatus ()
	{
		slot_I.spriteName =  MathConstants.unlockPhases[SavedConfig.instance.CheckSkiLevel(selectedLevels[0])];
		slot_II.spriteName = MathConstants.unlockPhases[SavedConfig.instance.CheckSkiLevel(selectedLevels[1])];
		slot_III.spriteName= MathConstants.unlockPhases[SavedConfig.instance.CheckSkiLevel(selectedLevels[2])];
	}

	#endregion
}
