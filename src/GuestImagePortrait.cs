/*
 * Guest portrait that draws its thumbnail as a UI Image from an asset bundle. SetGuestData hides
 * the image and requests the bundle, and DidLoad shows it, assigns the sprite and invokes
 * didLoadCallback. Scale and color are also applied to the image.
 */
using Lanretor.AssetLoader;
using UnityEngine;
using UnityEngine.UI;

public class GuestImagePortrait : GuestPortrait
{
	public Image image;

	public override void SetGuestData(GuestShopData shopData)
	{
		base.SetGuestData(shopData);
		image.gameObject.SetActive(false);
		AssetLoader.Instance.LoadAssetBundle(shopData.thumbLocation.assetBundleName, DidLoad);
	}

	public override void SetScale(Vector3 scale)
	{
		base.SetScale(scale);
		image.transform.localScale = scale;
	}

	public override void SetAssetColor(Color color)
	{
		base.SetAssetColor(color);
		image.color = color;
	}

	public void DidLoad(string bundlename)
	{
		image.gameObject.SetActive(true);

		image.sprite = AssetLoader.Instance.ObjectForKey<Sprite>
			(data.thumbLocation.assetName, typeof(Sprite));

		if (didLoadCallback != null)
		{
			didLoadCallback();
		}
	}
}
