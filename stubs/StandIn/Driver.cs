// The engine stand-in's own driver (not Unity API): it holds the scene's objects, sends Unity's messages
// in Unity's order, steps frames at a fixed simulated time step, runs coroutines, Invoke and delayed
// Destroy, and loads the scenes that the host program (player/) registered by name.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Driver
	{
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string method, float at, float repeat)> s_Invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
		static List<GameObject> s_Loading;
		static string s_PendingScene;

		/// <summary>The simulated seconds one frame lasts.</summary>
		public static float Step = 0.02f;
		public static bool BuildingPrefab { get; private set; }
		public static string CurrentScene { get; private set; } = "";
		/// <summary>Exceptions the scripts threw from messages; like Unity, the loop logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Called at the end of each frame, after the scripts (the Photon stand-in's send tick, for example).</summary>
		public static event Action EndOfFrame;
		/// <summary>Raised at the end of Reset, so the other stand-ins (Photon, …) forget their state too.</summary>
		public static event Action OnReset;

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		/// <summary>Builds a prefab asset: objects made inside build are not in the scene and get no messages.</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			bool was = BuildingPrefab;
			BuildingPrefab = true;
			try
			{
				GameObject go = build();
				if (path != null) s_Prefabs[path] = go;
				return go;
			}
			finally { BuildingPrefab = was; }
		}
		public static GameObject LoadPrefab(string path) { return s_Prefabs.TryGetValue(path, out GameObject go) ? go : null; }

		/// <summary>Destroys every object, kept ones too, forgets time and seeds Random again: a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
			s_Roots.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear(); Errors.Clear();
			s_PendingScene = null; CurrentScene = "";
			Time.time = 0; Time.frameCount = 0;
			PlayerPrefs.Load();
			UnityEngine.Random.InitState(0);
			OnReset?.Invoke();
		}

		public static void LoadScene(string name)
		{
			if (!s_Scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
			foreach (GameObject go in s_Roots.ToArray()) if (!go.keepOnLoad) DestroyNow(go);
			CurrentScene = name;
			s_Loading = new List<GameObject>();
			try { build(); }
			finally
			{
				List<GameObject> made = s_Loading;
				s_Loading = null;
				foreach (GameObject go in made) if (go && go.transform.parent == null) Awaken(go);
			}
		}
		internal static void RequestScene(string name) { s_PendingScene = name; }

		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / Step - 0.0001f);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			if (s_PendingScene != null) { string s = s_PendingScene; s_PendingScene = null; LoadScene(s); }
			Time.deltaTime = Step;
			Time.time += Step;
			Time.frameCount++;
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live) if (!mb.started && Live(mb)) { mb.started = true; Send(mb, "Start"); }
			// FixedUpdate runs exactly once per frame here, right before Simulation.Step, and sees
			// deltaTime equal to Step. Unity instead runs FixedUpdate zero or more times per frame
			// on its own fixed time step.
			foreach (MonoBehaviour mb in live) if (mb.started && Live(mb)) Send(mb, "FixedUpdate");
			Simulation.Step();
			foreach (MonoBehaviour mb in live) if (mb.started && Live(mb)) Send(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in live) if (mb.started && Live(mb)) Send(mb, "LateUpdate");
			EndOfFrame?.Invoke();
			for (int i = 0; i < s_Destroys.Count; i++)
				if (s_Destroys[i].at <= Time.time) { Object o = s_Destroys[i].obj; s_Destroys.RemoveAt(i--); if (o) DestroyNow(o); }
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> LiveBehaviours()
		{
			var l = new List<MonoBehaviour>();
			foreach (GameObject go in ActiveSceneObjects())
					foreach (Component c in go.components) if (c is MonoBehaviour mb && mb.awoken && mb.enabled) l.Add(mb);
			return l;
		}

		public static IEnumerable<GameObject> AllSceneObjects() { return SceneObjects(false); }
		/// <summary>The scene's active objects: inactive subtrees are not walked.</summary>
		public static IEnumerable<GameObject> ActiveSceneObjects() { return SceneObjects(true); }

		static IEnumerable<GameObject> SceneObjects(bool activeOnly)
		{
			var stack = new Stack<Transform>();
			for (int i = s_Roots.Count - 1; i >= 0; i--) stack.Push(s_Roots[i].transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.destroyed || activeOnly && !t.gameObject.activeSelf) continue;
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		internal static void Register(GameObject go)
		{
			s_Roots.Add(go);
			s_Loading?.Add(go);
		}
		internal static void Unroot(GameObject go) { s_Roots.Remove(go); }
		internal static void Reroot(GameObject go) { if (!go.isPrefab && !go.destroyed) s_Roots.Add(go); }

		static void Send(MonoBehaviour mb, string message)
		{
			try { Messages.Call(mb, message, null); }
			catch (Exception e) { Errors.Add(e); Debug.LogException(e); }
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.isPrefabPart || s_Loading != null && s_Loading.Contains(c.transform.root.gameObject)) return;
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour m) Send(m, "Awake"); }
			if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
		}

		/// <summary>Sends Awake and OnEnable to the active scripts of a new object tree.</summary>
		internal static void Awaken(GameObject go)
		{
			if (go.isPrefab || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform child in go.transform) Awaken(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isPrefab || s_Loading != null && s_Loading.Contains(go.transform.root.gameObject)) return;
			if (nowActive) { Awaken(go); return; }
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				if (!t.gameObject.activeSelf && t != go.transform) continue;
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken)
					{
						StopCoroutines(mb, r => true);
						if (mb.enabled) Send(mb, "OnDisable");
					}
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) { s_Destroys.Add((obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) Dispose(c, active);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				s_Roots.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				Dispose(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else if (obj != null) obj.destroyed = true;
		}

		static void Dispose(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
			{
				StopCoroutines(mb, r => true);
				CancelInvoke(mb, null);
				if (active && mb.enabled) Send(mb, "OnDisable");
				Send(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// Coroutines ------------------------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var co = new Coroutine(owner, routine, method);
			if (routine == null) { co.done = true; return co; }
			Advance(co);
			if (!co.done) s_Coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in s_Coroutines) if (co.owner == (object)owner && which(co)) co.done = true;
			s_Coroutines.RemoveAll(co => co.done);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				if (co.waitUntil > Time.time + 1e-4f) continue;
				if (co.stack.Peek() is CustomYieldInstruction wait && wait.keepWaiting) continue;
				Advance(co);
			}
			s_Coroutines.RemoveAll(co => co.done);
		}

		static void Advance(Coroutine co)
		{
			co.waitFor = null; co.waitUntil = 0;
			if (co.stack.Peek() is CustomYieldInstruction) co.stack.Pop();
			while (co.stack.Count > 0)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Errors.Add(ex); Debug.LogException(ex); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				else if (y is Coroutine c) co.waitFor = c;
				else if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				// Any other yielded value resumes at the next frame's coroutine pass, after
				// Update. That includes null, WaitForEndOfFrame and WaitForFixedUpdate. Unity
				// resumes WaitForEndOfFrame at the end of the current frame and WaitForFixedUpdate
				// after the next physics step.
				return;
			}
			co.done = true;
		}

		// Invoke ----------------------------------------------------------------------------------
		internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat) { s_Invokes.Add((mb, method, Time.time + time, repeat)); }
		internal static void CancelInvoke(MonoBehaviour mb, string method) { s_Invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour mb, string method) { return s_Invokes.Exists(i => i.mb == (object)mb && i.method == method); }

		static void RunInvokes()
		{
			foreach (var inv in s_Invokes.ToArray())
			{
				if (inv.at > Time.time + 1e-4f || !s_Invokes.Remove(inv)) continue;
				if (inv.mb.destroyed) continue;
				if (inv.repeat >= 0) s_Invokes.Add((inv.mb, inv.method, inv.at + Math.Max(inv.repeat, Step), inv.repeat));
				if (inv.mb.gameObject.activeInHierarchy || inv.repeat < 0) Send(inv.mb, inv.method);
			}
		}
	}
}
