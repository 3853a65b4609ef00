/*
 * Turns a dispenser's four upgrade levels into concrete values. DispenserLevelList carries the
 * quality, capacity, restock and fill-rate levels. DispenserList passes it to a shared blueprint
 * for the detail, or callers fetch a per-dispenser parameter blueprint by index and read each
 * upgradeable value at its own level. DispenserKeys, looked up by dispenser key, names the keys
 * tied to the unlock and to each of the four levels, and DispenserParameters defines value
 * equality through == and !=.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A plain value type, so each copy passed around is independent.
/// </summary>
public struct DispenserLevelList{
	public int qualityLevel;
	public int capacityLevel;
	public int restockRateLevel;
	public int fillRateLevel;

	public DispenserLevelList(int quality , int capacity , int restockRate , int fillRate){
		qualityLevel = quality;
		capacityLevel = capacity;
		restockRateLevel = restockRate;
		fillRateLevel = fillRate;
	}
}

[CreateAssetMenuAttribute(fileName = "DispenserList" , menuName="ScriptableObjects/DispenserList")]
public class DispenserList : ScriptableObject
{
	[SerializeField]
	DispenserBlueprint blueprint;
	[SerializeField]
	DispenserParameterBlueprint[] dispensers;
	[SerializeField]
	DispenserKeys[] dispenserKeys;
	private Hashtable dispenserKeyTable;

	void OnEnable(){
		dispenserKeyTable = new Hashtable ();
		foreach (var keys in dispenserKeys) {
			// Add throws on a repeated dispenserKey.
			dispenserKeyTable.Add (keys.dispenserKey, keys);
		}
	}
	public DispenserDetail DispenserDetailForLevel(DispenserLevelList levelList){
		DispenserDetail detail = blueprint.DetailForLevel (levelList);
		return detail;
	}

	public DispenserParameterBlueprint BlueprintForIndex(int index){
		// Indexes the serialized array directly, in its inspector order.
		return dispensers [index];
	}

	public DispenserKeys GetDispenserKeys(string key){
		// An unknown key yields null.
		return dispenserKeyTable [key] as DispenserKeys;
	}
}

[System.Serializable]
public class DispenserParameterBlueprint{
	public short fillKey;
	public UpgradeString price;
	public UpgradeString restockRate;
	public UpgradeString capacity;
	public UpgradeString fillRate;

	public Vector3 particlePosition;
	public float discardCost;
	public float refillCost;
	public float patienceRefill;
	public Color bubbleColor;

	/// <summary>
	/// Each UpgradeString is read at its own level: price follows the quality level, and capacity
	/// is read as an int while the other three are floats. The remaining fields are copied
	/// unchanged, whatever the levels.
	/// </summary>
	public DispenserParameters ParametersForLevelList(DispenserLevelList levelList){
		DispenserParameters param = new DispenserParameters (){ 
			fillKey = fillKey,
			price = price.GetFloatForLevel (levelList.qualityLevel),
			restockRate = restockRate.GetFloatForLevel (levelList.restockRateLevel),
			capacity = capacity.GetIntForLevel(levelList.capacityLevel),
			fillRate = fillRate.GetFloatForLevel(levelList.fillRateLevel),
			discardCost = discardCost,
			refillCost = refillCost,
			patienceRefill = patienceRefill,
			particlePosition = particlePosition,
			bubbleColor = bubbleColor
		};

		return param;
	}
}
[System.Serializable]
public class DispenserParameters{
	public short fillKey;
	public float price;
	public float restockRate;
	public int capacity;
	public float fillRate;

	public float discardCost;
	public float refillCost;
	public float patienceRefill;
	public Vector3 particlePosition;
	public Color bubbleColor;

	public static bool operator == (DispenserParameters a, DispenserParameters b){
		// The same reference, including both being null, counts as equal before any field is read.
		if( object.ReferenceEquals(a,b)){
			return true;
		}
		// Casting to object makes these null checks compare references instead of calling this
		// operator again.
		if( (object)a == null || (object)b == null){
			return false;
		}
		// Compares the numeric fields and the particle position, and bubbleColor takes no part.
		// Floats are compared exactly, while Unity's Vector3 == treats very close vectors as
		// equal.
		return a.fillKey == b.fillKey && a.price == b.price && a.restockRate == b.restockRate && a.capacity == b.capacity && a.fillRate == b.fillRate && a.discardCost == b.discardCost && a.refillCost == b.refillCost && a.patienceRefill == b.patienceRefill && a.particlePosition == b.particlePosition;
	}
	public static bool operator != (DispenserParameters a, DispenserParameters b){
		return !(a == b);
	}
}
[System.Serializable]
public class DispenserKeys{
	public string dispenserKey;
	public string unlockKey;
	public string qualityLevelKey;
	public string capacityLevelKey;
	public string restockLevelKey;
	public string fillRateLevelKey;
}
