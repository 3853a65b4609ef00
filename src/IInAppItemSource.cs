/// <summary>
/// Buys the in-app product that an item or offer shows.
/// </summary>
public interface IInAppItemSource {
    void BuyItem(string productId);
    void BuyItem(string productId, InAppType type, int quantity);
}
