// Stand-in for the Unity engine's GameObject: a named, tagged node that always has a Transform, holds
// components, can be (de)activated (which runs Awake/OnEnable/OnDisable through EngineLoop) and
// receives messages by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform trans;
		internal bool activeSelfFlag = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			trans = new Transform();
			trans.Attach(this);
			EngineLoop.Register(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = trans; t != null; t = t.parentT)
					if (!t.go.activeSelfFlag)
						return false;
				return true;
			}
		}

		public void SetActive(bool value) {
			if (activeSelfFlag == value)
				return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (was != now)
				EngineLoop.ActiveChanged(this, now);
		}

		/// <summary>
		/// Unity logs an error when the tag is not defined in the project's tag list. This stub
		/// only compares the strings, so any tag is accepted without complaint.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			EngineLoop.RegisterComponent(c);
			c.OnAdded();
			if (activeInHierarchy)
				EngineLoop.ActivateComponent(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// Depth first, this object first; only active objects unless includeInactive.
		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (c is T)
					list.Add((T)(object)c);
			foreach (Transform child in go.trans.children)
				Collect(child.go, includeInactive, list);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Messages.Send(mb, methodName, value))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
	}
}
