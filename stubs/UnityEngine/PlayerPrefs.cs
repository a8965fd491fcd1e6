// Stand-in for the Unity engine (not the engine): PlayerPrefs kept in a text file ("type<TAB>key<TAB>value" lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;
		static string file;
		static Dictionary<string, object> Prefs {
			get {
				if (prefs == null)
					Load(null);
				return prefs;
			}
		}

		internal static void Load (string path)
		{
			file = path ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
			prefs = new Dictionary<string, object>();
			if (!File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file)) {
				string[] p = line.Split('\t');
				if (p.Length != 3)
					continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "int")
					prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "float")
					prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else
					prefs[key] = v;
			}
		}

		public static void Save ()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs) {
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		static string Escape (string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape (string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		static T Get<T> (string key, T defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		// Every change is written at once, so data lasts even when the game forgets Save.
		static void Set (string key, object value)
		{
			Prefs[key] = value;
			Save();
		}

		public static int GetInt (string key) { return Get(key, 0); }
		public static int GetInt (string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat (string key) { return Get(key, 0f); }
		public static float GetFloat (string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString (string key) { return Get(key, ""); }
		public static string GetString (string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt (string key, int value) { Set(key, value); }
		public static void SetFloat (string key, float value) { Set(key, value); }
		public static void SetString (string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey (string key) { return Prefs.ContainsKey(key); }
		/// <summary>
		/// DeleteKey and DeleteAll write the file at once here; Unity keeps such changes in memory
		/// until Save or quit.
		/// </summary>
		public static void DeleteKey (string key)
		{
			Prefs.Remove(key);
			Save();
		}
		public static void DeleteAll ()
		{
			Prefs.Clear();
			Save();
		}
	}
}
