// Stand-in for Unity's rendering (the engine is not on this machine): nothing is drawn. Renderers,
// materials, shader property ids, lights, the ambient settings and 3D text keep what is set and answer
// it back; a Texture2D holds its pixels and reads and writes PNG (BigGustave); a Mesh keeps its arrays;
// a Camera maps screen points into the world by its perspective or, orthographic, by its size.
using System;
using System.Collections.Generic;
using BigGustave;
using StandIn;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		Shader() { }
		public static Shader Find(string name) { return new Shader { name = name }; }

		public static int PropertyToID(string name)
		{
			if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();
		readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		Texture m_MainTexture;

		internal Material() { m_Colors[Shader.PropertyToID("_Color")] = Color.white; }
		public Material(Shader shader) : this() { this.shader = shader; }
		public Shader shader;
		public Material(Material source)
		{
			name = source.name;
			m_MainTexture = source.m_MainTexture;
			foreach (var p in source.m_Colors) m_Colors[p.Key] = p.Value;
			foreach (var p in source.m_Floats) m_Floats[p.Key] = p.Value;
		}

		public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
		public Color color { get { return GetColor(Shader.PropertyToID("_Color")); } set { SetColor(Shader.PropertyToID("_Color"), value); } }
		public void SetColor(int nameID, Color value) { m_Colors[nameID] = value; }
		public Color GetColor(int nameID) { return m_Colors.TryGetValue(nameID, out Color c) ? c : default(Color); }
		public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }
		public float GetFloat(int nameID) { return m_Floats.TryGetValue(nameID, out float f) ? f : 0f; }
	}

	public class Renderer : Component
	{
		Material m_Shared;
		[NonSerialized] bool m_Owned;
		public bool enabled = true;

		public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Owned = false; } }
		/// <summary>As in Unity, reading it gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!m_Owned)
				{
					m_Shared = m_Shared != null ? new Material(m_Shared) { name = m_Shared.name + " (Instance)" } : new Material();
					m_Owned = true;
				}
				return m_Shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	/// <summary>Pixels are kept as Color32 rows from the bottom up, as in Unity.</summary>
	public class Texture2D : Texture
	{
		Color32[] m_Pixels;

		Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			m_Pixels = new Color32[width * height];
		}

		int Index(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }
		public Color GetPixel(int x, int y) { return m_Pixels.Length == 0 ? Color.clear : (Color)m_Pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
		public Color[] GetPixels()
		{
			var c = new Color[m_Pixels.Length];
			for (int i = 0; i < c.Length; i++) c[i] = m_Pixels[i];
			return c;
		}
		public void SetPixels(Color[] colors) { for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = colors[i]; }
		/// <summary>Pixels are used as they are set; there is no GPU copy to upload.</summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			PngBuilder png = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = m_Pixels[y * width + x];
					png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
				}
			return png.Save();
		}

		/// <summary>Replaces size and pixels with the PNG's; false (texture unchanged) when the bytes are no PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data); }
			catch (Exception) { return false; }
			width = png.Width; height = png.Height;
			m_Pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Pixel p = png.GetPixel(x, height - 1 - y);
					m_Pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
				}
			return true;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public bool orthographic;
		public float orthographicSize = 5f;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Driver.ActiveSceneObjects())
					if (go.activeInHierarchy && go.tag == "MainCamera")
						foreach (Camera c in go.GetComponents<Camera>()) if (c.enabled) return c;
				return null;
			}
		}

		/// <summary>z is the distance in front of the camera; an orthographic camera sees orthographicSize up and down at any distance.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfH = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), halfW = halfH * pixelWidth / pixelHeight;
			var local = new Vector3((2f * position.x / pixelWidth - 1f) * halfW, (2f * position.y / pixelHeight - 1f) * halfH, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public static class RenderSettings
	{
		public static float ambientIntensity = 1f;
		public static Color ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
