/*
 * Stores each price tier's base currency cost and per-level increment, and finds a tier by its
 * PriceTier value.
 */
using UnityEngine;
using System.Collections;

[CreateAssetMenuAttribute(fileName="GuestPriceTiers" , menuName="ScriptableObjects/GuestPriceTiers")]
public class GuestPriceTiers : JSONScriptableObject
{
	public GuestPriceTier[] priceTiers;
	private Hashtable tierTable;

	void OnEnable(){
		tierTable = new Hashtable ();
		foreach (var tierData in priceTiers) {
			tierTable.Add (tierData.priceTier , tierData);
		}
	}

	public GuestPriceTier PriceTierForKey(PriceTier priceTier){
		// Scans the array in order and returns the first match, or null.
		foreach (var tier in priceTiers) {
			if (tier.priceTier == priceTier) {
				return tier;
			}
		}
		return null;
	}

}

[System.Serializable]
public class GuestPriceTier{
	public PriceTier priceTier;
	public CurrencyCost cost;
	public float increment;

	public CurrencyCost CostForLevel(int level){
		// Unlike PaymentBonus, level 0 already pays the base cost: with cost 100 and increment 25,
		// level 2 gives 150. The result is a new object, so the stored cost stays unchanged.
		return new CurrencyCost (cost.type, cost.cost + (level* increment));
	}
}
