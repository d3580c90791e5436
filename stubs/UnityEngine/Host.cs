// Stand-in for the engine (UnityEngine): the player loop, messages, level loading and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		// Levels have no build list here: a level's index is its place in the order of first loading (the first scene is 0).
		public static int loadedLevel { get; internal set; }

		// Takes effect at the end of the frame; no scene is written, so the level brings no objects.
		public static void LoadLevel(string name) => EngineHost.pendingLevel = name;
	}

	public static partial class EngineHost
	{
		public static float FrameStep = 1f / 60f;
		// Exceptions thrown by scripts inside engine calls; logged and swallowed, as the engine does.
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal static string pendingLevel;
		static readonly List<string> levels = new List<string> { "" };
		static readonly Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();
		static int frames;

		static partial void ResetOthers();
		static partial void BeforeGUI();
		static partial void AfterGUI();

		// Drops every object without sending messages, and clears time, input and pending work.
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			GameObject.all.Clear();
			doomed.Clear();
			running.Clear();
			pendingLevel = null;
			levels.RemoveRange(1, levels.Count - 1);
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			FrameStep = 1f / 60f;
			frames = 0;
			Time.Reset();
			Input.Reset();
			Errors.Clear();
			ResetOthers();
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				frames++;
				Input.BeginFrame();
				for (bool any = true; any;)
				{
					any = false;
					foreach (MonoBehaviour m in Behaviours())
						if (m.live && !m.started) { m.started = any = true; Call(m, "Start", null, false); }
				}
				foreach (MonoBehaviour m in Behaviours()) if (m.live && m.started) Call(m, "Update", null, false);
				BeforeGUI();
				foreach (MonoBehaviour m in Behaviours()) if (m.live && m.started) Call(m, "OnGUI", null, false);
				AfterGUI();
				foreach (Coroutine c in running.ToArray())
				{
					if (!running.Contains(c)) continue;
					if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) running.Remove(c);
					else if (Ready(c)) Step(c);
				}
				EndOfFrame();
				Input.EndFrame();
				Time.Advance();
			}
		}

		public static bool RunUntil(Func<bool> done, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Frame();
			}
			return done();
		}

		public static void PressKey(KeyCode key) => Input.Press(key);
		public static void PressButton(string name) => Input.Press(name);
		public static void SetAxis(string name, float value) => Input.axes[name] = value;
		public static void SetMousePosition(Vector3 p) => Input.mousePosition = p;

		// Mouse events go at once to every script of an active object with an enabled collider, as the engine's ray would.
		public static void Click(GameObject go)
		{
			if (!Hit(go)) return;
			Mouse(go, "OnMouseDown");
			Mouse(go, "OnMouseUp");
			Mouse(go, "OnMouseUpAsButton");
		}

		public static void Hover(GameObject go) { if (Hit(go)) Mouse(go, "OnMouseEnter"); }
		public static void Leave(GameObject go) { if (Hit(go)) Mouse(go, "OnMouseExit"); }

		public static void Drag(GameObject go, Vector3 mouseTo)
		{
			if (!Hit(go)) return;
			Mouse(go, "OnMouseDown");
			Input.mousePosition = mouseTo;
			Mouse(go, "OnMouseDrag");
			Mouse(go, "OnMouseUp");
		}

		static bool Hit(GameObject go)
		{
			Collider c = go.GetComponent<Collider>();
			return go.activeInHierarchy && c is object && c.enabled;
		}

		static void Mouse(GameObject go, string message)
		{
			foreach (Component c in go.components.ToArray()) Call(c, message, null, false);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.all)
				foreach (Component c in g.components)
					if (c is MonoBehaviour m) list.Add(m);
			return list;
		}

		// Brings a behaviour in line with its object: Awake on the first activation, then OnEnable or OnDisable on a change.
		internal static void Sync(Behaviour b)
		{
			if (b.destroyed) return;
			if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake", null, false); }
			bool active = b.gameObject.activeInHierarchy;
			if (!active && b is MonoBehaviour m) m.StopAllCoroutines();
			bool on = active && b.on;
			if (on == b.live) return;
			b.live = on;
			Call(b, on ? "OnEnable" : "OnDisable", null, false);
		}

		// Syncs every behaviour of the object and its descendants, parents first.
		internal static void Refresh(GameObject g)
		{
			var tree = new List<GameObject>();
			g.transform.Tree(tree);
			foreach (GameObject x in tree)
				foreach (Component c in x.components.ToArray())
					if (c is Behaviour b) Sync(b);
		}

		// Methods of that name with at most one parameter, at any visibility, from the most derived class up.
		internal static List<MethodInfo> Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out List<MethodInfo> list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methods[(type, name)] = list;
		}

		internal static bool Fits(MethodInfo m, object arg, bool hasArg)
		{
			ParameterInfo[] p = m.GetParameters();
			return p.Length == 0 || hasArg && (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(arg));
		}

		// Calls the script's first fitting method of that name; false when it has none.
		internal static bool Call(Object target, string name, object arg, bool hasArg)
		{
			if (!(target is MonoBehaviour || target is ScriptableObject)) return false;
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				if (!Fits(m, arg, hasArg)) continue;
				try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
				catch (TargetInvocationException e) { Fail(e.InnerException); }
				return true;
			}
			return false;
		}

		static void Fail(Exception e)
		{
			Errors.Add(e);
			Console.Out.WriteLine("Exception: " + e);
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray()) received |= Call(c, name, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.Out.WriteLine("Error: SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Console.Out.WriteLine("Error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			Step(c);
			if (!c.done) running.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.frame = frames;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Fail(e); more = false; }
			if (!more) { c.done = true; running.Remove(c); return; }
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
		}

		// Nothing resumes in the frame it yielded in.
		static bool Ready(Coroutine c)
		{
			if (c.frame == frames) return false;
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.now >= c.until;
				case Coroutine inner: return inner.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		// Destroys what was asked for, then a requested level load replaces every root not kept.
		static void EndOfFrame()
		{
			Flush();
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in GameObject.all.ToArray())
				if (g.transform.up is null && !g.keep) Kill(g);
			Flush();
			if (!levels.Contains(level)) levels.Add(level);
			Application.loadedLevelName = level;
			Application.loadedLevel = levels.IndexOf(level);
			foreach (MonoBehaviour m in Behaviours())
				if (m.gameObject.activeInHierarchy) Call(m, "OnLevelWasLoaded", Application.loadedLevel, true);
		}

		static void Flush()
		{
			while (doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				Kill(o);
			}
		}

		// OnDisable for everything enabled, then OnDestroy for every script that woke, then the objects are gone.
		static void Kill(Object o)
		{
			if (o.destroyed || o is Transform) return;
			var tree = new List<GameObject>();
			var comps = new List<Component>();
			if (o is GameObject g)
			{
				g.transform.Tree(tree);
				foreach (GameObject x in tree) comps.AddRange(x.components);
			}
			else if (o is Component one) comps.Add(one);
			else { Call(o, "OnDestroy", null, false); o.destroyed = true; return; }
			foreach (Component c in comps)
				if (c is Behaviour b && b.live) { b.live = false; Call(b, "OnDisable", null, false); }
			foreach (Component c in comps)
			{
				if (c is MonoBehaviour m) { m.StopAllCoroutines(); if (m.awoken) Call(m, "OnDestroy", null, false); }
				c.destroyed = true;
				if (tree.Count == 0) c.gameObject.components.Remove(c);
			}
			foreach (GameObject x in tree) { x.destroyed = true; GameObject.all.Remove(x); }
			if (tree.Count > 0) tree[0].transform.up?.children.Remove(tree[0].transform);
		}
	}
}
