/*
 * Models a cup being assembled. Each fill, add-on and rune appended through the Add methods also
 * adds its price and patience, and for fills and add-ons its discard cost, to running totals. The
 * totals match the lists only as long as the lists change solely through these methods and Empty.
 * Equals compares two cups by size and contents, and Clone takes a snapshot with separate lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CupData {
    public CupSize cupSize;
    public int fillLevel;
    public List<Fill> fills;
    public List<AddOnData> addOns;
    public List<RuneData> runes;
    public float price;
    public float patience;
    public float discardCost;

    public CupData(CupSize size) {
        cupSize = size;
        fills = new List<Fill>();
        addOns = new List<AddOnData>();
        runes = new List<RuneData>();

        price = 0;
        patience = 0;
        discardCost = 0;
    }

    public void AddFill(Fill fill) {
        fills.Add(fill);

        price += fill.fillPrice;
        patience += fill.patienceRefill;
        discardCost += fill.discardCost;
    }

    public void AddAddOn(AddOnData data) {
        addOns.Add(data);

        price += data.price;
        patience += data.patienceRefill;
        discardCost += data.discardCost;
    }

    /// <summary>
    /// Runes add to price and patience only; discard cost is left unchanged.
    /// </summary>
    public void AddRune(RuneData data) {
        runes.Add(data);

        price += data.Price;
        patience += data.Patience;
    }

    /// <summary>
    /// At most one add-on of each AddOnType per cup; a cup with no add-ons accepts any add-on.
    /// </summary>
    public bool CanAdd(AddOnData data) {
        foreach(AddOnData add in addOns) {
            if(add.type == data.type)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Runes are unique by Key rather than by type.
    /// </summary>
    public bool CanAdd(RuneData newRune)
    {
        foreach(RuneData rune in runes)
        {
            if(rune.Key == newRune.Key)
                return false;
        }
        return true;
    }

    /// <summary>
    /// True as soon as anything has been added, so a cup with no fills, add-ons or runes reports
    /// nothing to clean.
    /// </summary>
    public bool IsCleanable() {
        return (fills.Count > 0) || (addOns.Count > 0) || (runes.Count > 0);
    }

    /// <summary>
    /// Runes go too, and the running totals start again from zero.
    /// </summary>
    public void Empty() {
        fills.Clear();
        addOns.Clear();
        runes.Clear();

        price = 0;
        patience = 0;
        discardCost = 0;
    }

    /// <summary>
    /// Sizes and all three list counts must match first. Fills are compared position by position
    /// with ==, so their order matters, while add-ons and runes only need a partner with the same
    /// index anywhere in the other list; for example add-ons with indices [2, 5] match [5, 2]. The
    /// inner loops can use this cup's counts because the counts were already checked equal.
    /// fillLevel and the totals are not compared.
    /// </summary>
    public bool Equals(CupData other) {
        // First, check if they have the same size
        if(cupSize == other.cupSize && // Has same size
            fills.Count == other.fills.Count && // Has same fill count
            addOns.Count == other.addOns.Count && // Has same addon count
            runes.Count == other.runes.Count) {

            int fillCount = 0;
            int addOnCount = 0;
            int runeCount = 0;

            for(int i = 0; i < fills.Count; ++i) {
                if(fills[i] == other.fills[i]) {
                    fillCount++;
                }
            }
            for(int i = 0; i < addOns.Count; ++i) {
                for(int j = 0; j < addOns.Count; ++j) {
                    if(addOns[i].index == other.addOns[j].index) {
                        addOnCount++;
                        break;
                    }
                }
            }
            for(int i = 0; i < runes.Count; ++i)
            {
                for(int j = 0; j < runes.Count; ++j)
                {
                    if(runes[i].Index == other.runes[j].Index)
                    {
                        runeCount++;
                        break;
                    }
                }
            }

            if(fillCount == fills.Count && addOnCount == addOns.Count && runeCount == runes.Count) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The three lists are new, so adding to the clone leaves this cup's lists unchanged, but the
    /// AddOnData entries are the same objects in both cups.
    /// </summary>
    public CupData Clone() {
        return new CupData(cupSize) {
            cupSize = cupSize,
            fillLevel = fillLevel,
            fills = new List<Fill>(fills),
            addOns = new List<AddOnData>(addOns),
            runes = new List<RuneData>(runes),
            price = this.price,
            patience = this.patience,
            discardCost = this.discardCost
        };
    }
}
