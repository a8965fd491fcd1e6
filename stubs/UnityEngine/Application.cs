// Stand-in for the Unity engine (not the engine): Application (levels from the host's scene builders, language, screenshots).
using System;
using System.IO;

namespace UnityEngine {
	public enum SystemLanguage { English, Japanese }

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		// Takes effect at the end of the frame.
		public static void LoadLevel (string name)
		{
			int index = Engine.sceneNames.IndexOf(name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else
				Engine.pendingLevel = index;
		}
		public static void LoadLevel (int index)
		{
			if (index < 0 || index >= Engine.sceneNames.Count)
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else
				Engine.pendingLevel = index;
		}

		// A blank 1x1 PNG stands for the picture.
		public static void CaptureScreenshot (string filename)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(filename, BlankPng);
		}
		internal static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
	}
}
