/*
 * Holds gameplay tuning constants and static helpers. The helpers make weighted random picks,
 * build random sequences with a fixed sum, total the days played across unlocked venues, and
 * convert hashtables to and from pipe-separated text, marking float values with an f suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;


public class Balance
{
    public const float origMaxTime = 60f;
    public const float cleaningTime = 0.5f;
    public const float drinkOrderChance = 0.8f;
    public const float boosterOrderChance = 0.3f;
    public const int daysToUnlockNextVenue = 30;
    public const float maxPatienceToAdd = 10f;
    public const float maxBoosterPatience = 5f;
    public const int boosterAmountFull = 200;
    public const int boosterAmountHalf = 100;
    public const int boosterAmountNearEmpty = 10;
    public const int guestMaxLevel = 100;
    public const int availableVenues = 4;

    private const int gatchaponCost = 5000;
    private const CurrencyType gatchaponType = CurrencyType.Coin;

    public const int guestRepeatMaxLevelGems = 25;

    public const int NOTIF_NEW_GOAL_ID = 1;
    public const int NOTIF_ALMOST_UP_ID = 2;

    public static CurrencyCost Gatchacost()
    {
        return new CurrencyCost(CurrencyType.Coin, gatchaponCost);
    }

    /// <summary>
    /// Picks an index with chance proportional to its weight by counting a roll in [0, total) down
    /// through the weights and skipping zeros; e.g. for {2, 0, 3}, rolls 0 to 1 return 0 and rolls
    /// 2 to 4 return 2.
    /// </summary>
    public static int WeightedRandomizer(int[] weights)
    {
        int total = 0;
        foreach (int i in weights)
            total += i;
        int rand = UnityEngine.Random.Range(0, total);
        int pos = 0;
        int current = weights[pos];
        while (rand >= 0)
        {
            while (current == 0)
            {
                pos++;
                if (pos < weights.Length)
                    current = weights[pos];
                else
                {
                    current = weights[0];
                    break;
                }
            }
            rand--;
            current--;
        }

        return pos;
    }

    /// <summary>
    /// Splits sum into length random parts of at most max each, and every part is max when sum
    /// exceeds length × max. Without allowZero each part starts at 1; with it, zero parts are
    /// removed, so the result can be shorter than length. E.g. sum 5, length 3, max 3: 1, 1, 1,
    /// then two units spread at random.
    /// </summary>
    public static int[] SequenceGenerator(int sum, int length, int max, bool allowZero)
    {
        List<int> numList = new List<int>(new int[length]);
        int pos = 0;
        if (sum > length * max)
        {
            for (int i = 0; i < length; i++)
            {
                numList[i] = max;
            }
            return numList.ToArray();
        }

        if (!allowZero)
        {
            for (int i = 0; i < length; i++)
            {
                numList[i]++;
                sum--;
            }
        }

        while (sum > 0)
        {
            // Each pass adds a unit with chance one half if the slot is below max, then moves on
            // with chance one half, wrapping at the end.
            if (numList[pos] < max && UnityEngine.Random.Range(0f, 1f) < 0.5f)
            {
                numList[pos]++;
                sum--;
            }

            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                pos++;

            if (pos == length)
                pos = 0;
        }

        if (allowZero)
            numList.RemoveAll(i => i == 0);

        return numList.ToArray();
    }

    public static string GetRandomValueFromList(List<string> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static int CountDaysCompleted()
    {
        int total = 0;
        int count = PlayerData.Instance.LevelForKey("VENUES_UNLOCKED");
        // Adds each unlocked venue's days, e.g. VENUES_UNLOCKED of 2 sums VENUE0_DAYS and
        // VENUE1_DAYS.
        for (int i = 0; i < count; i++)
            total += PlayerData.Instance.LevelForKey("VENUE" + i + "_DAYS");
        return total;
    }

    public static string ConvertHashtableToString(Hashtable table)
    {
        string conversion = string.Empty;
        foreach (DictionaryEntry entry in table)
        {
            if (entry.Value.GetType() == typeof(float))
                conversion += entry.Key + "=" + ((float)entry.Value).ToString(CultureInfo.InvariantCulture) + "f" + "|";
            else
                conversion += entry.Key + "=" + entry.Value + "|";
        }
        if (conversion != string.Empty)
            conversion = conversion.Remove(conversion.Length - 1);
        return conversion;
    }

    public static Hashtable ConvertStringToHashtable(string input, bool numeric)
    {
        Hashtable conversion = new Hashtable();
        if (input != null && input != string.Empty)
        {
            string[] tokens = input.Split('|');
            for (int i = 0; i < tokens.Length; i++)
            {
                string[] subTokens = tokens[i].Split('=');
                // Duplicate keys keep their first value.
                if (conversion.ContainsKey(subTokens[0]))
                    continue;
                if (numeric)
                {
                    // In numeric mode a trailing f means float and anything else means int;
                    // otherwise values stay strings. Null or empty input gives an empty table.
                    if (subTokens[1].EndsWith("f"))
                        conversion.Add(subTokens[0], float.Parse(subTokens[1].Remove(subTokens[1].Length - 1), CultureInfo.InvariantCulture));
                    else
                        conversion.Add(subTokens[0], int.Parse(subTokens[1]));
                }
                else
                    conversion.Add(subTokens[0], subTokens[1]);
            }
        }
        return conversion;
    }
}
