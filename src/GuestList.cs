/*
 * Catalogs shop guests and picks random guests weighted by rarity. OnEnable resolves each guest's
 * price tier, indexes guests by key and by rarity, rebuilds the public key list and prepares the
 * rarity decider. RandomWeightedData then asks the decider for a rarity and draws a guest
 * uniformly within that rarity. PaymentBonus, GuestPriceTier and CurrencyCost turn a level into a
 * bonus or a price.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;
using System.Collections.Generic;

[CreateAssetMenuAttribute(fileName = "GuestList" , menuName="ScriptableObjects/GuestList")]
public class GuestList : JSONScriptableObject
{
	public List<GuestShopData> shopData;
	private Hashtable guestListTable;
	public List<string> keys;
	private Hashtable guestRarityTable;

	public GuestPriceTiers priceTiers;
	public RarityDecider decider;

	public int IndexOfGuest(string guestKey){
		if (guestListTable.ContainsKey (guestKey)) {
			GuestShopData shopData = guestListTable [guestKey] as GuestShopData;
			// Returns the position in shopData, or -1 for an unknown key.
			return this.shopData.IndexOf (shopData);
		}
		return -1;
	}

	void OnEnable(){
		guestListTable = new Hashtable ();
		guestRarityTable = new Hashtable ();
		keys = new List<string> ();
		foreach (var data in shopData) {
			// PriceTierForKey scans the tier array itself, so it works even before GuestPriceTiers
			// builds its own table; a tier with no match leaves null.
			data.guestPriceTier = priceTiers.PriceTierForKey (data.priceTier);

			guestListTable.Add (data.key , data);
			// The indexer gives null for a rarity seen for the first time, and that null triggers
			// creating its list.
			var list = guestRarityTable[data.guestRarity] as List<GuestShopData>;
			if (list == null) {
				list = new List<GuestShopData> ();
				guestRarityTable [data.guestRarity] = list;
			}
			list.Add (data);
			keys.Add (data.key);
		}
		// Must run before RandomWeightedData, which reads the weights copied here.
		decider.Initialize ();
	}

	public GuestShopData GuestDataForKey(string key){
		var guestData = guestListTable [key] as GuestShopData;
		return guestData;
	}

	public GuestShopData RandomDataForRarity(GuestRarity rarity){
		List<GuestShopData> dataForRarity = guestRarityTable [rarity] as List<GuestShopData>;
		// Every guest of the chosen rarity has an equal chance.
		int index = Random.Range (0 ,dataForRarity.Count);
		return dataForRarity [index];
	}

	public GuestShopData RandomWeightedData(){
		// The rarity comes from the decider's weights, not from how many guests each rarity holds.
		GuestRarity rarity = decider.RandomRarity ();
		return RandomDataForRarity (rarity);
	}

}
[System.Serializable]
public class RarityDecider{
	[System.Serializable]
	class RarityPair{
		public GuestRarity rarity;
		public int weight;
	}

	[SerializeField]
	RarityPair[] pairs;
	private int[] weights;

	public void Initialize(){
		// Weights are copied in pairs order, so the index WeightedRandomizer returns maps straight
		// back to pairs.
		weights = new int[pairs.Length];
		for (int i = 0; i < pairs.Length; i++) {
			weights [i] = pairs [i].weight;
		}
	}

	public GuestRarity RandomRarity(){
		int index = Balance.WeightedRandomizer (weights);
		return pairs [index].rarity;
	}
}

[System.Serializable]
public class GuestShopData
{
	[TooltipAttribute("the shop key of the Guest Shop data")]
	public string key;

	[TooltipAttribute("the name of the Guest")]
	public string nameKey;
	[TooltipAttribute("the blueprint key of the Guest")]
	public string blueprintKey;
	[TooltipAttribute("the description key of the Guest")]
	public string descriptionKey;
	public AssetLocation thumbLocation;
	public AssetLocation skelDataLocation;
	public PriceTier priceTier; 
	[HideInInspector]
	public GuestPriceTier guestPriceTier;

	public PaymentBonus bonus;
	public Vector3 thumbScale = new Vector3 (1,1,1);
	public Vector3 skeletonScale = new Vector3 (0.75f,0.75f,0.75f);

	public string defaultSkin = "default";
	public GuestRarity guestRarity = GuestRarity.Common;

	public bool canBeBought = true;

	public float GetPaymentValueLevel(int level){
		return bonus.GetBonusForLevel (level);
	}
}
[System.Serializable]
public class PaymentBonus{
	public float baseValue;
	public float incrementValue;

	public float GetBonusForLevel(int level){

		// Example: with base 10 and increment 2, the bonus is 0 at level 0, 10 at level 1 and 14
		// at level 3.
		if (level <= 0) {
			//this is the starting level of boosts
			return 0;
		}
		return baseValue + ((level-1) * incrementValue);
	}
}

[System.Serializable]
public class CurrencyCost{
	public CurrencyType type;
	public float cost;


	public CurrencyCost(CurrencyType type , float cost){
		this.type = type;
		this.cost = cost;
	}

	/// <summary>
	/// Builds the same object as calling the constructor directly.
	/// </summary>
	public static CurrencyCost NewCost(CurrencyType type , float cost){
		return new CurrencyCost (type, cost);
	}
}
