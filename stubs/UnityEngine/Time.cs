// Stand-in for the Unity engine: Time (a fixed frame step set by the host) and Screen.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = Host.FrameStep;
			s_time += deltaTime;
		}
		internal static void Reset() { s_time = 0; frameCount = 0; deltaTime = 0; }
	}

	public static class Screen
	{
		internal static int s_w = 1280, s_h = 720;
		public static int width { get { return s_w; } }
		public static int height { get { return s_h; } }
	}
}
