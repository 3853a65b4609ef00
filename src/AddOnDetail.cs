/*
 * Add-on definitions pass through three stages. AddOnDetailBlueprint holds upgrade curves, and its
 * Detail methods resolve them against the player's current upgrade levels or a supplied
 * AddOnLevels into a flat AddOnDetail. AddOnDetail.Data then reduces that to the AddOnData a cup
 * records when the add-on is applied. The remaining serializable classes hold sprite names on top
 * of BundleLocation, and AddOnFillMap picks the container sprite for a given fill level.
 */
using System;
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

[Serializable]
public class AddOnData {
    public float price;
    public float patienceRefill;
    public float discardCost;
    public int index;
    public string key;
    public AddOnType type;
    public GameObject particleEffect;

    public AddOnData(string key, int index, AddOnType type, float price, float patienceRefill, float discardCost) {
        this.key = key;
        this.index = index;
        this.price = price;
        this.patienceRefill = patienceRefill;
        this.discardCost = discardCost;
        this.type = type;
    }
}

[Serializable]
public class AddOnDetail {
    public string key;
    public int index;
    public AddOnType type;
    public AssetLocation thumbnail;
    public AddOnParameters parameters;
    public AddOnFillMap fillSprites;
    public AssetLocation containerDesign;
    public Vector2 rectOffset;
    public Vector2 rectSize;
    public Vector2 colliderOffset;
    public Vector2 colliderSize;
    public GameObject particlePrefab;

    public AddOnDetail() {}
    public AddOnData CurrentData() {

        return null;
    }

    /// <summary>
    /// Copies price, patience refill and discard cost out of parameters and attaches particlePrefab
    /// as the particle effect; restock time, capacity and restock cost are not carried into the
    /// result. Both parameters and thumbnail must be set, because their members are read here.
    /// </summary>
    public AddOnData Data() {
        Sprite tex = AssetLoader.Instance.ObjectForKey<Sprite>(thumbnail.assetBundleName,
                                                               typeof(Sprite));
        float price = parameters.price;
        float patienceRefill = parameters.patienceRefill;
        float discardCost = parameters.discardCost;

        return new AddOnData(key, index, type, price, patienceRefill, discardCost) { particleEffect = particlePrefab };
    }

    public string AssetForLevel(FillLevel level) {
        return fillSprites.AssetnameForLevel(level);
    }
}

[Serializable]
public class AddOnParameters {

    public float price;
    public float patienceRefill;
    public float restockTime;
    public float capacity;
    public float discardCost;
    public float restockCost;

    public AddOnParameters(float price, float patienceRefill, float restockTime, float capacity,
        float discardCost, float restockCost) {
        this.price = price;
        this.patienceRefill = patienceRefill;
        this.restockTime = restockTime;
        this.capacity = capacity;
        this.discardCost = discardCost;
        this.restockCost = restockCost;
    }

}

[Serializable]
public class AddOnKeys {
    public string unlockKey;
    public string priceLevelKey;
    public string restockLevelKey;
    public string capacityLevelKey;
}

[Serializable]
public class AddOnBottle : BundleLocation {
    public string backSprite;
    public string capSprite;
}

[Serializable]
public class AddOnBox : BundleLocation {
    // size limit
    public string[] positions;
    /// <summary>
    /// index must lie between 0 and positions.Length - 1; an array access outside that range throws
    /// IndexOutOfRangeException.
    /// </summary>
    public string GetBoxForIndex(int index) {
        return positions[index];
    }
}

[Serializable]
public class CondimentJar : BundleLocation {
    public string jarSprite;
    public string coverSprite;
}

[Serializable]
public class GarnishSack : BundleLocation {
    public string sackSprite;
}

[Serializable]
public class AddOnDetailBlueprint {
    public string key;
    public int index;
    public AddOnType type;
    public AssetLocation thumbnail;
    public UpgradeString price;
    public UpgradeString patienceRefill;
    public UpgradeString restockTime;
    public UpgradeString capacity;
    public float discardCost;
    public float restockCost;
    public AddOnKeys keys;
    public AddOnFillMap fillSprites;
    public AssetLocation containerDesign;
    public Vector2 rectOffset;
    public Vector2 rectSize;
    public Vector2 colliderOffset;
    public Vector2 colliderSize;
    public GameObject particlePrefab;

    /// <summary>
    /// Reads the price, restock and capacity levels from PlayerData on each call, so the result
    /// reflects upgrades bought since the previous call. Patience refill is evaluated at the price
    /// level rather than at a level of its own, and discard and restock costs are copied unchanged.
    /// </summary>
    public AddOnDetail Detail() {
        AddOnDetail detail = new AddOnDetail();

        int priceLevel = PlayerData.Instance.LevelForKey(keys.priceLevelKey);
        int restockLevel = PlayerData.Instance.LevelForKey(keys.restockLevelKey);
        int capacityLevel = PlayerData.Instance.LevelForKey(keys.capacityLevelKey);
        detail.key = key;
        detail.index = index;
        detail.thumbnail = thumbnail;
        detail.type = type;
        detail.rectOffset = rectOffset;
        detail.rectSize = rectSize;
        detail.colliderOffset = colliderOffset;
        detail.colliderSize = colliderSize;

        detail.parameters = new AddOnParameters(price.GetFloatForLevel(priceLevel), patienceRefill.GetFloatForLevel(priceLevel), restockTime.GetFloatForLevel(restockLevel), capacity.GetFloatForLevel(capacityLevel),
            discardCost, restockCost);
        detail.fillSprites = fillSprites;
        detail.containerDesign = containerDesign;
        detail.particlePrefab = particlePrefab;

        return detail;
    }

    /// <summary>
    /// Same mapping as the parameterless overload, but the levels come from the argument instead of
    /// PlayerData, so a caller can build a detail for levels other than the player's current ones.
    /// Only the fields in the initializer are set; colliderOffset, colliderSize and particlePrefab
    /// keep their default values.
    /// </summary>
    public AddOnDetail Detail(AddOnLevels levels) {
        return new AddOnDetail() {
                    key = key,
                    index = index,
                    thumbnail = thumbnail,
                    type = type,
                    rectOffset = rectOffset,
                    rectSize = rectSize,
                    parameters = new AddOnParameters(price.GetFloatForLevel(levels.priceLevel),
                                         patienceRefill.GetFloatForLevel(levels.priceLevel),
                                         restockTime.GetFloatForLevel(levels.restockLevel),
                                         capacity.GetFloatForLevel(levels.capacityLevel),
                    discardCost, restockCost),
                    fillSprites = fillSprites,
                    containerDesign = containerDesign
                };
    }
}

[Serializable]
public class AddOnFillMap : BundleLocation {
    public string full;
    public string half;
    public string nearempty;
    public string empty;

    /// <summary>
    /// Full, Half and NearEmpty map to their own sprite names; any other level, including Empty,
    /// falls through to empty.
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
