/// <summary>
/// Grouped: the group has a descriptor item with its own level besides its children.
/// Individual: the group only lists its children.
/// </summary>
public enum ShopUpgradeItemGroupType {
    Grouped,
    Individual
}
