// Stand-in for the engine: the loaded scene, its lookups, its messages and the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Scene
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<Object, float> dueDestroys = new Dictionary<Object, float>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building;
		internal static string pendingLevel;

		internal static void Add(GameObject g)
		{
			if (!roots.Contains(g) && g.transform.parent == null) roots.Add(g);
		}

		internal static void Remove(GameObject g) => roots.Remove(g);

		internal static IEnumerable<GameObject> AllObjects() =>
			roots.ToList().Where(g => g).SelectMany(g => new[] { g.transform }.Concat(g.transform.Descendants())).Select(t => t.gameObject);

		internal static IEnumerable<MonoBehaviour> Behaviours() =>
			AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();

		internal static void Awake(Component c)
		{
			if (building || !(c is MonoBehaviour b) || b.awoken || !c || !c.gameObject.activeInHierarchy || !roots.Contains(c.transform.root.gameObject)) return;
			b.awoken = true;
			Send(b, "Awake");
		}

		internal static void AwakeTree(GameObject g)
		{
			if (building) return;
			foreach (GameObject o in new[] { g }.Concat(g.transform.Descendants().Select(t => t.gameObject)).ToList())
				foreach (Component c in o.components.ToList())
					Awake(c);
		}

		internal static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			IEnumerable<GameObject> first = path.StartsWith("/") ? roots.ToList() : AllObjects();
			foreach (GameObject g in first.Where(g => g && g.name == parts[0] && g.activeInHierarchy)) {
				Transform t = g.transform;
				for (int i = 1; t != null && i < parts.Length; i++)
					t = t.children.FirstOrDefault(c => c && c.name == parts[i] && c.gameObject.activeInHierarchy);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		internal static void ScheduleDestroy(Object o, float time)
		{
			if (!dueDestroys.TryGetValue(o, out float due) || time < due) dueDestroys[o] = time;
		}

		static void RunDestroys()
		{
			foreach (var pair in dueDestroys.Where(p => p.Value <= Time.time).ToList()) {
				dueDestroys.Remove(pair.Key);
				Object o = pair.Key;
				if (!o) continue;
				if (o is GameObject g) {
					if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
					roots.Remove(g);
				} else if (o is Component c) c.gameObject.components.Remove(c);
				o.MarkDestroyed();
			}
		}

		internal static bool Send(Component target, string method, params object[] args)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				methods[(type, method)] = m;
			}
			if (m == null) return false;
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException;
				Host.errors.Add(inner);
				Host.Print(inner.GetType().Name + ": " + inner.Message + " (" + type.Name + "." + method + ")");
			}
			return true;
		}

		internal static void SendToObject(GameObject g, string method, params object[] args)
		{
			if (!g || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.components.ToList().OfType<MonoBehaviour>())
				if (b && b.enabled) Send(b, method, args);
		}

		internal static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour b in Behaviours().ToList())
				if (b && b.enabled) Send(b, method, args);
		}

		static bool Live(MonoBehaviour b) => b && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

		/// <summary>
		/// Sends Start, Update, LateUpdate and OnGUI once each per frame. There is no FixedUpdate
		/// step, and OnGUI is not repeated per GUI event as Unity repeats it for layout, repaint
		/// and input.
		/// </summary>
		internal static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			Network.Poll();
			List<MonoBehaviour> fresh;
			while ((fresh = Behaviours().Where(b => Live(b) && !b.started).ToList()).Count > 0)
				foreach (MonoBehaviour b in fresh)
					if (Live(b) && !b.started) {
						b.started = true;
						Send(b, "Start");
					}
			foreach (string step in new[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour b in Behaviours().ToList())
					if (Live(b) && b.started) Send(b, step);
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Behaviours().ToList())
				if (Live(b) && b.started) Send(b, "OnGUI");
			GUI.EndFrame();
			RunDestroys();
			Input.EndFrame();
			if (pendingLevel != null) Load(pendingLevel);
		}

		internal static void Load(string level)
		{
			pendingLevel = null;
			foreach (GameObject g in roots.ToList())
				g.MarkDestroyed();
			roots.Clear();
			dueDestroys.Clear();
			Application.loadedLevelName = level;
			Application.loadedLevel = Host.scenes.FindIndex(s => s.Item1 == level);
			Time.levelStart = Time.time;
			building = true;
			try {
				Host.scenes[Application.loadedLevel].Item2();
			} finally {
				building = false;
			}
			foreach (GameObject g in roots.ToList()) AwakeTree(g);
		}

		internal static void Reset()
		{
			roots.Clear();
			dueDestroys.Clear();
			pendingLevel = null;
			building = false;
		}
	}
}
