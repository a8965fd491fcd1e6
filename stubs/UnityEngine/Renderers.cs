// Stand-in for the Unity engine (not the engine): renderers, materials, sprites, textures and text (state only, nothing is drawn).
using System;
using System.IO;
using System.IO.Compression;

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

		public Texture2D (int width, int height) : this(width, height, TextureFormat.RGBA32, true) {}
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
		public void ReadPixels (Rect source, int destX, int destY) {}
		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps) {}
		public void Apply () {}
		public void Apply (bool updateMipmaps) {}

		// A valid PNG of the texture's size, all black (RGB, 8 bits).
		public byte[] EncodeToPNG () {
			int w = Math.Max(width, 1), h = Math.Max(height, 1);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Put32(ihdr, 0, w);
			Put32(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + 3 * w];
				for (int i = 0; i < h; i++) zs.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put32 (byte[] b, int at, int v) {
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk (Stream s, string type, byte[] data) {
			byte[] b = new byte[12 + data.Length];
			Put32(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint c = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++) {
				c ^= b[i];
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
			}
			Put32(b, 8 + data.Length, (int)~c);
			s.Write(b, 0, b.Length);
		}
	}
}
