// Part of the stand-in of the Unity engine.

namespace UnityEngine
{
	// The frame clock, advanced by EngineLoop.Tick: scaled time for the game, unscaled for realtimeSinceStartup.
	public static class Time
	{
		static float s_TimeScale = 1f;

		public static float deltaTime { get; internal set; }

		public static float time { get; private set; }

		public static float realtimeSinceStartup { get; private set; }

		public static int frameCount { get; private set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * s_TimeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			s_TimeScale = 1f;
		}
	}
}
