/*
 * Cycles through tip messages with wraparound in both directions and labels each with its 1-based
 * number.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpManager : MonoBehaviour {
	public static HelpManager instance								{get; private set;} 

	public List<string> messages;
	public UILabel textArea;
	public UILabel tipIndex;

	/// <summary>
	/// Starts at -1 so Start's NextMessage shows the first message.
	/// </summary>
	private int index						= -1;

	void Awake() {
		instance = this;
	}

	void Start() {
		NextMessage();
	}

	public void PrevMessage() {
		index--;
		// With 3 messages, going back from index 0 lands on 2, labelled "Tip #3".
		if(index < 0)
			index = messages.Count-1;

		textArea.text = messages[index];
		tipIndex.text = "Tip #"+(index+1);
	}

	public void NextMessage() {
		index++;
		// At least one message is needed; an empty list fails on the index below.
		if(index == messages.Count)
			index = 0;

		textArea.text = messages[index];
		tipIndex.text = "Tip #"+(index+1);
	}
}
