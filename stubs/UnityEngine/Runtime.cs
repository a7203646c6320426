// Stand-in for Unity's Time, Input, Debug, Application, Screen, Handheld and PlayerPrefs.
// Devices print one line each (vibrate, open URL, movie); PlayerPrefs is a real key/value file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedUnscaledTime => unscaledTime;
		/// <summary>
		/// This stub advances only through Advance and never reads a real clock, whereas Unity's
		/// realtimeSinceStartup follows wall-clock time.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		static float s_levelStart;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt; unscaledTime += dt;
			deltaTime = dt * timeScale; time += deltaTime;
		}
		internal static void LevelLoaded() => s_levelStart = time;
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1f; s_levelStart = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input as the player feeds it: keys pressed this frame, a finger down or moving, the mouse button.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static readonly List<Touch> s_touches = new List<Touch>();
		static bool s_mouseDown;
		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
		/// <summary>A key the player presses is held for that one frame.</summary>
		public static bool GetKey(KeyCode key) => s_down.Contains(key);
		/// <summary>
		/// Only button 0 can be down, and only on the frame a touch begins, so buttons 1 and 2
		/// always give false in this stub.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && s_mouseDown;
		public static int touchCount => s_touches.Count;
		public static Touch GetTouch(int index) => s_touches[index];

		/// <summary>The player presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key) => s_down.Add(key);
		/// <summary>The player puts a finger on the screen (or moves it) for the next frame.</summary>
		public static void SetTouch(Vector2 position, TouchPhase phase, Vector2 delta = default)
		{
			s_touches.Clear();
			s_touches.Add(new Touch { position = position, deltaPosition = delta, phase = phase });
			mousePosition = position;
			s_mouseDown = phase == TouchPhase.Began;
		}
		internal static void EndFrame()
		{
			s_down.Clear();
			if (s_touches.Count > 0 && (s_touches[0].phase == TouchPhase.Ended || s_touches[0].phase == TouchPhase.Canceled)) s_touches.Clear();
			else if (s_touches.Count > 0) { var t = s_touches[0]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; s_touches[0] = t; }
			s_mouseDown = false;
		}
		internal static void Reset() { s_down.Clear(); s_touches.Clear(); s_mouseDown = false; mousePosition = Vector3.zero; }
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("log: " + message);
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Engine.Print("warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Engine.Print("log error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception e) => Engine.Report(e, null, "LogException");
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, FlashPlayer = 1001 }

	public static class Application
	{
		/// <summary>The phone the app runs on in this stand-in.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isEditor { get; set; }
		/// <summary>
		/// This stub always reports true, whereas Unity reports false in the editor outside play
		/// mode.
		/// </summary>
		public static bool isPlaying => true;
		public static bool isWebPlayer => false;
		public static string version { get; set; } = "1.0.0";
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "standin-data");
		public static void OpenURL(string url) => Engine.Print("open URL: " + url);
	}

	public struct Resolution { public int width, height, refreshRate; }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		/// <summary>
		/// The refresh rate is fixed at 60 in this stub, whereas Unity reports the display's actual
		/// rate.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
	public static class Handheld
	{
		public static void Vibrate() => Engine.Print("vibrate");
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Engine.Print("movie: " + path);
			return true;
		}
	}

	/// <summary>A real key/value store kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string s_loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null || s_loadedFrom != FilePath)
				{
					s_loadedFrom = FilePath;
					s_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) s_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
				}
				return s_values;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

		/// <summary>
		/// Every set writes the whole file at once, whereas Unity writes player prefs to disk only
		/// on Save or when the application quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetString(string key, string value) => Set(key, "s" + value);
		public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && v.StartsWith("i") ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out string v) && v.StartsWith("f") ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
	}
}

namespace UnityEngine
{
	/// <summary>Stand-in for a network ping: no connection is opened here, so a ping never completes.</summary>
	public sealed class Ping
	{
		public Ping(string address) { ip = address; }
		public string ip { get; }
		public bool isDone => false;
		public int time => -1;
	}
}
