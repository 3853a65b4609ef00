using System;

/// <summary>
/// One goal of a venue: the stat conditionKey must reach amountRequired; the stat flag key is set
/// to 1 once it does. description is a localisation key.
/// </summary>
[Serializable]
public class VenueGoal {
    public string key;
    public string conditionKey;
    public string description;
    public int amountRequired;
}
