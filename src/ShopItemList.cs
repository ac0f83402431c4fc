/*
 * Shows a three-slot window over the realNames sprite list, paged one entry at a time by the prev
 * and next buttons, and puts a lock-state sprite on each visible entry. Init has to run before
 * either move method, because it creates selectedSprites and places the window at the start. Each
 * move shifts index by one, refills the three slots, and reads the unlock state again from
 * SavedConfig.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemList : ShopList {
	public UISprite unlockstatus_I;
	public UISprite unlockstatus_II;
	public UISprite unlockstatus_III;

	public List<string> realNames;

	public string[] selectedSprites { get; private set; }


	public void Init() {
		selectedSprites = new string[3];
		index = 0;
		prevBut.isEnabled = false;
		nextBut.isEnabled = true;
		// realNames needs at least three entries, or index+2 runs out of range here.
		selectedSprites[0] = slot_I.spriteName = realNames[index];
		selectedSprites[1] = slot_II.spriteName = realNames[index+1];
		selectedSprites[2] = slot_III.spriteName = realNames[index+2];

		CheckUnlockStatus();
	}

	#region implemented abstract members of ShopList

	public override void MoveOneWindowBack ()
	{
		index--;

		nextBut.isEnabled = true;

		selectedSprites[0] = slot_I.spriteName = realNames[index];
		selectedSprites[1] = slot_II.spriteName = realNames[index+1];
		selectedSprites[2] = slot_III.spriteName = realNames[index+2];

		// Only a back move can reach the first window, so only this method turns prev off. For
		// example, index 1 going to 0 disables it.
		if(index <= 0)
			prevBut.isEnabled = false;
		
		CheckUnlockStatus();
	}

	public override void MoveOneWindowForward ()
	{
		index++;

		prevBut.isEnabled = true;

		selectedSprites[0] = slot_I.spriteName = realNames[index];
		selectedSprites[1] = slot_II.spriteName = realNames[index+1];
		selectedSprites[2] = slot_III.spriteName = realNames[index+2];

		// With 5 names the last start index is 2, which shows entries 2, 3 and 4. Reaching it
		// turns next off, so index+2 never passes the end.
		if(index >= realNames.Count - 3)
			nextBut.isEnabled = false;


		CheckUnlockStatus();
	}

	#endregion

	#region implemented abstract members of ShopList

	protected override void CheckUnlockStatus ()
	{
		// unlockedStatus must hold an entry for every name in realNames; phase 1 marks unlocked
		// and phase 2 (available) the rest.
		unlockstatus_I.spriteName =  MathConstants.unlockPhases[(bool)SavedConfig.instance.unlockedStatus[selectedSprites[0]] == true ?  1: 2];
		unlockstatus_II.spriteName = MathConstants.unlockPhases[(bool)SavedConfig.instance.unlockedStatus[selectedSprites[1]] == true ?  1: 2];
		unlockstatus_III.spriteName= MathConstants.unlockPhases[(bool)SavedConfig.instance.unlockedStatus[selectedSprites[2]] == true ?  1: 2];
	}

	#endregion
}
