/// <summary>
/// What an in-app product grants.
/// </summary>
public enum InAppType {
    Coins,
    Gems,
    RemoveAds
}
