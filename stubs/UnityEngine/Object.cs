// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject): written from the game's calls, run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId;
		readonly int id = ++nextId;
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		/// <summary>
		/// Only the short type name is printed, where Unity gives the namespace-qualified one, as
		/// in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return id; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var copy = Instantiate(original);
			var t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}
		public static Object Instantiate(Object original) { return Instantiate(original, null); }
		public static Object Instantiate(Object original, Transform parent) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component c) return Cloner.Clone(c.gameObject, parent).GetComponent(c.GetType());
			if (original is GameObject go) return Cloner.Clone(go, parent);
			var copy = (Object)Cloner.CopySerialized(original, null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// The flag is ignored, so objects marked as assets are destroyed too, whereas Unity
		/// refuses to destroy an asset unless allowDestroyingAssets is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (var root in EngineLoop.Roots())
				if (root.activeSelf) found.AddRange(root.GetComponentsInChildren(type, false));
			if (typeof(GameObject).IsAssignableFrom(type))
				foreach (var root in EngineLoop.Roots()) found.AddRange(root.GetComponentsInChildren<Transform>(false).Select(t => t.gameObject));
			return found.ToArray();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			isAsset = EngineLoop.BuildingAsset;
			Add(new Transform());
			if (!isAsset) EngineLoop.AddRoot(this);
			foreach (var type in components) AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				if (destroyed || isAsset) return false;
				for (var t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false;
				return true;
			}
		}
		/// <summary>
		/// Any string is compared as is; Unity instead reports an error for a tag that is not
		/// defined in the project.
		/// </summary>
		public bool CompareTag(string value) { return tag == value; }

		internal Component Add(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			var component = Add((Component)Activator.CreateInstance(type, true));
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			if (activeInHierarchy) EngineLoop.Awaken(component);
			return component;
		}

		public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			var found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found) {
			if (go.destroyed || (!includeInactive && !go.active)) return;
			found.AddRange(go.GetComponents(type));
			foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, type, includeInactive, found);
		}
		/// <summary>
		/// Inactive ancestors are searched as well, unlike Unity's default, which skips components
		/// on inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SetActive(bool value) {
			if (active == value) return;
			var was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) EngineLoop.Activate(this);
			else if (was && !activeInHierarchy) EngineLoop.Deactivate(this);
		}

		/// <summary>
		/// The options argument is ignored, so nothing is reported when no component has the
		/// method, unlike Unity with RequireReceiver, which logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			foreach (var c in components.ToArray()) EngineLoop.Send(c, methodName, value);
		}

		public static GameObject Find(string name) {
			foreach (var root in EngineLoop.Roots())
				foreach (var t in root.GetComponentsInChildren<Transform>(false))
					if (t.gameObject.name == name) return t.gameObject;
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object {
		GameObject owner;
		internal bool awoken, enabledCalled;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string value) { return owner.tag == value; }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (gameObject != null && gameObject.activeInHierarchy && awoken) {
					if (value) EngineLoop.Enable(this); else EngineLoop.Disable(this);
				}
			}
		}
		internal void SetEnabledSilently(bool value) { isEnabled = value; }
		public bool isActiveAndEnabled { get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<InvokeCall> invokes = new List<InvokeCall>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			// Throws here, whereas Unity logs this message as an error and returns null without
			// throwing.
			if (!gameObject.activeInHierarchy)
				throw new InvalidOperationException("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) {
			var m = EngineLoop.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
		public void StopCoroutine(IEnumerator routine) { foreach (var co in coroutines.Where(c => c.Routine == routine).ToArray()) StopCoroutine(co); }
		public void StopAllCoroutines() { foreach (var co in coroutines.ToArray()) StopCoroutine(co); }

		public void Invoke(string methodName, float time) { invokes.Add(new InvokeCall { method = methodName, at = Time.time + time }); }
		public static void print(object message) { Debug.Log(message); }
	}

	internal class InvokeCall { public string method; public float at; }

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) {
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = string.Empty;
			EngineLoop.Send(so, "Awake", null);
			EngineLoop.Send(so, "OnEnable", null);
			return so;
		}
	}
}
