// Stand-in for the Unity engine: input that a host sets, the screen, time, the application,
// saved values and resources.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Ended }

	public enum KeyCode { A, D, LeftArrow, RightArrow }

	public struct Touch
	{
		/// <summary>Screen pixels, origin bottom-left.</summary>
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Touch[] frameTouches = new Touch[0];
		internal static bool clicked;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static float axis;

		public static Vector3 acceleration { get; internal set; }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch[] touches { get { return frameTouches; } }

		public static Touch GetTouch(int index) { return frameTouches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && clicked; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? axis : 0; }
	}

	public static class Time
	{
		/// <summary>
		/// Always one thirtieth of a second here, unlike Unity, where deltaTime is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.frameTime; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1920 by 1080 in this stub, unlike Unity, which reports the actual screen's size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }

		/// <summary>The level is loaded after the frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.requestedLevel = name;
		}
	}

	/// <summary>Saved values, in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int i ? i : 0; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}

	public static class Resources
	{
		/// <summary>The prefab a host registered under that path, else a blank one named by it.</summary>
		public static Object Load(string path)
		{
			return Engine.Load(path);
		}
	}
}
