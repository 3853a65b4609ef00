// Stand-in for the Unity engine's Resources and TextAsset (UnityEngine): data assets from JSON files,
// prefabs from the player, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>ScriptableObjects are filled from ResourcesFolder/path.json, TextAssets read path.txt/.json,
		/// GameObjects (and components) come from EngineHost.PrefabProvider; other assets are blank placeholders.</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			string key = systemTypeInstance.FullName + ":" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
			Object result = LoadUncached(path, systemTypeInstance);
			if (result != null) s_Cache[key] = result;
			return result;
		}

		static Object LoadUncached(string path, Type type) {
			string file = Path.Combine(EngineHost.ResourcesFolder, path);
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				if (!File.Exists(file + ".json")) return null;
				return AssetJson.LoadScriptableObject(File.ReadAllText(file + ".json"), type, Path.GetFileName(path));
			}
			if (type == typeof(TextAsset) || type == typeof(Object)) {
				foreach (string ext in new[] { ".txt", ".json", ".bytes", "" }) {
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
				}
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object)) {
				GameObject go = EngineHost.PrefabProvider?.Invoke(path) as GameObject;
				if (go == null) return null;
				return type == typeof(Component) || typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
			}
			// Other asset types get a placeholder even when no file exists at that path, whereas
			// Unity returns null for a missing asset.
			return AssetJson.Placeholder(type, Path.GetFileName(path));
		}

		public static void UnloadAsset(Object assetToUnload) {
			List<string> keys = new List<string>();
			foreach (KeyValuePair<string, Object> kv in s_Cache) if ((object)kv.Value == assetToUnload) keys.Add(kv.Key);
			foreach (string k in keys) s_Cache.Remove(k);
		}
	}

	public class TextAsset : Object {
		readonly string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text ?? ""; }
		public string text { get { return m_Text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
		public override string ToString() { return m_Text; }
	}
}
