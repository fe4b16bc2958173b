// Stands in for the Unity engine: renderers, materials, textures, meshes, lights and particles.
// State only: nothing is drawn; the values the game sets are kept and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Materials keep their properties in a dictionary keyed by name. A renderer's sharedMaterial
	/// or a filter's sharedMesh read while unset creates a placeholder material or quad, where
	/// Unity would give null.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		internal int m_width, m_height;
		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		byte[] m_data;
		Texture2D() : this(8, 8) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			m_data = new byte[width * height * (format == TextureFormat.RGB24 ? 3 : 4)];
		}
		/// <summary>
		/// ReadPixels and Apply do nothing here; in Unity they copy pixels from the active render
		/// target and upload changes.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		// Blank pixels: nothing is drawn.
		public byte[] EncodeToPNG() { return BigGustave.PngBuilder.Create(m_width, m_height, true).Save(); }
		/// <summary>
		/// Keeps the bytes undecoded and leaves width and height as they were; Unity decodes PNG or
		/// JPG data and resizes the texture to match.
		/// </summary>
		public bool LoadImage(byte[] data) { m_data = data; return true; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { m_width = width; m_height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public int renderQueue = 2000;
		public Material(Material source)
		{
			renderQueue = source.renderQueue;
			m_props = new Dictionary<string, object>(source.m_props);
			name = source.name;
		}
		internal Material() { }
		T Get<T>(string key, T def) { object v; return m_props.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_o", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST_s", Vector2.one); } set { SetTextureScale("_MainTex", value); } }
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST_o"] = value; }
		public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST_s"] = value; }
	}

	public class Renderer : Component
	{
		Material m_shared, m_instance;
		public bool enabled = true;
		public bool castShadows = true, receiveShadows = true;
		public Material sharedMaterial
		{
			get { return m_shared ?? (m_shared = new Material { isPlaceholder = true }); }
			set { m_shared = value; m_instance = null; }
		}
		public Material material
		{
			get { return m_instance ?? (m_instance = m_shared = new Material(sharedMaterial)); }
			set { m_shared = m_instance = value; }
		}
		public Bounds bounds
		{
			get
			{
				var f = GetComponent<MeshFilter>();
				Bounds b = f != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				var w = new Bounds(transform.TransformPoint(b.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					w.Encapsulate(transform.TransformPoint(b.center + Vector3.Scale(b.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return w;
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5f; }

	public class LineRenderer : Renderer
	{
		readonly Vector3[] m_positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		internal static Mesh Quad()
		{
			var m = new Mesh { isPlaceholder = true };
			m.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
			m.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			m.triangles = new[] { 0, 2, 1, 2, 3, 1 };
			m.RecalculateNormals();
			m.RecalculateBounds();
			return m;
		}
		public void RecalculateBounds()
		{
			bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices)
				bounds.Encapsulate(v);
		}
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 n = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				normals[a] += n; normals[b] += n; normals[c] += n;
			}
			for (int i = 0; i < normals.Length; i++)
				normals[i] = normals[i].normalized;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh sharedMesh { get { return m_mesh ?? (m_mesh = Mesh.Quad()); } set { m_mesh = value; } }
		/// <summary>
		/// Returns the shared mesh itself; Unity's mesh getter first gives the filter its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { m_mesh = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Color fogColor = Color.gray;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public int particleCount { get; private set; }
		public void Emit() { particleCount++; }
		public void ClearParticles() { particleCount = 0; }
	}

	public class ParticleSystem : Component
	{
		float m_start = -1f;
		public bool loop = true;
		public float duration = 5f;
		public bool isPlaying { get { return m_start >= 0f && (loop || Time.time - m_start < duration); } }
		public void Play() { if (!isPlaying) m_start = Time.time; }
		public void Stop() { m_start = -1f; }
	}
}
