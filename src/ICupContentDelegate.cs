/// <summary>
/// Told by a serving cup when its contents change, when it has been cleaned, and when a customer
/// should wait for it or may stop waiting.
/// </summary>
public interface ICupContentDelegate {
    void DidChangeCupContents(CupData data, int tablePosition);
    void CupIsCleaned(CupDetail detail, int tablePosition);
    void CupShouldWait();
    void CupFreeWait();
}
