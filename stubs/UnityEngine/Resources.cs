// Stands in for the Unity engine: Resources. Text assets come from src/Resources (or $GAME_RESOURCES)
// where a file is there; anything else is a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Load finds the asset root once and caches each result by path and type. It gives a
	/// GameObject the layer recorded for its folder and the scripts recorded for it and its
	/// children.
	/// </summary>
	public class TextAsset : Object
	{
		byte[] m_bytes;

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public TextAsset() : this(new byte[0]) { }

		public byte[] bytes { get { return m_bytes; } }

		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
	}

	public class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		static string s_root;

		static string Root()
		{
			if (s_root != null) return s_root;
			s_root = Environment.GetEnvironmentVariable("GAME_RESOURCES");
			if (string.IsNullOrEmpty(s_root))
			{
				s_root = "";
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null && s_root == ""; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources")))
							s_root = Path.Combine(d.FullName, "src", "Resources");
			}
			return s_root;
		}

		static string FileOf(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root(), path));
			if (Root() == "" || !Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				if (!f.EndsWith(".meta")) return f;
			return null;
		}

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FileOf(path);
			Type type = systemTypeInstance ?? (file != null ? typeof(TextAsset) : typeof(GameObject));
			string key = path + "|" + type.FullName;
			Object o;
			if (s_loaded.TryGetValue(key, out o) && o != null) return o;
			if (type == typeof(TextAsset))
				o = new TextAsset(file != null ? File.ReadAllBytes(file) : new byte[0]);
			else
				o = Placeholders.Asset(type, path);
			if (o == null) return null;
			o.name = Path.GetFileName(path);
			int layer;
			if (o is GameObject && PlayerLoop.Layers.TryGetValue(Path.GetDirectoryName(path), out layer))
				((GameObject)o).layer = layer;
			if (o is GameObject)
				foreach (var prefab in PlayerLoop.Prefabs.OrderBy(p => -p.Key.Length))
					if (prefab.Key == path || prefab.Key.StartsWith(path + "/"))
						foreach (Type script in prefab.Value)
							(prefab.Key == path ? (GameObject)o : ((GameObject)o).transform.Find(prefab.Key.Substring(path.Length + 1)).gameObject).AddComponent(script);
			s_loaded[key] = o;
			return o;
		}

		/// <summary>
		/// Unloads nothing and is done at once; Unity frees unused assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true, m_progress = 1f }; }
	}
}
