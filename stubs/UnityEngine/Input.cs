// Stand-in for the Unity engine: Input (touches, mouse, keys, gyro; fed by the host before each frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
		/// <summary>
		/// attitude stays identity until the host sets it, and enabled changes nothing here; in
		/// Unity, enabling the gyroscope starts live readings from the device.
		/// </summary>
		public Quaternion attitude { get; internal set; } = Quaternion.identity;
	}

	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		internal static Touch[] s_next;
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static readonly List<(KeyCode key, bool down, int delay)> s_queue = new List<(KeyCode, bool, int)>();
		/// <summary>
		/// Only stored: touches are never cut down to one when this is false, as Unity does.
		/// </summary>
		public static bool multiTouchEnabled { get; set; } = true;
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Vector3 mousePosition { get; internal set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static bool GetKey(KeyCode key) { return s_held.Contains(key) || s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		internal static void Queue(KeyCode key, bool down, int delay) { s_queue.Add((key, down, delay)); }
		internal static void BeginFrame()
		{
			s_down.Clear(); s_up.Clear();
			for (int i = 0; i < s_queue.Count; i++)
			{
				var q = s_queue[i];
				if (q.delay > 0) { s_queue[i] = (q.key, q.down, q.delay - 1); continue; }
				if (q.down) { if (s_held.Add(q.key)) s_down.Add(q.key); }
				else if (s_held.Remove(q.key) || s_down.Contains(q.key)) s_up.Add(q.key);
				s_queue.RemoveAt(i--);
			}
			s_touches = s_next ?? new Touch[0];
			s_next = null;
		}
		internal static void Reset()
		{
			s_held.Clear(); s_down.Clear(); s_up.Clear(); s_queue.Clear();
			s_touches = new Touch[0]; s_next = null; mousePosition = Vector3.zero;
			multiTouchEnabled = true; gyro = new Gyroscope();
		}
	}
}
