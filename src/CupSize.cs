/// <summary>
/// Size of a serving cup. The value is the number of layers it holds, so GameManager builds a
/// size straight from a layer count ((CupSize)3 is Large) and writes "LAYER" + (int)size.
/// </summary>
public enum CupSize {
    Small = 1,
    Medium = 2,
    Large = 3
}
