/*
 * Sets or clears the material on the target's ParticleSystemRenderer, using the Material that the
 * AssetLoader singleton holds under the item's asset name. An item with no target only logs a
 * warning.
 */
using UnityEngine;
using DG.Tweening;
using Lanretor.AssetLoader;

namespace Lanretor.AssetLoader
{
	public class ParticleAssetPlacer : AssetPlacer
	{
		protected override void OnAssetPlacerPlace(AssetPlacerItem placerItem)
		{
			if (placerItem.target != null)
			{
				ParticleSystemRenderer target = placerItem.target.GetComponent<ParticleSystemRenderer>();
				target.material = AssetLoader.Instance.ObjectForKey<Material>(placerItem.assetName, typeof(Material));
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT PARTICLEASSETPLACER");
			}
		}

		protected override void OnAssetPlacerClear(AssetPlacerItem placerItem)
		{
			if (placerItem.target != null)
			{
				ParticleSystemRenderer target = placerItem.target.GetComponent<ParticleSystemRenderer>();
				// Clearing sets the renderer's material to null rather than restoring an earlier
				// one.
				target.material = null;
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT CLEAR PARTICLEASSETPLACER");
			}
		}
	}
}
