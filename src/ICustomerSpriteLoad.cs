/// <summary>
/// Told when a customer sprite has finished loading its skeleton and skin.
/// </summary>
public interface ICustomerSpriteLoad {
    void DidFinishLoading(CustomerSprite sprite);
}
