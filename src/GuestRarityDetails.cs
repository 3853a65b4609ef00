/*
 * Indexes rarity presentation data by GuestRarity when enabled, covering frame icon, star count,
 * front and back particle prefabs with their scales, and two colors. It also holds one portrait
 * frame mask.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;

[CreateAssetMenuAttribute(fileName="GuesRarityDetails" , menuName="ScriptableObjects/GuesRarityDetails")]
public class GuestRarityDetails : JSONScriptableObject
{
	public GuestRarityDetail[] rarityDetails;
	private Hashtable rarityTable;
	public AssetLocation portraitFrameMask;

	void OnEnable(){
		rarityTable = new Hashtable ();
		foreach (var detail in rarityDetails) {
			// Add throws if two details share a rarity.
			rarityTable.Add (detail.key , detail);
		}
	}

	public GuestRarityDetail GuestRarityDetail(GuestRarity rarity){
		// A rarity with no detail gives null.
		return rarityTable [rarity] as GuestRarityDetail;
	}

	public AssetLocation FrameIconLocationForKey(GuestRarity key){
		var detail = rarityTable [key] as GuestRarityDetail;
		// Null here means the rarity has no detail entry.
		if(detail != null){
			return detail.frameIconLocation;
		}
		return null;
	}
}

[System.Serializable]
public class GuestRarityDetail{
	public GuestRarity key;
	public AssetLocation frameIconLocation;
	public int starCount;


	public GameObject particleFrontPrefab;
	public Vector3 frontScale;
	public GameObject particleBackPrefab;
	public Vector3 backScale;

	public Color topColor;
	public Color bottomColor;

}
