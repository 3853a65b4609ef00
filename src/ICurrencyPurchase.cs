/// <summary>
/// Asked to open the store for more of a currency the player lacks.
/// </summary>
public interface ICurrencyPurchase {
    void DidPressMore(CurrencyType type);
}
