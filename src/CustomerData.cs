/*
 * Describes customer types. CustomerBlueprint is the authored form and CustomerData() copies its
 * shared tuning into a runtime CustomerData. CustomerData then maps the patience a customer has
 * left to a satisfaction level. CustomerSkin pairs a preset key with a skin key and compares equal
 * on both.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

using Credits;
using Lanretor.AssetLocation;

[Serializable]
public class CustomerData {
    public string key;
    public string levelKey;
    public float maxPatience;
    public UpgradeString tipValues;
    public UpgradeString satisfactionRating;
    public PreferenceString drinkPreference;

    public CustomerVoices voiceSet;
    public CustomerKey customerKey;
    public PaymentBonus paymentBonus;

    public CustomerData(){}

    /// <summary>
    /// Walks down from the highest level while the fraction of patience left is at or below that
    /// level's threshold. Example: 30 of 100 patience gives 0.3; with level thresholds of 0.75, 0.5
    /// and 0.25 for levels 3, 2 and 1, it steps past 3 and 2 and stops at 1. The level-0 threshold
    /// is never read, so 0 is the floor.
    /// </summary>
    public int SatisfactionRatingForPatience(float patience) {
        float pcntLeft = patience / maxPatience;

        int rating = satisfactionRating.Count - 1;
        while (rating > 0) {
            if (pcntLeft <= satisfactionRating.GetFloatForLevel(rating)) {
                rating--;
            } else {
                break;
            }
        }
        return rating;
    }
}

[Serializable]
public class CustomerBlueprint {
    public string key;
    public string levelKey;
    public float maxPatience;
    public UpgradeString tipValues;
    public UpgradeString satisfactionRating;
    public PreferenceString drinkPreference;
    public PaymentBonus bonus;

    public CustomerSkin[] skinKeys;

    public CustomerBlueprint() {

    }

    /// <summary>
    /// voiceSet and customerKey are left at their defaults, and skinKeys is not carried over; bonus
    /// is copied into paymentBonus.
    /// </summary>
    public CustomerData CustomerData() {
        return new CustomerData() {
            key = key,
            levelKey = levelKey,
            maxPatience = maxPatience,
            tipValues = tipValues,
            paymentBonus = bonus,
            satisfactionRating = satisfactionRating,
            drinkPreference = drinkPreference
        };
    }
}

public class CustomerSpriteData {
    public string skin;
    public AssetLocation location;
    public string key;
}

[Serializable]
public class CustomerSkin {
    public string presetKey;
    public string skinKey;

    /// <summary>
    /// Anything that isn't a CustomerSkin, including null, is unequal; otherwise both keys must
    /// match.
    /// </summary>
    public override bool Equals(object obj) {
        if(obj == null) {
            return false;
        }

        CustomerSkin custObj = obj as CustomerSkin;
        if ((System.Object)custObj == null) {
            return false;
        }

        return presetKey == custObj.presetKey && skinKey == custObj.skinKey;
    }

    /// <summary>
    /// Typed overload with the same rule, used when the argument is already a CustomerSkin.
    /// </summary>
    public bool Equals(CustomerSkin p) {
        if ((object)p == null) {
            return false;
        }

        return presetKey == p.presetKey && skinKey == p.skinKey;
    }
}
