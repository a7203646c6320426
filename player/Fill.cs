// Scene and prefab data: what Unity's serialized scene would hold. Each serialized field (public or
// [SerializeField]) left null gets an object: a GameObject field a new child named after the field (inactive,
// as panels and screens are), a component field an existing scene object of that project type or a new child
// holding it, a data class field a new instance, arrays and lists of objects a few elements, art a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace StandIn.Player
{
	public static class Fill
	{
		/// <summary>How many elements an empty object array or list gets.</summary>
		public const int Elements = 5;
		const int MaxDepth = 4;
		static bool s_prefab;
		static readonly Assembly s_game = typeof(GameManager).Assembly;

		/// <summary>
		/// Fills the fields of every project component under root. A prefab's fields can only point inside the prefab,
		/// so there a project component field gets a component of the prefab or stays empty.
		/// </summary>
		public static void Tree(GameObject root, IList<GameObject> scene, bool prefab = false)
		{
			s_prefab = prefab;
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
				if (mb.GetType().Assembly == s_game) Component(mb, mb.gameObject, scene, 0);
		}

		public static void Component(object target, GameObject owner, IList<GameObject> scene, int depth)
		{
			for (Type t = target.GetType(); t != null && t.Assembly == s_game; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.GetCustomAttribute<HideInInspector>() != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					object value = f.GetValue(target);
					object filled = Value(f.FieldType, f.Name, value, owner, scene, depth);
					if (!ReferenceEquals(filled, value)) f.SetValue(target, filled);
				}
		}

		static object Value(Type type, string name, object value, GameObject owner, IList<GameObject> scene, int depth)
		{
			if (type == typeof(string)) return value ?? "";
			if (type.IsArray)
			{
				var arr = value as Array;
				Type e = type.GetElementType();
				if (arr != null && arr.Length > 0) return arr;
				if (!IsObject(e) || owner == null || depth >= MaxDepth) return arr ?? Array.CreateInstance(e, 0);
				arr = Array.CreateInstance(e, Elements);
				for (int i = 0; i < Elements; i++) arr.SetValue(Value(e, name + i, null, owner, scene, depth), i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)(value ?? Activator.CreateInstance(type));
				Type e = type.GetGenericArguments()[0];
				if (list.Count == 0 && IsObject(e) && owner != null && depth < MaxDepth)
					for (int i = 0; i < Elements; i++) list.Add(Value(e, name + i, null, owner, scene, depth));
				return list;
			}
			if (value is UnityEngine.Object o && o) return value;
			if (value != null && !(value is UnityEngine.Object)) { if (IsData(type) && owner != null) Component(value, Child(owner, name, true).gameObject, scene, depth + 1); return value; }
			if (type == typeof(GameObject))
				return owner == null || depth >= MaxDepth ? null : Child(owner, name, false).gameObject;
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.Assembly == s_game)
				{
					Component existing = scene.Where(g => g).Select(g => s_prefab ? g.GetComponentInChildren(type, true) : g.GetComponent(type)).FirstOrDefault(c => c != null);
					if (existing != null || s_prefab) return existing;
				}
				if (owner == null || depth >= MaxDepth || type.IsAbstract) return null;
				Transform child = Child(owner, name, true);
				if (type == typeof(Transform) || type == typeof(RectTransform)) return child;
				Component c = child.gameObject.GetComponent(type) ?? child.gameObject.AddComponent(type);
				if (c is Button b && b.GetComponent<Image>() == null) b.targetGraphic = b.gameObject.AddComponent<Image>();
				if (type.Assembly == s_game) Component(c, c.gameObject, scene, depth + 1);
				return c;
			}
			if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return Assets.Placeholder(type, name);
			if (IsData(type) && !type.IsAbstract)
			{
				object inst = Activator.CreateInstance(type, true);
				if (owner != null) Component(inst, Child(owner, name, true).gameObject, scene, depth + 1);
				return inst;
			}
			return value;
		}

		static bool IsData(Type t) => t.IsClass && t.IsSerializable && t.Assembly == s_game && !typeof(Delegate).IsAssignableFrom(t);
		static bool IsObject(Type t) => typeof(UnityEngine.Object).IsAssignableFrom(t);

		/// <summary>The child of that name, made if missing (a new GameObject child starts inactive).</summary>
		static Transform Child(GameObject owner, string name, bool active)
		{
			Transform found = owner.transform.Find(name);
			if (found != null) return found;
			var go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			go.SetActive(active);
			return go.transform;
		}
	}
}
