// Stand-in for the Unity engine's player loop (host-only, not part of Unity's API): EngineLoop runs
// frames as Unity does (Start, FixedUpdate steps with 2D trigger checks, Update, coroutines and Invokes,
// animations, LateUpdate, end of frame, Destroy), and activates/deactivates objects. Messages finds the
// scripts' message methods by name (private ones too), Scheduler runs coroutines and Invokes, and Cloner
// does Instantiate's copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		static readonly List<Component> tickers = new List<Component>();	// Animation and AudioSource
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static bool startsPending, anyDestroyed, quitting;

		public static bool Quitting { get { return quitting; } }

		public static IEnumerable<GameObject> Objects {
			get {
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed)
						yield return go;
			}
		}

		public static void Frame(float deltaTime) {
			Time.frameCount++;
			Time.now += deltaTime;
			Time.delta = deltaTime;
			Input.BeginFrame();
			RunStarts();
			// Unity caps the frame delta at Time.maximumDeltaTime, so one long frame runs only a
			// bounded number of FixedUpdate steps. This loop has no cap and runs every step that
			// fits: a 1 second frame with a 0.02 step gives 50 steps.
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6) {
				Time.fixedNow += Time.fixedDeltaTime;
				Time.inFixed = true;
				Time.delta = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.live && mb.started && !mb.destroyed)
						Messages.Call(mb, Messages.Info(mb).FixedUpdate);
				Physics2D.CheckTriggers();
				Time.inFixed = false;
			}
			Time.delta = deltaTime;
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed)
					Messages.Call(mb, Messages.Info(mb).Update);
			Scheduler.RunDelayed();
			foreach (Component c in tickers.ToArray())
				if (c.activeState && !c.destroyed)
					Tick(c, deltaTime);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed)
					Messages.Call(mb, Messages.Info(mb).LateUpdate);
			Scheduler.RunEndOfFrame();
			ProcessDestroys(false);
			Input.EndFrame();
		}

		static void Tick(Component c, float dt) {
			try {
				Animation a = c as Animation;
				if (a != null)
					a.Tick(dt);
				else
					((AudioSource)c).Tick(dt);
			} catch (Exception e) {
				LogException(e);
			}
		}

		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			colliders2D.Clear();
			colliders.Clear();
			cameras.Clear();
			tickers.Clear();
			pendingDestroy.Clear();
			startsPending = anyDestroyed = quitting = false;
			Scheduler.Clear();
			Physics2D.contacts.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			PlayerPrefs.Reset();
			AudioSource.lastOneShot = null;
		}

		internal static void Quit() {
			if (quitting)
				return;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy)
					Messages.Call(mb, Messages.Info(mb).OnApplicationQuit);
			PlayerPrefs.Save();
			quitting = true;
		}

		internal static void LogException(Exception e) {
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			if (e.StackTrace != null)
				foreach (string line in e.StackTrace.Split('\n'))
					if (!line.TrimStart().StartsWith("at System.Reflection."))
						Console.WriteLine(line.TrimEnd('\r'));
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void RegisterComponent(Component c) {
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			else if (c is Collider2D) colliders2D.Add((Collider2D)c);
			else if (c is Collider) colliders.Add((Collider)c);
			else if (c is Camera) cameras.Add((Camera)c);
			else if (c is Animation || c is AudioSource) tickers.Add(c);
		}

		static void RunStarts() {
			while (startsPending) {
				startsPending = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.live && !mb.started && !mb.destroyed) {
						mb.started = true;
						Messages.CallMaybeCoroutine(mb, Messages.Info(mb).Start);
					}
			}
		}

		// Activation: Awake (once) and OnEnable for each script, object by object down the hierarchy.
		internal static void ActiveChanged(GameObject go, bool active) {
			if (active)
				Activate(go);
			else
				Deactivate(go);
		}

		static void Activate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy)
					return;
				if (!c.destroyed)
					ActivateComponent(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.go.activeSelfFlag && child.parentT == go.transform && go.activeInHierarchy)
					Activate(child.go);
		}

		internal static void ActivateComponent(Component c) {
			if (!c.activeState) {
				c.activeState = true;
				c.OnActivate();
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (!mb.awoken) {
				mb.awoken = true;
				Messages.Call(mb, Messages.Info(mb).Awake);
			}
			if (mb.enabled && !mb.live && mb.activeState && !mb.destroyed) {
				mb.live = true;
				startsPending |= !mb.started;
				Messages.Call(mb, Messages.Info(mb).OnEnable);
			}
		}

		static void Deactivate(GameObject go) {
			foreach (Component c in go.components.ToArray())
				DeactivateComponent(c);
			// Children already off are visited too: one a script turned off in this OnDisable still
			// has active components (inactive ones are skipped by DeactivateComponent).
			foreach (Transform child in go.transform.children.ToArray())
				Deactivate(child.go);
		}

		static void DeactivateComponent(Component c) {
			if (!c.activeState)
				return;
			c.activeState = false;
			c.OnDeactivate();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (mb.live) {
				mb.live = false;
				Messages.Call(mb, Messages.Info(mb).OnDisable);
			}
			Scheduler.StopAll(mb);
		}

		internal static void EnabledChanged(MonoBehaviour mb) {
			if (mb.enabled) {
				if (mb.activeState && mb.awoken && !mb.live) {
					mb.live = true;
					startsPending |= !mb.started;
					Messages.Call(mb, Messages.Info(mb).OnEnable);
				}
			} else if (mb.live) {
				mb.live = false;
				Messages.Call(mb, Messages.Info(mb).OnDisable);
			}
		}

		// Destroy is carried out at the end of the frame in which its delay runs out.
		internal static void ScheduleDestroy(Object obj, float t) {
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		static void ProcessDestroys(bool all) {
			if (pendingDestroy.Count > 0) {
				List<Object> due = new List<Object>();
				for (int i = 0; i < pendingDestroy.Count; i++)
					if (all || pendingDestroy[i].Value <= Time.now + 1e-6) {
						due.Add(pendingDestroy[i].Key);
						pendingDestroy.RemoveAt(i--);
					}
				foreach (Object o in due)
					DestroyNow(o);
			}
			if (anyDestroyed) {
				anyDestroyed = false;
				objects.RemoveAll(o => o.destroyed);
				behaviours.RemoveAll(o => o.destroyed);
				colliders2D.RemoveAll(o => o.destroyed);
				colliders.RemoveAll(o => o.destroyed);
				cameras.RemoveAll(o => o.destroyed);
				tickers.RemoveAll(o => o.destroyed);
			}
		}

		static void DestroyNow(Object o) {
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null) {
				if (go.activeInHierarchy)
					Deactivate(go);
				DestroyTree(go);
				Transform p = go.transform.parentT;
				if (p != null)
					p.children.Remove(go.transform);
				go.transform.parentT = null;
			} else if (c != null) {
				if (c is Transform) {
					Debug.LogError("Destroying the Transform of " + c.name + " is not allowed; destroy the GameObject.");
					return;
				}
				DeactivateComponent(c);
				DestroyComponent(c);
				c.go.components.Remove(c);
			} else
				o.destroyed = true;
			anyDestroyed = true;
		}

		static void DestroyTree(GameObject go) {
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.go);
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c);
			go.destroyed = true;
		}

		static void DestroyComponent(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				Scheduler.StopAll(mb);
				Scheduler.CancelInvoke(mb, null);
				if (mb.awoken)
					Messages.Call(mb, Messages.Info(mb).OnDestroy);
			}
			c.destroyed = true;
		}
	}

	// Message methods looked up by name through the script's class and its bases, private ones too.
	internal static class Messages
	{
		internal sealed class TypeInfo
		{
			public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
		}

		static readonly Dictionary<Type, TypeInfo> infos = new Dictionary<Type, TypeInfo>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> byName = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object[] noArgs = new object[0];

		internal static TypeInfo Info(MonoBehaviour mb) {
			Type t = mb.GetType();
			TypeInfo info;
			if (!infos.TryGetValue(t, out info)) {
				info = new TypeInfo();
				infos[t] = info;
				info.Awake = Parameterless(t, "Awake");
				info.OnEnable = Parameterless(t, "OnEnable");
				info.Start = Parameterless(t, "Start");
				info.FixedUpdate = Parameterless(t, "FixedUpdate");
				info.Update = Parameterless(t, "Update");
				info.LateUpdate = Parameterless(t, "LateUpdate");
				info.OnDisable = Parameterless(t, "OnDisable");
				info.OnDestroy = Parameterless(t, "OnDestroy");
				info.OnApplicationQuit = Parameterless(t, "OnApplicationQuit");
			}
			return info;
		}

		static MethodInfo Parameterless(Type t, string name) {
			foreach (MethodInfo m in Find(t, name))
				if (m.GetParameters().Length == 0)
					return m;
			return null;
		}

		// Methods with that name and at most one parameter, the most derived class first.
		static MethodInfo[] Find(Type t, string name) {
			Dictionary<string, MethodInfo[]> named;
			if (!byName.TryGetValue(t, out named)) {
				named = new Dictionary<string, MethodInfo[]>();
				byName[t] = named;
			}
			MethodInfo[] found;
			if (!named.TryGetValue(name, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
					foreach (MethodInfo m in b.GetMethods(All))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							list.Add(m);
				found = list.ToArray();
				named[name] = found;
			}
			return found;
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m) {
			return m == null ? null : Invoke(mb, m, noArgs);
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args) {
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				EngineLoop.LogException(e.InnerException ?? e);
			} catch (ArgumentException e) {
				EngineLoop.LogException(e);
			}
			return null;
		}

		// Start (and methods reached by SendMessage) may be coroutines: they are started as such.
		internal static void CallMaybeCoroutine(MonoBehaviour mb, MethodInfo m) {
			IEnumerator routine = Call(mb, m) as IEnumerator;
			if (routine != null)
				Scheduler.Start(mb, routine, m.Name);
		}

		// Picks the overload that fits the argument; null when the script has no such method.
		static MethodInfo Pick(MonoBehaviour mb, string name, object value, out object[] args) {
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Find(mb.GetType(), name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) {
					if (none == null) none = m;
				} else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					one = m;
			}
			args = noArgs;
			if (one != null && (value != null || none == null)) {
				args = new object[] { value };
				return one;
			}
			return none;
		}

		internal static bool Send(MonoBehaviour mb, string name, object value) {
			object[] args;
			MethodInfo m = Pick(mb, name, value, out args);
			if (m == null)
				return false;
			IEnumerator routine = Invoke(mb, m, args) as IEnumerator;
			if (routine != null)
				Scheduler.Start(mb, routine, name);
			return true;
		}

		internal static IEnumerator CallForCoroutine(MonoBehaviour mb, string name, object value) {
			object[] args;
			MethodInfo m = Pick(mb, name, value, out args);
			IEnumerator routine = m == null ? null : Invoke(mb, m, args) as IEnumerator;
			if (routine == null)
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
			return routine;
		}

		internal static void CallInvoke(MonoBehaviour mb, string name) {
			MethodInfo m = Parameterless(mb.GetType(), name);
			if (m == null)
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
			else
				Invoke(mb, m, noArgs);
		}
	}

	// Coroutines and Invokes.
	internal static class Scheduler
	{
		sealed class InvokeCall
		{
			public MonoBehaviour owner;
			public string name;
			public double time;
			public bool cancelled;
		}

		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();

		internal static void Clear() {
			routines.Clear();
			invokes.Clear();
		}

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string name) {
			if (!mb.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			if (routine == null)
				return null;
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.methodName = name;
			co.stack.Push(routine);
			routines.Add(co);
			Step(co);
			return co;
		}

		// Runs the routine up to its next yield.
		static void Step(Coroutine co) {
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					EngineLoop.LogException(e);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) {
						co.done = true;
						ResumeWaiters(co);
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.waitFor = y;
				co.waitFrame = Time.frameCount;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null)
					co.resumeTime = Time.now + ws.seconds;
				return;
			}
		}

		// A routine that yielded a finished coroutine goes on at once, as in Unity.
		static void ResumeWaiters(Coroutine finished) {
			foreach (Coroutine co in routines.ToArray())
				if (!co.done && co.waitFor == finished)
					Step(co);
		}

		// After Update: due Invokes, then coroutines waiting for a frame, for seconds or for another coroutine.
		internal static void RunDelayed() {
			foreach (InvokeCall inv in invokes.ToArray()) {
				if (inv.cancelled || inv.time > Time.now + 1e-6)
					continue;
				inv.cancelled = true;
				if (!inv.owner.destroyed)
					Messages.CallInvoke(inv.owner, inv.name);
			}
			invokes.RemoveAll(i => i.cancelled);
			foreach (Coroutine co in routines.ToArray()) {
				if (co.done || co.waitFor is WaitForEndOfFrame || co.waitFrame >= Time.frameCount)
					continue;
				if (co.waitFor is WaitForSeconds && Time.now + 1e-6 < co.resumeTime)
					continue;
				Coroutine inner = co.waitFor as Coroutine;
				if (inner != null && !inner.done)
					continue;
				Step(co);
			}
			routines.RemoveAll(c => c.done);
		}

		internal static void RunEndOfFrame() {
			foreach (Coroutine co in routines.ToArray())
				if (!co.done && co.waitFor is WaitForEndOfFrame)
					Step(co);
			routines.RemoveAll(c => c.done);
		}

		internal static void Stop(MonoBehaviour mb, string name) {
			foreach (Coroutine co in routines)
				if (ReferenceEquals(co.owner, mb) && co.methodName == name)
					co.done = true;
		}

		internal static void StopAll(MonoBehaviour mb) {
			foreach (Coroutine co in routines)
				if (ReferenceEquals(co.owner, mb))
					co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay) {
			InvokeCall inv = new InvokeCall();
			inv.owner = mb;
			inv.name = name;
			inv.time = Time.now + delay;
			invokes.Add(inv);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name) {
			foreach (InvokeCall inv in invokes)
				if (ReferenceEquals(inv.owner, mb) && (name == null || inv.name == name))
					inv.cancelled = true;
		}
	}

