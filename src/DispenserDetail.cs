/*
 * Runtime view of one dispenser, holding its chosen body and tap assets, its tap sprites, and a
 * table from fill level to asset location. The table is filled through AddSpriteLocationForFill
 * and read back by level.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using Lanretor.AssetLocation;

[System.Serializable]
public class DispenserDetail {
    public string key;
    public Sprite[] tapSprites;
    Hashtable fillSprites;
    public DispenserAssets dispenserAssets;
    public TapAssets tapAssets;

    public DispenserDetail() { }

    public Sprite TapSpriteForIndex(int position) {
        return tapSprites[position];
    }

    /// <summary>
    /// The table is created on first use; adding the same level again replaces its location.
    /// </summary>
    public void AddSpriteLocationForFill(FillLevel level, AssetLocation location) {
        if (fillSprites == null) {
            fillSprites = new Hashtable();
        }
        
        fillSprites[level] = location;
    }

    /// <summary>
    /// A level that was never added returns null.
    /// </summary>
    public AssetLocation FillAssetLocation(FillLevel level) {
        return (AssetLocation)fillSprites[level];
    }

    [Serializable]
    public class DispenserFillValue {
        public FillLevel fillKey;
        public Sprite sprite;
    }
}
