// Stand-in for the Unity engine, written from the calls of the game's scripts and its host: objects, game objects,
// components and transforms. A destroyed object equals null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>
		/// Copies the object with its children and components; the copy is live, and its components wake at once.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(copies);
			foreach (Object o in copies.Values)
			{
				if (o is MonoBehaviour behaviour) behaviour.Remap(copies);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			Engine.Add(copy);
			return (T)copies[original];
		}

		public static void Destroy(Object obj)
		{
			Engine.Doom(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool live, kept, dying;
		bool active = true;
		readonly Transform own;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			own = new Transform { owner = this };
			if (live) Engine.Add(this);
		}

		public Transform transform { get { return own; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (own.parent == null || own.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T));
			component.owner = this;
			components.Add(component);
			Engine.Wake(this);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found) return found;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			return Engine.First(g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.First(g => g.tag == tag);
		}

		internal GameObject Copy(Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(name, false) { tag = tag, active = active };
			copies[this] = copy;
			copies[own] = copy.own;
			copy.own.localPosition = own.localPosition;
			copy.own.localScale = own.localScale;
			foreach (Component c in components)
			{
				Component k = c.CopyTo(copy);
				copies[c] = k;
				copy.components.Add(k);
			}
			foreach (Transform child in own.children)
			{
				child.gameObject.Copy(copies).own.Attach(copy.own);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			if (!owner.activeInHierarchy) return default(T);
			T found = owner.GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform.children)
			{
				found = child.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		internal virtual Component CopyTo(GameObject copy)
		{
			Component k = (Component)MemberwiseClone();
			k.owner = copy;
			return k;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.Run(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Later(this, methodName, time);
		}

		internal override Component CopyTo(GameObject copy)
		{
			MonoBehaviour k = (MonoBehaviour)base.CopyTo(copy);
			k.awoken = k.started = false;
			return k;
		}

		/// <summary>Points the copy's fields that name a copied object at that object's copy.</summary>
		internal void Remap(Dictionary<Object, Object> copies)
		{
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(this) is Object o && copies.TryGetValue(o, out Object copy)) f.SetValue(this, copy);
				}
			}
		}
	}

	public class Transform : Component
	{
		Transform up;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		public Transform parent
		{
			get { return up; }
			set { SetParent(value); }
		}

		/// <summary>Moves the transform under another; it keeps its place in the world.</summary>
		public void SetParent(Transform p)
		{
			Vector3 world = position;
			Attach(p);
			position = world;
		}

		internal void Attach(Transform p)
		{
			if (up != null) up.children.Remove(this);
			up = p;
			if (p != null) p.children.Add(this);
		}

		internal Vector3 Scale()
		{
			return up == null ? localScale : Vector3.Scale(up.Scale(), localScale);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wakeAt;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
