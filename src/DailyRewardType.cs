/// <summary>
/// What a daily reward pays. Gems and Bag pay the quantity in rubies and in sapphires.
/// </summary>
public enum DailyRewardType {
    Coin,
    Ruby,
    Sapphire,
    Gems,
    Bag
}
