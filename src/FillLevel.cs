/// <summary>
/// Stock level of a container (dispenser, add-on jar or sack, gem bag), from full to empty.
/// </summary>
public enum FillLevel {
    Full,
    Half,
    NearEmpty,
    Empty
}
