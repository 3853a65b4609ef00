/*
 * Keeps snack details by key, initialising each one when the asset is enabled, and picks random
 * snacks from the keys passed to SetAvailableSnacks. That call must come before RandomSnackDetail
 * or AreSnacksLocked, which read the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

[CreateAssetMenu (fileName = "SnackList", menuName = "ScriptableObjects/SnackList")]
public class SnackList : ScriptableObject {
    [SerializeField]
    private SnackDetail[] snackDetails;

    private Hashtable snackTable;

    private List<string> availableSnacks;

    private void OnEnable() {
        snackTable = new Hashtable();
        foreach(SnackDetail detail in snackDetails) {
            // OnStart runs on every detail before it is stored in the table. A duplicate key then
            // makes Add throw.
            detail.OnStart();
            snackTable.Add(detail.key, detail);
        }
    }

    public SnackDetail SnackDetailForKey(string key) {
        if(snackTable.ContainsKey(key)) {
            return (SnackDetail)snackTable[key];
        }
        return null;
    }

    public SnackDetail RandomSnackDetail() {
        if(availableSnacks.Count > 0) {
            return SnackDetailForKey(Balance.GetRandomValueFromList(availableSnacks));
        }
        return null;
    }

    public SnackDetail SnackDetailForIndex(int index) {
        // Reads by position in the serialized array, not by key; an out-of-range index throws.
        return snackDetails[index];
    }

    public void SetAvailableSnacks(List<string> available) {
        availableSnacks = available;
    }

    public bool AreSnacksLocked() {
        return availableSnacks.Count == 0;
    }
 }
