/// <summary>
/// What a customer's order asks for.
/// </summary>
public enum OrderType {
    None,
    Cup,
    Snack,
    Booster
}
