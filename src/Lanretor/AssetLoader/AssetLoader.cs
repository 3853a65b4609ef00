using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Lanretor.AssetLoader
{
	/// <summary>
	/// Loads asset bundles by name (with the resolution suffix appended) and hands out their assets
	/// by (name, type). Requests for a bundle already in flight wait on the same load, and every
	/// request gets one callback with the bundle name as asked: at once when the bundle is loaded,
	/// otherwise when the load finishes (the next frame). Purge forgets everything between scenes.
	/// There are no bundle files here: each asset is a blank placeholder named as asked, or for
	/// prefabs the one the host provides under "bundle:" + name.
	/// </summary>
	public class AssetLoader : MonoBehaviour
	{
		private static AssetLoader s_instance;
		private static string s_suffix = string.Empty;

		private HashSet<string> loadedBundles = new HashSet<string>();
		private Dictionary<string, List<Action<string>>> pendingBundles = new Dictionary<string, List<Action<string>>>();
		private Dictionary<string, UnityEngine.Object> assetTable = new Dictionary<string, UnityEngine.Object>();

		public static AssetLoader Instance
		{
			get { return s_instance; }
		}

		/// <summary>
		/// The resolution suffix ("@1x", "@2x", "@4x" or an override) appended to bundle names.
		/// </summary>
		public static string Suffix
		{
			get { return s_suffix; }
			set { s_suffix = value ?? string.Empty; }
		}

		void Awake()
		{
			if (s_instance != null && s_instance != this)
			{
				Destroy(this);
				return;
			}
			s_instance = this;
			if (transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}

		void OnDestroy()
		{
			if (s_instance == this)
			{
				s_instance = null;
			}
		}

		private static string BundleKey(string bundleName)
		{
			return (bundleName ?? string.Empty) + s_suffix;
		}

		private static string AssetKey(string assetName, Type type)
		{
			return type.FullName + ":" + assetName;
		}

		public void LoadAssetBundle(string bundleName, Action<string> onLoaded)
		{
			string key = BundleKey(bundleName);

			if (loadedBundles.Contains(key))
			{
				Notify(onLoaded, bundleName);
				return;
			}

			List<Action<string>> waiting;
			if (pendingBundles.TryGetValue(key, out waiting))
			{
				waiting.Add(onLoaded);
				return;
			}

			pendingBundles.Add(key, new List<Action<string>>() { onLoaded });
			StartCoroutine(LoadRoutine(bundleName, key));
		}

		private IEnumerator LoadRoutine(string bundleName, string key)
		{
			yield return null;

			List<Action<string>> waiting;
			// A purge during the load drops its waiting callbacks.
			if (!pendingBundles.TryGetValue(key, out waiting))
			{
				yield break;
			}
			pendingBundles.Remove(key);
			loadedBundles.Add(key);

			foreach (Action<string> onLoaded in waiting)
			{
				Notify(onLoaded, bundleName);
			}
		}

		private static void Notify(Action<string> onLoaded, string bundleName)
		{
			if (onLoaded == null)
			{
				return;
			}
			// One failing listener must not keep the others waiting on the same bundle.
			try
			{
				onLoaded(bundleName);
			}
			catch (Exception e)
			{
				Debug.LogError("AssetLoader: callback for bundle " + bundleName + " failed: " + e);
			}
		}

		/// <summary>
		/// The asset of the given name and type; the same object for the same (name, type) until it
		/// is unloaded or purged.
		/// </summary>
		public T ObjectForKey<T>(string assetName, Type type) where T : UnityEngine.Object
		{
			Type assetType = (type != null && typeof(T).IsAssignableFrom(type)) ? type : typeof(T);
			string key = AssetKey(assetName, assetType);

			UnityEngine.Object asset;
			if (assetTable.TryGetValue(key, out asset) && asset != null)
			{
				return asset as T;
			}

			asset = CreatePlaceholder<T>(assetName, assetType);
			if (asset != null)
			{
				assetTable[key] = asset;
			}
			return asset as T;
		}

		private static UnityEngine.Object CreatePlaceholder<T>(string assetName, Type assetType) where T : UnityEngine.Object
		{
			bool isComponent = typeof(Component).IsAssignableFrom(assetType);
			if (assetType == typeof(GameObject) || isComponent)
			{
				GameObject prefab = null;
				if (EngineHost.PrefabProvider != null)
				{
					prefab = EngineHost.PrefabProvider("bundle:" + assetName) as GameObject;
				}
				if (prefab == null)
				{
					prefab = EngineHost.CreatePrefab(assetName);
				}
				if (isComponent)
				{
					return prefab.GetComponent<T>();
				}
				return prefab;
			}

			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(assetType, true);
			asset.name = assetName;
			return asset;
		}

		public void UnloadAsset(string assetName, Type type)
		{
			if (type == null)
			{
				return;
			}
			assetTable.Remove(AssetKey(assetName, type));
		}

		public void UnloadBundle(string bundleName)
		{
			loadedBundles.Remove(BundleKey(bundleName));
		}

		/// <summary>
		/// False when an asset handed out earlier has been destroyed behind the loader's back.
		/// </summary>
		public bool AllAssetsValid()
		{
			foreach (UnityEngine.Object asset in assetTable.Values)
			{
				if (asset == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Forgets every loaded bundle, pending load and asset, so the next scene loads afresh.
		/// </summary>
		public IEnumerator Purge()
		{
			pendingBundles.Clear();
			loadedBundles.Clear();
			assetTable.Clear();
			yield return null;
		}
	}
}
