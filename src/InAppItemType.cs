/// <summary>
/// Regular: a priced pack with the green button. Special: a square button without a price.
/// </summary>
public enum InAppItemType {
    Regular,
    Special
}
