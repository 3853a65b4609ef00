using System;

/// <summary>
/// One row of the stats screen: the stat key, its label, and how its value is read and shown
/// ("string", "float", "time" in seconds, anything else an int).
/// </summary>
[Serializable]
public class StatsCategory {
    public string key;
    public string label;
    public string valueType;
}
