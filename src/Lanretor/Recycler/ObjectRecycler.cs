using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Lanretor.Recycler
{
	/// <summary>
	/// Named pools of GameObjects. Spawn takes an inactive copy from the pool (or instantiates a new
	/// one), activates it and sends it OnSpawn; Despawn sends OnDespawn and deactivates it for reuse.
	/// Pools are registered again by each scene; copies destroyed with their scene are skipped.
	/// </summary>
	public static class ObjectRecycler
	{
		private class Pool
		{
			public RecyclablePool descriptor;
			public List<GameObject> idle = new List<GameObject>();
			public List<GameObject> members = new List<GameObject>();
		}

		private static Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

		public static void AddPool(RecyclablePool pool)
		{
			if (pool == null || string.IsNullOrEmpty(pool.prefabName))
			{
				Debug.LogError("ObjectRecycler: a pool needs a prefab name");
				return;
			}

			Pool existing;
			// The same prefab keeps its copies; a new prefab under the same name starts over.
			if (!pools.TryGetValue(pool.prefabName, out existing) || existing.descriptor.prefabObject != pool.prefabObject)
			{
				existing = new Pool();
				pools[pool.prefabName] = existing;
			}
			existing.descriptor = pool;
			existing.idle.RemoveAll(obj => obj == null);
			existing.members.RemoveAll(obj => obj == null);

			while (existing.idle.Count < pool.preloadCount)
			{
				GameObject obj = Create(existing);
				if (obj == null)
				{
					break;
				}
				obj.SetActive(false);
				existing.idle.Add(obj);
			}
		}

		public static GameObject Spawn(string prefabName)
		{
			Pool pool;
			if (prefabName == null || !pools.TryGetValue(prefabName, out pool))
			{
				Debug.LogError("ObjectRecycler: no pool named " + prefabName);
				return null;
			}

			GameObject obj = null;
			while (obj == null && pool.idle.Count > 0)
			{
				GameObject candidate = pool.idle[pool.idle.Count - 1];
				pool.idle.RemoveAt(pool.idle.Count - 1);
				if (candidate != null)
				{
					obj = candidate;
				}
			}
			if (obj == null)
			{
				obj = Create(pool);
				if (obj == null)
				{
					return null;
				}
			}

			obj.SetActive(true);
			Send(obj, "OnSpawn");
			return obj;
		}

		/// <summary>
		/// An object no pool made is destroyed instead.
		/// </summary>
		public static void Despawn(GameObject obj)
		{
			if (obj == null)
			{
				return;
			}

			foreach (Pool pool in pools.Values)
			{
				if (pool.members.Exists(member => ReferenceEquals(member, obj)))
				{
					Send(obj, "OnDespawn");
					obj.SetActive(false);
					if (!pool.idle.Exists(idle => ReferenceEquals(idle, obj)))
					{
						pool.idle.Add(obj);
					}
					return;
				}
			}

			UnityEngine.Object.Destroy(obj);
		}

		private static GameObject Create(Pool pool)
		{
			if (pool.descriptor.prefabObject == null)
			{
				Debug.LogError("ObjectRecycler: pool " + pool.descriptor.prefabName + " has no prefab");
				return null;
			}
			GameObject obj = UnityEngine.Object.Instantiate(pool.descriptor.prefabObject);
			pool.members.Add(obj);
			return obj;
		}

		/// <summary>
		/// Calls a parameterless method of that name (any access) on each of the object's behaviours.
		/// </summary>
		private static void Send(GameObject obj, string methodName)
		{
			foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
			{
				for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (method != null)
					{
						method.Invoke(behaviour, null);
						break;
					}
				}
			}
		}
	}
}
