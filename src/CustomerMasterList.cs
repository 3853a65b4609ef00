/*
 * Spreads customer lookups over several customer lists, sending each request to the first list
 * that knows the race key or preset key. Every public lookup returns null when no list matches.
 */
using UnityEngine;

[CreateAssetMenu(fileName="CustomerMasterList" , menuName="ScriptableObjects/Customers/CustomerMasterList")]
public class CustomerMasterList : JSONScriptableObject
{
	public CustomerList[] lists;


	CustomerList GetCustomerList(string raceKey){
		foreach (var list in lists) {
			// Lists are checked in array order, so if two lists hold the same race key the earlier
			// one answers.
			if (list.Contains (raceKey)) {
				return list;
			}
		}
		return null;
	}

	public CustomerPreset GetCustomerPreset(string presetKey){
		foreach (var list in lists) {
			// The preset list returns null for an unknown key, so the search moves on to the next
			// list.
			var preset = list.GetCustomerPreset (presetKey);
			if (preset != null) {
				return preset;
			}
		}
		return null;
	}

	public CustomerData CustomerDataWithKey(CustomerKey key){
		var list = GetCustomerList (key.raceKey);
		if (list != null) {
			return list.CustomerDataWithKey (key);
		}
		return null;
	}

	public System.Collections.Generic.List<CustomerSkin> GetCustomerSkinsForRace(string raceKey){
		var list = GetCustomerList (raceKey);
		if (list != null) {
			return list.GetCustomerSkinsForRace (raceKey);
		}
		return null;
	}

	public System.Collections.Generic.List<CustomerPreset> GetCustomerPresets(string raceKey){
		var list = GetCustomerList (raceKey);
		if (list != null) {
			return list.GetCustomerPresets (raceKey);
		}
		return null;
	}
}
