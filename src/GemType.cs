/// <summary>
/// The gem a venue boost is paid with.
/// </summary>
public enum GemType {
    Ruby,
    Sapphire
}
