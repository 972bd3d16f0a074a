// Stand-in for Unity's player loop: frames of fixed virtual time (1/30 s) in which Start, Update,
// coroutines, Invoke, LateUpdate and the end-of-frame destroys run; messages are found by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		public const float FrameTime = 1f / 30f;
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int assetDepth, loadDepth;
		static readonly List<Component> deferred = new List<Component>();
		internal static Action beforeFrame;

		/// <summary>True while the host builds a prefab: its objects stay out of the scene.</summary>
		public static bool BuildingAsset { get { return assetDepth > 0; } }

		/// <summary>Builds a prefab: objects made by build are assets and get no messages.</summary>
		public static GameObject BuildAsset(Func<GameObject> build) {
			assetDepth++;
			try { return build(); } finally { assetDepth--; }
		}

		/// <summary>Builds objects as a scene load does: Awake and OnEnable run once all are made.</summary>
		public static void Load(Action build) {
			loadDepth++;
			try { build(); }
			finally {
				if (--loadDepth == 0) {
					var list = deferred.ToArray();
					deferred.Clear();
					foreach (var c in list) if (c.gameObject.activeInHierarchy) Awaken(c);
				}
			}
		}

		internal static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToArray(); }
		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
		public static GameObject[] SceneRoots() { return Roots().ToArray(); }

		internal static MethodInfo FindMethod(Type type, string name) {
			var key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && t != typeof(object); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsAbstract);
				if (m != null) break;
			}
			return methods[key] = m;
		}

		/// <summary>Calls a message on the object if it has one; exceptions are logged as Unity does.</summary>
		internal static object Send(Object target, string name, object arg) {
			var m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			// As in Unity, a method that takes a value gets no call when none is sent.
			if (arg == null && m.GetParameters().Length == 1) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static void Awaken(Component c) {
			if (loadDepth > 0) { if (!deferred.Contains(c)) deferred.Add(c); return; }
			if (c.destroyed) return;
			if (!c.awoken) {
				c.awoken = true;
				if (c is MonoBehaviour) Send(c, "Awake", null);
			}
			if (c is Behaviour b && b.enabled && !c.enabledCalled && c.gameObject.activeInHierarchy) Enable(b);
		}
		internal static void Enable(Behaviour b) {
			b.enabledCalled = true;
			if (b is MonoBehaviour) Send(b, "OnEnable", null);
		}
		internal static void Disable(Behaviour b) {
			b.enabledCalled = false;
			if (b is MonoBehaviour) Send(b, "OnDisable", null);
		}

		internal static void Activate(GameObject go) {
			foreach (var c in go.GetComponentsInChildren<Component>(false)) Awaken(c);
		}
		internal static void Deactivate(GameObject go) {
			foreach (var c in Subtree(go).SelectMany(g => g.components.ToArray())) {
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (c is Behaviour b && c.enabledCalled) Disable(b);
			}
		}
		static IEnumerable<GameObject> Subtree(GameObject go) {
			yield return go;
			foreach (var child in go.transform.children.ToArray())
				foreach (var g in Subtree(child.gameObject)) yield return g;
		}

		internal static void QueueDestroy(Object obj, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				if (go.activeInHierarchy) Deactivate(go);
				foreach (var g in Subtree(go).ToArray())
					foreach (var c in g.components.ToArray()) {
						if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy", null);
						c.destroyed = true;
					}
				foreach (var g in Subtree(go).ToArray()) g.destroyed = true;
				var t = go.transform;
				if (t.parentTransform != null) t.parentTransform.children.Remove(t);
				roots.Remove(go);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c) {
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (c is Behaviour b && c.enabledCalled) Disable(b);
				if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else {
				if (obj is ScriptableObject) Send(obj, "OnDestroy", null);
				obj.destroyed = true;
			}
		}

		static IEnumerable<MonoBehaviour> Live() {
			return Roots().Where(r => r.active).SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(false)).Where(b => b.enabled && b.awoken).ToArray();
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame() {
			Time.Advance(FrameTime);
			beforeFrame?.Invoke();
			foreach (var b in Live()) if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; RunStart(b); }
			foreach (var b in Live()) if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, "Update", null);
			foreach (var b in Roots().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToArray()) {
				if (b.destroyed) continue;
				foreach (var co in b.coroutines.ToArray()) co.Step();
				if (b.isActiveAndEnabled) RunInvokes(b);
			}
			foreach (var b in Live()) if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, "LateUpdate", null);
			foreach (var b in Roots().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToArray())
				foreach (var co in b.coroutines.ToArray()) co.Step(true);
			var due = pendingDestroy.Where(p => p.Value <= Time.time).ToArray();
			foreach (var p in due) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
			Input.EndFrame();
			SceneManagement.SceneManager.EndFrame();
		}

		static void RunStart(MonoBehaviour b) {
			var result = Send(b, "Start", null);
			if (result is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
		}

		static void RunInvokes(MonoBehaviour b) {
			foreach (var call in b.invokes.ToArray()) {
				if (call.at > Time.time || !b.invokes.Contains(call)) continue;
				b.invokes.Remove(call);
				Send(b, call.method, null);
			}
		}

		/// <summary>More work the host waits for before the game counts as idle (a library's running tweens).</summary>
		public static readonly List<Func<bool>> BusyChecks = new List<Func<bool>>();

		/// <summary>Whether work waits for the next frames: a scene load, a destroy, a Start, a coroutine that is not on a timer.</summary>
		public static bool Busy {
			get {
				return pendingDestroy.Any(p => p.Value <= Time.time + FrameTime) || SceneManagement.SceneManager.Loading || Live().Any(b => !b.started) || WWW.Pending
					|| Roots().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).Any(b => b.coroutines.Any(c => c.Busy))
					|| BusyChecks.Any(check => check());
			}
		}

		/// <summary>Sends OnApplicationFocus / OnApplicationPause to every live behaviour.</summary>
		public static void Broadcast(string message, object arg) {
			foreach (var b in Live()) Send(b, message, arg);
		}

		/// <summary>Destroys every scene object not kept by DontDestroyOnLoad.</summary>
		internal static void Unload() {
			foreach (var root in Roots().Where(r => !r.keepOnLoad).ToArray()) DestroyNow(root);
		}
	}
}
