/*
 * Indexes customer presets by key when enabled and answers prefab, preset and random voice
 * lookups, each returning null for a key not in the table. CustomerPreset itself picks a voice key
 * at random from its own voiceKeys array.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;

[CreateAssetMenuAttribute(fileName="CustomerPresetList" , menuName="ScriptableObjects/Customers/CustomerPresetList")]
public class CustomerPresetList : JSONScriptableObject
{
	public CustomerPreset[] customerPresetList;
	private Hashtable customerPresetTable;

	void OnEnable(){
		customerPresetTable = new Hashtable ();

		foreach (var preset in customerPresetList) {
			// Repeated preset keys make Add throw, so keys must be unique.
			customerPresetTable.Add (preset.key , preset);
		}
	}

	public CustomerPreset GetCustomerPreset(string key){
		if (customerPresetTable.ContainsKey (key)) {
			return customerPresetTable [key] as CustomerPreset;
		}
		return null;
	}

	public AssetLocation GetPrefabLocation(string presetKey){
		if (customerPresetTable.ContainsKey (presetKey)) {
			return (customerPresetTable [presetKey] as CustomerPreset).prefab;
		}
		return null;
	}

	public string RandomVoiceForPreset(string presetKey){
		if (customerPresetTable.ContainsKey (presetKey)) {
			CustomerPreset preset = (customerPresetTable [presetKey] as CustomerPreset);
			return preset.RandomVoiceKey ();
		}
		return null;
	}
}

[System.Serializable]
public class CustomerPreset{
	public string key;
	public AssetLocation prefab;
	public string[] voiceKeys;

	public CustomerSpriteData GetSpriteDataForSkin(string skin){
		// Pairs the requested skin with this preset's prefab location.
		CustomerSpriteData data = new CustomerSpriteData (){ skin = skin , location = prefab};
		return data;
	}

	public string RandomVoiceKey(){
		// Logs the preset key and the index range the pick is drawn from.
		Debug.Log (key + " : " + 0 + " TO " + voiceKeys.Length);
		// Every voice key has an equal chance; with three keys the index is 0, 1 or 2.
		return voiceKeys [Random.Range (0 , voiceKeys.Length)];
	}
}
