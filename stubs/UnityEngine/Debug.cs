// Stand-in for the Unity engine: Debug (writes to the host's log).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string S(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Host.Write(S(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Write("Warning: " + S(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Host.Write("Error: " + S(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Host.Write("Error: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		/// <summary>
		/// DrawRay draws nothing, whereas Unity shows the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0) { }
	}
}
