using System;
using UnityEngine;
using Lanretor.AssetLocation;

/// <summary>
/// Design data of one venue (an entry of VenueList): its names and art, its price, boost price and
/// emblem bonus, its goals, its customer mix, and its difficulty curve over the days played there.
/// Each curve holds one '/'-separated entry per day played in the venue (day 0 first); the days
/// after the last entry keep using the last one. Range curves take "min-max" or a single number.
/// </summary>
[Serializable]
public class VenueData {
    public string key;
    public string name;
    public string description;
    public int index;

    public AssetLocation thumbnail;
    public AssetLocation background;

    public float cost;
    public int rubyCost;
    public int sapphireCost;

    public BoostCost boostCost;
    public int emblemBonus;

    public VenueGoal[] venueGoals;

    public CustomerChance[] customerChance;
    public CustomerChance[] specialCustomerChance;

    /// <summary>Orders per customer (picked in the range).</summary>
    public UpgradeStringRange orderCount;
    /// <summary>Components (essences) per order (picked in the range).</summary>
    public UpgradeStringRange componentCount;
    /// <summary>Minimum and maximum components of a customer's whole order list.</summary>
    public UpgradeStringRange componentsPerCustomer;
    /// <summary>Seconds between two arrivals (picked in the range; the average is the middle).</summary>
    public UpgradeStringRange arrivalRate;
    /// <summary>Most layers a generated cup may have.</summary>
    public UpgradeString maxCupLayers;
    /// <summary>Customers that come in at each arrival (picked in the range).</summary>
    public UpgradeStringRange customersPerArrival;
    /// <summary>The boss order of each boss day (every 10th day): entry 0 for day 9, 1 for day 19, ...</summary>
    public BossOrder[] bossOrders;

    public VenueData() {}

    #region Customers

    public string GetRandomCustomer() {
        return RandomKey(customerChance);
    }

    public string GetRandomSpecialCustomer() {
        return RandomKey(specialCustomerChance);
    }

    /// <summary>
    /// A weighted pick of a race key; null when there is no entry with a positive weight.
    /// </summary>
    private static string RandomKey(CustomerChance[] chances) {
        if (chances == null || chances.Length == 0) {
            return null;
        }
        int[] weights = new int[chances.Length];
        int total = 0;
        for (int i = 0; i < chances.Length; i++) {
            weights[i] = Mathf.Max(0, chances[i].chance);
            total += weights[i];
        }
        if (total <= 0) {
            return null;
        }
        return chances[Balance.WeightedRandomizer(weights)].key;
    }

    #endregion

    #region Day curves

    public int GetOrderCount(int day) {
        return RandomInRange(RangeForDay(orderCount, day));
    }

    public int GetComponentCount(int day) {
        return RandomInRange(RangeForDay(componentCount, day));
    }

    public int GetMinComponentsForDay(int day) {
        return RangeForDay(componentsPerCustomer, day).min;
    }

    public int GetMaxComponentsForDay(int day) {
        return RangeForDay(componentsPerCustomer, day).max;
    }

    public float GetArrivalRateForDay(int day) {
        Range range = RangeForDay(arrivalRate, day);
        return UnityEngine.Random.Range((float)range.min, (float)range.max);
    }

    public float GetAverageArrivalRate(int day) {
        Range range = RangeForDay(arrivalRate, day);
        return (range.min + range.max) * 0.5f;
    }

    public int GetMaxCupLayers(int day) {
        if (maxCupLayers == null || !maxCupLayers.HasValue()) {
            return 1;
        }
        return maxCupLayers.GetIntForLevel(DayIndex(maxCupLayers.Count, day));
    }

    public int GetCustomersPerArrival(int day) {
        return RandomInRange(RangeForDay(customersPerArrival, day));
    }

    public BossOrder GetBossOrderForDay(int day) {
        if (bossOrders == null || bossOrders.Length == 0) {
            return null;
        }
        return bossOrders[DayIndex(bossOrders.Length, Mathf.Max(0, day) / 10)];
    }

    /// <summary>
    /// A curve left empty reads as 1 on every day.
    /// </summary>
    private static Range RangeForDay(UpgradeStringRange curve, int day) {
        if (curve == null || !curve.HasValue()) {
            return new Range(1, 1);
        }
        return curve.GetRangeForLevel(DayIndex(curve.Count, day));
    }

    private static int DayIndex(int count, int day) {
        return Mathf.Clamp(day, 0, count - 1);
    }

    /// <summary>
    /// Both ends included: 1-3 gives 1, 2 or 3.
    /// </summary>
    private static int RandomInRange(Range range) {
        return UnityEngine.Random.Range(range.min, range.max + 1);
    }

    #endregion
}
