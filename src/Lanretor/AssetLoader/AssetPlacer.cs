using UnityEngine;

namespace Lanretor.AssetLoader
{
	/// <summary>
	/// The plain placer whose items are AssetPlacerItems; subclasses decide what placing and
	/// clearing an item does to its target.
	/// </summary>
	public class AssetPlacer : Placer<AssetPlacerItem>
	{
	}
}
