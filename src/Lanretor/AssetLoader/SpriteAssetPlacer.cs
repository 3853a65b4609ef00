/*
 * Sets the SpriteRenderer sprite on each item's target to the Sprite stored in AssetLoader under
 * the item's asset name, and clears it back to null. An item with no target only logs a warning.
 */
using UnityEngine;
using DG.Tweening;
using Lanretor.AssetLoader;

namespace Lanretor.AssetLoader
{
	public class SpriteAssetPlacer : AssetPlacer
	{
		protected override void OnAssetPlacerPlace(AssetPlacerItem placerItem)
		{
			if (placerItem.target != null)
			{
				SpriteRenderer target = placerItem.target.GetComponent<SpriteRenderer>();
				// The lookup asks for the Sprite type, so the asset must be stored in the bundle
				// as a Sprite rather than only as a texture.
				target.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(placerItem.assetName, typeof(Sprite));
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT SPRITEASSETPLACER");
			}
		}

		protected override void OnAssetPlacerClear(AssetPlacerItem placerItem)
		{
			if (placerItem.target != null)
			{
				SpriteRenderer target = placerItem.target.GetComponent<SpriteRenderer>();
				target.sprite = null;
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT CLEAR SPRITEASSETPLACER");
			}
		}
	}
}
