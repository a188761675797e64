// Stand-in for the Unity engine: renderers, materials, textures and sprites hold state only; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, whereas Unity returns null when no shader of that name
		/// exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		internal Renderer m_Owner;
		Dictionary<string, object> m_P = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; m_P = new Dictionary<string, object>(source.m_P); }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		T Get<T>(string k) { object o; return m_P.TryGetValue(k, out o) ? (T)o : default(T); }
		public void SetTexture(string propertyName, Texture texture) { m_P["T" + propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>("T" + propertyName); }
		public void SetFloat(string propertyName, float value) { m_P["F" + propertyName] = value; }
		public float GetFloat(string propertyName) { return Get<float>("F" + propertyName); }
		public void SetVector(string propertyName, Vector4 vector) { m_P["V" + propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { return Get<Vector4>("V" + propertyName); }
		public void SetColor(string propertyName, Color color) { m_P["C" + propertyName] = color; }
		public Color GetColor(string propertyName) { return Get<Color>("C" + propertyName); }
	}

	public class Renderer : Component
	{
		// Arrays are replaced, never changed in place: Instantiate copies this field shallowly.
		Material[] m_Mats = new Material[0];
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public Material[] sharedMaterials { get { return (Material[])m_Mats.Clone(); } set { m_Mats = (Material[])value.Clone(); } }
		public Material sharedMaterial
		{
			get { return m_Mats.Length > 0 ? m_Mats[0] : null; }
			set { Material[] a = m_Mats.Length > 0 ? (Material[])m_Mats.Clone() : new Material[1]; a[0] = value; m_Mats = a; }
		}
		public Material[] materials
		{
			get
			{
				Material[] a = (Material[])m_Mats.Clone();
				for (int i = 0; i < a.Length; i++)
					if (a[i] != null && !ReferenceEquals(a[i].m_Owner, this))
						a[i] = new Material(a[i]) { name = a[i].name + " (Instance)", m_Owner = this };
				m_Mats = a;
				return (Material[])a.Clone();
			}
			set { sharedMaterials = value; }
		}
		public Material material { get { Material[] a = materials; return a.Length > 0 ? a[0] : null; } set { sharedMaterial = value; } }
		/// <summary>
		/// These bounds are always those of a unit cube around the transform's origin, carried
		/// through its pose whatever the mesh, while Unity takes them from the drawn geometry.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 mn = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), mx = -mn;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(new Vector3((i & 1) - .5f, (i >> 1 & 1) - .5f, (i >> 2) - .5f));
					mn = Vector3.Min(mn, p); mx = Vector3.Max(mx, p);
				}
				return new Bounds((mn + mx) * .5f, mx - mn);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		internal Color[] m_Px;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format; m_Px = new Color[width * height];
		}
		// Copies from RenderTexture.active (the screen, all zero, when none is active).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			int sx0 = (int)source.x, sy0 = (int)source.y;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int dx = destX + x, dy = destY + y, sx = sx0 + x, sy = sy0 + y;
					if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
					bool inside = rt != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height;
					m_Px[dy * width + dx] = inside ? rt.m_Px[sy * rt.width + sx] : default(Color);
				}
		}
		/// <summary>
		/// This body is empty because pixels live only in m_Px, whereas Unity uploads the pixel
		/// data to the GPU.
		/// </summary>
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			int c = format == TextureFormat.RGB24 ? 3 : 4, row = width * c + 1;
			byte[] raw = new byte[row * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color p = m_Px[(height - 1 - y) * width + x];
					int o = y * row + 1 + x * c;
					raw[o] = B(p.r); raw[o + 1] = B(p.g); raw[o + 2] = B(p.b);
					if (c == 4) raw[o + 3] = B(p.a);
				}
			MemoryStream z = new MemoryStream();
			using (ZLibStream s = new ZLibStream(z, CompressionLevel.Optimal, true)) s.Write(raw, 0, raw.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] h = new byte[13];
			BE(h, 0, (uint)width); BE(h, 4, (uint)height); h[8] = 8; h[9] = (byte)(c == 3 ? 2 : 6);
			Chunk(png, "IHDR", h); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte B(float f) { return (byte)(Math.Clamp(f, 0f, 1f) * 255f + .5f); }
		static void BE(byte[] b, int i, uint v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream o, string type, byte[] d)
		{
			byte[] b = new byte[d.Length + 12];
			BE(b, 0, (uint)d.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			d.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < d.Length + 8; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			BE(b, d.Length + 8, ~crc);
			o.Write(b, 0, b.Length);
		}
	}

	public class RenderTexture : Texture
	{
		internal Color[] m_Px;
		public int depth;
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width; this.height = height; this.depth = depth; m_Px = new Color[width * height];
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// pivot and pixelsPerUnit are ignored here, while Unity stores both on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}
}
