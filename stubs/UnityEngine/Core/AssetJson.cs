// Part of the Unity engine stand-in (UnityEngine): fills data assets from JSON the way the engine's serializer fills them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	internal static class AssetJson {
		internal static ScriptableObject LoadScriptableObject(string json, Type type, string name) {
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })) {
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
				so.name = name;
				if (doc.RootElement.ValueKind == JsonValueKind.Object) Fill(so, doc.RootElement);
				Engine.SendScriptableMessages(so);
				return so;
			}
		}

		/// <summary>A blank asset of the type, named as asked (a GameObject or component gets a blank prefab).</summary>
		internal static Object Placeholder(Type type, string name) {
			if (type == typeof(GameObject)) return EngineHost.CreatePrefab(name);
			if (typeof(Component).IsAssignableFrom(type)) {
				if (type.IsAbstract) return null;
				GameObject go = EngineHost.CreatePrefab(name);
				return go.AddComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) {
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				so.name = name;
				return so;
			}
			try {
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>Sets each serialized field (base classes too) that the JSON object names.</summary>
		internal static void Fill(object target, JsonElement obj) {
			// Keys match field names in any letter case, unlike Unity's serializer, which matches
			// field names exactly.
			Dictionary<string, JsonElement> props = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);
			foreach (JsonProperty p in obj.EnumerateObject()) props[p.Name] = p.Value;
			bool stub = target.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					JsonElement v;
					string key = f.Name;
					// A property's backing field is keyed by the bare property name; Unity stores
					// a [field: SerializeField] auto-property under its full backing-field name
					// instead.
					if (key.StartsWith("<")) key = key.Substring(1, key.IndexOf('>') - 1);	// auto-property of a stand-in
					if (!props.TryGetValue(key, out v)) continue;
					if (!stub && !Engine.IsSerializedField(f)) continue;
					if (f.IsInitOnly || f.IsLiteral) continue;
					f.SetValue(target, Convert(v, f.FieldType));
				}
			}
		}

		internal static object Convert(JsonElement e, Type t) {
			if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum) {
				if (e.ValueKind == JsonValueKind.String) return Enum.Parse(t, e.GetString(), true);
				return Enum.ToObject(t, e.GetInt64());
			}
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
			if (t.IsPrimitive || t == typeof(decimal)) {
				if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) return System.Convert.ChangeType(e.GetBoolean() ? 1 : 0, t);
				double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble();
				if (t == typeof(float)) return (float)d;
				if (t == typeof(double)) return d;
				if (t == typeof(long) && e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out long l)) return l;
				return System.Convert.ChangeType(Math.Round(d), t);
			}
			if (t.IsArray) {
				Type et = t.GetElementType();
				if (e.ValueKind != JsonValueKind.Array) return Array.CreateInstance(et, 0);
				Array a = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray()) a.SetValue(Convert(item, et), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				Type et = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				if (e.ValueKind == JsonValueKind.Array) foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, et));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(t)) {
				// An object reference is a name looked up in Resources, or a blank placeholder
				// with that name, unlike Unity's serialized references, which point at one asset
				// by file id and guid.
				if (e.ValueKind == JsonValueKind.String) return Reference(e.GetString(), t);
				if (e.ValueKind == JsonValueKind.Object && typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract) {
					ScriptableObject so = (ScriptableObject)Activator.CreateInstance(t, true);
					Fill(so, e);
					Engine.SendScriptableMessages(so);
					return so;
				}
				return null;
			}
			if (e.ValueKind != JsonValueKind.Object) return t.IsValueType ? Activator.CreateInstance(t) : null;
			// As the engine does, a class without a parameterless constructor is made without running one.
			object target = t.IsValueType ? Activator.CreateInstance(t)
				: t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			if (t == typeof(Color) && !HasProperty(e, "a")) target = new Color(0f, 0f, 0f, 1f);
			if (t.Assembly == typeof(Object).Assembly) FillStub(target, e); else Fill(target, e);
			return target;
		}

		static bool HasProperty(JsonElement e, string name) { JsonElement v; return e.TryGetProperty(name, out v); }

		// Engine value types (Vector3, Color, Rect…): public fields or settable properties by name.
		static void FillStub(object target, JsonElement e) {
			Type t = target.GetType();
			foreach (JsonProperty p in e.EnumerateObject()) {
				FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (f != null && !f.IsInitOnly) { f.SetValue(target, Convert(p.Value, f.FieldType)); continue; }
				PropertyInfo pi = t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null && pi.CanWrite && pi.GetIndexParameters().Length == 0) pi.SetValue(target, Convert(p.Value, pi.PropertyType));
			}
		}

		// An Object field named by a string: another data asset in Resources when there is one, else a placeholder.
		static Object Reference(string name, Type t) {
			if (typeof(ScriptableObject).IsAssignableFrom(t) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) {
				Object loaded = Resources.Load(name, t);
				if (loaded != null) return loaded;
			}
			return Placeholder(t, name);
		}
	}
}
