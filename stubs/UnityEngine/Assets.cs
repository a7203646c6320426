// Stand-in for Unity's asset loading: Resources, AssetBundle, WWW, WWWForm, Caching, Hash128.
// The asset server is replaced by a local folder (StandIn.Assets.Folder); a bundle file there lists the
// names of the assets it holds, one a line. Prefabs come from the player's table (StandIn.Assets.Prefabs);
// missing art is a blank placeholder named after what asked for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using StandIn;

namespace StandIn
{
	public static class Assets
	{
		/// <summary>The folder that stands in for the asset server (a setting; the player ships one).</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "assets");
		/// <summary>The player's prefab table: a prefab by name, or null when it has none of that name.</summary>
		public static Func<string, GameObjectFactory> Prefabs = n => null;
		public delegate UnityEngine.GameObject GameObjectFactory();
		static readonly Dictionary<string, UnityEngine.GameObject> s_prefabs = new Dictionary<string, UnityEngine.GameObject>();

		public static void Reset() => s_prefabs.Clear();

		/// <summary>The prefab asset of that name, built once from the player's table (its objects get no messages).</summary>
		public static UnityEngine.GameObject Prefab(string name)
		{
			if (s_prefabs.TryGetValue(name, out var go) && go) return go;
			GameObjectFactory f = Prefabs(name);
			if (f == null) return null;
			bool was = Engine.BuildingAssets;
			Engine.BuildingAssets = true;
			try { go = f(); }
			finally { Engine.BuildingAssets = was; }
			go.name = name.Substring(name.LastIndexOf('/') + 1);
			return s_prefabs[name] = go;
		}

		/// <summary>An asset by name and type: a prefab from the table, or a blank placeholder for art.</summary>
		public static UnityEngine.Object Load(string name, Type type)
		{
			if (type == typeof(UnityEngine.GameObject) || type == typeof(UnityEngine.Object)) { var p = Prefab(name); if (p != null || type == typeof(UnityEngine.GameObject)) return p; }
			if (typeof(UnityEngine.Component).IsAssignableFrom(type)) { var p = Prefab(name); return p == null ? null : p.GetComponent(type); }
			return Placeholder(type, name.Substring(name.LastIndexOf('/') + 1));
		}

