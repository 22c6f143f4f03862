// Stand-in for Unity's Time (not Unity's code): driven by the host's fixed frame step, so runs repeat exactly;
// realtimeSinceStartup reads a real clock, as Unity's does.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, realNow;
		internal static float delta, unscaledDelta;
		internal static bool inFixedStep;
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		public static float time => (float)now;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
		public static float unscaledTime => (float)realNow;
		public static float unscaledDeltaTime => unscaledDelta;
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float step)
		{
			frameCount++;
			unscaledDelta = step;
			delta = step * timeScale;
			now += delta;
			realNow += step;
		}

		internal static void Reset()
		{
			now = realNow = 0;
			clock.Restart();
			delta = unscaledDelta = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
