/// <summary>
/// Told when a flying currency particle arrives and when a whole burst has arrived.
/// </summary>
public interface ICurrencyCallback {
    void DidEarnCurrency(string type, float amount);
    void DidFinishEarn(string type);
}
