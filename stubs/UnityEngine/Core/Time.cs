// Stand-in for the Unity engine's Time (UnityEngine): a fixed-step clock driven by EngineHost (no wall clock).
namespace UnityEngine {
	public static class Time {
		internal static float s_Time, s_DeltaTime, s_UnscaledDeltaTime;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

		internal static void Advance(float frameTime) {
			s_FrameCount++;
			s_UnscaledDeltaTime = frameTime;
			// No cap is put on the frame time, whereas Unity limits deltaTime by
			// Time.maximumDeltaTime.
			s_DeltaTime = frameTime * s_TimeScale;
			s_Time += s_DeltaTime;
		}
		internal static void Reset() {
			s_Time = s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
