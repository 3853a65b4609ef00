using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Lanretor.AssetLocation;

/// <summary>
/// One upgrade of the shop, bought level by level. Its key is the PlayerData level key (0 = not
/// owned). The per-level sequences are '/'-separated, entry i for level i: "0/100/250/600" costs
/// 250 coins to reach level 2. A sequence shorter than the level repeats its last entry.
/// </summary>
[Serializable]
public class ShopUpgradeItem {

    public string key;
    public string title;
    public string details;
    public string previewKey;
    public int maxLevel;
    public AssetLocation thumb;

    /// <summary>
    /// Coin price to reach each level.
    /// </summary>
    public string coinPrices;
    /// <summary>
    /// Ruby price to reach each level.
    /// </summary>
    public string rubyPrices;
    /// <summary>
    /// Sapphire price to reach each level.
    /// </summary>
    public string sapphirePrices;
    /// <summary>
    /// What each level is worth on the rating bars; the max level's value is a full bar.
    /// </summary>
    public string levelValues;

    [NonSerialized]
    private float[] coins;
    [NonSerialized]
    private float[] rubies;
    [NonSerialized]
    private float[] sapphires;
    [NonSerialized]
    private float[] values;

    public ShopUpgradeItem() {
    }

    /// <summary>
    /// Builds the item from one MiniJSON "definitions" entry.
    /// </summary>
    public ShopUpgradeItem(Dictionary<string, object> data) {
        key = ReadString(data, "key");
        title = ReadString(data, "title");
        details = ReadString(data, "details");
        previewKey = ReadString(data, "previewKey");
        maxLevel = (int)ReadFloat(data, "maxLevel");

        object thumbData;
        if (data.TryGetValue("thumb", out thumbData) && thumbData is Dictionary<string, object>) {
            Dictionary<string, object> thumbDict = (Dictionary<string, object>)thumbData;
            thumb = new AssetLocation(ReadString(thumbDict, "assetBundleName"), ReadString(thumbDict, "assetName"));
        } else if (data.ContainsKey("thumbName") || data.ContainsKey("thumbBundle")) {
            thumb = new AssetLocation(ReadString(data, "thumbBundle"), ReadString(data, "thumbName"));
        }

        coinPrices = ReadSequence(data, "coinPrices", "prices", "coins");
        rubyPrices = ReadSequence(data, "rubyPrices", "rubies");
        sapphirePrices = ReadSequence(data, "sapphirePrices", "sapphires");
        levelValues = ReadSequence(data, "levelValues", "values");

        Initialize();
    }

    /// <summary>
    /// Parses the sequences. A max level left at 0 becomes the last level the sequences name.
    /// </summary>
    public void Initialize() {
        coins = Parse(coinPrices);
        rubies = Parse(rubyPrices);
        sapphires = Parse(sapphirePrices);
        values = Parse(levelValues);

        if (maxLevel <= 0) {
            int levels = Math.Max(Math.Max(coins.Length, rubies.Length), Math.Max(sapphires.Length, values.Length));
            maxLevel = Math.Max(0, levels - 1);
        }
    }

    public string Title() {
        if (title != null && title.Length > 0) {
            return title;
        }
        return key;
    }

    /// <summary>
    /// Fill of the rating bar at a level, 0 to 1. Without level values the levels fill it evenly.
    /// </summary>
    public float ValueLevelProgress(int level) {
        EnsureParsed();
        if (values.Length == 0) {
            if (maxLevel <= 0) {
                return 0f;
            }
            return Mathf.Clamp((float)level / maxLevel, 0f, 1f);
        }
        float full = ValueAt(values, maxLevel);
        if (full <= 0f) {
            return Mathf.Clamp(ValueAt(values, level), 0f, 1f);
        }
        return Mathf.Clamp(ValueAt(values, level) / full, 0f, 1f);
    }

    public float UpgradePriceForLevel(int level) {
        EnsureParsed();
        return ValueAt(coins, level);
    }

    public float UpgradeRubiesForLevel(int level) {
        EnsureParsed();
        return ValueAt(rubies, level);
    }

    public float UpgradeSapphiresForLevel(int level) {
        EnsureParsed();
        return ValueAt(sapphires, level);
    }

    private void EnsureParsed() {
        if (coins == null || rubies == null || sapphires == null || values == null) {
            Initialize();
        }
    }

    private static float ValueAt(float[] list, int level) {
        if (list.Length == 0 || level < 0) {
            return 0f;
        }
        if (level >= list.Length) {
            return list[list.Length - 1];
        }
        return list[level];
    }

    private static float[] Parse(string sequence) {
        if (sequence == null || sequence.Trim().Length == 0) {
            return new float[0];
        }
        string[] parts = sequence.Split('/');
        float[] result = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++) {
            float value;
            float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            result[i] = value;
        }
        return result;
    }

    private static string ReadString(Dictionary<string, object> data, string name) {
        object value;
        if (data != null && data.TryGetValue(name, out value) && value != null) {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        return string.Empty;
    }

    private static float ReadFloat(Dictionary<string, object> data, string name) {
        object value;
        if (data != null && data.TryGetValue(name, out value) && value != null) {
            float result;
            if (float.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out result)) {
                return result;
            }
        }
        return 0f;
    }

    /// <summary>
    /// A sequence is either a '/'-separated string or a list of numbers; the first name present
    /// wins.
    /// </summary>
    private static string ReadSequence(Dictionary<string, object> data, params string[] names) {
        foreach (string name in names) {
            object value;
            if (data == null || !data.TryGetValue(name, out value) || value == null) {
                continue;
            }
            List<object> list = value as List<object>;
            if (list != null) {
                List<string> parts = new List<string>();
                foreach (object entry in list) {
                    parts.Add(Convert.ToString(entry, CultureInfo.InvariantCulture));
                }
                return string.Join("/", parts.ToArray());
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        return string.Empty;
    }
}
