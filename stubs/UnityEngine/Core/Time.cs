// Stand-in for UnityEngine.Time (engine): simulated clock advanced by the runner (Engine.Frame), a fixed step per frame.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static float s_time, s_unscaled, s_delta, s_unscaledDelta, s_smooth, s_timeScale = 1f, s_fixedDelta = 0.02f;
		static int s_frameCount;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_delta; } }
		public static float unscaledTime { get { return s_unscaled; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		/// <summary>
		/// Same as unscaledTime here; Unity reads the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_unscaled; } }
		public static float smoothDeltaTime { get { return s_smooth; } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
		public static float fixedDeltaTime { get { return s_fixedDelta; } set { s_fixedDelta = value; } }

		internal static void Reset()
		{
			s_time = s_unscaled = s_delta = s_unscaledDelta = s_smooth = 0f;
			s_frameCount = 0;
		}

		internal static void Advance(float seconds)
		{
			s_frameCount++;
			s_unscaledDelta = seconds;
			s_unscaled += seconds;
			s_delta = seconds * s_timeScale;
			s_time += s_delta;
			s_smooth = s_smooth == 0f ? s_delta : s_smooth * 0.8f + s_delta * 0.2f;
		}
	}
}
