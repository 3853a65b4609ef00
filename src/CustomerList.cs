/*
 * Maps race keys to customer blueprints and builds customer data by joining a blueprint with a
 * voice set chosen through its preset. CustomerDataWithKey goes from the blueprint to the preset
 * list for a random voice key, then to the voice list for the clips, so all three assets must hold
 * matching keys.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;
using System.Collections.Generic;

[CreateAssetMenuAttribute(fileName="CustomerList" , menuName="ScriptableObjects/Customers/CustomerList")]
public class CustomerList : JSONScriptableObject
{
	public CustomerBlueprint[] customerBlueprintList;
	private Hashtable customerBlueprintTable;

	public CustomerPresetList customerPresets;
	public CustomerVoiceList customerVoices;
	void OnEnable(){
		customerBlueprintTable = new Hashtable ();

		foreach (var blueprint in customerBlueprintList) {
			customerBlueprintTable.Add (blueprint.key , blueprint);
		}
	}

	public bool Contains(string raceKey){
		return customerBlueprintTable.ContainsKey (raceKey);
	}

	public CustomerData CustomerDataWithKey(CustomerKey key){
		// The race key must be present in the table, which Contains checks; a missing one leaves
		// no blueprint to call CustomerData on.
		CustomerData data = (customerBlueprintTable [key.raceKey] as CustomerBlueprint).CustomerData();
		data.customerKey = key;
		var voiceKey = customerPresets.RandomVoiceForPreset (key.presetKey);
		data.voiceSet = customerVoices.GetCustomerVoices (voiceKey);
		return data;
	}
	public List<CustomerSkin> GetCustomerSkinsForRace(string raceKey){
		var skins = (customerBlueprintTable [raceKey]as CustomerBlueprint).skinKeys;
		// Returns a new list copied from the blueprint's skinKeys, so adding or removing entries
		// does not touch the blueprint.
		var ret = new List<CustomerSkin> (skins);
		return ret;
	}
	public CustomerPreset GetCustomerPreset(string presetKey){
		return customerPresets.GetCustomerPreset (presetKey);
	}

	public List<CustomerPreset> GetCustomerPresets(string raceKey){
		var customerPresetKeys = new List<CustomerSkin> ((customerBlueprintTable [raceKey] as CustomerBlueprint).skinKeys);
		List<CustomerPreset> customerPresets = new List<CustomerPreset> ();
		foreach (var customerSkin in customerPresetKeys) {
			// Each skin contributes its preset in skin order; a preset key unknown to the preset
			// list adds null.
			var preset = this.customerPresets.GetCustomerPreset (customerSkin.presetKey);
			customerPresets.Add (preset);
		}
		return customerPresets;
	}
}
