/// <summary>
/// What ShopUpgradePanel buys through: one transaction wraps the levels bought by one press.
/// </summary>
public interface IShopPurchase {
    void StartTransaction();
    void EndTransaction();
    bool CanBuyKey(string key, int level);
    void BuyKey(string key, int level);
}
