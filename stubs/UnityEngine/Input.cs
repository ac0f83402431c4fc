// Stand-in for the Unity engine's Input: one finger's touch, the mouse position and key releases, all
// set by the host. A touch that began or moved becomes Stationary after its frame; an ended one goes.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static readonly HashSet<KeyCode> keysUpNext = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		// Host: the one finger is at position in this phase.
		public static void SetTouch(Vector2 position, TouchPhase phase) {
			Touch t = new Touch();
			t.fingerId = 0;
			t.position = position;
			t.deltaPosition = current.Length > 0 ? position - current[0].position : Vector2.zero;
			t.phase = phase;
			current = new Touch[] { t };
		}
		public static void ClearTouches() { current = new Touch[0]; }

		// Screen: the resolution changed by these factors.
		internal static void Rescale(float x, float y) {
			for (int i = 0; i < current.Length; i++)
				current[i].position = new Vector2(current[i].position.x * x, current[i].position.y * y);
			mousePosition = new Vector3(mousePosition.x * x, mousePosition.y * y, mousePosition.z);
		}

		// Host: GetKeyUp(key) is true during the next frame.
		public static void SetKeyUp(KeyCode key) { keysUpNext.Add(key); }

		internal static void BeginFrame() {
			keysUp.Clear();
			keysUp.UnionWith(keysUpNext);
			keysUpNext.Clear();
		}

		internal static void EndFrame() {
			keysUp.Clear();
			if (current.Length == 0)
				return;
			Touch t = current[0];
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				current = new Touch[0];
			else {
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				current = new Touch[] { t };
			}
		}

		internal static void Reset() {
			current = new Touch[0];
			keysUp.Clear();
			keysUpNext.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
