/*
 * Settings panel. The two sliders set the SoundManager volumes and tint their thumbs, and the
 * three toggles flip static flags on SmartTutorial, CloakSimulator and GameController and relabel
 * themselves. Volumes are loaded from PlayerPrefs on Awake and written back by SaveConfig.
 */
using UnityEngine;

public class Options : MonoBehaviour 
{
	public static Options instance;
	
	public 	UISlider	musicSlider;
	public 	UISlider	fxSlider;
	public 	UISprite	musicThumb;
	public 	UISprite 	fxThumb;
	
	public 	UILabel 	tutLabel;
	public 	UILabel 	cloakLabel;
	public 	UILabel		snowLabel;
	
	private void Awake()
	{
		instance = this;
		
		SetData();
	}
	
	/// <summary>
	/// Relabels from the current static flags on every enable, so the text matches any state set
	/// while the panel was hidden.
	/// </summary>
	private void OnEnable()
	{
		
		if (SmartTutorial.EnableTutorials)
			tutLabel.text = "Enabled";
		else
			tutLabel.text = "Disabled";

		if (CloakSimulator.CloakEnabled)
			cloakLabel.text = "Enabled";
		else
			cloakLabel.text = "Disabled";

		if (GameController.SnowEnabled)
			snowLabel.text = "Enabled";
		else
			snowLabel.text = "Disabled";
	}
	
	public void OnMusicChange()
	{
		// A value of 0 gives red and 1 gives green; 0.5 gives (0.5, 0.5, 0).
		musicThumb.color = 	Color.Lerp(Color.red, Color.green, musicSlider.value);
		SoundManager.instance.MusicVolume = musicSlider.value;
	}
	
	public void OnFxChange()
	{
		fxThumb.color = 	Color.Lerp(Color.red, Color.green, fxSlider.value);
		SoundManager.instance.FxVolume = fxSlider.value;
	}
	
	public void SaveConfig()
	{
		// Uses the same keys SetData reads, so the saved volumes come back on the next Awake.
		PlayerPrefs.SetFloat("music", 	SoundManager.instance.MusicVolume);
		PlayerPrefs.SetFloat("fx", 	SoundManager.instance.FxVolume);
	}
	
	public void SetData()
	{
		// A missing key falls back to half volume.
		musicSlider.value = 	PlayerPrefs.GetFloat("music", 0.5f);
		fxSlider.value = 		PlayerPrefs.GetFloat("fx", 0.5f);
	}
	
	public void ToogleTutorials()
	{
		SmartTutorial.EnableTutorials = !SmartTutorial.EnableTutorials;
		
		if (SmartTutorial.EnableTutorials)
			tutLabel.text = "Enabled";
		else
			tutLabel.text = "Disabled";
	}
	public void ToogleCloak()
	{
		CloakSimulator.CloakEnabled = !CloakSimulator.CloakEnabled;
		
		if (CloakSimulator.CloakEnabled)
			cloakLabel.text = "Enabled";
		else
			cloakLabel.text = "Disabled";
	}
	public void ToogleSnow()
	{
		GameController.SnowEnabled = !GameController.SnowEnabled;
		
		if (GameController.SnowEnabled)
			snowLabel.text = "Enabled";
		else
			snowLabel.text = "Disabled";
	}
}
