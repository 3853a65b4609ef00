/// <summary>
/// Price tier of a guest; GuestPriceTiers keys its costs by it.
/// </summary>
public enum PriceTier {
    Tier1,
    Tier2,
    Tier3,
    Tier4,
    Tier5
}
