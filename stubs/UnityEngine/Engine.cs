// The stand-in engine's core: object registry, message lifecycle, frames, Instantiate, Destroy and scene loading.
// The console player (player/) drives it: it builds scenes through SceneBuilder and steps frames with Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace StandIn
{
	public static class Engine
	{
		/// <summary>Seconds of game time one frame takes.</summary>
		public const float FrameTime = 1f / 30f;
		/// <summary>Builds the objects of a scene by name; set by the player. Called inside BeginBuild/EndBuild.</summary>
		public static Action<string> SceneBuilder;
		public static TextWriter Out = Console.Out;
		public static readonly List<string> Errors = new List<string>();
		public static bool BuildingAssets;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_pending = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<UnityEngine.Object, float>> s_destroyQueue = new List<KeyValuePair<UnityEngine.Object, float>>();
		static readonly List<AsyncOperation> s_operations = new List<AsyncOperation>();
		static int s_building;
		static string s_pendingScene;

		public static readonly CoroutineScheduler Coroutines = new CoroutineScheduler();
		public static readonly InvokeScheduler Invokes = new InvokeScheduler();

		public static void Print(string line) { Out.WriteLine(line); Out.Flush(); }

		/// <summary>Clears every object, timer and setting so a new run (or test) starts empty.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) MarkDestroyed(go);
			s_objects.Clear(); s_behaviours.Clear(); s_pending.Clear(); s_destroyQueue.Clear(); s_operations.Clear();
			Coroutines.Clear(); Invokes.Clear(); Errors.Clear();
			s_building = 0; s_pendingScene = null; BuildingAssets = false; InFrame = false;
			// Random restarts from the same fixed seed on every reset, so runs repeat; Unity seeds
			// it differently at each start.
			Time.Reset(); Input.Reset(); UnityEngine.Random.InitState(12345); NavMeshAgents.Clear(); Assets.Reset(); AssetBundle.UnloadAllForReset();
			Pointer.Target = null; Pointer.Point = null;
			UnityEngine.SceneManagement.SceneManager.Reset();
		}

		// ---- registry ----
		internal static void Register(GameObject go) => s_objects.Add(go);
		public static IEnumerable<GameObject> LiveObjects() => s_objects.Where(g => !g.m_destroyed && !g.isAsset).ToArray();
		public static IEnumerable<GameObject> Roots() => LiveObjects().Where(g => g.transform.parent == null);

		internal static IEnumerable<UnityEngine.Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject)) return LiveObjects().Where(g => g.activeInHierarchy).Cast<UnityEngine.Object>();
			return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_components).Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).Cast<UnityEngine.Object>();
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string rootName = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject r in Roots().Where(g => g.name == rootName && g.activeInHierarchy))
				{
					Transform t = cut < 0 ? r.transform : r.transform.Find(path.Substring(cut + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>Any object by name, active or not (for the player).</summary>
		public static GameObject FindAny(string name) => LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? LiveObjects().FirstOrDefault(g => g.name == name);

		// ---- building: scenes and prefabs get their fields before Awake runs ----
		public static void BeginBuild() => s_building++;
		public static void EndBuild()
		{
			if (--s_building > 0) return;
			var list = s_pending.ToArray();
			s_pending.Clear();
			foreach (MonoBehaviour mb in list) Wake(mb);
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.gameObject.isAsset) return;
			s_behaviours.Add(mb);
			if (s_building > 0) s_pending.Add(mb);
			else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.m_awoken) { mb.m_awoken = true; CallMessage(mb, "Awake", null); }
			if (mb.enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) { mb.m_onEnabled = true; CallMessage(mb, "OnEnable", null); }
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb.m_onEnabled) return;
			mb.m_onEnabled = false;
			CallMessage(mb, "OnDisable", null);
		}

		static IEnumerable<MonoBehaviour> Subtree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) if (c is MonoBehaviour mb && !mb.m_destroyed) yield return mb;
			foreach (Transform t in go.transform.m_children.ToArray()) foreach (var mb in Subtree(t.gameObject)) yield return mb;
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset) return;
			foreach (MonoBehaviour mb in Subtree(go).ToArray())
			{
				if (nowActive)
				{
					if (s_building > 0) { if (!s_pending.Contains(mb)) s_pending.Add(mb); }
					else Wake(mb);
				}
				else if (!mb.gameObject.activeInHierarchy)
				{
					Sleep(mb);
					Coroutines.StopAll(mb);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (!(b is MonoBehaviour mb) || b.gameObject == null || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
			if (value) { if (s_building > 0) s_pending.Add(mb); else Wake(mb); }
			else Sleep(mb);
		}


		/// <summary>The camera now sees (or no longer sees) the object: its renderers' isVisible and OnBecameVisible/Invisible.</summary>
		public static void SetVisible(GameObject root, bool visible)
		{
			// Visibility changes only through this call, since nothing here renders; in Unity, a
			// camera's rendering sets isVisible and sends these messages.
			foreach (Renderer r in root.GetComponentsInChildren<Renderer>(true))
			{
				if (r.m_visible == visible) continue;
				r.m_visible = visible;
				if (r.gameObject.activeInHierarchy) r.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
			return s_methods[(type, name)] = list.ToArray();
		}

		/// <summary>Calls a message method by name (any access, inherited too), as Unity does; an exception is logged, not thrown.</summary>
		public static bool CallMessage(object target, string name, object arg)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			MethodInfo m = arg == null ? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault(x => !x.GetParameters()[0].ParameterType.IsValueType)
				: ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { arg };
			object r = Run(() => m.Invoke(target, args), target, name);
			if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			return true;
		}

		internal static object Invoke(MonoBehaviour target, string name, object arg)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms.FirstOrDefault();
			if (m == null) { Debug.LogError("no method " + name + " on " + target.GetType().Name); return null; }
			return Run(() => m.Invoke(target, m.GetParameters().Length == 0 ? new object[0] : new[] { arg }), target, name);
		}

		/// <summary>Runs script code; an exception is printed and recorded, as Unity's console would show it, and play goes on.</summary>
		public static object Run(Func<object> body, object target, string what)
		{
			try { return body(); }
			catch (Exception ex) { Report(ex, target, what); return null; }
		}

		internal static void Report(Exception ex, object target, string what)
		{
			while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			string line = ex.GetType().Name + ": " + ex.Message + " (in " + (target == null ? what : target.GetType().Name + "." + what) + ")";
			Errors.Add(line);
			Print("error: " + line);
		}

		// ---- frames ----
		public static bool InFrame { get; private set; }

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end of frame, destroys, scene loads.</summary>
		public static void Frame()
		{
			InFrame = true;
			// Every frame advances time by the same FrameTime, whereas Unity's frame time follows
			// the real time elapsed.
			Time.Advance(FrameTime);
			StartPending();
			// FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
			// times per frame on its own fixed timestep.
			Each("FixedUpdate");
			NavMeshAgents.Step(Time.deltaTime);
			foreach (GameObject go in LiveObjects()) if (go.activeInHierarchy) foreach (Rigidbody2D rb in go.GetComponents<Rigidbody2D>()) rb.Step(Time.deltaTime);
			Each("Update");
			foreach (AsyncOperation op in s_operations.ToArray()) if (op.Tick()) s_operations.Remove(op);
			Coroutines.Tick(false);
			Invokes.Tick();
			StartPending();
			Each("LateUpdate");
			Coroutines.Tick(true);
			foreach (var d in s_destroyQueue.ToArray())
				if (d.Value <= Time.time) { s_destroyQueue.Remove(d); DestroyNow(d.Key); }
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_objects.RemoveAll(g => g.m_destroyed);
			InFrame = false;
			Input.EndFrame();
			if (s_pendingScene != null) { string s = s_pendingScene; s_pendingScene = null; LoadSceneNow(s); }
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-3)));

		/// <summary>Start for every enabled behaviour that has not started yet (also those enabled during this frame).</summary>
		static void StartPending()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && !mb.m_started && mb.m_awoken && mb.isActiveAndEnabled) { mb.m_started = true; CallMessage(mb, "Start", null); }
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.m_started && mb.isActiveAndEnabled) CallMessage(mb, message, null);
		}

		internal static void AddOperation(AsyncOperation op) => s_operations.Add(op);

		// ---- scenes ----
		internal static void RequestScene(string name) { if (InFrame) s_pendingScene = name; else LoadSceneNow(name); }

		public static void LoadSceneNow(string name)
		{
			// What the scene's OnDisable/OnDestroy make while it unloads belongs to it too.
			for (int pass = 0; pass < 3 && Roots().Any(r => !r.m_keep); pass++)
				foreach (GameObject root in Roots().ToArray()) if (!root.m_keep) DestroyNow(root);
			var scene = UnityEngine.SceneManagement.SceneManager.SetActive(name);
			BeginBuild();
			try { SceneBuilder?.Invoke(name); }
			finally { EndBuild(); }
			Print("scene: " + name);
			UnityEngine.SceneManagement.SceneManager.RaiseLoaded(scene);
		}

		internal static void KeepOnLoad(UnityEngine.Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// A child object or component marks its whole root as kept, without the warning Unity
			// logs when DontDestroyOnLoad is called on a non-root object.
			if (go != null) go.transform.root.gameObject.m_keep = true;
		}

		// ---- destroying ----
		internal static void Destroy(UnityEngine.Object obj, float delay)
		{
			if (obj == null) return;
			s_destroyQueue.Add(new KeyValuePair<UnityEngine.Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(UnityEngine.Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) { DestroyTree(go); return; }
			// Destroying a Transform destroys its whole GameObject here, whereas Unity refuses to
			// destroy a Transform and asks for the GameObject to be destroyed instead.
			if (obj is Transform) { DestroyTree(((Transform)obj).gameObject); return; }
			if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { Sleep(mb); if (mb.m_awoken) CallMessage(mb, "OnDestroy", null); Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
				c.m_destroyed = true;
				c.gameObject.m_components.Remove(c);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_destroyed) return;
			var mbs = Subtree(go).ToArray();
			foreach (var mb in mbs) Sleep(mb);
			foreach (var mb in mbs) if (mb.m_awoken) CallMessage(mb, "OnDestroy", null);
			foreach (var mb in mbs) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
			MarkDestroyed(go);
			if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			foreach (Transform t in go.transform.m_children) MarkDestroyed(t.gameObject);
		}

		// ---- Instantiate ----
		internal static UnityEngine.Object Clone(UnityEngine.Object original, Transform parent, bool worldStays, Vector3? pos = null, Quaternion? rot = null)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original is Component oc ? oc.gameObject : original as GameObject;
			if (srcGo == null)
			{
				var copy = (UnityEngine.Object)Activator.CreateInstance(original.GetType(), true);
				// A copy of an object not on a GameObject also gets private fields without
				// SerializeField, while Unity's Instantiate copies only serialized fields.
				CopyFields(original, copy, new Dictionary<object, object>(), original.GetType(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			BeginBuild();
			bool assets = BuildingAssets;
			BuildingAssets = false;
			GameObject clone;
			try
			{
				clone = CreateCopy(srcGo, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component sc && !(sc is Transform))
					{
						(sc as ISerializationCallbackReceiver)?.OnBeforeSerialize();
						CopyFields(sc, pair.Value, map, sc.GetType(), false);
						(pair.Value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
					}
				clone.name = srcGo.name + "(Clone)";
				if (parent != null) clone.transform.SetParent(parent, worldStays);
				if (pos.HasValue) clone.transform.position = pos.Value;
				if (rot.HasValue) clone.transform.rotation = rot.Value;
			}
			finally { BuildingAssets = assets; EndBuild(); }
			return original is Component ? (UnityEngine.Object)map[original] : clone;
		}

		static GameObject CreateCopy(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			var srt = (RectTransform)st; var rt = (RectTransform)t;
			rt.sizeDelta = srt.sizeDelta; rt.pivot = srt.pivot;
			foreach (Component c in src.m_components.Skip(1).ToArray())
			{
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.Attach(go);
				if (c is Behaviour b) ((Behaviour)nc).SetEnabledSilently(b.enabled);
				go.m_components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.m_children.ToArray())
			{
				GameObject cc = CreateCopy(child.gameObject, map);
				cc.transform.m_parent = t;
				t.m_children.Add(cc.transform);
			}
			foreach (Component nc in go.m_components.Skip(1)) ComponentAdded(nc);
			return go;
		}

		static readonly Assembly s_stubs = typeof(Engine).Assembly;

		static void CopyFields(object src, object dst, Dictionary<object, object> map, Type type, bool all)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(UnityEngine.Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!all && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && t.Assembly != s_stubs) continue;
					Type ft = f.FieldType;
					if (typeof(Delegate).IsAssignableFrom(ft)) continue;
					// Every UnityEvent field of a clone starts as a new empty event, so listeners
					// set on the original are not carried over. Unity's Instantiate, by contrast,
					// copies an event's persistent listeners.
					if (typeof(UnityEventBase).IsAssignableFrom(ft)) { f.SetValue(dst, Activator.CreateInstance(ft, true)); continue; }
					bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
					if (!ft.IsValueType && ft != typeof(string) && !ft.IsArray && !list && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && !(ft.IsClass && ft.IsSerializable && !ft.IsGenericType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is UnityEngine.Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = value.GetType();
			if (value is Array arr)
			{
				var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value) list.Add(Remap(e, map));
				return list;
			}
			// Serializable classes and structs (not strings, delegates, numbers or enums) are copied field by field.
			if (t.IsSerializable && (t.IsClass ? t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) : !t.IsPrimitive && !t.IsEnum))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map, t, false);
				return copy;
			}
			return value;
		}
	}
}
