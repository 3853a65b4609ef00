/*
 * Holds the serialized counter asset names for each level plus the display-jar asset, both as
 * bundle locations with extra name fields.
 */
using UnityEngine;
using Lanretor;

[CreateAssetMenuAttribute(fileName="CounterAssets" , menuName="ScriptableObjects/CounterAssets")]
public class CounterAssets : ScriptableObject
{
	[SerializeField]
	private CounterAsset[] assets;
	[SerializeField]
	private DisplayJars displayJars;


	public CounterAsset CounterAssetForLevel(int level){
		// Levels start at 1: level 1 reads assets[0] and level 3 reads assets[2].
		return assets [level - 1];
	}
	public DisplayJars AssetsForJars(){
		return displayJars;
	}
}

[System.Serializable]
public class CounterAsset: Lanretor.AssetLocation.BundleLocation{

	public string counterTop;
	public string leftTop;
	public string leftBot;
	public string rightTop;
	public string rightBot;
}

[System.Serializable]
public class DisplayJars : Lanretor.AssetLocation.BundleLocation{
	public string displayJars;
}
