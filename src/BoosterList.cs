/*
 * Turns the serialized booster details into a key lookup table when the asset is enabled, and
 * picks random boosters from a key list that callers supply at run time. SetAvailableBoosters must
 * run before RandomBooster or AreBoostersAvailable, because the available list is only assigned
 * there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "BoosterList" , menuName = "ScriptableObjects/BoosterList" )]
public class BoosterList : ScriptableObject
{
	[SerializeField]
	private BoosterDetail[] boosterDetails;
	private Hashtable boosterTable;
	[SerializeField]
	private BoosterBag boosterBag;
	private List<string> availableBoosters;
	// Use this for initialization
	void OnEnable ()
	{
		boosterTable = new Hashtable ();

		foreach (BoosterDetail detail in boosterDetails) {
			// Hashtable.Add throws on a repeated key, so each detail key must be unique.
			boosterTable.Add (detail.key, detail);
		}
	}

	public BoosterDetail BoosterDetailForKey(string key){
		if (boosterTable.ContainsKey(key)) {
			return boosterTable [key] as BoosterDetail;
		}
		return null;
	}

	public BoosterDetail RandomBooster(){
		if (availableBoosters.Count > 0) {
			// The random key is resolved through the table, so a key with no matching detail
			// returns null.
			return BoosterDetailForKey (Balance.GetRandomValueFromList (availableBoosters));
		}
		return null;
	}
	public void SetAvailableBoosters(List<string> available){
		// Keeps the caller's list itself, not a copy, so later changes to it show up here.
		availableBoosters = available;
	}
	public bool AreBoostersAvailable(){
		return availableBoosters.Count > 0;
	}

	public BoosterBag AssetsForBag(){
		return boosterBag;
	}
}
