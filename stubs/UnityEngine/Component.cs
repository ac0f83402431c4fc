// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: components belong to one
// GameObject; MonoBehaviours get their messages (Awake, Start, Update...) from EngineLoop and run
// coroutines and Invokes through it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool activeState;	// activation hooks ran and no deactivation since

		internal void Attach(GameObject owner) {
			go = owner;
			owner.components.Add(this);
		}

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		internal override string GetName() { return go != null ? go.name : base.GetName(); }
		internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

		/// <summary>
		/// Compares the tag as a plain string; Unity throws instead when the tag is not defined.
		/// </summary>
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }


		public Animation animation { get { return go.animation; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider2D collider2D { get { return go.collider2D; } }

		// Engine hooks for the built-in components.
		internal virtual void OnAdded() { }
		internal virtual void OnActivate() { }
		internal virtual void OnDeactivate() { }
		internal virtual void CopyFrom(Component source, Cloner cloner) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
					EngineLoop.EnabledChanged(mb);
			}
		}

		internal override void CopyFrom(Component source, Cloner cloner) {
			isEnabled = ((Behaviour)source).isEnabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;	// live: OnEnable sent and no OnDisable since

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			cloner.CopySerializedFields(source, this);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			// On an inactive object, the stub hands the method name to its scheduler; Unity logs
			// an error instead and starts no coroutine.
			if (!go.activeInHierarchy)
				return Scheduler.Start(this, null, methodName);
			IEnumerator routine = Messages.CallForCoroutine(this, methodName, value);
			return routine == null ? null : Scheduler.Start(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Scheduler.Stop(this, methodName); }
		public void StopAllCoroutines() { Scheduler.StopAll(this); }

		public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine; yielding it waits until it has finished.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitFor;	// what the routine yielded last
		internal double resumeTime;
		internal int waitFrame;
	}
}
