// Stand-in for the Unity engine (not the engine): LayerMask and the layer / tag table of ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public struct LayerMask {
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int (LayerMask m) { return m.mask; }
		public static implicit operator LayerMask (int v) { LayerMask m = new LayerMask(); m.mask = v; return m; }

		static string[] layers;
		static HashSet<string> tags;

		public static int NameToLayer (string layerName)
		{
			Table();
			return Array.IndexOf(layers, layerName);
		}
		public static string LayerToName (int layer)
		{
			Table();
			return layer >= 0 && layer < 32 ? layers[layer] ?? "" : "";
		}
		internal static bool TagDefined (string tag)
		{
			Table();
			return tag != null && tags.Contains(tag);
		}

		internal static void Reset () { layers = null; }

		// Unity's built-in layers and tags, then the project's lines "layer <index> <name>" and "tag <name>".
		static void Table ()
		{
			if (layers != null)
				return;
			layers = new string[32];
			layers[0] = "Default";
			layers[1] = "TransparentFX";
			layers[2] = "Ignore Raycast";
			layers[4] = "Water";
			tags = new HashSet<string> { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
			// Unity reads the project's own settings, but this stub looks for the file beside the
			// program, then in the current directory and each parent, and without one keeps only
			// the built-in names.
			string file = FindTable();
			if (file == null)
				return;
			foreach (string raw in File.ReadAllLines(file)) {
				string line = raw.Split('#')[0].Trim();
				int idx;
				if (line.StartsWith("tag "))
					tags.Add(line.Substring(4).Trim());
				else if (line.StartsWith("layer ")) {
					string rest = line.Substring(6).Trim();
					int sp = rest.IndexOf(' ');
					if (sp > 0 && int.TryParse(rest.Substring(0, sp), out idx) && idx >= 0 && idx < 32)
						layers[idx] = rest.Substring(sp + 1).Trim();
				}
			}
		}

		static string FindTable ()
		{
			string rel = Path.Combine("ProjectSettings", "TagManager.asset");
			string f = Path.Combine(AppContext.BaseDirectory, rel);
			if (File.Exists(f))
				return f;
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent) {
				f = Path.Combine(d.FullName, rel);
				if (File.Exists(f))
					return f;
			}
			return null;
		}
	}
}
