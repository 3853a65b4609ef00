using System;

/// <summary>
/// Weight of one customer race in a venue's customer mix.
/// </summary>
[Serializable]
public class CustomerChance {
    public string key;
    public int chance;
}
