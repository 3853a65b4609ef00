/*
 * Supplies each venue's lists of orderable item keys, read by venue index. It also maps unlock
 * keys to item keys through a table that is rebuilt whenever the asset is enabled.
 */
using UnityEngine;
using System.Collections;
using System;

[CreateAssetMenu (fileName = "OrderAvailabilityList", menuName = "ScriptableObjects/OrderAvailabilityList")]
public class OrderAvailabilityList : ScriptableObject {

    [SerializeField]
    private OrderAvailabilityData[] orderAvailabilityList;

    [SerializeField]
    private ItemKeySet[] itemKeySets;

    private Hashtable itemKeyTable;

    private void OnEnable() {
        itemKeyTable = new Hashtable();
        foreach(ItemKeySet ikSet in itemKeySets) {
            // Hashtable.Add throws on a duplicate key, so every unlockKey must be unique.
            itemKeyTable.Add(ikSet.unlockKey, ikSet.itemKey);
        }
    }

    public OrderAvailabilityData GetAvailableItems(int venueIndex) {
        return orderAvailabilityList[venueIndex];
    }

    public string GetItemKey(string unlockKey) {
        // An unknown unlock key returns null, because the Hashtable indexer gives null for absent
        // keys.
        return (string)itemKeyTable[unlockKey];
    }

}

[Serializable]
public class OrderAvailabilityData {
    public string venueName;
    public string[] dispenserKeys;
    public int maxFillOnCup;
    public string[] snackKeys;
    public string[] condimentKeys;
    public string[] garnishKeys;
    public string[] gemKeys;
    public string[] runeKeys;
}

[Serializable]
public class ItemKeySet {
    public string unlockKey;
    public string itemKey;
}
