// Stand-in for the Unity engine (not the engine): immediate GUI (nothing is drawn; buttons and toggles take clicks).
using System.Collections.Generic;

namespace UnityEngine {
	[System.Serializable]
	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	[System.Serializable]
	public class GUIStyle {
		public string name = "";
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle () {}
		public GUIStyle (GUIStyle other) {
			name = other.name;
			fontSize = other.fontSize;
			normal.textColor = other.normal.textColor;
		}

		// A style looked up by name in the current skin, as in new GUIStyle("box").
		public static implicit operator GUIStyle (string name) { return GUI.skin.GetStyle(name); }
	}

	public class GUISkin : Object {
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle window = new GUIStyle { name = "window" };

		public GUIStyle GetStyle (string name) {
			foreach (GUIStyle s in new GUIStyle[] { box, button, label, textArea, toggle, window })
				if (string.Equals(s.name, name, System.StringComparison.OrdinalIgnoreCase)) return s;
			return new GUIStyle { name = name };
		}
	}

	public sealed class GUILayoutOption {
		internal float height = -1;
	}

	public static class GUI {
		public delegate void WindowFunction (int id);

		static GUISkin defaultSkin, current;
		// Origin of the current area or window, in screen GUI coordinates (y from the top).
		internal static Vector2 origin;
		static int frame = -1, modalFrame = -10;
		static bool inModal;

		// A new frame starts with no area or group open (state left by an exception is dropped).
		internal static void Sync () {
			int f = Time.frameCount;
			if (f == frame) return;
			if (f < frame) modalFrame = -10;
			frame = f;
			origin = Vector2.zero;
			inModal = false;
			GUILayout.ResetFrame();
		}

		// Setting null restores the default skin.
		public static GUISkin skin {
			get {
				if (current == null) current = defaultSkin ?? (defaultSkin = new GUISkin());
				return current;
			}
			set { current = value; }
		}

		// True when the left button went down this frame over r (r already in screen GUI coordinates).
		// While a modal window shows (this frame or the last), only its own controls take clicks.
		internal static bool Clicked (Rect r) {
			Sync();
			if (!Input.GetMouseButtonDown(0) || (!inModal && modalFrame >= frame - 1)) return false;
			Vector3 m = Input.mousePosition;
			return r.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		static Rect Abs (Rect r) { Sync(); return new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height); }

		public static bool Button (Rect position, string text) { return Clicked(Abs(position)); }
		public static bool Button (Rect position, string text, GUIStyle style) { return Clicked(Abs(position)); }
		public static void Box (Rect position, string text) {}
		public static void Box (Rect position, string text, GUIStyle style) {}
		public static void Label (Rect position, string text) {}
		public static void Label (Rect position, Texture image) {}
		public static void Label (Rect position, string text, GUIStyle style) {}
		public static string TextArea (Rect position, string text) { return text ?? ""; }
		public static string TextArea (Rect position, string text, int maxLength, GUIStyle style) {
			text = text ?? "";
			return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		// Calls the window function at once, GUI and GUILayout placed inside the window's rect (screen coordinates).
		public static Rect ModalWindow (int id, Rect clientRect, WindowFunction func, string text) {
			Sync();
			Vector2 saved = origin;
			origin = new Vector2(clientRect.x, clientRect.y);
			modalFrame = frame;
			inModal = true;
			GUILayout.BeginRoot(clientRect, "w" + id);
			try {
				func(id);
			} finally {
				GUILayout.EndRoot();
				origin = saved;
				inModal = false;
			}
			return clientRect;
		}
	}

	public static class GUILayout {
		// A layout group: controls stack down (vertical) or across (horizontal) from its top-left.
		class Group {
			public Rect r;
			public bool horiz;
			public float pos, cross;
			public int n, expect = 1, next;
			public string key;
		}

		static List<Group> stack = new List<Group>();
		// Controls counted in each horizontal group last time, to share the row's width.
		static Dictionary<string, int> counts = new Dictionary<string, int>();
		static Stack<Vector2> origins = new Stack<Vector2>();

		internal static void ResetFrame () {
			stack.Clear();
			origins.Clear();
		}

		static Group Top {
			get {
				GUI.Sync();
				if (stack.Count == 0) return new Group { r = new Rect(0, 0, Screen.width, Screen.height), key = "screen" };
				return stack[stack.Count - 1];
			}
		}

		internal static void BeginRoot (Rect abs, string key) {
			stack.Add(new Group { r = abs, key = key + abs });
		}
		internal static void EndRoot () {
			if (stack.Count > 0) stack.RemoveAt(stack.Count - 1);
		}

		public static GUILayoutOption Height (float height) { return new GUILayoutOption { height = height }; }

		public static void BeginArea (Rect screenRect) {
			GUI.Sync();
			Rect abs = new Rect(screenRect.x + GUI.origin.x, screenRect.y + GUI.origin.y, screenRect.width, screenRect.height);
			origins.Push(GUI.origin);
			GUI.origin = new Vector2(abs.x, abs.y);
			BeginRoot(abs, "a");
		}
		public static void EndArea () {
			EndRoot();
			if (origins.Count > 0) GUI.origin = origins.Pop();
		}

		public static void BeginVertical (params GUILayoutOption[] options) { Begin(false); }
		public static void BeginHorizontal (params GUILayoutOption[] options) { Begin(true); }
		public static void EndVertical () { End(); }
		public static void EndHorizontal () { End(); }

		static void Begin (bool horiz) {
			Group p = Top;
			Group c = new Group { horiz = horiz, key = p.key + "/" + p.next++ };
			int n;
			if (counts.TryGetValue(c.key, out n) && n > 0) c.expect = n;
			c.r = p.horiz ? new Rect(p.r.x + p.pos, p.r.y, p.r.width / p.expect, 0) : new Rect(p.r.x, p.r.y + p.pos, p.r.width, 0);
			if (stack.Count == 0) stack.Add(p);
			stack.Add(c);
		}

		static void End () {
			if (stack.Count < 2) return;
			Group c = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			counts[c.key] = c.n;
			Group p = Top;
			float along = c.horiz ? c.cross : c.pos;
			if (p.horiz) {
				p.pos += c.r.width;
				p.cross = Mathf.Max(p.cross, along);
			} else {
				p.pos += along;
			}
			p.n++;
			if (stack.Count == 1 && p.key == "screen") stack.Clear();
		}

		// The next control's rect: 20 px high unless Height is given; the full width in a vertical
		// group, an equal share of the row in a horizontal one.
		static Rect Next (GUILayoutOption[] options) {
			float w, h = 20;
			foreach (GUILayoutOption o in options)
				if (o.height >= 0) h = o.height;
			Group g = Top;
			Rect r;
			if (g.horiz) {
				w = g.r.width / g.expect;
				r = new Rect(g.r.x + g.pos, g.r.y, w, h);
				g.pos += w;
				g.cross = Mathf.Max(g.cross, h);
			} else {
				w = g.r.width;
				r = new Rect(g.r.x, g.r.y + g.pos, w, h);
				g.pos += h;
			}
			g.n++;
			return r;
		}

		public static bool Button (string text, params GUILayoutOption[] options) { return GUI.Clicked(Next(options)); }
		public static bool Toggle (bool value, string text, params GUILayoutOption[] options) {
			return GUI.Clicked(Next(options)) ? !value : value;
		}
	}
}
