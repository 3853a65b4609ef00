/*
 * ScriptableObject asset that looks up add-on blueprints by key and picks random condiments or
 * garnishes from the set made available. OnEnable indexes the serialized blueprints into a
 * Hashtable. SetAvailableAddOns sorts the given keys by blueprint type, and the random pickers
 * draw only from those lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AddOnList", menuName = "ScriptableObjects/AddOnList")]
public class AddOnList : ScriptableObject {

	/// <summary>
	/// Filled in OnEnable. A key absent from the table gives null here, so the lookups below throw
	/// NullReferenceException on it.
	/// </summary>
	Hashtable addOnBlueprintTable;
	[SerializeField]
	AddOnDetailBlueprint[] addOnBlueprint;
	[SerializeField]
	CondimentJar condimentJar;
	[SerializeField]
	GarnishSack garnishSack;
	/// <summary>
	/// Both lists stay null until SetAvailableAddOns runs, and every Random and Are method reads
	/// their Count, so that call must come first.
	/// </summary>
	List<string> availableCondiments;
	List<string> availableGarnishes;

	void OnEnable(){
		addOnBlueprintTable = new Hashtable();
		foreach(AddOnDetailBlueprint detail in addOnBlueprint){
			// Hashtable.Add throws ArgumentException if two blueprints share a key.
			addOnBlueprintTable.Add(detail.key, detail);
		}
	}

	public AddOnDetail AddOnDetailForKey(string key, AddOnLevels levels){
		return (addOnBlueprintTable[key] as AddOnDetailBlueprint).Detail(levels);
	}

	public AddOnDetail AddOnDetailForKey(string key){
		return (addOnBlueprintTable[key] as AddOnDetailBlueprint).Detail();
	}

	public AddOnData AddOnDataForKey(string key){
		AddOnDetailBlueprint blueprint = addOnBlueprintTable[key] as AddOnDetailBlueprint;
		return blueprint.Detail().Data();
	}

	public CondimentJar AssetsForJar(){
		return condimentJar;
	}

	public GarnishSack AssetsForSack(){
		return garnishSack;
	}

	public AddOnData RandomCondiment(){
		if(availableCondiments.Count > 0){
			return AddOnDetailForKey(Balance.GetRandomValueFromList(availableCondiments)).Data();
		}
		// Returning null with nothing available lets callers skip the condiment instead of
		// failing.
		return null;
	}

	public AddOnData RandomGarnish(){
		if(availableGarnishes.Count > 0){
			return AddOnDetailForKey(Balance.GetRandomValueFromList(availableGarnishes)).Data();
		}
		return null;
	}

	public void SetAvailableAddOns(List<string> available){
		availableCondiments = new List<string>();
		availableGarnishes = new List<string>();

		// A key whose type is neither Condiment nor Garnish lands in neither list; every key must
		// exist in the table or AddOnDetailForKey throws.
		foreach(string addOn in available){
			if(AddOnDetailForKey(addOn).type == AddOnType.Condiment){
				availableCondiments.Add(addOn);
			}else if(AddOnDetailForKey(addOn).type == AddOnType.Garnish){
				availableGarnishes.Add(addOn);
			}
		}
	}

	public bool AreCondimentsAvailable(){
		return availableCondiments.Count > 0;
	}

    public bool AreGarnishesAvailable(){
        return availableGarnishes.Count > 0;
    }


}
