// Stand-in for UnityEngine.JsonUtility: Unity's rules (public and [SerializeField] fields of
// [Serializable] types, arrays and lists) over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine {
	public static class JsonUtility {
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint) {
			if (obj == null) return string.Empty;
			return Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type) {
			if (string.IsNullOrEmpty(json)) return null;
			// Malformed text throws a JsonException here, not the ArgumentException that Unity
			// throws.
			var node = JsonNode.Parse(json);
			var target = Create(type);
			// A root that is not an object, such as an array, gives an unfilled new object here,
			// while Unity throws an ArgumentException.
			Fill(target, node as JsonObject);
			return target;
		}

		static JsonNode Write(object value) {
			if (value == null) return null;
			var type = value.GetType();
			if (value is string s) return JsonValue.Create(s);
			if (value is bool b) return JsonValue.Create(b);
			if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
			if (value is float f) return JsonValue.Create(f);
			if (value is double d) return JsonValue.Create(d);
			if (type.IsPrimitive) return JsonValue.Create(Convert.ToInt64(value));
			if (value is Object o) return new JsonObject { ["instanceID"] = o.GetInstanceID() };
			if (value is IList list) {
				var array = new JsonArray();
				foreach (var item in list) array.Add(Write(item));
				return array;
			}
			var obj = new JsonObject();
			foreach (var field in Cloner.SerializedFields(type)) {
				var v = field.GetValue(value);
				if (v == null && field.FieldType == typeof(string)) v = string.Empty;
				if (v == null && !typeof(Object).IsAssignableFrom(field.FieldType)) {
					if (field.FieldType.IsArray) v = Array.CreateInstance(field.FieldType.GetElementType(), 0);
					else v = Activator.CreateInstance(field.FieldType, true);
				}
				obj[field.Name] = Write(v);
			}
			return obj;
		}

		static void Fill(object target, JsonObject json) {
			if (json == null) return;
			foreach (var field in Cloner.SerializedFields(target.GetType()))
				if (json.TryGetPropertyValue(field.Name, out var node) && !typeof(Object).IsAssignableFrom(field.FieldType))
					field.SetValue(target, Read(node, field.FieldType));
		}

		static object Read(JsonNode node, Type type) {
			if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return node is JsonValue ? node.ToString() : null;
			if (type == typeof(bool)) return node.GetValueKind() == JsonValueKind.True;
			if (type.IsEnum) return Enum.ToObject(type, (long)node.GetValue<double>());
			if (type.IsPrimitive) return Convert.ChangeType(node.GetValueKind() == JsonValueKind.String ? double.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture) : node.GetValue<double>(), type, CultureInfo.InvariantCulture);
			if (type.IsArray) {
				var items = node as JsonArray ?? new JsonArray();
				var array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType()), i);
				return array;
			}
			if (typeof(IList).IsAssignableFrom(type)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in node as JsonArray ?? new JsonArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
				return list;
			}
			var target = Create(type);
			Fill(target, node as JsonObject);
			return target;
		}

		/// <summary>A new object to fill: through its parameterless constructor where it has one, else
		/// without running any, as Unity's deserializer does.</summary>
		static object Create(Type type) {
			if (type.IsValueType || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}
	}
}
