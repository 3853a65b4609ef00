/// <summary>
/// Told by a CustomerWalker when a walk starts and when it ends.
/// </summary>
public interface ICustomerWalk {
    void WillBeginWalking(CustomerWalkState state);
    void DidFinishWalking(CustomerWalkState state);
}
