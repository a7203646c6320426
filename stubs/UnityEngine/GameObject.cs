// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: hierarchy, active state, components, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_keep;
		string m_tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_isAsset = Engine.BuildingAssets;
			// Every object gets a RectTransform here, even one not made for UI; Unity gives a
			// plain Transform.
			var t = new RectTransform();
			t.Attach(this);
			m_components.Add(t);
			Engine.Register(this);
			foreach (Type c in components) AddComponent(c);
		}

		public Transform transform => (Transform)m_components[0];
		public GameObject gameObject => this;
		public string tag { get => m_tag; set => m_tag = value; }
		/// <summary>
		/// Any string is compared as is here; Unity reports an error when the tag is not defined in
		/// its tag list.
		/// </summary>
		public bool CompareTag(string t) => m_tag == t;
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy => !m_destroyed && m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool isAsset => transform.root.gameObject.m_isAsset;
		/// <summary>
		/// Always the active scene in this stub; in Unity it is the scene the object belongs to,
		/// which need not be the active one.
		/// </summary>
		public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			// RequireComponent attributes are not honoured here, so nothing else is added; Unity's
			// AddComponent also adds the components a type requires.
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			m_components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c));
		public Component GetComponent(string type) => m_components.FirstOrDefault(c => !c.m_destroyed && c.GetType().Name == type);
		public T[] GetComponents<T>() => m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray();
		public Component[] GetComponents(Type type) => m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren<Component>(includeInactive).FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_children.ToArray()) Collect(child.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				// Parents are searched whether active or not in this stub; Unity's
				// GetComponentInParent without includeInactive skips inactive GameObjects.
				if (c != null && (object)c is Object o && o) return c;
			}
			return default;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var mb in GetComponents<MonoBehaviour>()) any |= Engine.CallMessage(mb, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) => Engine.Find(name);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.LiveObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}


	public class Component : Object
	{
		GameObject m_gameObject;
		internal void Attach(GameObject go) { m_gameObject = go; }
		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.transform;
		public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
		public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
		public bool CompareTag(string t) => m_gameObject.CompareTag(t);
		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
		public Component GetComponent(string type) => m_gameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName) => m_gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions o) => m_gameObject.SendMessage(methodName, value, o);
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.EnabledChanged(this, value);
			}
		}
		internal void SetEnabledSilently(bool v) { m_enabled = v; }
		public bool isActiveAndEnabled => m_enabled && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Coroutines.Start(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = Engine.Invoke(this, methodName, value);
			return r is IEnumerator e ? StartCoroutine(e) : null;
		}
		public void StopCoroutine(Coroutine routine) => Engine.Coroutines.Stop(this, routine);
		public void StopCoroutine(IEnumerator routine) => Engine.Coroutines.Stop(this, routine);
		public void StopCoroutine(string methodName) => Engine.Coroutines.StopByName(this, methodName);
		public void StopAllCoroutines() => Engine.Coroutines.StopAll(this);

		public void Invoke(string methodName, float time) => Engine.Invokes.Add(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invokes.Add(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.Invokes.Cancel(this, null);
		public void CancelInvoke(string methodName) => Engine.Invokes.Cancel(this, methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
