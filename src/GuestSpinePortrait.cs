/*
 * Renders a guest portrait with a Spine skeleton. SetGuestData hides the graphic, starts loading
 * the skeleton bundle and applies the guest's scale, and DidLoad then sets the skeleton data,
 * applies the default skin, loops the idle animation and calls didLoadCallback.
 */
using UnityEngine;
using Spine.Unity;
using Lanretor.AssetLoader;

public class GuestSpinePortrait : GuestPortrait
{
	public SkeletonGraphic graphic;


	public override void SetGuestData(GuestShopData shopData) {
		Debug.Log ("SHOP DATA" + shopData.nameKey);
		base.SetGuestData (shopData);
		graphic.gameObject.SetActive (false);
		AssetLoader.Instance.LoadAssetBundle(shopData.skelDataLocation.assetBundleName, DidLoad);
		// Reads data, so it must come after the base call stores it.
		SetScale (data.skeletonScale);
	}

	public override void SetScale(Vector3 scale) {
		base.SetScale (scale);
		graphic.transform.localScale = scale;

	}


	public void DidLoad(string bundlename) {
		graphic.gameObject.SetActive (true);
		graphic.skeletonDataAsset = AssetLoader.Instance.ObjectForKey<SkeletonDataAsset>(data.skelDataLocation.assetName, typeof(SkeletonDataAsset));
		// Reinitializing after the asset swap rebuilds the skeleton, so Skeleton and
		// AnimationState are ready for the next lines.
		graphic.Initialize(true);

		graphic.Skeleton.SetSkin (data.defaultSkin);
		graphic.AnimationState.SetAnimation(0, "idle1", true);

		if (didLoadCallback != null) {
			didLoadCallback ();
		}
	}
}
