/*
 * Serializable catalog entries for in-app products and offers, plus leaderboard IDs per platform.
 * Each product entry starts with a default image location, and products also start with a regular
 * item type and no badge.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

using Lanretor.AssetLocation;

[Serializable]
public class InAppData {
    public string productID;
    public int index;
    public string name;
    public InAppType type;
    /// <summary>
    /// The initializer runs for every new instance, so each entry gets its own default
    /// AssetLocation until serialized data replaces it.
    /// </summary>
    public AssetLocation image = new AssetLocation("ui/inapp", string.Empty);
    public InAppItemType itemType = InAppItemType.Regular;
    public InAppBadgeType badgeType = InAppBadgeType.None;

    public string priceString;
    public int quantity;
    public float cost;

    public InAppData() { }
}

[Serializable]
public class OffersData {
    public string productID;
    public int index;
    public string name;
    public InAppType type;
    public AssetLocation image = new AssetLocation("ui/inapp", string.Empty);
    public int quantity;
    public float cost;
}

/// <summary>
/// Pairs a display name with separate IDs for the two leaderboard services.
/// </summary>
[Serializable]
public class LeaderboardData {
    public string name;
    public string leaderboardId;
    public string googlePlayId;
}
