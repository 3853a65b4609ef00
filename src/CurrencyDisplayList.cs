using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;

/// <summary>
/// Display images for each currency type.
/// </summary>
[CreateAssetMenuAttribute(fileName="CurrencyDisplayList", menuName="ScriptableObjects/CurrencyDisplayList")]
public class CurrencyDisplayList : JSONScriptableObject
{
	public CurrencyDisplayData[] currencyTypes;
	private Hashtable currencyTable;
	void OnEnable(){
		currencyTable = new Hashtable ();
		foreach(CurrencyDisplayData data in currencyTypes){
			// One entry per currency type; a repeated type throws when the table is built.
			currencyTable.Add (data.type , data);
		}
	}
	/// <summary>
	/// Returns null for a type that has no entry.
	/// </summary>
	public CurrencyDisplayData DisplayForType(CurrencyType type){
		return currencyTable [type] as CurrencyDisplayData;
	}
}
[System.Serializable]
public class CurrencyDisplayData{
	public CurrencyType type;			//type for lookup into table
	public AssetLocation thumbLocation;	// coin / money etc type image 
	public AssetLocation thumbMask;		//stars - clouds type mask - nill if not needed 
}
