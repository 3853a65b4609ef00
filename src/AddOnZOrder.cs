using System;

/// <summary>
/// Sorting order of one add-on on a serving cup, looked up by add-on key.
/// </summary>
[Serializable]
public class AddOnZOrder {
    public string key;
    public int zOrder;
}
