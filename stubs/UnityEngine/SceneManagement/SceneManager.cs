// Stand-in for UnityEngine.SceneManagement and AsyncOperation: the player builds each scene by name.
using System;
using StandIn;

namespace UnityEngine
{
	/// <summary>A load that completes over a few frames (progress 0 → 0.9, then done).</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int m_frames = 3, m_elapsed;
		internal Action m_complete;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }

		/// <summary>Advances one frame; true when finished.</summary>
		internal virtual bool Tick()
		{
			if (isDone) return true;
			m_elapsed++;
			progress = Mathf.Min(0.9f, 0.9f * m_elapsed / m_frames);
			if (m_elapsed < m_frames) return false;
			m_complete?.Invoke();
			progress = 1f;
			isDone = true;
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene s_active;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() => s_active;

		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
		/// <summary>
		/// The mode is ignored, so Additive replaces the current scene instead of adding to it as
		/// Unity does.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			op.m_complete = () => Engine.RequestScene(sceneName);
			Engine.AddOperation(op);
			return op;
		}
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);

		internal static Scene SetActive(string name) { s_active = new Scene { name = name }; Time.LevelLoaded(); return s_active; }
		internal static void RaiseLoaded(Scene scene)
		{
			if (sceneLoaded == null) return;
			// Every handler receives LoadSceneMode.Single, whatever mode the load asked for,
			// unlike Unity, which passes the mode used.
			foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
				Engine.Run(() => { h(scene, LoadSceneMode.Single); return null; }, h.Target, h.Method.Name);
		}
		internal static void Reset() { s_active = default; sceneLoaded = null; }
	}
}
