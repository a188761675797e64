// Stand-in for the Unity engine: Resources (host-registered prefabs and assets, else files under Resources/) and TextAsset.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_bytes;
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// <summary>Scene objects (active or not, in creation order), then registered prefabs and assets.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var all = Scene.s_all.Concat(Host.s_prefabs.Values.OfType<GameObject>().SelectMany(g => GameObject.Walk(g.transform).Select(t => t.gameObject)))
				.SelectMany(g => new Object[] { g }.Concat(g.m_components)).Concat(Host.s_prefabs.Values).Where(o => !Object.IsNull(o) && type.IsInstanceOfType(o)).Distinct().ToArray();
			Array a = Array.CreateInstance(type, all.Length);
			all.CopyTo(a, 0);
			return (Object[])a;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])FindObjectsOfTypeAll(typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (Host.s_prefabs.TryGetValue(path + "|" + type.Name, out Object hit) && !Object.IsNull(hit)) return hit;
			if (Host.s_prefabs.TryGetValue(path, out Object o) && !Object.IsNull(o))
			{
				if (type.IsInstanceOfType(o)) return o;
				if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.Comps(type, false, false, false).FirstOrDefault();
			}
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(path);
			foreach (string f in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f))
			{
				Object a = FromFile(f, type);
				if (a != null && type.IsInstanceOfType(a))
				{
					a.name = stem;
					Host.s_prefabs[path + "|" + type.Name] = a;
					return a;
				}
			}
			return null;
		}
		static Object FromFile(string f, Type type)
		{
			switch (Path.GetExtension(f).ToLowerInvariant())
			{
				case ".json": case ".txt": case ".bytes": case ".xml": case ".csv":
					return new TextAsset(File.ReadAllBytes(f));
				case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff":
					return new AudioClip { name = Path.GetFileNameWithoutExtension(f) };
				// Images are not decoded here: a PNG gives a texture of the size in its header
				// with every pixel zero, and any other format gives a 2 by 2 texture, whereas
				// Unity imports the real image.
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd":
					byte[] b = File.ReadAllBytes(f);
					bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
					int w = png ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 2, h = png ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 2;
					var tex = new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(f) };
					return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f)) : (Object)tex;
			}
			return null;
		}
	}
}
