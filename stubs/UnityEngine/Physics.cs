// Stand-in for the Unity engine's colliders and physics queries: 3D box colliders hit by
// Physics.Raycast, 2D box and edge colliders hit by Physics2D.Raycast, and OnTriggerEnter2D /
// OnTriggerExit2D sent when 2D colliders start or stop overlapping (checked after each fixed step).
// Boxes follow their transform's position, lossy scale and rotation about z; no forces or bodies.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal override void CopyFrom(Component source, Cloner cloner) {
			Collider c = (Collider)source;
			enabled = c.enabled;
			isTrigger = c.isTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			BoxCollider b = (BoxCollider)source;
			center = b.center;
			size = b.size;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			isTrigger = ((Collider2D)source).isTrigger;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset = Vector2.zero;

		// The box in the world: center, half size, and its x axis (u) and y axis (v).
		internal void World(out Vector2 c, out Vector2 half, out Vector2 u, out Vector2 v) {
			Transform t = transform;
			c = t.TransformPoint(offset);
			Vector3 s = t.lossyScale;
			half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
			float a = t.eulerAngles.z * Mathf.Deg2Rad;
			u = new Vector2(Mathf.Cos(a), Mathf.Sin(a));
			v = new Vector2(-u.y, u.x);
		}

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			BoxCollider2D b = (BoxCollider2D)source;
			size = b.size;
			offset = b.offset;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] pts = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		// In the transform's local space.
		public Vector2[] points {
			get { return (Vector2[])pts.Clone(); }
			set { pts = (Vector2[])value.Clone(); }
		}

		internal Vector2[] WorldPoints() {
			Transform t = transform;
			Vector2[] w = new Vector2[pts.Length];
			for (int i = 0; i < pts.Length; i++)
				w[i] = t.TransformPoint(pts[i]);
			return w;
		}

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			pts = (Vector2[])((EdgeCollider2D)source).pts.Clone();
		}
	}

	/// <summary>
	/// Only the collider is filled in here, while Unity's RaycastHit also reports point, normal,
	/// distance and transform.
	/// </summary>
	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Collider collider { get { return hitCollider; } }
	}

	/// <summary>
	/// Only the point and the collider are kept here, while Unity's RaycastHit2D also reports
	/// distance, normal and fraction.
	/// </summary>
	public struct RaycastHit2D
	{
		internal Vector2 hitPoint;
		internal Collider2D hitCollider;

		public Vector2 point { get { return hitPoint; } }
		public Collider2D collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.hitCollider != null; }
	}

	public static class Physics
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);	// all but the "Ignore Raycast" layer (2)

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }

		// Nearest active box hit; a box containing the ray's origin is not hit, as in Unity. On equal
		// distances the collider created last wins.
		static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			float len = float.IsInfinity(distance) ? 1e7f : distance;
			Vector3 o = ray.origin, d = ray.direction * len;
			foreach (Collider c in EngineLoop.colliders) {
				BoxCollider box = c as BoxCollider;
				if (box == null || box.destroyed || !box.enabled || !box.activeState || (layerMask & (1 << box.go.layer)) == 0)
					continue;
				Vector3 s = box.transform.lossyScale;
				Vector3 ctr = box.transform.TransformPoint(box.center);
				Vector3 h = new Vector3(Mathf.Abs(box.size.x * s.x), Mathf.Abs(box.size.y * s.y), Mathf.Abs(box.size.z * s.z)) * 0.5f;
				Vector3 lo = o - ctr;
				if (Mathf.Abs(lo.x) < h.x && Mathf.Abs(lo.y) < h.y && Mathf.Abs(lo.z) < h.z)
					continue;
				float t0 = 0f, t1 = 1f;
				if (!Clip(-d.x, lo.x + h.x, ref t0, ref t1) || !Clip(d.x, h.x - lo.x, ref t0, ref t1)
					|| !Clip(-d.y, lo.y + h.y, ref t0, ref t1) || !Clip(d.y, h.y - lo.y, ref t0, ref t1)
					|| !Clip(-d.z, lo.z + h.z, ref t0, ref t1) || !Clip(d.z, h.z - lo.z, ref t0, ref t1))
					continue;
				float dist = t0 * len;
				if (dist <= best) {
					best = dist;
					hitInfo.hitCollider = box;
				}
			}
			return hitInfo.hitCollider != null;
		}

		// Liang-Barsky clipping of the parameter range [t0, t1] against one slab side.
		internal static bool Clip(float p, float q, ref float t0, ref float t1) {
			if (p == 0f)
				return q >= 0f;
			float r = q / p;
			if (p < 0f) {
				if (r > t1) return false;
				if (r > t0) t0 = r;
			} else {
				if (r < t0) return false;
				if (r < t1) t1 = r;
			}
			return true;
		}
	}

	public static class Physics2D
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		internal static readonly Dictionary<long, KeyValuePair<Collider2D, Collider2D>> contacts = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }

		// Nearest hit among active 2D colliders (triggers included); a box containing the origin is hit at it.
		static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			Vector2 dir = direction.normalized;
			float len = float.IsInfinity(distance) ? 1e7f : distance;
			float best = float.MaxValue;
			foreach (Collider2D c in EngineLoop.colliders2D) {
				if (c.destroyed || !c.enabled || !c.activeState || (layerMask & (1 << c.go.layer)) == 0)
					continue;
				float dist = float.MaxValue;
				BoxCollider2D box = c as BoxCollider2D;
				EdgeCollider2D edge = c as EdgeCollider2D;
				if (box != null) {
					Vector2 ctr, half, u, v;
					box.World(out ctr, out half, out u, out v);
					Vector2 p0 = Local(origin, ctr, u, v), p1 = Local(origin + dir * len, ctr, u, v);
					float t0, t1;
					if (SegmentBox(p0, p1, half, out t0, out t1))
						dist = t0 * len;
				} else if (edge != null) {
					Vector2[] w = edge.WorldPoints();
					for (int i = 0; i + 1 < w.Length; i++) {
						float t = RaySegment(origin, dir, w[i], w[i + 1]);
						if (t >= 0f && t <= len && t < dist)
							dist = t;
					}
				}
				if (dist != float.MaxValue && dist < best) {
					best = dist;
					hit.hitCollider = c;
					hit.hitPoint = origin + dir * dist;
				}
			}
			return hit;
		}

		static Vector2 Local(Vector2 p, Vector2 c, Vector2 u, Vector2 v) {
			Vector2 d = p - c;
			return new Vector2(Vector2.Dot(d, u), Vector2.Dot(d, v));
		}

		// The part [t0, t1] of segment p0-p1 inside the box [-half, half], if any.
		static bool SegmentBox(Vector2 p0, Vector2 p1, Vector2 half, out float t0, out float t1) {
			Vector2 d = p1 - p0;
			t0 = 0f;
			t1 = 1f;
			return Physics.Clip(-d.x, p0.x + half.x, ref t0, ref t1) && Physics.Clip(d.x, half.x - p0.x, ref t0, ref t1)
				&& Physics.Clip(-d.y, p0.y + half.y, ref t0, ref t1) && Physics.Clip(d.y, half.y - p0.y, ref t0, ref t1);
		}

		static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		// Distance along the ray to segment a-b, or -1.
		static float RaySegment(Vector2 o, Vector2 dir, Vector2 a, Vector2 b) {
			Vector2 e = b - a;
			float den = Cross(dir, e);
			if (Mathf.Abs(den) < 1e-9f)
				return -1f;
			Vector2 ao = a - o;
			float t = Cross(ao, e) / den, s = Cross(ao, dir) / den;
			return t >= 0f && s >= 0f && s <= 1f ? t : -1f;
		}

		static bool Overlap(Collider2D a, Collider2D b) {
			BoxCollider2D ba = a as BoxCollider2D, bb = b as BoxCollider2D;
			if (ba == null) {
				ba = bb;
				bb = null;
				EdgeCollider2D e = a as EdgeCollider2D;
				if (ba == null || e == null)
					return false;
				return BoxEdge(ba, e);
			}
			if (bb == null) {
				EdgeCollider2D e = b as EdgeCollider2D;
				return e != null && BoxEdge(ba, e);
			}
			Vector2 c1, h1, u1, v1, c2, h2, u2, v2;
			ba.World(out c1, out h1, out u1, out v1);
			bb.World(out c2, out h2, out u2, out v2);
			Vector2 d = c2 - c1;
			foreach (Vector2 axis in new Vector2[] { u1, v1, u2, v2 }) {
				float r1 = h1.x * Mathf.Abs(Vector2.Dot(u1, axis)) + h1.y * Mathf.Abs(Vector2.Dot(v1, axis));
				float r2 = h2.x * Mathf.Abs(Vector2.Dot(u2, axis)) + h2.y * Mathf.Abs(Vector2.Dot(v2, axis));
				if (Mathf.Abs(Vector2.Dot(d, axis)) > r1 + r2)
					return false;
			}
			return true;
		}

		static bool BoxEdge(BoxCollider2D box, EdgeCollider2D edge) {
			Vector2 c, half, u, v;
			box.World(out c, out half, out u, out v);
			float reach = half.magnitude;
			Vector2[] w = edge.WorldPoints();
			for (int i = 0; i + 1 < w.Length; i++) {
				Vector2 a = w[i], b = w[i + 1];
				if (Mathf.Min(a.x, b.x) > c.x + reach || Mathf.Max(a.x, b.x) < c.x - reach
					|| Mathf.Min(a.y, b.y) > c.y + reach || Mathf.Max(a.y, b.y) < c.y - reach)
					continue;
				float t0, t1;
				if (SegmentBox(Local(a, c, u, v), Local(b, c, u, v), half, out t0, out t1))
					return true;
			}
			return false;
		}

		// After each fixed step: pairs with a trigger that started or stopped overlapping get their messages.
		internal static void CheckTriggers() {
			List<Collider2D> act = new List<Collider2D>();
			foreach (Collider2D c in EngineLoop.colliders2D)
				if (!c.destroyed && c.enabled && c.activeState)
					act.Add(c);
			Dictionary<long, KeyValuePair<Collider2D, Collider2D>> now = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
			List<KeyValuePair<Collider2D, Collider2D>> enters = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < act.Count; i++)
				for (int j = i + 1; j < act.Count; j++) {
					Collider2D a = act[i], b = act[j];
					// This stub needs no Rigidbody2D: any overlapping pair with a trigger gets
					// messages, whereas Unity sends trigger messages only when at least one of the
					// two colliders has a Rigidbody2D.
					if ((!a.isTrigger && !b.isTrigger) || (a is EdgeCollider2D && b is EdgeCollider2D) || !Overlap(a, b))
						continue;
					int ia = a.GetInstanceID(), ib = b.GetInstanceID();
					long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
					KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
					now[key] = pair;
					if (!contacts.ContainsKey(key))
						enters.Add(pair);
				}
			List<KeyValuePair<Collider2D, Collider2D>> exits = new List<KeyValuePair<Collider2D, Collider2D>>();
			foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> kv in contacts)
				if (!now.ContainsKey(kv.Key))
					exits.Add(kv.Value);
			contacts.Clear();
			foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> kv in now)
				contacts[kv.Key] = kv.Value;
			foreach (KeyValuePair<Collider2D, Collider2D> p in exits) {
				Send(p.Key, "OnTriggerExit2D", p.Value);
				Send(p.Value, "OnTriggerExit2D", p.Key);
			}
			foreach (KeyValuePair<Collider2D, Collider2D> p in enters) {
				Send(p.Key, "OnTriggerEnter2D", p.Value);
				Send(p.Value, "OnTriggerEnter2D", p.Key);
			}
		}

		// To every script on the collider's object, disabled ones too (as Unity does for triggers).
		static void Send(Collider2D target, string message, Collider2D other) {
			if (target.destroyed || !target.go.activeInHierarchy)
				return;
			foreach (Component c in target.go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed)
					Messages.Send(mb, message, other);
			}
		}
	}
}
