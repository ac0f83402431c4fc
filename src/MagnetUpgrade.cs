/*
 * Shows a three-slot window over the levels list: Start and both move overrides copy entries index
 * to index+2 into selectedLevels and the slot labels, then CheckUnlockStatus sets each slot's
 * sprite from the saved magnet state. Start disables prev, and each move enables the opposite
 * button and disables its own at the list's end. The list needs at least index+3 entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagnetUpgrade : ShopList 
{
	public int[] selectedLevels{get; private set;}

	public UILabel label_slot_I;
	public UILabel label_slot_II;
	public UILabel label_slot_III;
	public List<int> levels;



	void Start()
	{
		selectedLevels = new int[3];

		prevBut.isEnabled = false;

		selectedLevels[0] = levels[index];
		SetItemToLevel( label_slot_I, levels[index] );
		selectedLevels[1] = levels[index+1];
		SetItemToLevel( label_slot_II, levels[index+1] );
		selectedLevels[2] = levels[index+2];
		SetItemToLevel( label_slot_III, levels[index+2] );

		CheckUnlockStatus();
	}

	public override void MoveOneWindowBack ()
	{
		index--;
		
		nextBut.isEnabled = true;
		selectedLevels[0] = levels[index];
		SetItemToLevel( label_slot_I, levels[index] );
		selectedLevels[1] = levels[index+1];
		SetItemToLevel( label_slot_II, levels[index+1] );
		selectedLevels[2] = levels[index+2];
		SetItemToLevel( label_slot_III, levels[index+2] );

		if(index<=0)
		{
			prevBut.isEnabled = false;
		}

		CheckUnlockStatus();
	}

	public override void MoveOneWindowForward ()
	{
		index++;
		
		prevBut.isEnabled = true;
		selectedLevels[0] = levels[index];
		SetItemToLevel( label_slot_I, levels[index] );
		selectedLevels[1] = levels[index+1];
		SetItemToLevel( label_slot_II, levels[index+1] );
		selectedLevels[2] = levels[index+2];
		SetItemToLevel( label_slot_III, levels[index+2] );

		// The last window starts at Count-3: with 5 levels, index 2 shows entries 2 to 4 and
		// disables next.
		if(index>=levels.Count-3)
		{
			nextBut.isEnabled = false;
		}

		CheckUnlockStatus();
	}

	void SetItemToLevel( UILabel item, int level )
	{
		item.text = level + string.Empty;
	}

	protected override void CheckUnlockStatus()
	{
		// CheckMagnetUpgrade's result indexes unlockPhases, so it must be 0 to 3.
		slot_I.spriteName = MathConstants.unlockPhases[SavedConfig.instance.CheckMagnetUpgrade(selectedLevels[0])];
		slot_II.spriteName = MathConstants.unlockPhases[SavedConfig.instance.CheckMagnetUpgrade(selectedLevels[1])];
		slot_III.spriteName = MathConstants.unlockPhases[SavedConfig.instance.CheckMagnetUpgrade(selectedLevels[2])];
	}
}