		public static UnityEngine.Object Placeholder(Type type, string name)
		{
			if (type == typeof(UnityEngine.Object)) type = typeof(UnityEngine.Texture2D);
			if (type.IsAbstract || !typeof(UnityEngine.Object).IsAssignableFrom(type) || typeof(UnityEngine.Component).IsAssignableFrom(type) || type == typeof(UnityEngine.GameObject)) return null;
			var o = (UnityEngine.Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		internal static string FileOf(string url) => Path.Combine(Folder, url.TrimEnd('/').Substring(url.TrimEnd('/').LastIndexOf('/') + 1));
	}
}

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) => Assets.Load(path, typeof(Object));
		public static Object Load(string path, Type type) => Assets.Load(path, type);
		public static T Load<T>(string path) where T : Object => Assets.Load(path, typeof(T)) as T;
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var list = new List<T>();
			// A folder of art holds a few numbered placeholders ("0", "1", …).
			for (int i = 0; i < 8; i++) if (Assets.Load(path + "/" + i, typeof(T)) is T t) list.Add(t);
			return list.ToArray();
		}
	}

	public struct Hash128 : IEquatable<Hash128>
	{
		readonly string m_hex;
		Hash128(string hex) { m_hex = hex; }
		public static Hash128 Parse(string hex) => new Hash128(hex.ToLowerInvariant());
		/// <summary>The hash of some bytes (MD5, as 32 hex digits).</summary>
		public static Hash128 Compute(byte[] data) => new Hash128(Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant());
		public static Hash128 Compute(string data) => Compute(Encoding.UTF8.GetBytes(data));
		public bool Equals(Hash128 o) => ToString() == o.ToString();
		public override bool Equals(object o) => o is Hash128 h && Equals(h);
		public override int GetHashCode() => ToString().GetHashCode();
		public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
		public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
		public override string ToString() => m_hex ?? new string('0', 32);
	}

	/// <summary>A real cache folder of downloaded bundles, keyed by URL and version or hash.</summary>
	public static class Caching
	{
		public static bool ready => true;
		static string Root => Path.Combine(Application.persistentDataPath, "Cache");
		internal static string Dir(string url) => Path.Combine(Root, Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant());
		internal static string PathOf(string url, string version) => Path.Combine(Dir(url), version);
		public static bool IsVersionCached(string url, int version) => File.Exists(PathOf(url, version.ToString()));
		public static bool IsVersionCached(string url, Hash128 hash) => File.Exists(PathOf(url, hash.ToString()));
		/// <summary>Removes every cached version of the URL.</summary>
		public static bool DeleteFromCache(string url) { if (Directory.Exists(Dir(url))) Directory.Delete(Dir(url), true); return true; }
	}

	public class AssetBundle : Object
	{
		static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();
		internal string[] m_names;
		internal bool m_manifest;

		/// <summary>Loads a bundle file's contents; null (and an error) while a bundle of that name is loaded, as Unity does.</summary>
		internal static AssetBundle FromText(string name, string text)
		{
			if (s_loaded.Any(b => b && b.name == name))
			{
				Debug.LogError("The AssetBundle '" + name + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			var lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
			var b = new AssetBundle { name = name, m_names = lines, m_manifest = lines.Contains("AssetBundleManifest") };
			s_loaded.Add(b);
			return b;
		}
		internal static void UnloadAllForReset() => s_loaded.Clear();

		public bool Contains(string name) => m_names.Contains(name);
		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
		public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
		public Object LoadAsset(string name, Type type)
		{
			if (!this) throw new NullReferenceException("The AssetBundle has been unloaded.");
			if (!m_names.Contains(name)) return null;
			if (type == typeof(AssetBundleManifest)) return m_manifest ? new AssetBundleManifest { name = name } : null;
			return Assets.Load(name, type);
		}
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var r = new AssetBundleRequest { m_frames = 1 };
			r.m_complete = () => r.asset = LoadAsset(name, type);
			Engine.AddOperation(r);
			return r;
		}
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; s_loaded.Remove(this); }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		Object m_asset;
		/// <summary>Reading it before the load is done finishes the load at once, as Unity blocks until it is.</summary>
		public Object asset
		{
			get { if (!isDone) { m_elapsed = m_frames; Tick(); } return m_asset; }
			internal set { m_asset = value; }
		}
	}

	/// <summary>The manifest of the asset folder: each bundle's hash is the hash of its file.</summary>
	public class AssetBundleManifest : Object
	{
		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			string file = Path.Combine(Assets.Folder, assetBundleName);
			return File.Exists(file) ? Hash128.Compute(File.ReadAllBytes(file)) : default;
		}
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) => m_fields[fieldName] = value;
		public void AddField(string fieldName, int i) => m_fields[fieldName] = i.ToString();
	}

	/// <summary>
	/// Downloads over a few frames. Bundles come from the asset folder (the file named by the URL's last
	/// segment) or the cache; a local server's URL is answered in-process by its stand-in; nothing else is
	/// reachable, so any other request fails with an error.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly AsyncOperation m_op = new AsyncOperation { m_frames = 5 };
		readonly string m_url;
		byte[] m_bytes;
		AssetBundle m_bundle;
		bool m_bundleLoaded;
		public string url => m_url;
		public string error { get; private set; }
		public bool isDone => m_op.isDone;
		public float progress => m_op.isDone ? 1f : (float)m_op.m_elapsed / m_op.m_frames;
		public byte[] bytes => m_bytes ?? new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public override bool keepWaiting => !isDone;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			m_url = url;
			Start(() =>
			{
				string file = Assets.FileOf(url);
				if (PartnerServer.Handles(url)) m_bytes = Encoding.UTF8.GetBytes(PartnerServer.Handle(url, form == null ? new Dictionary<string, string>() : form.m_fields) ?? "");
				else if (form == null && File.Exists(file)) m_bytes = File.ReadAllBytes(file);
				else error = form == null ? "404 Not Found" : "Cannot connect to destination host";
			});
		}
		WWW(string url, string version)
		{
			m_url = url;
			Start(() =>
			{
				string cached = Caching.PathOf(url, version), source = Assets.FileOf(url);
				if (File.Exists(cached)) m_bytes = File.ReadAllBytes(cached);
				else if (File.Exists(source))
				{
					m_bytes = File.ReadAllBytes(source);
					Directory.CreateDirectory(Caching.Dir(url));
					File.WriteAllBytes(cached, m_bytes);
				}
				else error = "404 Not Found";
			});
		}
		void Start(Action complete) { m_op.m_complete = complete; Engine.AddOperation(m_op); }

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, version.ToString());
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url, hash.ToString());

		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || error != null) return null;
				if (!m_bundleLoaded) { m_bundleLoaded = true; m_bundle = AssetBundle.FromText(Path.GetFileName(Assets.FileOf(m_url)), text); }
				return m_bundle;
			}
		}
		public Texture2D texture => new Texture2D(2, 2) { name = Path.GetFileName(m_url) };
		public void LoadImageIntoTexture(Texture2D tex) { }
		public void Dispose() { }
	}
}
