/// <summary>
/// The two sides of the upgrade shop: item upgrades and venue upgrades.
/// </summary>
public enum ShopItemCategory {
    Items,
    Venues
}
