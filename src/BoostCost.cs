using System;

/// <summary>
/// Gem price of a venue boost.
/// </summary>
[Serializable]
public class BoostCost {
    public GemType type;
    public int cost;
}
