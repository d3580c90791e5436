// Stand-in for the engine (UnityEngine): Time, advanced by EngineHost.FrameStep after every frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime => EngineHost.FrameStep * timeScale;
		public static float time => (float)now;
		public static float realtimeSinceStartup => (float)real;

		internal static void Advance()
		{
			now += deltaTime;
			real += EngineHost.FrameStep;
		}

		internal static void Reset()
		{
			now = real = 0;
			timeScale = 1f;
		}
	}
}
