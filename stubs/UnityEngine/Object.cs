// Stand-in for the Unity engine (not Unity): the scene objects, components and messages that the
// game's scripts call, run by the host loop in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = source.CopyTree(map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> kvp in map)
				if (kvp.Key is Component)
					((Component) kvp.Value).CopyFieldsFrom((Component) kvp.Key, map);
			copy.WakeTree();
			return (T) map[original];
		}

		/// <summary>
		/// Destruction happens at once here and no OnDestroy is sent, whereas Unity delays
		/// destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
				go.DestroyTree();
			else
				obj.destroyed = true;
		}

		public static void Destroy(Object obj, float t)
		{
			Host.DestroyLater(obj, t);
		}

		/// <summary>
		/// This body is empty, so Host.Reset destroys such objects too, while Unity keeps them
		/// across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		// Like Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;
		private readonly RectTransform rect;

		public GameObject(string name)
		{
			this.name = name;
			rect = new RectTransform();
			rect.Attach(this);
			components.Add(rect);
			Host.roots.Add(rect);
		}

		public Transform transform { get { return rect; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (rect.parent == null || rect.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity, which sends them when the active
		/// state changes.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value)
				WakeTree();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.Attach(this);
			components.Add(component);
			if (activeInHierarchy)
				component.Wake();
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return c as T;
			return null;
		}

		/// <summary>
		/// The search here also covers inactive children, whereas Unity's overload with no
		/// arguments skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class
		{
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in rect.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		internal void WakeTree()
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
				c.Wake();
			foreach (Transform child in rect.children.ToArray())
				child.gameObject.WakeTree();
		}

		internal void DestroyTree()
		{
			rect.SetParent(null);
			Host.roots.Remove(rect);
			MarkDestroyed();
		}

		private void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			foreach (Transform child in rect.children)
				child.gameObject.MarkDestroyed();
		}

		internal GameObject CopyTree(Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(name);
			copy.active = active;
			Host.roots.Remove(copy.rect);
			map[this] = copy;
			map[rect] = copy.rect;
			foreach (Component c in components)
			{
				if (c == rect)
					continue;
				Component cc = (Component) Activator.CreateInstance(c.GetType());
				cc.Attach(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in rect.children)
				child.gameObject.CopyTree(map).transform.SetParent(copy.rect);
			if (rect.parent == null)
				Host.roots.Add(copy.rect);
			return copy;
		}
	}

	public class Component : Object
	{
		private GameObject owner;
		private bool awoken;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		internal void Attach(GameObject go)
		{
			owner = go;
			name = go.name;
		}

		public T GetComponent<T>() where T : class
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return owner.GetComponentInChildren<T>();
		}

		internal void Wake()
		{
			if (awoken)
				return;
			awoken = true;
			Host.SendMessage(this, "Awake");
		}

		// Public fields (what Unity serializes) are copied; references into the copied tree point
		// into the copy.
		internal void CopyFieldsFrom(Component source, Dictionary<object, object> map)
		{
			// Only public fields are copied here, whereas Unity's Instantiate also copies private
			// fields marked SerializeField.
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = field.GetValue(source);
				if (value is Array)
				{
					Array array = (Array) ((Array) value).Clone();
					for (int i = 0; i < array.Length; i++)
						array.SetValue(Remap(array.GetValue(i), map), i);
					value = array;
				}
				else if (value is IList && value.GetType().IsGenericType)
				{
					IList list = (IList) Activator.CreateInstance(value.GetType());
					foreach (object item in (IList) value)
						list.Add(Remap(item, map));
					value = list;
				}
				field.SetValue(this, Remap(value, map));
			}
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value != null && map.TryGetValue(value, out mapped))
				return mapped;
			return value;
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } }

		public void SetParent(Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			else
				Host.roots.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else if (!gameObject.destroyed)
				Host.roots.Add(this);
		}
	}

	// Every object here is UI, so every transform is a RectTransform.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}
}
