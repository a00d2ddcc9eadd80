// Stand-in for Unity's engine (UnityEngine): input, time, screen, saved preferences, the application
// and the debug log, as the game's scripts use them. The host class (Host.cs) drives them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		D = 100, H = 104, R = 114, T = 116,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> sUp = new HashSet<KeyCode>();
		internal static readonly List<Touch> sTouches = new List<Touch>();
		internal static Vector3 sMousePosition;

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return sUp.Contains(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return sMousePosition; } }
		public static int touchCount { get { return sTouches.Count; } }
		public static Touch[] touches { get { return sTouches.ToArray(); } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	/// <summary>Kept in memory for the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { sValues[key] = value; }
		public static int GetInt(string key) { object v; return sValues.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetFloat(string key, float value) { sValues[key] = value; }
		public static float GetFloat(string key) { object v; return sValues.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static void DeleteAll() { sValues.Clear(); }
	}

	public static class Application
	{
		internal static bool sQuitRequested;
		internal static string sOpenedUrl;
		internal static int? sLevelToLoad;
		internal static readonly List<int> sLevelsToAdd = new List<int>();

		public static int targetFrameRate { get; set; } = -1;
		/// <summary>False during an edit-time gizmo pass.</summary>
		public static bool isPlaying { get; internal set; } = true;
		public static int loadedLevel { get; internal set; }

		public static void Quit() { sQuitRequested = true; }
		/// <summary>Recorded, not opened.</summary>
		public static void OpenURL(string url) { sOpenedUrl = url; }
		/// <summary>At the end of the frame the scene's objects go and the level is built again.</summary>
		public static void LoadLevel(int index) { sLevelToLoad = index; }
		/// <summary>At the end of the frame the level is added to the scene.</summary>
		public static void LoadLevelAdditive(string name) { sLevelsToAdd.Add(Host.LevelIndex(name)); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message)
		{
			Host.Errors.Add(message.ToString());
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception) { LogError(exception); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
			Gizmos.Lines.Add(new GizmoLine { from = start, to = end, color = color });
		}

		/// <summary>Would pause the editor; here it only says so.</summary>
		public static void Break() { Console.Error.WriteLine("Debug.Break"); }
	}
}
