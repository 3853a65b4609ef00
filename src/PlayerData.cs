/*
 * Holds a player's save state: coins in a field, and int/float levels, '/'-joined string
 * histories, stats, achievements and guest data in separate Hashtables. Most getters insert a zero
 * or empty default for a missing key, so reads also grow the tables. A new profile is seeded at
 * save version 5. A loaded profile goes through ChangePlayerData, which swaps in the saved tables
 * and then runs SaveFileMigration to step older versions up to 5.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

using Credits;

using TalnoRa.Constants;

[Serializable]
public class PlayerData {
    /// <summary>
    /// Each key in values must be read with the type it was stored as, int or float; unboxing the
    /// other type throws InvalidCastException.
    /// </summary>
    [SerializeField]
    private Hashtable values;
    [SerializeField]
    private Hashtable stringValues;

    [SerializeField]
    private Hashtable statValues;
    [SerializeField]
    private Hashtable achvValues;
    [SerializeField]
    private Hashtable guestValues;

    [SerializeField]
    public List<string> fbFriends;

    private float _currentCoins;

    private bool _firstRun;
    private DateTime timestamp;

    /// <summary>
    /// The tables must exist before InitializePlayerData, which writes into values.
    /// </summary>
    public PlayerData() {
        values = new Hashtable();
        stringValues = new Hashtable();
        statValues = new Hashtable();
        achvValues = new Hashtable();
        guestValues = new Hashtable();
        fbFriends = new List<string>();

        InitializePlayerData();
    }

    public float CurrentCoins { get { return _currentCoins; } }
    public string CurrentCoinsString { get { return Constants.FormattedCoins(_currentCoins); } }

    public void EarnCoins(float coins) {
        _currentCoins += coins;
    }

    /// <summary>
    /// No balance check is made; CanBuy is the check, and coins can go negative.
    /// </summary>
    public void SpendCoins(float coins) {
        _currentCoins -= coins;
    }

    /// <summary>
    /// Rubies and sapphires come from BOOSTER1_QUANTITY and BOOSTER2_QUANTITY in values. Any other
    /// currency type returns false.
    /// </summary>
    public bool CanBuy(CurrencyCost cost) {
        if (cost.type == CurrencyType.Coin) {
            return CurrentCoins >= cost.cost;
        } else if (cost.type == CurrencyType.Ruby) {
            return CurrentRubies >= cost.cost;
        } else if (cost.type == CurrencyType.Sapphire) {
            return CurrentSapphires >= cost.cost;
        }
        return false;
    }

    /// <summary>
    /// Gem costs are cast to int, which truncates: a cost of 2.9 spends 2. Other currency types
    /// spend nothing.
    /// </summary>
    public void Spend(CurrencyCost cost) {
        if (cost.type == CurrencyType.Coin) {
            SpendCoins(cost.cost);
        } else if (cost.type == CurrencyType.Ruby) {
            SpendRubyGems((int)cost.cost);
        } else if (cost.type == CurrencyType.Sapphire) {
            SpendSapphireGems((int)cost.cost);
        }
    }

    /// <summary>
    /// Reading through LevelForKey inserts a zero entry when the key is missing.
    /// </summary>
    public float CurrentRubies { get {  return LevelForKey("BOOSTER1_QUANTITY"); } }
    public float CurrentSapphires { get {  return LevelForKey("BOOSTER2_QUANTITY"); } }

    public bool FirstRun { get { return _firstRun; } }

    public void DidFirstRun() { _firstRun = false; }

    /// <summary>
    /// These return the live tables, not copies, so changes made through them change the player's
    /// data.
    /// </summary>
    public Hashtable GetValues() {
        return values;
    }

    public Hashtable GetStringValues() {
        return stringValues;
    }

    public Hashtable GetStatValues() {
        return statValues;
    }

    public Hashtable GetAchvValues() {
        return achvValues;
    }

    public Hashtable GetGuestValues() {
        return guestValues;
    }

    private void InitializePlayerData() {
        _firstRun = true;

        // Starts at the version SaveFileMigration ends on, so a fresh profile skips every
        // migration step.
        ChangeLevel("SAVEFILE_VERSION", 5);

        ChangeLevel("RED_DISP_UNLOCK", 1);
        ChangeLevel("RED_DISP_LEVEL", 1);
        ChangeLevel("RED_DISP_FILLRATE", 1);
        ChangeLevel("RED_DISP_CAPACITY", 1);
        ChangeLevel("RED_DISP_RESTOCK", 1);

        ChangeLevel("YELLOW_DISP_UNLOCK", 1);
        ChangeLevel("YELLOW_DISP_LEVEL", 1);
        ChangeLevel("YELLOW_DISP_FILLRATE", 1);
        ChangeLevel("YELLOW_DISP_CAPACITY", 1);
        ChangeLevel("YELLOW_DISP_RESTOCK", 1);

        ChangeLevel("BLUE_DISP_UNLOCK", 1);
        ChangeLevel("BLUE_DISP_LEVEL", 1);
        ChangeLevel("BLUE_DISP_FILLRATE", 1);
        ChangeLevel("BLUE_DISP_CAPACITY", 1);
        ChangeLevel("BLUE_DISP_RESTOCK", 1);

        ChangeLevel("ORANGE_FILL_UNLOCK", 1);

        ChangeLevel("VENUES_UNLOCKED", 1);
        ChangeLevel("VENUE_ACTIVE", 0);

        ChangeLevel("VENUE0_DAYS", 0);
        ChangeLevel("UNLOCK_VENUE0", 1);
        ChangeLevel("DURATION_VENUE0", 1);
        ChangeLevel("PATIENCE_VENUE0", 1);
        ChangeLevel("TIP_VENUE0", 1);
        ChangeLevel("ARRIVAL_VENUE0", 1);

        ChangeLevel("VENUE1_DAYS", 0);
        ChangeLevel("VENUE2_DAYS", 0);
        ChangeLevel("VENUE3_DAYS", 0);
        ChangeLevel("VENUE4_DAYS", 0);

        ChangeLevel("MIXINGCUP_COUNT", 0);

        ChangeLevel("FURNITURE_LEVEL", 1);
        ChangeLevel("TABLE_LEVEL", 1);
        ChangeLevel("COUNTER_LEVEL", 1);
        ChangeLevel("GRILL_LEVEL", 1);
        ChangeLevel("CLEANING_LEVEL", 1);

        ChangeLevel("SHOW_LEVEL_AD", 2);
        ChangeLevel("INCENTIVE_REMAINING", AdManager.INCENTIVE_ADS_PER_DAY);
    }

    public static PlayerData Instance { get { return PlayerManager.Instance.PlayerData; } }

    // Migration of Legacy Save Data
    public void SaveFileMigration() {
        // The version steps run in order, and each one bumps SAVEFILE_VERSION, so a version 0 save
        // passes through all four in a single call. Versions 0 and 1 both become 2.
        if (LevelForKey("SAVEFILE_VERSION") == 0 || LevelForKey("SAVEFILE_VERSION") == 1) {
            ChangeLevel("FURNITURE_LEVEL", 1);
            ChangeLevel("SAVEFILE_VERSION", 2);
        }

        // World-Stat Migration
        if (LevelForKey("SAVEFILE_VERSION") == 2) {
            // Any existing stat and achievement tables are dropped; they are rebuilt from keys
            // moved out of values.
            statValues = new Hashtable();
            achvValues = new Hashtable();

            // Renames keys for venues 0 to 6 and goals 1 to 5. Example: VENUE2_GOAL3 becomes
            // VENUE2_STATS_GOAL3.
            for (int index = 0; index < 7; index++) {
                ReplaceKey("VENUE" + index + "_GOALS_DONE", "VENUE" + index + "_STATS_GOALS_DONE");
                for (int goalIndex = 1; goalIndex < 6; goalIndex++) {
                    ReplaceKey("VENUE" + index + "_GOAL" + goalIndex, "VENUE" + index + "_STATS_GOAL" + goalIndex);
                }
            }

            // Keys are collected and removed after the loop, because removing from a Hashtable
            // while enumerating it throws InvalidOperationException. A key containing both markers
            // goes to stats.
            List<string> keyCache = new List<string>();
            foreach (string key in values.Keys) {
                if (key.Contains("STATS_")) {
                    statValues[key] = values[key];
                    keyCache.Add(key);
                } else if (key.Contains("ACHV_")){
                    achvValues[key] = values[key];
                    keyCache.Add(key);
                }
            }

            foreach(string key in keyCache) {
                values.Remove(key);
            }

            ChangeLevel("SAVEFILE_VERSION", 3);
        }

        // World Stat Migration 2
        if (LevelForKey("SAVEFILE_VERSION") == 3) {
            // Example: with 2 venues unlocked, the prefixes are VENUE0_ and VENUE1_, plus an empty
            // prefix for the global keys.
            int venuesUnlocked = (int)values["VENUES_UNLOCKED"];
            string[] scrubs = new string[] { "STATS_DAILY_COINS", "STATS_DAILY_GOODS", "STATS_DAILY_CUSTOMERS" };
            string[] extendedVenues = new string[venuesUnlocked + 1];

            for (int index = 0; index < venuesUnlocked; ++index) {
                extendedVenues[index] = "VENUE" + index + "_";
            }

            extendedVenues[venuesUnlocked] = string.Empty;

            foreach(string scrub in scrubs) {
                foreach(string venue in extendedVenues) {
                    string statValue = GetStringValueForKey(venue + scrub);
                    // Keeps only the last 7 '/'-separated entries. Example: 1/2/3/4/5/6/7/8/9
                    // becomes 3/4/5/6/7/8/9. A missing key is created as empty by the getter and
                    // skipped.
                    if (statValue != string.Empty) {
                        string[] statArray = statValue.Split('/');
                        if (statArray.Length > 7) {
                            string scrubbedValue = string.Join("/", statArray, statArray.Length - 7, 7);
                            SetStringValueForKey(venue + scrub, scrubbedValue);
                        }
                    }
                }
            }

            ChangeLevel("SAVEFILE_VERSION", 4);
        }

        if (LevelForKey("SAVEFILE_VERSION") == 4) {
            // Guest data is started fresh for saves coming from version 4.
            guestValues = new Hashtable();

            // A missing key reads as 0 here, so the unlock is set in either case.
            if (LevelForKey("ORANGE_FILL_UNLOCK") == 0) {
                SetKeyValue("ORANGE_FILL_UNLOCK", 1);
            }

            ChangeLevel("SAVEFILE_VERSION", 5);
        }
    }

    /// <summary>
    /// A value already under newKey is overwritten; if oldKey is missing nothing happens.
    /// </summary>
    private void ReplaceKey(string oldKey, string newKey) {
        if (values.ContainsKey(oldKey)) {
            values[newKey] = values[oldKey];
            values.Remove(oldKey);
        }
    }

    /// <summary>
    /// A missing key is stored as a boxed int 0 before it is read.
    /// </summary>
    public int LevelForKey(string key) {
        if (!values.ContainsKey(key)) {
            values[key] = 0;
        }
        return (int)values[key];
    }

    public void SetKeyValue(string key, int level) {
        values[key] = level;
    }

    /// <summary>
    /// A missing key starts at 1.
    /// </summary>
    public void IncrementKey(string key) {
        if (values.ContainsKey(key)) {
            int level = (int)values[key];
            level++;
            values[key] = level;
        } else {
            values[key] = 1;
        }
    }

    /// <summary>
    /// A missing key takes the increment itself, so spending gems on a missing key stores a
    /// negative count.
    /// </summary>
    public void IncrementKey(string key, int increment) {
        if (values.ContainsKey(key)) {
            int value = (int)values[key];
            value = value + increment;
            values[key] = value;
        } else {
            values[key] = increment;
        }
    }

    /// <summary>
    /// Overwrites unconditionally, unlike the private string overload below, which only adds.
    /// </summary>
    public void ChangeLevel(string key, int level) {
        values[key] = level;
    }

    /// <summary>
    /// Same insert-on-read rule as LevelForKey, but with a boxed float.
    /// </summary>
    public float FloatForKey(string key) {
        if (!values.ContainsKey(key)) {
            values[key] = 0.0f;
        }
        return (float)values[key];
    }

    public void SetFloatValue(string key, float level) {
        values[key] = level;
    }

    public void IncrementFloat(string key, float increment) {
        if (values.ContainsKey(key)) {
            float level = (float)values[key];
            level = level + increment;
            values[key] = level;
        } else {
            values[key] = increment;
        }
    }

    /// <summary>
    /// Adds only when the key is absent; an existing string is kept.
    /// </summary>
    void ChangeLevel(string key, string value){
        if(!stringValues.ContainsKey(key)) {
            stringValues.Add(key, value);
        }
    }

    /// <summary>
    /// Inserts an empty string on a miss, so migration and append checks compare against
    /// string.Empty.
    /// </summary>
    public string GetStringValueForKey(string key) {
        if(!stringValues.ContainsKey(key)){
                stringValues[key] = string.Empty;
            }
        return (string)stringValues[key];
    }

    public void SetStringValueForKey(string key, string value) {
        stringValues[key] = value;
    }

    /// <summary>
    /// Keeps a rolling history of at most 7 '/'-separated entries. A missing or empty key takes the
    /// appended value alone. Fewer than 7 entries gets "/" and the value added. At 7, the first
    /// entry is dropped: a/b/c/d/e/f/g with h appended becomes b/c/d/e/f/g/h. Only one entry is
    /// dropped per call.
    /// </summary>
    public void AppendUpgradeString(string key, string append) {
        if (!stringValues.ContainsKey(key) || (stringValues[key] as string) == string.Empty) {
            stringValues[key] = append;
        } else if(GetStringValueForKey(key).Split('/').Length < 7) {
            stringValues[key] += "/" + append;
        } else {
            stringValues[key] = GetStringValueForKey(key).Split(new char[] {'/'}, 2)[1] + "/" + append;
        }
    }

    /// <summary>
    /// The stat getters insert 0 or 0f on a miss, and the type rule from values applies here too.
    /// </summary>
    public int GetStatInt(string key) {
        if (!statValues.ContainsKey(key)) {
            statValues[key] = 0;
        }
        return (int)statValues[key];
    }

    public float GetStatFloat(string key) {
        if (!statValues.ContainsKey(key)) {
            statValues[key] = 0f;
        }
        return (float)statValues[key];
    }

    public void SetStatValue(string key, int level) {
        statValues[key] = level;
    }

    public void SetStatValueFloat(string key, float level) {
        statValues[key] = level;
    }

    /// <summary>
    /// A missing stat starts at the increment.
    /// </summary>
    public void IncrementStat(string key, int increment) {
        if (statValues.ContainsKey(key)) {
            int value = (int)statValues[key];
            value = value + increment;
            statValues[key] = value;
        } else {
            statValues[key] = increment;
        }
    }

    public void IncrementStatFloat(string key, float increment) {
        if (statValues.ContainsKey(key)) {
            float value = (float)statValues[key];
            value = value + increment;
            statValues[key] = value;
        } else {
            statValues[key] = increment;
        }
    }

    /// <summary>
    /// 0 means not done; AchievementComplete stores 1.
    /// </summary>
    public int GetAchievementLevel(string key) {
        if (!achvValues.ContainsKey(key)) {
            achvValues[key] = 0;
        }
        return (int)achvValues[key];
    }

    public void AchievementComplete(string key) {
        achvValues[key] = 1;
    }

    /// <summary>
    /// Guest levels default to 0 and are inserted on first read.
    /// </summary>
    public int GetGuestLevel(string key) {
        if (!guestValues.ContainsKey(key)) {
            guestValues[key] = 0;
        }
        return (int)guestValues[key];
    }

    public void SetGuestLevel(string key, int level) {
        guestValues[key] = level;
    }

    public int GetCurrentVenue() {
        return LevelForKey("VENUE_ACTIVE");
    }

    /// <summary>
    /// Builds the key from the active venue. Example: venue 2 reads VENUE2_DAYS.
    /// </summary>
    public int GetDaysForCurrentVenue() {
        return LevelForKey("VENUE" + GetCurrentVenue() + "_DAYS");
    }

    public int GetDaysForVenue(int index) {
        return LevelForKey("VENUE" + index + "_DAYS");
    }

    /// <summary>
    /// Gems live in values as BOOSTER1/BOOSTER2 quantities; spending adds the negated amount.
    /// </summary>
    public void EarnRubyGems(int quantity) {
        IncrementKey("BOOSTER1_QUANTITY", quantity);
    }

    public void EarnSapphireGems(int quantity) {
        IncrementKey("BOOSTER2_QUANTITY", quantity);
    }

    public void SpendRubyGems(int quantity) {
        IncrementKey("BOOSTER1_QUANTITY", quantity * -1);
    }

    public void SpendSapphireGems(int quantity) {
        IncrementKey("BOOSTER2_QUANTITY", quantity * -1);
    }

    /// <summary>
    /// Stored as the int flag ADS_DISABLED = 1 in values.
    /// </summary>
    public void DisableAds() {
        SetKeyValue("ADS_DISABLED", 1);
    }

    /// <summary>
    /// Uses local time, not UTC.
    /// </summary>
    public void UpdateTimestamp() {
        timestamp = DateTime.Now;
    }

    public DateTime GetTimestamp() {
        return timestamp;
    }

    /// <summary>
    /// Takes the tables from saveData as they are, and writes shop state into the ShopDisplayData
    /// instance. Migration runs last so a loaded save ends at version 5. _firstRun is not changed.
    /// </summary>
    public void ChangePlayerData(PlayfabSaveData saveData) {
        _currentCoins = saveData.currentCoins;
        timestamp = saveData.timestamp;
        values = saveData.values;
        stringValues = saveData.stringValues;
        ShopDisplayData.Instance.shownItems = saveData.shopValues;
        statValues = saveData.statValues;
        achvValues = saveData.achvValues;
        guestValues = saveData.guestValues;

        SaveFileMigration();
    }
}
