// Stand-in for the Unity engine: Application (scene loading through the host's scene builders), AsyncOperation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public class AsyncOperation : YieldInstruction
	{
		internal string m_scene;
		internal int m_index;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Application
	{
		static AsyncOperation s_sync;
		static readonly List<AsyncOperation> s_async = new List<AsyncOperation>();
		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; } = -1;
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		/// <summary>
		/// The platform is fixed at Android, whereas Unity reports the platform it is running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void Quit() { Host.QuitRequested = true; }

		public static void LoadLevel(string name) { s_sync = Find(name, -1) ?? s_sync; }
		public static void LoadLevel(int index) { s_sync = Find(null, index) ?? s_sync; }
		public static AsyncOperation LoadLevelAsync(string name) { return Async(Find(name, -1)); }
		public static AsyncOperation LoadLevelAsync(int index) { return Async(Find(null, index)); }
		static AsyncOperation Async(AsyncOperation op)
		{
			if (op == null) return new AsyncOperation { isDone = true, progress = 1 };
			s_async.Add(op);
			return op;
		}
		static AsyncOperation Find(string name, int index)
		{
			if (name == null) Host.s_indexes.TryGetValue(index, out name);
			if (name == null || !Host.s_scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			return new AsyncOperation { m_scene = name, m_index = index < 0 ? Host.s_scenes[name].index : index };
		}

		internal static void Progress()
		{
			AsyncOperation s = s_sync;
			s_sync = null;
			if (s != null) Load(s);
			foreach (AsyncOperation op in s_async.ToArray())
			{
				if (op.progress >= 0.9f && op.allowSceneActivation) { s_async.Remove(op); Load(op); }
				else op.progress = Math.Min(0.9f, op.progress + 0.3f);
			}
		}
		static void Load(AsyncOperation op)
		{
			loadedLevelName = op.m_scene;
			loadedLevel = op.m_index;
			Scene.LoadScene(Host.s_scenes[op.m_scene].builder);
			op.progress = 1;
			op.isDone = true;
		}
		internal static void Reset() { s_sync = null; s_async.Clear(); loadedLevelName = ""; loadedLevel = -1; }
	}
}
