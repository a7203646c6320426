// Stand-in for Unity's cameras, renderers and art (textures, sprites, materials, shaders, particles).
// Nothing is drawn: art is blank, a renderer is "visible" when the player's scan says the camera sees it.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 2, height = 2;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		Texture2D() : this(2, 2) { }
		Color[] Pixels => m_pixels ?? (m_pixels = NewWhite());
		Color[] NewWhite() { var p = new Color[width * height]; for (int i = 0; i < p.Length; i++) p[i] = Color.white; return p; }
		public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c; }
		public Color[] GetPixels() => (Color[])Pixels.Clone();
		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		public bool Resize(int w, int h) { width = w; height = h; m_pixels = null; return true; }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "sprite" };
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name) => name.GetHashCode();
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name; }
		Material() { }
		public void SetColor(string n, Color c) { m_props[n] = c; if (n == "_Color") color = c; }
		public Color GetColor(string n) => m_props.TryGetValue(n, out var v) ? (Color)v : color;
		public void SetFloat(string n, float f) => m_props[n] = f;
		public void SetFloat(int id, float f) => m_props[id.ToString()] = f;
		public float GetFloat(string n) => m_props.TryGetValue(n, out var v) ? (float)v : 0f;
		public void SetTexture(string n, Texture t) { m_props[n] = t; if (n == "_MainTex") mainTexture = t; }
		public Texture GetTexture(string n) => m_props.TryGetValue(n, out var v) ? (Texture)v : n == "_MainTex" ? mainTexture : null;
		public bool HasProperty(string n) => true;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_all = new List<Camera>();
		public float fieldOfView = 60f, orthographicSize = 5f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f, aspect = 16f / 9f;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>The first enabled, active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					var c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera current => main;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		/// <summary>A ray from the camera through the screen point; what it hits is what the player taps (see Physics).</summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward) { m_screen = position, m_fromScreen = true };
		public void Render() { }
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		internal bool m_visible;
		Material m_material;
		public Material[] sharedMaterials = new Material[0];
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool enabled { get => m_enabled; set => m_enabled = value; }
		/// <summary>True while the (stand-in) camera sees it: set by the player's scan, cleared by a loss.</summary>
		public bool isVisible => m_visible && m_enabled && gameObject.activeInHierarchy;
		public Material sharedMaterial { get => m_material ?? (m_material = new Material(Shader.Find("Standard")) { name = name }); set => m_material = value; }
		public Material material { get => sharedMaterial; set => m_material = value; }
		public Material[] materials { get => new[] { material }; set { if (value.Length > 0) m_material = value[0]; } }
		public Bounds bounds => new Bounds(transform.position, Vector3.one);
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}
	public class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];
		public float startWidth = 1f, endWidth = 1f, widthMultiplier = 1f;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true;
		public int positionCount { get => m_positions.Length; set => Array.Resize(ref m_positions, value); }
		public int numPositions { get => positionCount; set => positionCount = value; }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 p) => m_positions[index] = p;
		public Vector3 GetPosition(int index) => m_positions[index];
		public void SetPositions(Vector3[] ps) { m_positions = (Vector3[])ps.Clone(); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class ParticleSystem : Component
	{
		bool m_playing;
		public bool playOnAwake = true;
		public float startRotation, startSize = 1f, startSpeed = 1f, startLifetime = 1f;
		public Color startColor = Color.white;
		public bool isPlaying => m_playing;
		public bool isStopped => !m_playing;
		public int particleCount { get; private set; }
		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule();
		public bool enableEmission { get; set; } = true;
		public void Play() => Play(true);
		public void Play(bool withChildren) { m_playing = true; Engine.Print("particles: " + name); }
		public void Stop() { m_playing = false; }
		public void Stop(bool withChildren) => Stop();
		public void Pause() { m_playing = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
		public void Simulate(float t) { }
		public struct MainModule
		{
			readonly ParticleSystem m_ps;
			internal MainModule(ParticleSystem ps) { m_ps = ps; }
			public bool loop { get => true; set { } }
			public float duration => 1f;
			public MinMaxGradient startColor { get => new MinMaxGradient(m_ps.startColor); set => m_ps.startColor = value.color; }
			public MinMaxCurve startRotation { get => m_ps.startRotation; set => m_ps.startRotation = value.constant; }
			public MinMaxCurve startSize { get => m_ps.startSize; set => m_ps.startSize = value.constant; }
			public MinMaxCurve startLifetime { get => m_ps.startLifetime; set => m_ps.startLifetime = value.constant; }
			public MinMaxCurve startSpeed { get => m_ps.startSpeed; set => m_ps.startSpeed = value.constant; }
		}
		public struct EmissionModule { public bool enabled { get; set; } }
		public struct MinMaxCurve { public float constant; public MinMaxCurve(float c) { constant = c; } public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c); }
		public struct MinMaxGradient { public Color color; public MinMaxGradient(Color c) { color = c; } public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c); }
	}
}
