// Stand-in for the Unity engine: Time (a fixed frame step set by the host) and Screen.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_real, s_levelStart;
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_real; } }
		public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelStart); } }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = Host.FrameStep * timeScale;
			s_time += deltaTime;
			s_real += Host.FrameStep;
		}
		internal static void Reset() { s_time = s_real = s_levelStart = 0; frameCount = 0; deltaTime = 0; timeScale = 1; }
	}

	public static class Screen
	{
		internal static int s_w = 1280, s_h = 720;
		public static int width { get { return s_w; } }
		public static int height { get { return s_h; } }
	}
}
