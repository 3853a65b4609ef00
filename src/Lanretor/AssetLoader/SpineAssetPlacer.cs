/*
 * Assigns the SkeletonDataAsset stored in AssetLoader under the item's asset name to a target's
 * SkeletonAnimation, its SkeletonGraphic, or both, and clears those references again. An item with
 * no target only logs a warning.
 */
using UnityEngine;
using DG.Tweening;
using Lanretor.AssetLoader;

namespace Lanretor.AssetLoader
{
	public class SpineAssetPlacer : AssetPlacer
	{
		protected override void OnAssetPlacerPlace(AssetPlacerItem placerItem)
		{
			if (placerItem.target != null)
			{
				Spine.Unity.SkeletonAnimation skeletonAnimation = placerItem.target.GetComponent<Spine.Unity.SkeletonAnimation>();
				if (skeletonAnimation != null)
				{
					skeletonAnimation.skeletonDataAsset = AssetLoader.Instance.ObjectForKey<Spine.Unity.SkeletonDataAsset>(placerItem.assetName, typeof(Spine.Unity.SkeletonDataAsset));
					// Reset and Initialize(true) make the component rebuild from the newly
					// assigned asset instead of keeping its earlier skeleton.
					skeletonAnimation.skeletonDataAsset.Reset();
					skeletonAnimation.Initialize(true);
				}

				// A target may carry both components; each one gets its own lookup and rebuild.
				Spine.Unity.SkeletonGraphic graphicSkeletonAnimation = placerItem.target.GetComponent<Spine.Unity.SkeletonGraphic>();
				if (graphicSkeletonAnimation != null)
				{
					graphicSkeletonAnimation.skeletonDataAsset = AssetLoader.Instance.ObjectForKey<Spine.Unity.SkeletonDataAsset>(placerItem.assetName, typeof(Spine.Unity.SkeletonDataAsset));
					graphicSkeletonAnimation.skeletonDataAsset.Reset();
					graphicSkeletonAnimation.Initialize(true);
				}
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT SPINEASSETPLACER");
			}
		}

		protected override void OnAssetPlacerClear(AssetPlacerItem placerItem)
		{
			if (placerItem.target != null)
			{
				Spine.Unity.SkeletonAnimation target = placerItem.target.GetComponent<Spine.Unity.SkeletonAnimation>();
				// As in place, either component may be absent, so each is checked and cleared separately.
				if (target != null)
				{
					// Clearing only drops the reference and does not reinitialize the component.
					target.skeletonDataAsset = null;
				}

				Spine.Unity.SkeletonGraphic graphicTarget = placerItem.target.GetComponent<Spine.Unity.SkeletonGraphic>();
				if (graphicTarget != null)
				{
					graphicTarget.skeletonDataAsset = null;
				}
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT CLEAR SPINEASSETPLACER");
			}
		}
	}
}
