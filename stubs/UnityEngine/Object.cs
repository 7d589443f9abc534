// Stand-in of the Unity engine: objects, game objects and their components, with Unity's rules
// (a destroyed object equals null, Destroy takes effect at the end of the frame, lifecycle calls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the object lifetime and hierarchy rules the game scripts rely on. Null checks treat
	/// destroyed objects as null. Activating a hierarchy runs Awake once and OnEnable each time a
	/// behaviour goes live. Adding a component first adds the components it requires. Copies start
	/// unwoken with their own transforms and coroutine lists.
	/// </summary>
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other is null && !this; }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Returns the bare name here, unlike Unity, which adds the type in parentheses after it.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (obj) Host.toDestroy.Add(obj);
		}

		// A GameObject is copied with copies of its components and children; a component's copy is
		// the matching component of its object's copy.
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = source.copy();
			copy.name += "(Clone)";
			copy.SetActive(source.activeSelf);
			if (original is GameObject) return copy as T;
			return copy.components[source.components.IndexOf(original as Component)] as T;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Host.objects.ToArray())
			{
				T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
				if (found) return found;
			}
			return null;
		}

		// The root of the object's hierarchy survives scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = target is GameObject go ? go.transform : ((Component)target).transform;
			while (t.parent) t = t.parent;
			t.gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool ui)
		{
			this.name = name;
			transform = ui ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) activation(value);
		}

		// Wakes (or puts to sleep) the components of this object and of its active children.
		void activation(bool on)
		{
			foreach (Component c in components.ToArray())
			{
				if (on && !activeInHierarchy) return;
				if (c is Behaviour b) { if (on) b.wake(); else b.sleep(true); }
			}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.active) child.gameObject.activation(on);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)add(typeof(T));
		}

		internal Component add(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Exists(r.type.IsInstanceOfType)) add(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b && activeInHierarchy) b.wake();
			return c;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		// Self included, active objects only, depth first.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			collect(found);
			return found.ToArray();
		}

		void collect<T>(List<T> found)
		{
			if (!activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.collect(found);
		}

		// An inactive copy: the caller activates it, which wakes its components like new ones.
		internal GameObject copy()
		{
			var go = new GameObject(name) { active = false };
			go.components.Clear();
			foreach (Component c in components) go.components.Add(c.clone(go));
			go.transform = (Transform)go.components[0];
			foreach (Transform child in transform.children)
			{
				GameObject childCopy = child.gameObject.copy();
				childCopy.transform.SetParent(go.transform);
				childCopy.active = child.gameObject.active;
			}
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		internal virtual Component clone(GameObject to)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = to;
			return c;
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Vector3 eulerAngles;

		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only the parent links change and position is left as it is, unlike Unity, which by
		/// default keeps the world position by adjusting the local one.
		/// </summary>
		public void SetParent(Transform p)
		{
			if (!(_parent is null)) _parent.children.Remove(this);
			_parent = p;
			if (!(p is null)) p.children.Add(this);
		}

		/// <summary>
		/// Angles are added per axis here, unlike Unity, which composes the rotation about the
		/// object's own axes.
		/// </summary>
		public void Rotate(Vector3 euler) { eulerAngles = eulerAngles + euler; }

		internal override Component clone(GameObject to)
		{
			var t = (Transform)base.clone(to);
			t.children = new List<Transform>();
			t._parent = null;
			return t;
		}
	}

	// The transform of a UI object.
	public class RectTransform : Transform
	{
		public Vector2 anchorMin;
		public Vector2 anchorMax;
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started, live;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!awoken || !gameObject.activeInHierarchy) return;
				if (value) wake(); else sleep(false);
			}
		}

		// Awake once, when the object is or first becomes active, then OnEnable while enabled.
		internal void wake()
		{
			if (!awoken)
			{
				awoken = true;
				Host.call(this, "Awake");
			}
			if (!live && _enabled && gameObject.activeInHierarchy && !destroyed)
			{
				live = true;
				Host.call(this, "OnEnable");
			}
		}

		internal virtual void sleep(bool deactivated)
		{
			if (!live) return;
			live = false;
			Host.call(this, "OnDisable");
		}

		internal override Component clone(GameObject to)
		{
			var b = (Behaviour)base.clone(to);
			b.awoken = b.started = b.live = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine>();

		// Runs at once up to the first yield.
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = this };
			routines.Add(c);
			Host.step(c);
			return c;
		}

		public void StopCoroutine(System.Collections.IEnumerator routine)
		{
			routines.RemoveAll(c => c.routine == routine);
		}

		public void StopAllCoroutines()
		{
			routines.Clear();
		}

		// Deactivating the object stops its coroutines; disabling the behaviour does not.
		internal override void sleep(bool deactivated)
		{
			if (deactivated) routines.Clear();
			base.sleep(deactivated);
		}

		internal override Component clone(GameObject to)
		{
			var m = (MonoBehaviour)base.clone(to);
			m.routines = new List<Coroutine>();
			return m;
		}
	}

	public sealed class Coroutine
	{
		internal System.Collections.IEnumerator routine;
		internal MonoBehaviour owner;
		internal int kind, frame; // kind: 0 next frame, 1 seconds, 2 end of frame
		internal float time;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }
}
