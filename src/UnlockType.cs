/// <summary>
/// How an unlock condition changes its key: Set writes the value, Increase adds it.
/// </summary>
public enum UnlockType
{
    Set,
    Increase
}
