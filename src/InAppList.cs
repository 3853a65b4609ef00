/*
 * Holds three serialized arrays, for coin packs, gem packs and offers, and hands each one out as
 * the array itself, so changes made by a caller alter the asset's data.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "InAppList" , menuName="ScriptableObjects/InAppList")]
public class InAppList : ScriptableObject
{
	[SerializeField]
	private InAppData[] inAppCoinsList;
	[SerializeField]
	private InAppData[] inAppGemsList;	
	[SerializeField]
	private OffersData[] offersList;

	public InAppData[] GetInAppCoins(){
		return inAppCoinsList;
	}

	public InAppData[] GetInAppGems(){
		return inAppGemsList;
	}

	public OffersData[] GetOffers(){
		return offersList;
	}
}
