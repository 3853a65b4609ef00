using UnityEngine;
using System;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using Lanretor.AssetLoader;

namespace Lanretor.AssetLoader
{
	/// <summary>
	/// Sets a texture on a named shader property of a UI Graphic's material, or sets that property
	/// to null on clear.
	/// </summary>
	public class ShaderTextureUIPlacer : Placer<ShaderPlacerItem>
	{
		protected override void OnAssetPlacerPlace(ShaderPlacerItem placerItem)
		{
			if (placerItem.target != null)
			{
				Graphic graphic = placerItem.target.GetComponent<Graphic>();
				Texture2D texture = AssetLoader.Instance.ObjectForKey<Texture2D>(placerItem.assetName, typeof(Texture2D));

				// A Graphic with no material of its own returns the shared default one, so it gets
				// its own copy first; other graphics sharing an assigned material may show the change too.
				if (graphic.material == graphic.defaultMaterial)
				{
					graphic.material = new Material(graphic.material);
				}
				graphic.material.SetTexture(placerItem.propertyName, texture);
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT ShaderTextureUIPlacer");
			}
		}

		protected override void OnAssetPlacerClear(ShaderPlacerItem placerItem)
		{
			if (placerItem.target != null)
			{
				Graphic graphic = placerItem.target.GetComponent<Graphic>();

				// Clearing sets the property to null and leaves the material itself in place.
				graphic.material.SetTexture(placerItem.propertyName, null);
			}
			else
			{
				Debug.LogWarning("CRASH ATTEMPT FAILED AT CLEAR ShaderTextureUIPlacer");
			}
		}
	}

	[Serializable]
	public class ShaderPlacerItem : AssetPlacerItem
	{
		public string propertyName;
	}
}
