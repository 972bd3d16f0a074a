// Stand-in for Unity's serialization rules, used by Instantiate (deep copy of a hierarchy, with
// references into it pointing at the copies) and by JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal static class Cloner {
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, const or [NonSerialized].</summary>
		internal static FieldInfo[] SerializedFields(Type type) {
			if (fieldCache.TryGetValue(type, out var cached)) return cached;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Compiler-generated fields are skipped, so [field: SerializeField]
					// auto-property backing fields are not copied, unlike Unity, which serializes
					// them.
					if (f.IsNotSerialized || f.IsInitOnly || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (!IsSerializable(f.FieldType)) continue;
					list.Add(f);
				}
			return fieldCache[type] = list.ToArray();
		}

		internal static bool IsSerializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsGenericType) return false;
			return t.IsSerializable || t.Namespace == "UnityEngine";
		}

		internal static GameObject Clone(GameObject original, Transform parent) {
			var map = new Dictionary<object, object>();
			var copy = EngineLoop.BuildAsset(() => CopyTree(original, map));
			var pairs = map.ToArray();
			foreach (var pair in pairs)
				if (pair.Key is Component c && !(c is Transform))
					foreach (var f in SerializedFields(c.GetType())) f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
			copy.name = original.name + "(Clone)";
			copy.isAsset = false;
			foreach (var t in copy.GetComponentsInChildren<Transform>(true)) t.gameObject.isAsset = false;
			if (parent != null) {
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
				copy.isAsset = parent.gameObject.isAsset;
			}
			else EngineLoop.AddRoot(copy);
			if (copy.activeInHierarchy) EngineLoop.Activate(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map) {
			var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
			map[source] = go;
			var t = go.transform;
			var st = source.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation;
			foreach (var c in source.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = go.Add((Component)Activator.CreateInstance(c.GetType(), true));
				if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
				map[c] = copy;
			}
			foreach (var child in st.children) {
				var cc = CopyTree(child.gameObject, map);
				cc.transform.parentTransform = t;
				t.children.Add(cc.transform);
			}
			return go;
		}

		/// <summary>A copy of a serialized value: references into the copied hierarchy are remapped.</summary>
		internal static object CopyValue(object value, Dictionary<object, object> map) {
			// Null stays null, unlike Unity, whose serialization gives a null field of a
			// serializable class a new instance and a null array or list an empty one.
			if (value == null) return null;
			var type = value.GetType();
			if (value is Object o) return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
			if (type.IsPrimitive || type.IsEnum || value is string) return value;
			if (value is Array array) {
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType) {
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (!IsSerializable(type)) return value;
			return CopySerialized(value, map);
		}

		internal static object CopySerialized(object source, Dictionary<object, object> map) {
			var copy = Activator.CreateInstance(source.GetType(), true);
			foreach (var f in SerializedFields(source.GetType())) f.SetValue(copy, CopyValue(f.GetValue(source), map));
			return copy;
		}
	}
}
