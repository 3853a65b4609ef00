using System;
using UnityEngine;

/// <summary>
/// Designer data of one snack inside SnackList. Price, restock price and patience go by the price
/// level (priceUpgradeKey), the cooking time by cookingTimeKey and the number cooked at once by
/// countUpgradeKey.
/// </summary>
[Serializable]
public class SnackDetail {
    public string key;
    public string priceUpgradeKey;
    public string cookingTimeKey;
    public string countUpgradeKey;
    public SnackBundle bundle;

    public UpgradeString price;
    public UpgradeString restockPrice;
    public UpgradeString patience;
    public UpgradeString cookingTime;
    public UpgradeString cookingCount;

    public SnackDetail() {}

    /// <summary>
    /// Called by SnackList when it loads: a sequence left empty in the data reads as 0 at every
    /// level.
    /// </summary>
    public void OnStart() {
        price = ValidSequence(price);
        restockPrice = ValidSequence(restockPrice);
        patience = ValidSequence(patience);
        cookingTime = ValidSequence(cookingTime);
        cookingCount = ValidSequence(cookingCount);
    }

    public float GetPriceForLevel(int level) {
        return FloatForLevel(price, level);
    }

    public float GetRestockPriceForLevel(int level) {
        return FloatForLevel(restockPrice, level);
    }

    private float GetPatienceForLevel(int level) {
        return FloatForLevel(patience, level);
    }

    public float GetCookingTimeForLevel(int level) {
        return FloatForLevel(cookingTime, level);
    }

    public int GetCookingCountForLevel(int level) {
        return (int)FloatForLevel(cookingCount, level);
    }

    /// <summary>
    /// The snack as ordered at the given price level.
    /// </summary>
    public SnackData Data(int priceLevel) {
        return new SnackData(key, GetPriceForLevel(priceLevel), GetPatienceForLevel(priceLevel));
    }

    private static UpgradeString ValidSequence(UpgradeString sequence) {
        if (sequence == null || !sequence.HasValue()) {
            return new UpgradeString("0");
        }
        return sequence;
    }

    /// <summary>
    /// A level past the last entry uses the last entry; a level below 0 uses the first.
    /// </summary>
    private static float FloatForLevel(UpgradeString sequence, int level) {
        if (sequence == null || !sequence.HasValue()) {
            return 0f;
        }
        return sequence.GetFloatForLevel(Mathf.Clamp(level, 0, sequence.Count - 1));
    }
}
