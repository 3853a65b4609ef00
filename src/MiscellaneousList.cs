/*
 * Stores the upgrade tables that turn an upgrade level into a game value. Some tables are global;
 * the array tables have one entry per venue. Every getter hands the level to UpgradeString, which
 * returns an int or a float. The "Current" getters first read the active venue index from
 * PlayerData. They then read that venue's own upgrade level under a key ending in the index, and
 * use the index to choose the array entry and the level to read from it.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "MiscellaneousList", menuName = "ScriptableObjects/MiscellaneousList")]
public class MiscellaneousList : ScriptableObject {

    [SerializeField]
    private UpgradeString mixingCupCount;

    [SerializeField]
    private UpgradeString cleaningTime;

    [SerializeField]
    private UpgradeString cookingTimeReduction;

    [SerializeField]
    private UpgradeString tableTipIncrease;

    [SerializeField]
    private UpgradeString counterPatienceIncrease;

    /// <summary>
    /// The four arrays are indexed by the "VENUE_ACTIVE" value, so each needs an entry for every
    /// venue; an index outside the array throws.
    /// </summary>
    [SerializeField]
    UpgradeString[] dayDuration;

    [SerializeField]
    UpgradeString[] patienceBonus;

    [SerializeField]
    UpgradeString[] tipBonus;

    [SerializeField]
    UpgradeString[] arrivalRate;

    public int GetMixingCupsForLevel(int level) {
        return mixingCupCount.GetIntForLevel(level);
    }

    public float GetCleaningTimeForLevel(int level) {
        return cleaningTime.GetFloatForLevel(level);
    }

    public int GetCookingTimeReductionForLevel(int level) {
        return cookingTimeReduction.GetIntForLevel(level);
    }

    public float GetTableTipIncreaseForLevel(int level) {
        return tableTipIncrease.GetFloatForLevel(level);
    }

    public float GetCounterPatienceIncreaseForLevel(int level) {
        return counterPatienceIncrease.GetFloatForLevel(level);
    }

    public float GetBaseDayDuration() {
        int venueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
        // This always reads level 1 of the active venue's duration table, so purchased duration
        // levels have no effect here.
        return dayDuration[venueIndex].GetFloatForLevel(1);
    }

    public float GetCurrentDayDuration() {
        int venueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
        // The key is built by appending the venue index, so venue 2 reads "DURATION_VENUE2". The
        // other per-venue getters build their keys the same way.
        int durationLevel = PlayerData.Instance.LevelForKey("DURATION_VENUE" + venueIndex);
        return dayDuration[venueIndex].GetFloatForLevel(durationLevel);
    }

    public float GetCurrentPatienceBonus() {
        int venueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
        int patienceLevel = PlayerData.Instance.LevelForKey("PATIENCE_VENUE" + venueIndex);
        return patienceBonus[venueIndex].GetFloatForLevel(patienceLevel);
    }

    public float GetCurrentTipBonus() {
        int venueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
        int tipLevel = PlayerData.Instance.LevelForKey("TIP_VENUE" + venueIndex);
        return tipBonus[venueIndex].GetFloatForLevel(tipLevel);
    }

    public float GetCurrentArrivalRateReduction() {
        int venueIndex = PlayerData.Instance.LevelForKey("VENUE_ACTIVE");
        int arrivalLevel = PlayerData.Instance.LevelForKey("ARRIVAL_VENUE" + venueIndex);
        return arrivalRate[venueIndex].GetFloatForLevel(arrivalLevel);
    }
}
