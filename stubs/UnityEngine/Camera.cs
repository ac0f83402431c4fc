// Stand-in for the Unity engine's Camera: an orthographic camera looking along +z from its transform's
// position (no rotation), covering the whole screen. Converts between screen pixels (origin bottom
// left), viewport (0..1) and world points; a screen or viewport point's z is the distance in front of it.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in EngineLoop.cameras)
					if (!c.destroyed && c.enabled && c.activeState && c.go.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x * 2f - 1f) * orthographicSize * aspect, c.y + (v.y * 2f - 1f) * orthographicSize, c.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1f) * 0.5f, ((w.y - c.y) / orthographicSize + 1f) * 0.5f, w.z - c.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }

		// From the screen point at the camera's z, straight ahead (+z).
		public Ray ScreenPointToRay(Vector3 s) {
			Vector3 p = ScreenToWorldPoint(new Vector3(s.x, s.y, 0f));
			return new Ray(p, Vector3.forward);
		}

		internal override void CopyFrom(Component source, Cloner cloner) {
			base.CopyFrom(source, cloner);
			Camera c = (Camera)source;
			orthographicSize = c.orthographicSize;
			orthographic = c.orthographic;
		}
	}
}
