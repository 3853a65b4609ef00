/// <summary>
/// Where a customer's walk leads. Enter is the state before the first walk (the default value),
/// Wait is walking in to a drop point, Exit is walking out of the shop.
/// </summary>
public enum CustomerWalkState {
    Enter,
    Wait,
    Exit
}
