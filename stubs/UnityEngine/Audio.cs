// Stand-in for the Unity engine's AudioClip and AudioSource: no sound, but the source keeps its state
// (clip, volume, loop, mute, playing) and a clip that does not loop stops after its length, so the host
// can show what is heard. PlayOneShot is remembered in AudioSource.lastOneShot and lastOneShotVolume
// (host-only).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		readonly float clipLength;

		public AudioClip(string name, float length) {
			this.name = name;
			clipLength = length;
		}

		public float length { get { return clipLength; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public static AudioClip lastOneShot;	// host-only: the last clip given to PlayOneShot
		public static float lastOneShotVolume;	// host-only: the volume it was played at

		float vol = 1f;
		bool playing;
		float playTime;

		public AudioClip clip;
		public bool loop;
		public bool mute;

		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return playing; } }

		bool CanPlay() {
			if (enabled && activeState)
				return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		public void Play() {
			if (!CanPlay() || clip == null)
				return;
			playing = true;
			playTime = 0f;
		}
		public void Stop() {
			playing = false;
			playTime = 0f;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if (CanPlay() && clip != null) {
				lastOneShot = clip;
				lastOneShotVolume = vol * volumeScale;
			}
		}

		internal void Tick(float dt) {
			if (!playing || clip == null)
				return;
			playTime += dt;
			if (playTime >= clip.length) {
				if (loop && clip.length > 0f)
					playTime %= clip.length;
				else
					Stop();
			}
		}

		internal override void OnDeactivate() { Stop(); }

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			AudioSource a = (AudioSource)source;
			clip = a.clip;
			vol = a.vol;
			loop = a.loop;
			mute = a.mute;
		}
	}
}
