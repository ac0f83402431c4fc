// Stand-in for the Unity engine's Object: the base of every engine object. It has a name, can be
// copied (Instantiate) and destroyed (Destroy, carried out at the end of the frame), and compares equal
// to null once destroyed, as in Unity.
namespace UnityEngine
{
	public class Object
	{
		static int nextId;

		int instanceId = ++nextId;
		string objName = "";
		internal bool destroyed;

		public string name {
			get { return GetName(); }
			set { SetName(value); }
		}
		internal virtual string GetName() { return objName; }
		internal virtual void SetName(string value) { objName = value; }

		public int GetInstanceID() { return instanceId; }

		// Instantiate of a plain asset (not a GameObject or Component): a field-by-field copy.
		internal Object CloneAsset() {
			Object o = (Object)MemberwiseClone();
			o.instanceId = ++nextId;
			o.objName = objName + "(Clone)";
			return o;
		}

		public static Object Instantiate(Object original) {
			return Cloner.Clone(original);
		}

		public static void Destroy(Object obj) { EngineLoop.ScheduleDestroy(obj, 0f); }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool aDead = !Alive(a), bDead = !Alive(b);
			if (aDead || bDead)
				return aDead && bDead;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public override bool Equals(object o) {
			Object other = o as Object;
			if (o != null && ReferenceEquals(other, null))
				return false;
			return this == other;
		}
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}
}