#pragma warning disable SYSLIB0050	// the NotSerialized / Serializable flags are what Unity's serializer reads too
	// Instantiate: copies a whole hierarchy, then re-points references into the source at the copies.
	internal sealed class Cloner
	{
		readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		readonly List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original) {
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component)
				srcGo = ((Component)original).go;
			if (srcGo == null)
				return original.CloneAsset();

			Cloner cloner = new Cloner();
			GameObject root = cloner.CloneTree(srcGo, null);
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform, st = srcGo.transform;
			rt.localPosition = st.position;
			rt.localEulerAngles = st.eulerAngles;
			rt.localScale = st.lossyScale;
			foreach (KeyValuePair<Component, Component> p in cloner.pairs)
				p.Value.CopyFrom(p.Key, cloner);
			if (root.activeSelfFlag)
				EngineLoop.ActiveChanged(root, true);
			return original is GameObject ? root : cloner.Remap(original);
		}

		GameObject CloneTree(GameObject src, Transform parent) {
			GameObject dst = new GameObject(src.name);
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.CopyLocal(src.transform);
			if (parent != null)
				parent.AttachChildRaw(dst.transform);
			foreach (Component sc in src.components) {
				if (sc is Transform || sc.destroyed)
					continue;
				Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
				dc.Attach(dst);
				EngineLoop.RegisterComponent(dc);
				map[sc] = dc;
				pairs.Add(new KeyValuePair<Component, Component>(sc, dc));
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.go, dst.transform);
			return dst;
		}

		internal Object Remap(Object o) {
			Object m;
			return !ReferenceEquals(o, null) && map.TryGetValue(o, out m) ? m : o;
		}
		internal T Remap<T>(T o) where T : Object { return (T)Remap((Object)o); }

		internal void CopySerializedFields(object src, object dst) {
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), 0));
		}

		// Public or [SerializeField] instance fields of a serializable type, as Unity's serializer takes them.
		static FieldInfo[] SerializedFields(Type t) {
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(t, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
						list.Add(f);
			fields = list.ToArray();
			fieldCache[t] = fields;
			return fields;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray || IsList(t)) {
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && IsSerializable(e);
			}
			if (t.IsValueType)
				return t.Namespace == "UnityEngine" || (t.Attributes & TypeAttributes.Serializable) != 0;
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0
				&& t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		object CopyValue(object v, int depth) {
			// A null field stays null in the copy here. Unity's serializer instead gives a
			// serializable class field a new instance in the clone, and a null array or list an
			// empty one.
			if (v == null)
				return null;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
				return Remap(uo);
			Type t = v.GetType();
			// Structs are returned as they stand, so an array, list or class held in a field of a
			// serializable struct stays shared between source and clone in this stub. Unity's
			// Instantiate serializes the struct and gives the clone its own copy.
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || v is string)
				return v;
			if (t.IsArray) {
				Array a = (Array)v;
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					r.SetValue(CopyValue(a.GetValue(i), depth), i);
				return r;
			}
			if (IsList(t)) {
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v)
					r.Add(CopyValue(x, depth));
				return r;
			}
			if (depth >= 7)	// Unity's limit for nested serializable classes
				return null;
			object copy;
			try {
				copy = Activator.CreateInstance(t, true);
			} catch (MissingMethodException) {
				copy = RuntimeHelpers.GetUninitializedObject(t);
			}
			foreach (FieldInfo f in SerializedFields(t))
				f.SetValue(copy, CopyValue(f.GetValue(v), depth + 1));
			return copy;
		}
	}
}
