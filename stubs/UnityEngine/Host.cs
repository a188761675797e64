// Stand-in host interface (not Unity API): what the player and the tests use to drive the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly Dictionary<string, (int index, Action builder)> s_scenes = new Dictionary<string, (int, Action)>();
		internal static readonly Dictionary<int, string> s_indexes = new Dictionary<int, string>();
		internal static readonly Dictionary<string, Object> s_prefabs = new Dictionary<string, Object>();

		/// <summary>Every Debug line, in order; LogWritten fires for each.</summary>
		public static readonly List<string> Log = new List<string>();
		public static event Action<string> LogWritten;
		public static float FrameStep = 1 / 30f;
		public static string PersistentDataPath = System.IO.Path.GetTempPath();
		public static bool QuitRequested;

		internal static void Write(string line) { Log.Add(line); LogWritten?.Invoke(line); }

		public static void RegisterScene(string name, int buildIndex, Action builder)
		{
			s_scenes[name] = (s_scenes.TryGetValue(name, out var s) ? Math.Min(s.index, buildIndex) : buildIndex, builder);
			s_indexes[buildIndex] = name;
		}
		/// <summary>Takes prefab and its hierarchy out of the scene; Resources.Load(path) returns it.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			foreach (Transform t in GameObject.Walk(prefab.transform)) { t.gameObject.m_prefab = true; Scene.s_all.Remove(t.gameObject); }
			if (prefab.transform.m_parent != null) { prefab.transform.m_parent.m_children.Remove(prefab.transform); prefab.transform.m_parent = null; }
			s_prefabs[path] = prefab;
		}
		/// <summary>Builds a prefab with Awake/OnEnable held back (prefabs never run them) and registers it.</summary>
		public static GameObject RegisterPrefab(string path, Func<GameObject> build)
		{
			Scene.s_defer++;
			GameObject g;
			try { g = build(); RegisterPrefab(path, g); }
			finally { Scene.s_defer--; }
			Scene.Flush();
			return g;
		}
		public static void SetScreen(int width, int height) { Screen.s_w = width; Screen.s_h = height; }

		/// <summary>Touches seen by the next frame only.</summary>
		public static void SetTouches(params Touch[] touches) { Input.s_next = touches; }
		/// <summary>A key press: down (and held) on the next frame, up on the frame after.</summary>
		public static void KeyDown(KeyCode key) { Input.Queue(key, true, 0); Input.Queue(key, false, 1); }
		public static void SetGyro(Quaternion attitude) { Input.gyro.attitude = attitude; }
		public static void PointerDown(Vector2 screen) { Input.mousePosition = screen; Input.Queue(KeyCode.Mouse0, true, 0); PointerDispatch.Down(screen); }
		public static void PointerMove(Vector2 screen) { Input.mousePosition = screen; PointerDispatch.Move(screen); }
		public static void PointerUp(Vector2 screen) { Input.mousePosition = screen; Input.Queue(KeyCode.Mouse0, false, 0); PointerDispatch.Up(screen); }

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Scene.Step(); }
		public static void StepSeconds(float seconds) { Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4))); }
		public static void LoadFirstScene(string name) { Application.LoadLevel(name); Step(); }

		public static void ApplicationPause(bool paused) { Scene.SendAll("OnApplicationPause", paused); }
		public static void TriggerEnter(Collider target, Collider other) { if (target.gameObject.activeInHierarchy) Scene.Send(target.gameObject, "OnTriggerEnter", other); }
		public static void CollisionEnter(GameObject target, Collision collision) { if (target.activeInHierarchy) Scene.Send(target, "OnCollisionEnter", collision); }

		/// <summary>Destroys every scene object (kept ones too) and clears time, input, log and schedules; registered scenes and prefabs stay.</summary>
		public static void ResetWorld()
		{
			Scene.Clear();
			foreach (string k in s_prefabs.Keys.ToArray()) if (!(s_prefabs[k] is GameObject) && k.Contains("|")) s_prefabs.Remove(k);
			Time.Reset(); Input.Reset(); Application.Reset();
			Screen.s_w = 1280; Screen.s_h = 720; FrameStep = 1 / 30f; QuitRequested = false;
			Log.Clear();
		}
	}
}
