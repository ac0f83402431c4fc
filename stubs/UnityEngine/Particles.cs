// Stand-in for the Unity engine's ParticleSystem: no particles, but it keeps its state (playing,
// emission on/off, rate, start speed) so the host can show it. It plays when its object becomes active
// if playOnAwake, stops when deactivated, and comes with a ParticleSystemRenderer as in Unity.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSpeed = 5f;
		public bool playOnAwake = true;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { SetPlaying(true); }
		public void Pause() { SetPlaying(false); }
		public void Stop() { SetPlaying(false); }

		// The particle systems below this one do the same, as Unity's default withChildren.
		void SetPlaying(bool play) {
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				p.playing = play;
		}

		internal override void OnAdded() {
			if (GetComponent<ParticleSystemRenderer>() == null)
				go.AddComponent<ParticleSystemRenderer>();
		}
		internal override void OnActivate() {
			if (playOnAwake)
				playing = true;
		}
		internal override void OnDeactivate() { playing = false; }

		internal override void CopyFrom(Component source, Cloner cloner) {
			ParticleSystem p = (ParticleSystem)source;
			enableEmission = p.enableEmission;
			emissionRate = p.emissionRate;
			startSpeed = p.startSpeed;
			playOnAwake = p.playOnAwake;
		}
	}

	public sealed class ParticleSystemRenderer : Renderer { }
}
