// Stand-in for Unity's engine: this class is the stand-in's own, not Unity's. It plays the host's
// part for the example and the tests: levels built in code, frames, the player's input, the
// application's pause and the gizmo pass.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<KeyValuePair<string, Action>> sLevels = new List<KeyValuePair<string, Action>>();
		/// <summary>Input for the coming frames: index 0 is applied at the start of the next one.</summary>
		static readonly List<List<Action>> sInput = new List<List<Action>>();
		static bool sLoading;

		/// <summary>Errors logged and exceptions thrown by the scripts.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested { get { return Application.sQuitRequested; } }
		public static string OpenedUrl { get { return Application.sOpenedUrl; } }

		/// <summary>Empties the scene and forgets levels, input, time and records.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Roots())
				Scene.DestroyNow(go);
			Scene.sPendingDestroy.Clear();
			sLevels.Clear();
			sInput.Clear();
			Errors.Clear();
			ClearInput();
			Input.sHeld.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Screen.width = 1024;
			Screen.height = 768;
			Application.sQuitRequested = false;
			Application.sOpenedUrl = null;
			Application.sLevelToLoad = null;
			Application.sLevelsToAdd.Clear();
			Application.loadedLevel = 0;
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
			Random.sRandom = new System.Random(0);
			GUI.Drawn.Clear();
		}

		/// <summary>Registers a level built by code; its index is the order of registration.</summary>
		public static void AddLevel(string name, Action build)
		{
			sLevels.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int LevelIndex(string name)
		{
			return sLevels.FindIndex(l => l.Key == name);
		}

		/// <summary>Empties the scene and builds the level now.</summary>
		public static void LoadLevel(int index)
		{
			foreach (GameObject go in Roots())
				Scene.DestroyNow(go);
			Build(index);
		}

		/// <summary>A made prefab stays out of the scene until Instantiate copies it.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.mIsPrefab = true;
			return go;
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>
		/// One frame: Start, Update, LateUpdate and OnGUI, then destructions and loads. The frame's
		/// input stays readable until the next one.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			ClearInput();
			if (sInput.Count > 0)
			{
				foreach (Action a in sInput[0])
					a();
				sInput.RemoveAt(0);
			}
			for (List<MonoBehaviour> fresh = Unstarted(); fresh.Count > 0; fresh = Unstarted())
				foreach (MonoBehaviour b in fresh)
				{
					b.mStarted = true;
					Scene.Send(b, "Start");
				}
			Send("Update", b => b.mStarted);
			Send("LateUpdate", b => b.mStarted);
			GUI.Drawn.Clear();
			Send("OnGUI", b => b.mStarted);
			Scene.FlushDestroy();
			if (Application.sLevelToLoad.HasValue)
			{
				int index = Application.sLevelToLoad.Value;
				Application.sLevelToLoad = null;
				Application.sLevelsToAdd.Clear();
				LoadLevel(index);
			}
			List<int> additive = new List<int>(Application.sLevelsToAdd);
			Application.sLevelsToAdd.Clear();
			foreach (int index in additive)
				Build(index);
		}

		/// <summary>Frames of deltaTime until the seconds have passed.</summary>
		public static void Run(float seconds, float deltaTime)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
				Step(deltaTime);
		}

		public static void KeyDown(KeyCode key) { Next(0).Add(() => { if (Input.sHeld.Add(key)) Input.sDown.Add(key); }); }
		public static void KeyUp(KeyCode key) { Next(0).Add(() => { Input.sHeld.Remove(key); Input.sUp.Add(key); }); }

		public static void MouseDown(int button, Vector2 position)
		{
			Next(0).Add(() => Input.sMousePosition = position);
			KeyDown(KeyCode.Mouse0 + button);
		}

		public static void MouseUp(int button, Vector2 position, int inFrames)
		{
			Next(inFrames).Add(() => { Input.sMousePosition = position; Input.sHeld.Remove(KeyCode.Mouse0 + button); Input.sUp.Add(KeyCode.Mouse0 + button); });
		}

		/// <summary>The left button goes down at the point on the next frame and up on the one after.</summary>
		public static void Click(Vector2 position)
		{
			MouseDown(0, position);
			MouseUp(0, position, 1);
		}

		/// <summary>A click where the object shows through the main camera.</summary>
		public static void Click(GameObject target)
		{
			Click(ScreenPoint(target));
		}

		public static Vector2 ScreenPoint(GameObject target)
		{
			return Camera.main.WorldToScreenPoint(target.transform.position);
		}

		/// <summary>A touch that lasts the next frame.</summary>
		public static void Touch(TouchPhase phase, Vector2 position)
		{
			Next(0).Add(() => Input.sTouches.Add(new Touch { position = position, phase = phase }));
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Scene.Live())
				Scene.Send(b, "OnApplicationPause", paused);
		}

		/// <summary>OnDrawGizmos on every enabled script; playing false is an edit-time pass.</summary>
		public static void DrawGizmos(bool playing)
		{
			Gizmos.Lines.Clear();
			Gizmos.Spheres.Clear();
			Gizmos.Cubes.Clear();
			Application.isPlaying = playing;
			foreach (MonoBehaviour b in Scene.Live())
				Scene.Send(b, "OnDrawGizmos");
			Application.isPlaying = true;
		}

		internal static bool Loading { get { return sLoading; } }

		/// <summary>The level's objects get Awake and OnEnable once all of them are built.</summary>
		static void Build(int index)
		{
			sLoading = true;
			int first = Scene.sObjects.Count;
			try
			{
				sLevels[index].Value();
			}
			finally
			{
				sLoading = false;
			}
			Application.loadedLevel = index;
			foreach (GameObject go in Scene.sObjects.GetRange(first, Scene.sObjects.Count - first))
				if (go.transform.parent is null)
					Scene.RefreshTree(go);
		}

		static List<GameObject> Roots()
		{
			return Scene.sObjects.FindAll(go => go.transform.parent is null);
		}

		static List<MonoBehaviour> Unstarted()
		{
			return Scene.Live().FindAll(b => !b.mStarted);
		}

		static void Send(string message, Predicate<MonoBehaviour> when)
		{
			foreach (MonoBehaviour b in Scene.Live())
				if (when(b) && !b.mDestroyed && b.enabled && b.gameObject.activeInHierarchy)
					Scene.Send(b, message);
		}

		static List<Action> Next(int frame)
		{
			while (sInput.Count <= frame)
				sInput.Add(new List<Action>());
			return sInput[frame];
		}

		static void ClearInput()
		{
			Input.sDown.Clear();
			Input.sUp.Clear();
			Input.sTouches.Clear();
		}
	}
}
