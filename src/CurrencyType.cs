/// <summary>
/// The three currencies of the game: coins, and the two kinds of gems.
/// </summary>
public enum CurrencyType {
    Coin,
    Ruby,
    Sapphire
}
