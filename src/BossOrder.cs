using System;

/// <summary>
/// Order template of the special ("boss") customer: the cup layers and essences of each potion,
/// the add-on budget, and how many potions and snacks are ordered.
/// </summary>
[Serializable]
public class BossOrder {
    public int layers;
    public int maxEssences;
    public int maxAddOns;
    public int potions;
    public int snacks;
}
