/// <summary>
/// The badge shown on an in-app item.
/// </summary>
public enum InAppBadgeType {
    None,
    MostPopular,
    BestValue
}
