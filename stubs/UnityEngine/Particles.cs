// Stand-in for the Unity engine's ParticleSystem: no particles, but it keeps its state (playing, paused,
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
		bool playing, paused;

		public bool isPlaying { get { return playing; } }
		public bool isPaused { get { return paused; } }

		// With children, the particle systems below this one do the same.
		public void Play() { Play(true); }
		public void Play(bool withChildren) {
			foreach (ParticleSystem p in Targets(withChildren)) {
				p.playing = true;
				p.paused = false;
			}
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) {
			foreach (ParticleSystem p in Targets(withChildren))
				if (p.playing) {
					p.playing = false;
					p.paused = true;
				}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) {
			foreach (ParticleSystem p in Targets(withChildren))
				p.playing = p.paused = false;
		}

		ParticleSystem[] Targets(bool withChildren) {
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		internal override void OnAdded() {
			if (GetComponent<ParticleSystemRenderer>() == null)
				go.AddComponent<ParticleSystemRenderer>();
		}
		internal override void OnActivate() {
			if (playOnAwake)
				Play(false);
		}
		internal override void OnDeactivate() { Stop(false); }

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
