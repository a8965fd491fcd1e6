// Stand-in for the Unity engine (not the engine): Input state, set by the host for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Host calls queue actions in pending. Apply runs them at frame start, after clearing the last
	/// frame's down and up edges.
	/// </summary>
	public static class Input {
		internal static List<Action> pending = new List<Action>();
		internal static Vector3 mouse;
		internal static bool held, down, up;
		internal static HashSet<string> keys = new HashSet<string>(), keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
		internal static int touches;

		internal static void Reset ()
		{
			pending.Clear();
			mouse = Vector3.zero;
			held = down = up = false;
			keys.Clear();
			keysDown.Clear();
			keysUp.Clear();
			touches = 0;
			multiTouchEnabled = true;
		}

		// Start of a frame: the host's events since the last frame become this frame's state.
		internal static void Apply ()
		{
			down = up = false;
			keysDown.Clear();
			keysUp.Clear();
			foreach (Action a in pending.ToArray())
				a();
			pending.Clear();
		}

		internal static void Press (bool press)
		{
			if (press && !held)
				down = true;
			if (!press && held)
				up = true;
			held = press;
		}

		internal static void Key (string key, bool press)
		{
			key = key.ToLowerInvariant();
			if (press && keys.Add(key))
				keysDown.Add(key);
			if (!press && keys.Remove(key))
				keysUp.Add(key);
		}

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 exists here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && up; }
		public static bool GetKey (string name) { return keys.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown (string name) { return keysDown.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyUp (string name) { return keysUp.Contains(name.ToLowerInvariant()); }
		public static int touchCount { get { return touches; } }
		public static bool multiTouchEnabled { get; set; }
	}
}
