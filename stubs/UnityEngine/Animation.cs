// Stand-in for the Unity engine's legacy Animation (named clips played over their length, sending their
// animation events by SendMessage as the time passes them, one queued clip after another) and for the
// Animator, whose triggers the host can map to UI panels (SetScreens, host-only) so that a trigger
// shows its panel (or none) and hides the table's others, and "back" returns to the panel shown before.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
	}

	public sealed class AnimationClip : Object
	{
		readonly float clipLength;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		// Host: a clip of that length in seconds.
		public AnimationClip(string name, float length) {
			this.name = name;
			clipLength = length;
		}

		public float length { get { return clipLength; } }

		public void AddEvent(AnimationEvent e) {
			int i = events.Count;
			while (i > 0 && events[i - 1].time > e.time)
				i--;
			events.Insert(i, e);
		}
	}

	public sealed class AnimationState
	{
		internal readonly AnimationClip stateClip;
		readonly string stateName;
		internal bool playing;
		internal float lastEventTime;

		public float speed = 1f;
		public float time;

		internal AnimationState(AnimationClip clip, string name) {
			stateClip = clip;
			stateName = name;
		}

		public string name { get { return stateName; } }
		public AnimationClip clip { get { return stateClip; } }
		public float length { get { return stateClip.length; } }
	}

	public sealed class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly Queue<AnimationState> queue = new Queue<AnimationState>();
		AnimationState current;
		AnimationClip defaultClip;

		public bool playAutomatically = true;

		// The default clip; setting it also adds it under its name, as the editor does.
		public AnimationClip clip {
			get { return defaultClip; }
			set {
				defaultClip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in states)
					if (s.name == name)
						return s;
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName) {
			AnimationState old = this[newName];
			if (old != null)
				states.Remove(old);
			states.Add(new AnimationState(clip, newName));
		}

		public AnimationClip GetClip(string name) {
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}


		public bool Play() { return defaultClip != null && Play(defaultClip.name); }
		public bool Play(string name) {
			AnimationState s = this[name];
			if (s == null) {
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			if (!activeState)
				return false;
			queue.Clear();
			Begin(s);
			return true;
		}
		// No blending here: the clip starts at once.
		public void CrossFade(string name) { Play(name); }

		public AnimationState PlayQueued(string name) {
			AnimationState s = this[name];
			if (s == null) {
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return null;
			}
			if (current == null)
				Begin(s);
			else
				queue.Enqueue(s);
			return s;
		}

		public void Stop() {
			queue.Clear();
			if (current != null)
				End(current);
		}

		void Begin(AnimationState s) {
			if (current != null && current != s)
				End(current);
			current = s;
			s.playing = true;
			s.time = 0f;
			s.lastEventTime = -1f;
		}

		void End(AnimationState s) {
			s.playing = false;
			s.time = 0f;
			if (current == s)
				current = null;
		}

		// Advances the clip playing, sends the events it passes, and ends it (starting the queued one).
		internal void Tick(float dt) {
			AnimationState s = current;
			if (s == null || !enabled)
				return;
			s.time += dt * s.speed;
			float upTo = Mathf.Min(s.time, s.length);
			foreach (AnimationEvent e in s.clip.events.ToArray()) {
				if (current != s)
					return;
				if (e.time > s.lastEventTime && e.time <= upTo) {
					s.lastEventTime = e.time;
					Fire(e);
				}
			}
			if (current == s && s.time >= s.length) {
				End(s);
				if (queue.Count > 0)
					Begin(queue.Dequeue());
			}
		}

		void Fire(AnimationEvent e) {
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Messages.Send(mb, e.functionName, e.stringParameter))
					received = true;
			}
			if (!received)
				Debug.LogError("'" + go.name + "' AnimationEvent '" + e.functionName + "' has no receiver!");
		}

		internal override void OnActivate() {
			if (playAutomatically && defaultClip != null)
				Play();
		}
		internal override void OnDeactivate() { Stop(); }

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			Animation a = (Animation)source;
			playAutomatically = a.playAutomatically;
			defaultClip = a.defaultClip;
			foreach (AnimationState s in a.states) {
				AnimationState copy = new AnimationState(s.clip, s.name);
				copy.speed = s.speed;
				states.Add(copy);
			}
		}
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, GameObject> screens;
		GameObject shown;
		readonly List<GameObject> history = new List<GameObject>();

		public float speed = 1f;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) {
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}

		// A trigger in the screens table shows its panel; "back" (unless in the table) returns to the
		// panel shown before. Other triggers are only recorded.
		public void SetTrigger(string name) {
			bools[name] = true;
			if (screens == null)
				return;
			GameObject next;
			if (screens.TryGetValue(name, out next)) {
				history.Add(shown);
				Show(next);
			} else if (name == "back" && history.Count > 0) {
				next = history[history.Count - 1];
				history.RemoveAt(history.Count - 1);
				Show(next);
			}
		}

		// The table's other panels are hidden even if another animator showed them, as only one
		// state of a controller plays at a time.
		void Show(GameObject next) {
			foreach (GameObject panel in screens.Values)
				if (panel != null && panel != next)
					panel.SetActive(false);
			shown = next;
			if (next != null)
				next.SetActive(true);
		}

		// Host: which panel each trigger shows, and the panel shown now.
		public void SetScreens(Dictionary<string, GameObject> screens, GameObject current) {
			this.screens = screens;
			shown = current;
			history.Clear();
		}

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			Animator a = (Animator)source;
			speed = a.speed;
			foreach (KeyValuePair<string, bool> kv in a.bools)
				bools[kv.Key] = kv.Value;
			if (a.screens != null) {
				screens = new Dictionary<string, GameObject>();
				foreach (KeyValuePair<string, GameObject> kv in a.screens)
					screens[kv.Key] = cloner.Remap(kv.Value);
			}
			shown = cloner.Remap(a.shown);
			foreach (GameObject g in a.history)
				history.Add(cloner.Remap(g));
		}
	}
}
