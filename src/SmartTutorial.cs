/*
 * Shows a random help message in a container while tutorials are enabled. The on/off choice is
 * loaded from and saved to the PlayerPrefs key "tutorials", which defaults to on.
 */
using UnityEngine;

public class SmartTutorial : MonoBehaviour {
	private static SmartTutorial instance { get; set; }

	/// <summary>
	/// The static property reads the instance set in Awake. The setter both stores the value and
	/// writes it to PlayerPrefs.
	/// </summary>
	public static bool EnableTutorials { 
		get { return instance.enableTutorials; } 
		set { instance.enableTutorials = value; instance.OptionChanged(value); } 
	}

	public GameObject tutorialContainer;
	public UILabel text;

	private bool enableTutorials;

	void Awake() {
		instance = this;
		enableTutorials = PlayerPrefs.GetInt("tutorials", 1) == 1;
		ShowTutorial();
	}

	void OnEnable() {
		ShowTutorial();
	}

	public static void ShowTutorial() {
		if(instance != null) {
			if(instance.enableTutorials) {
				instance.tutorialContainer.SetActive(true);
				// Picks a message index from 0 to Count-1, so messages needs at least one entry.
				instance.text.text = HelpManager.instance.messages[Random.Range(0, HelpManager.instance.messages.Count)];
			} else
				HideTutorial();
		}
	}

	public static void HideTutorial() {
		if(instance != null) {
			instance.tutorialContainer.SetActive(false);
		}
	}

	public void OptionChanged(bool val) {
		enableTutorials = val;
		PlayerPrefs.SetInt("tutorials", val ? 1 : 0);
	}

}
