/*
 * A static instance plays effects through one shared one-shot source, loops the wind and movement
 * sounds, and cross-fades between menu and in-game music. Start loads volumes from the PlayerPrefs
 * keys "music" and "fx" (default 0.5), binds each clip to its source, then starts menu music.
 * Music volume is scaled by musicPrc, so a MusicVolume of 1 puts 0.7 on the music sources.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	public static SoundManager instance { get; private set; }

	/// <summary>
	/// Caps both music sources at this share of MusicVolume.
	/// </summary>
	private const float musicPrc = 0.7f;

	public AudioClip backgroundMusicClip;
	public AudioClip menuMusicClip;
	public AudioClip windSoundClip;
	public AudioClip movementSoundClip;
	public List<AudioClip> gate;
	public List<AudioClip> gate_tunel;
	public List<AudioClip> gate_fly;
	public List<AudioClip> gate_miss_fly;
	public List<AudioClip> coinCollect;
	public List<AudioClip> trickSounds;
	public List<AudioClip> deathSounds;

	public AudioSource backgroundMusic;
	public AudioSource menuMusic;
	public AudioSource windSound;
	public AudioSource movementSource;
	public AudioSource oneShotSource;

	/// <summary>
	/// Sets which track the fade moves toward: true fades menu music in, and false fades background
	/// music in.
	/// </summary>
	private bool toMenu;

	private float fxVolume;
	private float musicVolume = 1;
	public float MusicVolume {
		get { return musicVolume; }
		set { 
			musicVolume = value; 
			backgroundMusic.volume = musicVolume * musicPrc;
			menuMusic.volume = musicVolume * musicPrc;
		}
	}

	public float FxVolume {
		get { return fxVolume; }
		set { 
			fxVolume = value; 
			oneShotSource.volume = fxVolume;
			windSound.volume = fxVolume;
			movementSource.volume = fxVolume;
		}
	}


	void Awake() {
		instance = this;
	}

	void Start() {
		MusicVolume = PlayerPrefs.GetFloat("music", 0.5f);
		FxVolume = PlayerPrefs.GetFloat("fx", 0.5f);
		windSound.clip = windSoundClip;
		movementSource.clip = movementSoundClip;
		menuMusic.clip = menuMusicClip;
		backgroundMusic.clip = backgroundMusicClip;
		PlayMenuMusic();
	}

	/// <summary>
	/// Each Play method picks a random clip from its own list, so every list needs at least one
	/// clip.
	/// </summary>
	public void PlayGateNormal() {
		oneShotSource.PlayOneShot(gate[Random.Range(0, gate.Count)]);
	}

	public void PlayGateTunel() {
		oneShotSource.PlayOneShot(gate_tunel[Random.Range(0, gate_tunel.Count)]);
	}

	public void PlayGateFly() {
		oneShotSource.PlayOneShot(gate_fly[Random.Range(0, gate_fly.Count)]);
	}

	public void PlayGateMiss() {
		oneShotSource.PlayOneShot(gate_miss_fly[Random.Range(0, gate_miss_fly.Count)]);
	}

	/// <summary>
	/// Stops the movement loop before the death clip plays.
	/// </summary>
	public void PlayDeath() {
		StopMovementSound();
		oneShotSource.PlayOneShot(deathSounds[Random.Range(0, deathSounds.Count)]);
	}

	public void PlayCoinCollect() {
		oneShotSource.PlayOneShot(coinCollect[Random.Range(0, coinCollect.Count)]);
	}

	public void PlayTrickSound() {
		oneShotSource.PlayOneShot(trickSounds[Random.Range(0, trickSounds.Count)]);
	}

	/// <summary>
	/// Starts the new track at volume 0 and lets SwitchMusic fade it in. Wind plays only alongside
	/// in-game music.
	/// </summary>
	public void PlayBackgroundMusic() {
		toMenu = false;
		backgroundMusic.volume = 0;
		backgroundMusic.Play();
		PlayWindSound();
		SwitchMusic();
	}

	public void PlayMenuMusic() {
		toMenu = true;
		menuMusic.volume = 0;
		menuMusic.Play();
		StopWindSound();
		SwitchMusic();
	}

	/// <summary>
	/// Moves the target track up and the other track down by deltaTime per call, then calls itself
	/// again after one frame's time, so the rate is roughly 1 volume unit per second. At
	/// MusicVolume 0.5 the target is 0.35, reached in about 0.35 s, and then the other track stops.
	/// If MusicVolume is 0, the other track stops at once.
	/// </summary>
	private void SwitchMusic() {
		if(toMenu) {
			if(menuMusic.volume < musicVolume * musicPrc) {
				menuMusic.volume = Mathf.MoveTowards(menuMusic.volume, musicVolume * musicPrc, Time.deltaTime);
				backgroundMusic.volume = Mathf.MoveTowards(backgroundMusic.volume, 0, Time.deltaTime);
				Invoke("SwitchMusic", Time.deltaTime);
			} else
				backgroundMusic.Stop();
		} else {
			if(backgroundMusic.volume < musicVolume * musicPrc) {
				menuMusic.volume = Mathf.MoveTowards(menuMusic.volume, 0, Time.deltaTime);
				backgroundMusic.volume = Mathf.MoveTowards(backgroundMusic.volume, musicVolume * musicPrc, Time.deltaTime);
				Invoke("SwitchMusic", Time.deltaTime);
			} else
				menuMusic.Stop();
		}
	}

	public void PlayWindSound() {
		windSound.Play();
	}

	public void StopWindSound() {
		windSound.Stop();
	}

	public void PlayMovementSound() {
		movementSource.Play();
	}

	public void StopMovementSound() {
		movementSource.Stop();
	}
}
