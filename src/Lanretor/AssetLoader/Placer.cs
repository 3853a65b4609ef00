/*
 * Loads the asset bundles for a list of placement items and hands each item to a subclass hook
 * once its bundle arrives. ReplaceAssets groups items by bundle name, requests each item's bundle
 * from AssetLoader and counts pending items. OnAssetBundleLoad places the group for the loaded
 * name and fires the optional end action when the count reaches zero. Flags can trigger the
 * replacement in Awake or Start, and ClearAssets runs the clear hook over all targets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;

namespace Lanretor.AssetLoader
{
	public class Placer<T> : MonoBehaviour where T : AssetPlacerItem
	{
		public bool replaceOnAwake;
		public bool replaceOnStart;
		public List<T> targets;

		/// <summary>
		/// Bundle name to list of items still waiting. It is created in Awake, which ReplaceAssets
		/// relies on.
		/// </summary>
		Hashtable itemsByBundle;
		/// <summary>
		/// Items requested but not yet placed. It rises once per item at request and falls once per
		/// placed item.
		/// </summary>
		int count;

		Action endEvent;

		void Awake()
		{
			itemsByBundle = new Hashtable();
			if (replaceOnAwake)
			{
				ReplaceAssets();
			}
		}

		void Start()
		{
			if (replaceOnStart)
			{
				ReplaceAssets();
			}
		}

		protected virtual void OnAssetPlacerPlace(T placerItem)
		{
		}

		protected virtual void OnAssetPlacerClear(T placerItem)
		{
		}

		public void ClearAssets()
		{
			foreach (T placerItem in targets)
			{
				OnAssetPlacerClear(placerItem);
			}
		}

		public void ReplaceAssets(Action endEvent = null)
		{
			count = 0;
			itemsByBundle.Clear();
			this.endEvent = endEvent;

			foreach (T placerItem in targets)
			{
				List<T> bundleItems;
				string bundleName = placerItem.assetBundleName;

				if (itemsByBundle.ContainsKey(bundleName))
				{
					bundleItems = (List<T>)itemsByBundle[bundleName];
				}
				else
				{
					bundleItems = new List<T>();
					itemsByBundle.Add(bundleName, bundleItems);
				}
				bundleItems.Add(placerItem);

				count++;
				// Each item makes its own request. The first callback for a name places every item
				// grouped under it and removes the entry, so later callbacks for that name do
				// nothing.
				AssetLoader.Instance.LoadAssetBundle(placerItem.assetBundleName, OnAssetBundleLoad);
			}

			// With no targets no bundle calls back, so the end callback fires here.
			if (targets.Count == 0 && endEvent != null)
			{
				endEvent();
			}
		}

		protected void OnAssetBundleLoad(string bundlename)
		{
			// Callbacks for names with no waiting items are ignored.
			if (itemsByBundle.Contains(bundlename))
			{
				List<T> bundleItems = (List<T>)itemsByBundle[bundlename];

				foreach (T placerItem in bundleItems)
				{
					OnAssetPlacerPlace(placerItem);
					count--;
				}
				bundleItems.Clear();
				itemsByBundle.Remove(bundlename);

				// The end callback fires only when every item has been placed.
				if (count == 0 && endEvent != null)
				{
					endEvent();
				}
			}
		}
	}

	/// <summary>
	/// Serializable so item lists can be edited on the component. The bundle name comes from the
	/// base class, assetName selects the object inside the bundle, and target is the GameObject a
	/// subclass writes to.
	/// </summary>
	[Serializable]
	public class AssetPlacerItem : Lanretor.AssetLocation.BundleLocation
	{
		public string assetName;
		public GameObject target;
	}
}
