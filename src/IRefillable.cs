/// <summary>
/// A container that a Refiller badge serves: dimmed when empty, restored when full, and refilled
/// when the badge is pressed.
/// </summary>
public interface IRefillable {
    void DidEmpty();
    void DidFull();
    void DidPressRefill();
}
