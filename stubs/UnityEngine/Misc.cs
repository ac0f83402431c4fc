// Stand-in for the Unity engine's Time, Screen, Application, Debug, Random and the SerializeField
// attribute. Time follows the frames EngineLoop runs; Debug prints to the console.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedNow;
		internal static float delta;
		internal static bool inFixed;

		// Inside FixedUpdate these are the fixed step's values, as in Unity.
		public static float deltaTime { get { return delta; } }
		public static float time { get { return (float)(inFixed ? fixedNow : now); } }
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }

		internal static void Reset() {
			now = fixedNow = 0;
			delta = 0f;
			inFixed = false;
			frameCount = 0;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static int sleepTimeout { get; set; }

		static Screen() { Reset(); }

		// The display stays as it is; touches and the mouse are read in the new resolution's pixels.
		public static void SetResolution(int width, int height, bool fullscreen) {
			Input.Rescale(width / (float)Screen.width, height / (float)Screen.height);
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset() {
			width = 800;
			height = 480;
			sleepTimeout = -2;	// SleepTimeout.SystemSetting
		}
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		// Sends OnApplicationQuit to the scripts, saves PlayerPrefs, and marks the run as ended.
		public static void Quit() { EngineLoop.Quit(); }

		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
	}

	public static class Debug
	{
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static int seedValue = Environment.TickCount;
		static System.Random rng = new System.Random(seedValue);

		public static int seed {
			get { return seedValue; }
			set { seedValue = value; rng = new System.Random(value); }
		}

		// max is exclusive; Range(n, n) gives n.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		// Both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
