// The player's commands (see README): each runs its action, then one frame, and prints what the app shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn.Player
{
	public class Player
	{
		/// <summary>Starts the app: an empty engine, the shipped asset folder, a data folder, and MainUI loaded.</summary>
		public Player(string dataFolder = null, string assetFolder = null)
		{
			Engine.Reset();
			Application.persistentDataPath = dataFolder ?? Path.Combine(Path.GetTempPath(), "standin-player");
			// Unity makes the data folder before the first scene; scripts write files straight into it.
			Directory.CreateDirectory(Application.persistentDataPath);
			Assets.Folder = assetFolder ?? Path.Combine(AppContext.BaseDirectory, "assets");
			Assets.Prefabs = SceneTable.Prefab;
			Engine.SceneBuilder = SceneTable.Build;
			RunOnLoad(RuntimeInitializeLoadType.BeforeSceneLoad);
			UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.MainUI.ToString());
			RunOnLoad(RuntimeInitializeLoadType.AfterSceneLoad);
			Engine.Frame();
		}

		/// <summary>The app's [RuntimeInitializeOnLoadMethod] methods of that kind, as Unity runs them around the first scene load.</summary>
		static void RunOnLoad(RuntimeInitializeLoadType when)
		{
			foreach (MethodInfo m in typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
			{
				var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
				if (a != null && a.loadType == when) Engine.Run(() => m.Invoke(null, null), null, m.Name);
			}
		}

		public void Do(string line)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return;
			string arg = w.Length > 1 ? string.Join(" ", w.Skip(1)) : null;
			switch (w[0])
			{
				case "load": UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]); Engine.Frame(); break;
				case "click": Click(Object(w[1])); Engine.Frame(); break;
				case "call": Call(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); Engine.Frame(); break;
				case "tap": Tap(Object(w[1]), w.Length >= 5 ? new Vector3(F(w[2]), F(w[3]), F(w[4])) : (Vector3?)null); break;
				case "swipe": Swipe(F(w[1]), F(w[2])); break;
				case "drag": Drag(Object(w[1]), Object(w[2])); Engine.Frame(); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.Frame(); break;
				case "scan": Scan(w[1], true); Engine.Frame(); break;
				case "lose": Scan(w[1], false); Engine.Frame(); break;
				case "touch": Touch(Object(w[1]), Object(w[2])); Engine.Frame(); break;
				case "pause": Pause(bool.Parse(w[1])); Engine.Frame(); break;
				case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
				case "add": Add(w[1]); Engine.Frame(); break;
				case "wait": Engine.Wait(F(w[1])); break;
				case "frame": Engine.Frame(); break;
				case "show": Show(Object(w[1])); break;
				case "tree": foreach (GameObject r in Engine.Roots()) Tree(r.transform, ""); break;
				default: Engine.Print("player: unknown command " + w[0]); break;
			}
		}

		static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		/// <summary>An object by name: an active one first, else any (names may be paths a/b).</summary>
		public static GameObject Object(string name)
		{
			GameObject go = name.Contains("/") ? FindPath(name) : Engine.FindAny(name);
			if (go == null) Engine.Print("player: no object " + name);
			return go;
		}
		static GameObject FindPath(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject g in Engine.LiveObjects().Where(g => g.name == parts[0]))
			{
				Transform t = g.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static void Click(GameObject go)
		{
			if (go == null) return;
			Button b = go.GetComponent<Button>();
			if (b == null) { Engine.Print("player: " + go.name + " has no button"); return; }
			if (!b.IsInteractable()) { Engine.Print("player: " + go.name + " is not clickable"); return; }
			b.OnPointerClick(new PointerEventData(EventSystem.current) { pointerPress = go });
		}

		/// <summary>Calls a public method as a Button or animation event wired to it would: "[object.]Type.Method [arg]".</summary>
		public static void Call(string target, string arg)
		{
			string[] parts = target.Split('.');
			string method = parts[parts.Length - 1], type = parts[parts.Length - 2];
			Component comp = Find(parts.Take(parts.Length - 1).ToArray());
			if (comp == null) return;
			int given = arg == null ? 0 : 1;
			MethodInfo m = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length >= given && x.GetParameters().Skip(given).All(p => p.IsOptional));
			if (m == null) { Engine.Print("player: no method " + type + "." + method); return; }
			object[] args = m.GetParameters().Select((p, i) => i < given ? Convert(arg, p.ParameterType) : p.DefaultValue).ToArray();
			Engine.Run(() => m.Invoke(comp, args), comp, method);
		}

		static object Convert(string s, Type t)
		{
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s);
			if (t == typeof(GameObject)) return Object(s);
			if (typeof(Component).IsAssignableFrom(t)) return Object(s)?.GetComponent(t);
			return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A finger where the object is on screen: raycasts hit it (at the point), and the pointer handlers fire on it,
		/// or, when it is not a UI element, on the screen's touch surface (an active object named TouchPanel).
		/// </summary>
		public static void Tap(GameObject go, Vector3? point = null)
		{
			if (go == null) return;
			Pointer.Target = go; Pointer.Point = point;
			GameObject ui = go.GetComponent<IPointerClickHandler>() != null || go.GetComponent<IPointerDownHandler>() != null || go.GetComponent<Graphic>() != null
				? go : Engine.LiveObjects().FirstOrDefault(g => g.name == "TouchPanel" && g.activeInHierarchy);
			var data = new PointerEventData(EventSystem.current) { pointerPress = ui, position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
			Input.SetTouch(data.position, TouchPhase.Began);
			if (ui != null) foreach (var h in Handlers<IPointerDownHandler>(ui)) Engine.Run(() => { h.OnPointerDown(data); return null; }, h, "OnPointerDown");
			Engine.Frame();
			Input.SetTouch(data.position, TouchPhase.Ended);
			if (ui != null) foreach (var h in Handlers<IPointerClickHandler>(ui)) Engine.Run(() => { h.OnPointerClick(data); return null; }, h, "OnPointerClick");
			Engine.Frame();
			Pointer.Target = null; Pointer.Point = null;
		}

		/// <summary>The event handlers on an object that get pointer events: those on enabled, active behaviours, as Unity's event system sends them.</summary>
		static IEnumerable<T> Handlers<T>(GameObject go) => go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled);

		/// <summary>One finger drags across the screen by dx, dy pixels over a few frames.</summary>
		public static void Swipe(float dx, float dy)
		{
			var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Input.SetTouch(start, TouchPhase.Began);
			Engine.Frame();
			const int steps = 5;
			for (int i = 1; i <= steps; i++)
			{
				Input.SetTouch(start + new Vector2(dx, dy) * (i / (float)steps), TouchPhase.Moved, new Vector2(dx, dy) / steps);
				Engine.Frame();
			}
			Input.SetTouch(start + new Vector2(dx, dy), TouchPhase.Ended);
			Engine.Frame();
		}

		/// <summary>Begin-drag, drag and end-drag on the object; the drop lands on the other.</summary>
		public static void Drag(GameObject go, GameObject onto)
		{
			if (go == null) return;
			var data = new PointerEventData(EventSystem.current) { pointerDrag = go, button = PointerEventData.InputButton.Left, dragging = true };
			foreach (var h in Handlers<IBeginDragHandler>(go)) Engine.Run(() => { h.OnBeginDrag(data); return null; }, h, "OnBeginDrag");
			foreach (var h in Handlers<IDragHandler>(go)) Engine.Run(() => { h.OnDrag(data); return null; }, h, "OnDrag");
			if (onto != null)
			{
				data.pointerEnter = onto;
				foreach (var h in Handlers<IDropHandler>(onto)) Engine.Run(() => { h.OnDrop(data); return null; }, h, "OnDrop");
			}
			foreach (var h in Handlers<IEndDragHandler>(go)) Engine.Run(() => { h.OnEndDrag(data); return null; }, h, "OnEndDrag");
		}

		/// <summary>
		/// The camera finds (or loses) a printed target: the AR SDK's trackables of that name report it,
		/// the renderers under the objects of that name become visible (or not), and the capture region sees the sheet.
		/// </summary>
		public static void Scan(string target, bool found)
		{
			var seen = Engine.LiveObjects().Where(g => g.name == target && g.activeInHierarchy).ToList();
			if (!found) foreach (GameObject go in seen) Engine.SetVisible(go, false);
			bool any = (found ? Vuforia.TrackerStandIn.Scan(target) : Vuforia.TrackerStandIn.Lose(target)) | seen.Count > 0;
			if (found)
			{
				// What the tracker shows starts before the camera renders it.
				Engine.Frame();
				foreach (GameObject go in Engine.LiveObjects().Where(g => g.name == target && g.activeInHierarchy)) Engine.SetVisible(go, true);
			}
			Region_Capture.MarkerIsIN = found;
			if (!any) Engine.Print("player: nothing named " + target + " to " + (found ? "scan" : "lose"));
		}

		/// <summary>The two objects touch: trigger and collision messages to both.</summary>
		public static void Touch(GameObject a, GameObject b)
		{
			if (a == null || b == null) return;
			foreach (var (x, y) in new[] { (a, b), (b, a) })
			{
				x.SendMessage("OnTriggerEnter", y.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
				x.SendMessage("OnTriggerEnter2D", y.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
				x.SendMessage("OnCollisionEnter", new Collision(y.GetComponent<Collider>()), SendMessageOptions.DontRequireReceiver);
				x.SendMessage("OnCollisionEnter2D", new Collision2D(y.GetComponent<Collider2D>()), SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>The phone sends the app to the background (true) or brings it back (false): OnApplicationPause to the active behaviours.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToArray())
				Engine.CallMessage(mb, "OnApplicationPause", paused);
		}

		/// <summary>Inspector data: "[object.]Type.field value" on the first such component.</summary>
		public static void Set(string target, string value)
		{
			string[] parts = target.Split('.');
			string field = parts[parts.Length - 1];
			Component comp = Find(parts.Take(parts.Length - 1).ToArray());
			FieldInfo f = comp?.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null) { Engine.Print("player: no " + target); return; }
			object v = f.FieldType.IsArray
				? ToArray(value.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries), f.FieldType.GetElementType())
				: Convert(value, f.FieldType);
			f.SetValue(comp, v);
		}

		/// <summary>The component "[object.]Type": on an active object first.</summary>
		static Component Find(string[] parts)
		{
			string type = parts[parts.Length - 1];
			string objectName = parts.Length > 1 ? string.Join(".", parts.Take(parts.Length - 1)) : null;
			IEnumerable<Component> all = Engine.LiveObjects().SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == type);
			if (objectName != null) all = all.Where(c => c.gameObject.name == objectName);
			Component comp = all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
			if (comp == null) Engine.Print("player: no " + type + (objectName != null ? " on " + objectName : ""));
			return comp;
		}
		static Array ToArray(string[] items, Type e)
		{
			Array a = Array.CreateInstance(e, items.Length);
			for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], e), i);
			return a;
		}

		public static GameObject Add(string prefab)
		{
			GameObject p = Assets.Prefab(prefab);
			if (p == null) { Engine.Print("player: no prefab " + prefab); return null; }
			return UnityEngine.Object.Instantiate(p);
		}

		/// <summary>Prints what the object shows.</summary>
		public static void Show(GameObject go)
		{
			if (go == null) return;
			var parts = new List<string> { go.name + ":", go.activeInHierarchy ? "active" : "inactive" };
			foreach (Component c in go.GetComponents<Component>())
				switch (c)
				{
					case Text t: parts.Add("text \"" + t.text + "\""); break;
					case Image i: parts.Add("sprite " + (i.sprite != null ? i.sprite.name : "none") + " colour " + i.color + " fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)); break;
					case RawImage r: parts.Add("texture " + (r.texture != null ? r.texture.name : "none")); break;
					case Button b: parts.Add(b.interactable ? "interactable" : "not interactable"); break;
					case SpriteRenderer s: parts.Add("sprite " + (s.sprite != null ? s.sprite.name : "none") + " colour " + s.color); break;
					case Animator a: parts.Add("state " + a.CurrentState()); break;
					case AudioSource au: parts.Add("audio " + (au.isPlaying ? au.LastPlayed.name : "silent")); break;
				}
			Engine.Print(string.Join(" ", parts));
		}

		static void Tree(Transform t, string indent)
		{
			Engine.Print(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " [" + string.Join(", ", t.gameObject.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)) + "]");
			foreach (Transform c in t) Tree(c, indent + "  ");
		}
	}
}
