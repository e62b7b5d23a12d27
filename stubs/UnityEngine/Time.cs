// Stand-in for the Unity engine (UnityEngine), not the engine: frame time, set by each Host.Frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;          // scaled time at the start of the current frame
		static double s_realtime;
		static float s_deltaTime, s_unscaledDeltaTime, s_timeScale = 1f;
		static int s_frameCount;

		internal static void BeginFrame(float deltaTime)
		{
			s_frameCount++;
			s_unscaledDeltaTime = deltaTime;
			s_deltaTime = deltaTime * s_timeScale;
			s_time += s_deltaTime;
			s_realtime += deltaTime;
		}

		internal static void Reset()
		{
			s_time = s_realtime = 0;
			s_deltaTime = s_unscaledDeltaTime = 0f;
			s_timeScale = 1f;
			s_frameCount = 0;
		}

		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float time { get { return (float)s_time; } }
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static int renderedFrameCount { get { return s_frameCount; } }

		// Applies from the next frame on.
		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}
	}
}
