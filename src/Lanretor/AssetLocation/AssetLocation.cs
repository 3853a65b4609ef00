using System;

namespace Lanretor.AssetLocation
{
	/// <summary>
	/// A serializable (bundle, asset) pair naming one sprite, prefab or other asset inside a bundle.
	/// </summary>
	[Serializable]
	public class AssetLocation : BundleLocation
	{
		public string assetName;

		public AssetLocation()
		{
		}

		public AssetLocation(string assetBundleName, string assetName)
		{
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
		}
	}
}
