/// <summary>
/// Rarity of a guest, from the most to the least frequent.
/// </summary>
public enum GuestRarity {
    Common,
    Uncommon,
    Rare,
    Epic,
    Legendary
}
