/*
 * Holds grill asset names for each level and one coal asset with arrays of normal and burning coal
 * names, all as bundle locations.
 */
using UnityEngine;
using Lanretor;

[CreateAssetMenuAttribute(fileName="GrillAssets" , menuName="ScriptableObjects/GrillAssets")]
public class GrillAssets : ScriptableObject
{
	[SerializeField]
	private GrillAsset[] assets;
	[SerializeField]
	private CoalAsset coalAsset;

	public GrillAsset GrillAssetForLevel(int level){
		// Level is 1-based: level 1 reads assets[0] and level 2 reads assets[1].
		return assets [level - 1];
	}

	public CoalAsset GetCoalAsset(){
		return coalAsset;
	}
}

[System.Serializable]
public class GrillAsset: Lanretor.AssetLocation.BundleLocation{

	public string grillAssetName;
	public string grateAssetName;
}
[System.Serializable]
public class CoalAsset: Lanretor.AssetLocation.BundleLocation{

	public string[] normalCoalAssetName;
	public string[] burningCoalAssetName;
}
