using System;

/// <summary>
/// PlayerData level keys of a rune's upgrades: its quality (price) and its cooldown (restock time).
/// </summary>
[Serializable]
public class RuneKeys {
    public string qualityLevelKey;
    public string cooldownLevelKey;
}
