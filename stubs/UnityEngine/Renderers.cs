// Stand-in for the Unity engine (not the engine): renderers, materials, sprites, textures and text (state only, nothing is drawn).
using System;

namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material mat;
		bool ownMat;

		// The renderer's own material: made on first access, or the one assigned.
		public Material material {
			get {
				// Unlike Unity, which copies an assigned shared material on first access, this
				// returns that same instance.
				if (mat == null) { mat = new Material(); ownMat = true; }
				return mat;
			}
			set { mat = value; ownMat = false; }
		}
		public Material sharedMaterial {
			get { return mat; }
			set { mat = value; ownMat = false; }
		}

		internal override void OnCloned () {
			base.OnCloned();
			if (ownMat && mat != null) mat = new Material(mat);
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer {}

	public class TrailRenderer : Renderer {
		public float time = 5f;
	}

	public class Material : Object {
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		public Material () {}
		public Material (Material source) {
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Sprite : Object {
		public Sprite () {}
		public Sprite (string name) { this.name = name; }
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIText : Behaviour {
		public string text = "";
		public Color color = Color.white;
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// A blank image of its size: pixels are not kept.
	public class Texture2D : Texture {
		public TextureFormat format { get; private set; }

		public Texture2D (int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public bool Resize (int width, int height) {
			this.width = width;
			this.height = height;
			return true;
		}
		/// <summary>
		/// Both do nothing here; Unity copies screen pixels and uploads them.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps) {}
		public void Apply () {}
	}
}
