// Stand-in for the engine (UnityEngine): Object, GameObject, Component, Behaviour, ScriptableObject, enums and attributes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		/// <summary>
		/// A destroyed object still reports its name here; in the engine, reading it throws
		/// MissingReferenceException.
		/// </summary>
		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// A destroyed object compares equal to null and is false, as in the engine.
		static bool IsNull(Object o) => o is null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in GameObject.all)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static void Destroy(Object obj) { if (!IsNull(obj)) EngineHost.doomed.Add(obj); }

		// Only a root object marked here survives a level load.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g is object) g.keep = true;
		}

		// A GameObject (or a component's whole object) is copied with its children and its components' serialised fields;
		// references inside the copied tree point to the copies.
		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null)
			{
				// A non-GameObject object is copied field by field, so a list or other reference
				// held in a field is shared with the original. The engine instead makes a fresh
				// copy of serialised data.
				var copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			EngineHost.Refresh(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag };
			g.self = src.self;
			Transform t = g.transform, st = src.transform;
			map[src] = g;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.eulerAngles = st.eulerAngles;
			if (parent is object) { t.up = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				if (c is Behaviour b) ((Behaviour)n).on = b.on;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
			return g;
		}

		// Scripts copy their public and [SerializeField] fields; the engine's own components copy all their fields.
		static void CopyFields(Component from, Object to, Dictionary<Object, Object> map)
		{
			bool script = from is MonoBehaviour;
			// A public field is copied here even when it is marked NonSerialized or has a type the
			// engine does not serialise, where the engine leaves it at its default. A List field
			// ends up shared by original and copy, where the engine gives the copy its own list.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!script || f.IsPublic || f.IsDefined(typeof(SerializeField)))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o && map.TryGetValue(o, out Object n)) return n;
			if (v is Array a && a.Rank == 1)
			{
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			return v;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, keep, asset;

		public Transform transform { get; }
		/// <summary>
		/// Any string is accepted as a tag here; the engine throws when a tag is set that is not
		/// defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		// A template (e.g. a loaded prefab): outside the scene, never active, copied by Instantiate.
		internal static GameObject CreateAsset(string name)
		{
			var g = new GameObject(name) { asset = true };
			all.Remove(g);
			return g;
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (transform.up is null ? !asset : transform.up.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			EngineHost.Refresh(this);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b) EngineHost.Sync(b);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}

		public T GetComponentInChildren<T>() { T[] a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default(T); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components) if (c is T t) found.Add(t);
			foreach (Transform child in g.transform.children) Collect(child.gameObject, includeInactive, found);
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; the engine's Find also accepts a path, such as a parent
			// and child name joined by a slash.
			foreach (GameObject g in all) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		public void SendMessage(string methodName) => EngineHost.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => EngineHost.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => EngineHost.Send(this, methodName, value, true, options);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject is null ? base.name : gameObject.name; set => gameObject.name = value; }
		public bool CompareTag(string t) => gameObject.tag == t;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		internal bool on = true, awoken, started, live;

		// OnEnable/OnDisable follow the change when the object is active.
		public bool enabled
		{
			get => on;
			set { on = value; if (gameObject is object) EngineHost.Sync(this); }
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var s = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.Call(s, "Awake", null, false);
			EngineHost.Call(s, "OnEnable", null, false);
			return s;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
