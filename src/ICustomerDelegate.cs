/// <summary>
/// Told by a customer when it has walked out of the shop and when its drop point is free again.
/// </summary>
public interface ICustomerDelegate {
    void DidLeaveShop(Customer customer);
    void SpaceVacated(int position, bool special);
}
