// Stand-in for the Unity engine's Transform: position, rotation and scale relative to a parent, and the
// parent/children hierarchy. World values go through the parents' position, scale and rotation about z
// (the game is 2D; x/y rotations are kept but not applied to children's positions). Rotations are
// Euler angles in degrees.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Vector3 localEuler;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles {
			get { return localEuler; }
			set { localEuler = new Vector3(Norm(value.x), Norm(value.y), Norm(value.z)); }
		}
		static float Norm(float a) {
			a = Mathf.Repeat(a, 360f);
			return a >= 360f - 1E-04f ? 0f : a;
		}

		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles {
			get {
				if (parentT == null)
					return localEuler;
				Vector3 p = parentT.eulerAngles;
				return new Vector3(Norm(p.x + localEuler.x), Norm(p.y + localEuler.y), Norm(p.z + localEuler.z));
			}
			set { localEulerAngles = parentT == null ? value : value - parentT.eulerAngles; }
		}
		public Vector3 lossyScale {
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		// From this transform's local space to world space.
		public Vector3 TransformPoint(Vector3 p) {
			Vector3 q = localPos + RotateZ(Vector3.Scale(localScl, p), localEuler.z);
			return parentT == null ? q : parentT.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null)
				p = parentT.InverseTransformPoint(p);
			Vector3 q = RotateZ(p - localPos, -localEuler.z);
			return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		internal static Vector3 RotateZ(Vector3 v, float degrees) {
			if (degrees == 0f)
				return v;
			float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent {
			get { return parentT; }
			set { SetParent(value); }
		}
		void SetParent(Transform p) {
			if (ReferenceEquals(p, parentT))
				return;
			for (Transform t = p; t != null; t = t.parentT)
				if (t == this) {
					Debug.LogError("Cannot make " + name + " a child of itself.");
					return;
				}
			bool was = go.activeInHierarchy;
			Vector3 wp = position, we = eulerAngles, ws = lossyScale;
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if (p != null)
				p.children.Add(this);
			position = wp;
			eulerAngles = we;
			if (p == null)
				localScl = ws;
			else {
				Vector3 ps = p.lossyScale;
				localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if (was != now)
				EngineLoop.ActiveChanged(go, now);
		}

		// Links a child without any world-position or activation handling (used while cloning).
		internal void AttachChildRaw(Transform child) {
			child.parentT = this;
			children.Add(child);
		}
		internal void CopyLocal(Transform src) {
			localPos = src.localPos;
			localEuler = src.localEuler;
			localScl = src.localScl;
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentT != null)
					t = t.parentT;
				return t;
			}
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
