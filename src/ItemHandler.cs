/*
 * Dresses a character through five sprite slots, each of whose first animation clip holds one
 * frame per item. ForceMapping builds a map from frame name to frame index for each slot, and the
 * Set methods look up an item name and show that frame. OnEnable applies the items stored in the
 * saved config.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemHandler : MonoBehaviour {
	public Uni2DSprite headSlot;
	public Uni2DSprite neckClothSlot;
	public Uni2DSprite jacketSlot;
	public Uni2DSprite sleevesSlotFront;
	public Uni2DSprite sleevesSlotBack;

	private Hashtable headSlotCorel;
	private Hashtable neckClothSlotCorel;
	private Hashtable jacketSlotCorel;
	private Hashtable sleevesFrontSlotCorel;
	private Hashtable sleevesBackSlotCorel;
	
	private bool mappedItems;

	void Awake() {
		ForceMapping();
	}

	/// <summary>
	/// Builds the maps once.
	/// </summary>
	public void ForceMapping() {
		// Later calls do nothing, so callers may invoke it before using the Set methods.
		if(!mappedItems) {
			MakeHeadMapping();
			MakeNeckMapping();
			MakeJacketMapping();
			MakeSleevesMapping();
			mappedItems = true;
		}
	}

	void OnEnable() {
		// Awake has already built the maps when this runs, and SavedConfig.instance must be set.
		SetHeadItem(SavedConfig.instance.headSlot);
		SetNecktem(SavedConfig.instance.neckSlot);
		SetJacketItem(SavedConfig.instance.jacketSlot,SavedConfig.instance.sleeveRightSlot,SavedConfig.instance.sleeveLeftSlot);
	}
	
	private void MakeHeadMapping() {
		headSlotCorel        =  new Hashtable();
		
		List<Uni2DAnimationFrame>  list = headSlot.spriteAnimation.GetClipByIndex(0).frames;
		
		for(int i=0;i<list.Count;i++) {
			// Hashtable.Add throws on a repeated key, so frame names must be unique within a clip.
			headSlotCorel.Add(list[i].name,i);
		}
	}
	
	private void MakeNeckMapping() {
		neckClothSlotCorel        =  new Hashtable();
		
		List<Uni2DAnimationFrame>  list = neckClothSlot.spriteAnimation.GetClipByIndex(0).frames;
		
		for(int i=0;i<list.Count;i++) {
			neckClothSlotCorel.Add(list[i].name,i);
		}
	}
	
	private void MakeJacketMapping() {
		jacketSlotCorel        =  new Hashtable();
		
		List<Uni2DAnimationFrame>  list = jacketSlot.spriteAnimation.GetClipByIndex(0).frames;
		
		for(int i=0;i<list.Count;i++) {
			jacketSlotCorel.Add(list[i].name,i);
		}
	}

	private void MakeSleevesMapping() {
		sleevesFrontSlotCorel        =  new Hashtable();
		
		List<Uni2DAnimationFrame>  list = sleevesSlotFront.spriteAnimation.GetClipByIndex(0).frames;
		
		for(int i=0;i<list.Count;i++) {
			sleevesFrontSlotCorel.Add(list[i].name,i);
		}

		sleevesBackSlotCorel        =  new Hashtable();
		
		List<Uni2DAnimationFrame>  listBack = sleevesSlotBack.spriteAnimation.GetClipByIndex(0).frames;
		
		for(int i=0;i<listBack.Count;i++) {
			sleevesBackSlotCorel.Add(listBack[i].name,i);
		}
	}
	
	public void SetHeadItem(string realName) {
		// A name with no frame reads as null, and the cast to int then throws.
		int index = (int)headSlotCorel[realName];
		
		headSlot.spriteAnimation.FrameIndex = index;
	}
	
	public void SetNecktem(string realName) {
		int index = (int)neckClothSlotCorel[realName];
		
		neckClothSlot.spriteAnimation.FrameIndex = index;
	}
	
	/// <summary>
	/// OnEnable passes the right-sleeve name as the front sleeve and the left-sleeve name as the
	/// back sleeve.
	/// </summary>
	public void SetJacketItem(string realName,string realNameFront,string realNameBack) {
		int index = (int)jacketSlotCorel[realName];
		
		jacketSlot.spriteAnimation.FrameIndex = index;

		index = (int)sleevesFrontSlotCorel[realNameFront];
		sleevesSlotFront.spriteAnimation.FrameIndex = index;

		index = (int)sleevesBackSlotCorel[realNameBack];
		sleevesSlotBack.spriteAnimation.FrameIndex = index;
	}
}
