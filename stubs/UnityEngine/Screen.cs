// Stand-in for the Unity engine (not the engine): Screen size (set by the host).
namespace UnityEngine {
	public static class Screen {
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
	}
}
