/*
 * Holds the mixing cup entry for each level, one default cup entry, and two arrays of symbol
 * assets read by position. The data classes only add asset-name strings on top of BundleLocation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lanretor.AssetLocation;

[CreateAssetMenu (fileName = "MixingCupList", menuName = "ScriptableObjects/MixingCupList")]
public class MixingCupList : ScriptableObject {

    [SerializeField]
    private List<MixingCupData> mixingCups;

    [SerializeField]
    private MixingCupData mixingCup;

    [SerializeField]
    TableSymbolAsset[] tableSymbols;

    [SerializeField]
    CupSymbolAsset[] cupSymbols;

    public MixingCupData DataForLevel(int level) {
        // Levels are 1-based, so level 1 reads entry 0. Level 0, a negative level or a level above
        // the list count returns null instead of throwing.
        int index = level - 1;
        if(index < 0 || index >= mixingCups.Count) {
            return null;
        }
        return mixingCups[index];
    }

    public MixingCupData MixingCupAsset() {
        return mixingCup;
    }

    /// <summary>
    /// An index outside the array throws IndexOutOfRangeException; GetCupSymbol behaves the same
    /// way.
    /// </summary>
    public TableSymbolAsset GetTableSymbol(int index) {
        return tableSymbols[index];
    }

    public CupSymbolAsset GetCupSymbol(int index) {
        return cupSymbols[index];
    }
}

[Serializable]
public class MixingCupData : BundleLocation {
    public string front;
    public string cupName;
    public string back;
    public string cupFill;
    public string faceDown;
}

[Serializable]
public class TableSymbolAsset : BundleLocation {
    public string symbol;
}

[Serializable]
public class CupSymbolAsset : BundleLocation {
    public string symbol;
}
