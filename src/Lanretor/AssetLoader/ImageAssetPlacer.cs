using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLoader;

namespace Lanretor.AssetLoader
{
	/// <summary>
	/// Swaps a UI Image's sprite for a loaded asset by name, and sets it to null on clear.
	/// </summary>
	public class ImageAssetPlacer : AssetPlacer
	{
		protected override void OnAssetPlacerPlace(AssetPlacerItem placerItem)
		{
			Image target = placerItem.target != null ? placerItem.target.GetComponent<Image>() : null;
			if (target != null)
			{
				target.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(placerItem.assetName, typeof(Sprite));
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT IMAGEASSETPLACER");
			}
		}

		protected override void OnAssetPlacerClear(AssetPlacerItem placerItem)
		{
			Image target = placerItem.target != null ? placerItem.target.GetComponent<Image>() : null;
			if (target != null)
			{
				target.sprite = null;
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT CLEAR IMAGEASSETPLACER");
			}
		}
	}
}
