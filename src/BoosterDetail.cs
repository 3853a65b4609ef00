/*
 * Booster definitions: BoosterDetail turns its amount range into a BoosterData whose price is
 * drawn at random, and BoosterFillMap picks the gem sprite name for a fill level the same way the
 * add-on fill map does.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

[Serializable]
public class BoosterData {

    public string key;
    public int index;
    public AssetLocation thumbnail;
    public float price;

    public BoosterData(string key, int index, AssetLocation location, float price) {
        this.key = key;
        this.index = index;
        this.thumbnail = location;
        this.price = price;
    }
}

[Serializable]
public class BoosterDetail {
    public string unlockKey;
    public string key;
    public int index;
    public Range amountRange;
    public AssetLocation thumbnail;
    public BoosterFillMap gemSprites;

    public BoosterDetail() {}

    /// <summary>
    /// Draws a new value from amountRange on every call, with the upper bound raised by one, and
    /// stores it as the price. Two calls on the same detail can therefore give different prices.
    /// </summary>
    public BoosterData BoosterData() {
        return new BoosterData(key, index, thumbnail, UnityEngine.Random.Range(amountRange.min, amountRange.max + 1));
    }

    public string AssetForLevel(FillLevel level) {
        return gemSprites.AssetnameForLevel(level);
    }
}

[Serializable]
public class BoosterBag : BundleLocation {
    public string bagSprite;
}

[Serializable]
public class BoosterFillMap : BundleLocation {
    public string full;
    public string half;
    public string nearempty;
    public string empty;


    /// <summary>
    /// Full, Half and NearEmpty map to their own names; every other level returns empty.
    /// </summary>
    public string AssetnameForLevel(FillLevel level) {
        if(level == FillLevel.Full)
            return full;
        if(level == FillLevel.Half)
            return half;
        if(level == FillLevel.NearEmpty)
            return nearempty;

        return empty;
    }
}
