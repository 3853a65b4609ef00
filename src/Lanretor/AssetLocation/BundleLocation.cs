using System;

namespace Lanretor.AssetLocation
{
	/// <summary>
	/// A serializable reference to one asset bundle by name (without the resolution suffix, which
	/// the AssetLoader appends).
	/// </summary>
	[Serializable]
	public class BundleLocation
	{
		public string assetBundleName;
	}
}
