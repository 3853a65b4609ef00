using UnityEngine;

namespace Lanretor.Recycler
{
	/// <summary>
	/// Describes one pool for ObjectRecycler.AddPool: the name Spawn asks for, the prefab it copies
	/// and how many copies are made ahead of time.
	/// </summary>
	public class RecyclablePool
	{
		public string prefabName;
		public GameObject prefabObject;
		public int preloadCount;
	}
}
