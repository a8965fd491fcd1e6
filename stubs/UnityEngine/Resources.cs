// Stand-in for the Unity engine (not the engine): Resources.Load gives blank named placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Resources {
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load (string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if (!loaded.TryGetValue(key, out o)) {
				// Any path gives a blank object; Unity returns null when missing.
				o = (Object)Activator.CreateInstance(systemTypeInstance, true);
				o.name = path.Substring(path.LastIndexOf('/') + 1);
				loaded[key] = o;
			}
			return o;
		}
		public static T Load<T> (string path) where T : Object { return (T)Load(path, typeof(T)); }
	}
}
