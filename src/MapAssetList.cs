using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;
using System.Collections.Generic;

[CreateAssetMenuAttribute(fileName = "MapAssetList" , menuName="ScriptableObjects/MapAssetList")]
public class MapAssetList : ScriptableObject
{
	public List<MapVenueData> venues;
	public List<MapSpriteInstance> instances; //these are the sprites representing the venue locations
	public List<MapSpriteData> spriteData;
	private Hashtable table;
	void OnEnable(){
		table = new Hashtable ();
		foreach (var sprite in spriteData) {
			// The indexer overwrites, so a repeated sprite key keeps the last entry instead of
			// throwing.
			table[sprite.key] = sprite.sprite;
		}
	}

	public AssetLocation AssetLocationForKey(string key){
		// Returns null for an unknown key.
		return table [key] as AssetLocation;
	}

	public MapVenueData DataForKey(int venueValue){
		foreach (MapVenueData venue in venues) {
			if (venueValue == venue.venueValue) {
				return venue;
			}
		}

		//otherwise its a new venue that we have to check since new venue will be added to the list
		MapVenueData data = new MapVenueData ();
		data.venueValue = venueValue;
		venues.Add (data);
		return data;
	}
	
}
[System.Serializable]
public class MapVenueData{
	public int venueValue;
	public string unlockKey;
	public string venueLockKey;
	public AssetLocation spriteDetail;	// the sprite of the location in the world gameplay/map scene
	public Vector3 position;	// the position of where the sprite in the above parameter is located for map
	public Vector3 labelPos;			//the vertical position of the label
	public Vector2 colliderSize; // the size of the collider
	public Vector2 colliderOffset; // the offset from the position for the collider
	public List<MapSpriteInstance> instances;	


	/// <summary>
	/// Sets up an empty list so an entry made in code has no null instances.
	/// </summary>
	public MapVenueData(){
		instances = new List<MapSpriteInstance> ();
	}
}

[System.Serializable]
public class MapSpriteData{
	public string key; //the key of the downloadable that we want to apply to the sprite
	public AssetLocation sprite; //the sprite that should be applied


}
[System.Serializable]
public class MapSpriteInstance{
	public string key;
	public Vector3 position; // position it should be at
	/// <summary>
	/// Used instead of position in landscape mode.
	/// </summary>
	public Vector3 offPosition; //the position it should be at when in landscape mode
}
