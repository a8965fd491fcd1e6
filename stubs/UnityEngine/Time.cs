// Stand-in for the Unity engine (not the engine): Time, advanced by EngineHost.Step.
namespace UnityEngine {
	public static class Time {
		internal static float frameDt;
		internal static double now, fixedNow, real, levelStart;
		internal static bool inFixed;
		static float scale = 1f, fixedStep = 0.02f;

		internal static void Reset ()
		{
			frameDt = 0f;
			now = fixedNow = real = levelStart = 0;
			inFixed = false;
			scale = 1f;
			fixedStep = 0.02f;
			frameCount = 0;
		}

		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
		public static float deltaTime { get { return inFixed ? fixedStep : frameDt * scale; } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
		public static float time { get { return (float)(inFixed ? fixedNow : now); } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
		public static int frameCount { get; internal set; }
	}
}
