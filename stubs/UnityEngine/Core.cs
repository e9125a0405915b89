// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour with Unity's life cycle (Awake, Start, Update, FixedUpdate, coroutines, Destroy at
// the end of the frame). Placeholder objects stand for prefab content the project does not hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity overloads == so that a destroyed object equals null; this stub does not, so only the
	/// destroyed flag shows that an object is gone.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void Destroy(Object obj)
		{
			if (obj != null)
				Host.pendingDestroy.Add(obj);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here, and a component throws InvalidCastException,
			// while Unity clones the component's GameObject and returns the copied component.
			GameObject clone = ((GameObject)original).Clone(null);
			clone.name = original.name + "(Clone)";
			Host.roots.Add(clone);
			clone.Awaken();
			return clone;
		}

		internal object Copy()
		{
			return MemberwiseClone();
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool placeholder;
		internal bool asset;
		bool _active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
			Host.roots.Add(this);
		}

		internal GameObject(string name, bool placeholder)
		{
			this.name = name;
			this.placeholder = placeholder;
			// Unity gives a plain GameObject a Transform; here each one gets a RectTransform.
			components.Add(new RectTransform { gameObject = this });
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return _active && !destroyed && (parent == null ? !asset : parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			_active = value;
			if (value)
				Awaken();
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)(object)c;
			}
			// A placeholder adds and returns the missing component; Unity returns null.
			if (placeholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
				return (T)(object)AddComponent(typeof(T));
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
					result.Add((T)(object)c);
			}
			return result.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			c.OnAdded();
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject root in Host.roots)
			{
				GameObject found = root.activeInHierarchy ? FindIn(root, name) : null;
				if (found != null)
					return found;
			}
			// With no active match this stub makes a placeholder root, where Unity returns null.
			GameObject scene = new GameObject(name);
			scene.placeholder = true;
			return scene;
		}

		static GameObject FindIn(GameObject go, string name)
		{
			if (go.name == name)
				return go;
			foreach (Transform child in go.transform.children)
			{
				GameObject found = child.gameObject.activeSelf ? FindIn(child.gameObject, name) : null;
				if (found != null)
					return found;
			}
			return null;
		}

		internal void Awaken()
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					mb.Awaken();
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Awaken();
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject go = new GameObject(name, placeholder);
			go._active = _active;
			Transform t = go.transform;
			t.localPosition = transform.localPosition;
			t.localScale = transform.localScale;
			t.localRotation = transform.localRotation;
			((RectTransform)t).sizeDelta = ((RectTransform)transform).sizeDelta;
			t.parent = parent;
			if (parent != null)
				parent.children.Add(t);
			for (int i = 1; i < components.Count; i++)
			{
				Component c = components[i].CloneFor(go);
				go.components.Add(c);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(t);
			return go;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.MarkDestroyed();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual void OnAdded()
		{
		}

		internal virtual Component CloneFor(GameObject go)
		{
			Component c = (Component)Copy();
			c.gameObject = go;
			return c;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get; internal set; }

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		/// <summary>
		/// worldPositionStays is ignored and local values are kept; Unity with true changes them to
		/// keep the world placement.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (parent != null)
				parent.children.Remove(this);
			else
				Host.roots.Remove(gameObject);
			parent = newParent;
			if (parent != null)
				parent.children.Add(this);
			else
				Host.roots.Add(gameObject);
			gameObject.Awaken();
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = current.children.Find(c => c.gameObject.name == part);
				// Under a placeholder a missing child is made, where Unity returns null.
				if (next == null && current.gameObject.placeholder)
				{
					GameObject child = new GameObject(part, true);
					child.transform.parent = current;
					current.children.Add(child.transform);
					child.Awaken();
					next = child.transform;
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public void SetSiblingIndex(int index)
		{
			if (parent == null)
				return;
			parent.children.Remove(this);
			parent.children.Insert(Math.Min(index, parent.children.Count), this);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal,
			Vertical
		}

		public Vector2 sizeDelta;

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
				sizeDelta.x = size;
			else
				sizeDelta.y = size;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour owner;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			_stack.Push(routine);
		}

		// Runs to the next wait; false once the routine has ended.
		internal bool Step()
		{
			while (_stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				// Only a yielded IEnumerator runs nested; any other value, a Coroutine included,
				// waits one frame, whereas Unity waits for a yielded Coroutine to finish.
				if (!top.MoveNext())
					_stack.Pop();
				else if (top.Current is IEnumerator)
					_stack.Push((IEnumerator)top.Current);
				else
					return true;
			}
			return false;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<Type, MethodInfo[]> _messages = new Dictionary<Type, MethodInfo[]>();
		static readonly string[] MESSAGES = { "Awake", "Start", "Update", "FixedUpdate" };
		internal bool awoken;
		internal bool started;

		internal MethodInfo Message(int index)
		{
			Type type = GetType();
			MethodInfo[] methods;
			if (!_messages.TryGetValue(type, out methods))
			{
				methods = new MethodInfo[MESSAGES.Length];
				for (int i = 0; i < MESSAGES.Length; i++)
				{
					for (Type t = type; t != typeof(MonoBehaviour) && methods[i] == null; t = t.BaseType)
						methods[i] = t.GetMethod(MESSAGES[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				_messages[type] = methods;
			}
			return methods[index];
		}

		internal void Send(int index)
		{
			MethodInfo method = Message(index);
			if (method == null)
				return;
			try
			{
				method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.ToString());
			}
		}

		internal bool Running
		{
			get { return !destroyed && enabled && awoken && gameObject.activeInHierarchy; }
		}

		internal override void OnAdded()
		{
			if (Message(1) != null || Message(2) != null || Message(3) != null)
				Host.behaviours.Add(this);
			if (gameObject.activeInHierarchy)
				Awaken();
		}

		internal void Awaken()
		{
			if (awoken)
				return;
			awoken = true;
			Send(0);
		}

		internal override Component CloneFor(GameObject go)
		{
			MonoBehaviour c = (MonoBehaviour)base.CloneFor(go);
			c.awoken = false;
			c.started = false;
			if (Host.behaviours.Contains(this))
				Host.behaviours.Add(c);
			return c;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			if (co.Step())
				Host.coroutines.Add(co);
			return co;
		}
	}
}
