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
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		Texture2D() : this(2, 2) { }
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
		/// <summary>
		/// This stub always returns a new shader, even for an unknown name, whereas Unity returns
		/// null when no shader has that name.
		/// </summary>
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
		public void SetFloat(string n, float f) => m_props[n] = f;
		/// <summary>
		/// The value is stored under the id's digits, so GetFloat by name does not see it, whereas
		/// in Unity both forms refer to one property.
		/// </summary>
		public void SetFloat(int id, float f) => m_props[id.ToString()] = f;
		public float GetFloat(string n) => m_props.TryGetValue(n, out var v) ? (float)v : 0f;
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_all = new List<Camera>();
		public int cullingMask = -1;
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
		/// <summary>A ray from the camera through the screen point; what it hits is what the player taps (see Physics).</summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward) { m_screen = position, m_fromScreen = true };
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		internal bool m_visible;
		Material m_material;
		public bool enabled { get => m_enabled; set => m_enabled = value; }
		/// <summary>True while the (stand-in) camera sees it: set by the player's scan, cleared by a loss.</summary>
		public bool isVisible => m_visible && m_enabled && gameObject.activeInHierarchy;
		public Material sharedMaterial { get => m_material ?? (m_material = new Material(Shader.Find("Standard")) { name = name }); set => m_material = value; }
		public Material material { get => sharedMaterial; set => m_material = value; }
		public Material[] materials { get => new[] { material }; set { if (value.Length > 0) m_material = value[0]; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class LineRenderer : Renderer { }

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
		public void Play() => Play(true);
		public void Play(bool withChildren) { m_playing = true; Engine.Print("particles: " + name); }
		public void Stop() { m_playing = false; }
		public void Stop(bool withChildren) => Stop();
		public void Pause() { m_playing = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
		public struct MainModule
		{
			readonly ParticleSystem m_ps;
			internal MainModule(ParticleSystem ps) { m_ps = ps; }
			/// <summary>
			/// In this stub, loop always reads true and a set is ignored, and duration is fixed at
			/// 1, whereas Unity stores both per system.
			/// </summary>
			public bool loop { get => true; set { } }
			public float duration => 1f;
			public MinMaxGradient startColor { get => new MinMaxGradient(m_ps.startColor); set => m_ps.startColor = value.color; }
			public MinMaxCurve startRotation { get => m_ps.startRotation; set => m_ps.startRotation = value.constant; }
			public MinMaxCurve startSize { get => m_ps.startSize; set => m_ps.startSize = value.constant; }
			public MinMaxCurve startLifetime { get => m_ps.startLifetime; set => m_ps.startLifetime = value.constant; }
			public MinMaxCurve startSpeed { get => m_ps.startSpeed; set => m_ps.startSpeed = value.constant; }
		}
		public struct MinMaxCurve { public float constant; public MinMaxCurve(float c) { constant = c; } public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c); }
		public struct MinMaxGradient { public Color color; public MinMaxGradient(Color c) { color = c; } public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c); }
	}
}
