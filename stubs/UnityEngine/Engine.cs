// Stand-in only: the driver that the host (example/) and the tests use in place of the Unity
// player. Frames are a fixed 1/60 s of game time, never real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// 1/60 s, rounded up by a few float steps so that sixty frames' deltaTimes, added up in
		// float as game clocks do, make a whole second.
		public const float FrameTime = 0.01666668f;

		internal static double now;
		internal static int frame;
		internal static bool quit;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static AsyncOperation pending;
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		static readonly List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		/// <summary>Exceptions that scripts threw; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static bool QuitRequested { get { return quit; } }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>A GameObject kept out of the scene: it gets no messages and is not found.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		/// <summary>Every live object, parents before children.</summary>
		public static IEnumerable<GameObject> Objects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) if (root.live) Walk(root, all);
			return all;
		}

		static void Walk(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) Walk(t.gameObject, all);
		}

		public static void RunSeconds(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !quit; i--) RunFrame();
		}

		public static void RunFrame()
		{
			frame++;
			now += FrameTime;
			Component[] comps = Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
			foreach (Component c in comps)
				if (!c.destroyed && c.enabledState && !c.started) { c.started = true; Send(c, "Start"); }
			foreach (Component c in comps)
				if (!c.destroyed && c.started && c.gameObject.activeInHierarchy) Send(c, "Update");

			foreach (Coroutine r in routines.ToArray())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (!r.stopped && frame > r.frame && now >= r.resumeAt) Step(r);
			}
			foreach (var inv in invokes.Where(i => now >= i.Item3 - 1e-6).ToArray())
			{
				invokes.Remove(inv);
				if (!inv.Item1.destroyed) Send(inv.Item1, inv.Item2);
			}
			DG.Tweening.DOTween.Update(FrameTime);
			foreach (Component c in comps)
				if (!c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnGUI");
			foreach (var d in destroys.Where(d => now >= d.Item2 - 1e-6).ToArray())
			{
				destroys.Remove(d);
				DestroyNow(d.Item1);
			}
			if (pending != null && pending.allowSceneActivation)
			{
				AsyncOperation op = pending;
				pending = null;
				LoadScene(op.scene);
			}
			Input.EndFrame();
		}

		internal static void LoadScene(string name)
		{
			foreach (GameObject root in roots.ToArray())
				if (!root.keep && !root.prefab) DestroyNow(root);
			scenes[name]();
		}

		/// <summary>Ends every object, routine and tween and clears the saves: a new install. With
		/// keepSaves the saves are read back from disk, as a second launch does.</summary>
		public static void Reset(bool keepSaves = false)
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear();
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			scenes.Clear();
			Errors.Clear();
			pending = null;
			now = 0;
			frame = 0;
			quit = false;
			DG.Tweening.DOTween.Clear();
			Input.Reset();
			Application.reachable = true;
			AudioListener.pause = false;
			PlayerPrefs.Reset(keepSaves);
			Muneris.Muneris.Reset();
			PlayGameServices.Reset();
		}

		// ---- life cycle

		internal static void Enable(Component c)
		{
			if (c.enabledState) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			c.enabledState = true;
			Send(c, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (!go.live) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				Enable(c);
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf && go.activeInHierarchy) Activate(t.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			// Leaving the active hierarchy only clears the enabled flags here and sends no
			// OnDisable, unlike Unity, which calls OnDisable on each enabled script of the object
			// and its children.
			foreach (Component c in go.components) c.enabledState = false;
			foreach (Transform t in go.transform.children) Deactivate(t.gameObject);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj) destroys.Add(Tuple.Create(obj, now + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Transform) return;
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
			go.destroyed = true;
		}

		// ---- messages

		internal static MethodInfo Method(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message method if the component has one; an exception is logged, as
		/// Unity does, and the frame goes on.</summary>
		internal static void Send(Component c, string name, object arg = null)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		internal static void LogException(Exception e)
		{
			Errors.Add(e);
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
		}

		// ---- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine r = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			bool more;
			try
			{
				more = r.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more || r.stopped)
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.frame = frame;
			// Only WaitForSeconds delays a routine here; any other yielded value, a Coroutine
			// included, resumes it on the next frame, unlike Unity, which waits for a yielded
			// Coroutine to finish.
			r.resumeAt = wait == null ? 0 : now + wait.seconds - 1e-6;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			foreach (Coroutine r in routines.Where(r => r.owner == owner && r.name == name).ToArray())
			{
				r.stopped = true;
				routines.Remove(r);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay)
		{
			invokes.Add(Tuple.Create(owner, name, now + delay));
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(i => i.Item1 == owner && i.Item2 == name);
		}

		// ---- prefabs

		/// <summary>Copies a hierarchy with its components' field values; references into the
		/// copied hierarchy point at the copies. The copy joins the scene under parent.</summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			foreach (Component c in map.Values.OfType<Component>())
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					Object value = f.GetValue(c) as Object;
					Object mapped;
					if (value != null && map.TryGetValue(value, out mapped)) f.SetValue(c, mapped);
				}
			copy.activeFlag = false;
			copy.transform.parent = parent;
			copy.SetActive(original.activeSelf);
			return copy;
		}

		/// <summary>A component's own fields, below the engine's bookkeeping.</summary>
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name, true);
			copy.activeFlag = original.activeFlag;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				// Every instance field is copied, private ones included, and a list or array field
				// ends up shared with the original, while Unity's Instantiate copies only
				// serialized fields, as new values, and leaves the rest at their defaults.
				foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(n, f.GetValue(c));
				map[c] = n;
			}
			foreach (Transform child in original.transform.children)
			{
				GameObject cc = Copy(child.gameObject, map);
				roots.Remove(cc);
				cc.transform.parentRaw(copy.transform);
			}
			copy.prefab = false;
			return copy;
		}
	}
}
