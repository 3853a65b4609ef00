/// <summary>
/// Told when the tip a customer left has been collected.
/// </summary>
public interface ITipDelegate {
    void AcceptedTip();
}
