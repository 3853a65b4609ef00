/*
 * Chooses which customer appears next in the current venue. Awake reads the venue's chance tables
 * and the player's guest levels, then builds three pools of CustomerKey (regular, special and
 * guest) from the master list's skins for each race. It shuffles the special and guest pools and
 * records each key's preset with a spawn count, which callers fetch through RecyclerData.
 * RequestCustomerKey then hands out special and guest keys in shuffled order, each at most once,
 * and otherwise draws a regular key by weighted race. Awake must run before either method is used.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using static PotionPunchExtension;

public class CustomerGenerator : MonoBehaviour
{
    // Nonflexible - keep guests low level
    public GuestList list;
    public List<string> unlocked;
    public int totalGuests;
    public List<CustomerKey> guestKeys;
    /// <summary>
    /// Next unused position in guestKeys; after Awake sets it to zero it only moves forward.
    /// </summary>
    [SerializeField] int guestIndex;

    // Flexible by levels and enhancements
    public List<CustomerKey> regularKeys;
    [SerializeField] int regularIndex;
    public List<CustomerKey> specialKeys;
    [SerializeField] int specialIndex;
    /// <summary>
    /// Set by LoadGuestKeys; the probability that a request not forced to special returns a guest.
    /// </summary>
    public float guestChance;

    public List<CustomerPreset> allPresets;
    public List<CustomerRecyclerData> presetsToLoad;

    /// <summary>
    /// Upper bound on unlocked guests kept for a session; extra ones are dropped at random.
    /// </summary>
    public static int MaxLoaded = 10;
    public static int OrderCount = 30;

    /// <summary>
    /// Weights copied from currentVenueData.customerChance in the same order, so the index picked
    /// by the weighted randomizer also indexes that array.
    /// </summary>
    int[] venueChances;

    [SerializeField] VenueList venueList;
    [SerializeField] CustomerMasterList masterList;
    VenueData currentVenueData;

    List<CustomerKey> workingList;


    void Awake() {

        currentVenueData = venueList.GetVenueForIndex(PlayerData.Instance.GetCurrentVenue());
        venueChances = new int[currentVenueData.customerChance.Length];
        for(int i=0; i<venueChances.Length; ++i) {
            venueChances[i] = currentVenueData.customerChance[i].chance;
        }

        workingList = new List<CustomerKey>();

        LoadGuestKeys();
        LoadRegularKeys();
        LoadSpecialKeys();

        guestKeys.Shuffle();
        specialKeys.Shuffle();

        guestIndex = 0;
        regularIndex = 0;
        specialIndex = 0;

        // Spawn counts per preset: every regular preset asks for 6 instances, every special and
        // guest preset for 1. A preset reached through several keys is added once per key.
        int regularLimit = 6; // Recycled as other types that need less recycling - tune for better performance
        int specialLimit = 1;
        int guestLimit = 1;

        allPresets = new List<CustomerPreset>();
        presetsToLoad = new List<CustomerRecyclerData>();
        foreach(CustomerKey key in regularKeys) {
            CustomerPreset preset = masterList.GetCustomerPreset(key.presetKey);
            allPresets.Add(preset);
            presetsToLoad.Add(new CustomerRecyclerData(preset, regularLimit));
        }

        foreach(CustomerKey key in specialKeys) {
            CustomerPreset preset = masterList.GetCustomerPreset(key.presetKey);
            allPresets.Add(preset);
            presetsToLoad.Add(new CustomerRecyclerData(preset, specialLimit));
        }

        foreach(CustomerKey key in guestKeys) {
            CustomerPreset preset = masterList.GetCustomerPreset(key.presetKey);
            allPresets.Add(preset);
            presetsToLoad.Add(new CustomerRecyclerData(preset, guestLimit));
        }
    }

    /// <summary>
    /// Collects keys of the given race other than excludedKey and picks one uniformly. Returns null
    /// when no other key of that race is in keys, for example when the race has a single skin and
    /// that skin is excluded.
    /// </summary>
    public CustomerKey GetRandomSkinFromRace(string raceKey, List<CustomerKey> keys, CustomerKey excludedKey) {
        List<CustomerKey> tempKeys = new List<CustomerKey>();
        foreach(CustomerKey key in keys) {
            if(key.raceKey == raceKey && key != excludedKey)
                tempKeys.Add(key);
        }

        if(tempKeys.Count == 0)
            return null;

        return tempKeys[UnityEngine.Random.Range(0, tempKeys.Count)];
    }

    public List<CustomerRecyclerData> RecyclerData() {
        return presetsToLoad;
    }

    /// <summary>
    /// Checks run in this order. A special key is returned whenever special is requested and any
    /// remain. Otherwise a guest is returned with probability guestChance while guests remain.
    /// Otherwise a race is drawn by weight and a random regular key of that race that is not in
    /// existingKeys is chosen. Returns null when every regular key of the drawn race is already in
    /// existingKeys; the race is not redrawn.
    /// </summary>
    public CustomerKey RequestCustomerKey(bool special, List<CustomerKey> existingKeys) {

        // Enforce a special customer if there is a special customer available
        if(special && specialIndex < specialKeys.Count)
            return specialKeys[specialIndex++];

        float guestTest = UnityEngine.Random.Range(0.0f, 1.0f);

        if(guestTest < guestChance && guestIndex < guestKeys.Count)
            return guestKeys[guestIndex++];

        // run a weighted randomizer
        workingList.Clear();
        int index = Balance.WeightedRandomizer(venueChances);
        string raceKey = currentVenueData.customerChance[index].key;

        foreach(CustomerKey key in regularKeys) {
            if(key.raceKey == raceKey && !existingKeys.Contains(key))
                workingList.Add(key);
        }

        if(workingList.Count > 0) {
            return workingList[UnityEngine.Random.Range(0, workingList.Count)];
        }

        return null;
    }


    void LoadGuestKeys() {
        unlocked = new List<string>();
        guestKeys = new List<CustomerKey>();

        foreach(string key in list.keys) {
            int level = PlayerData.Instance.GetGuestLevel(key);

            if(level > 0)
                unlocked.Add(key);
        }

        totalGuests = list.shopData.Count;

        // Half the unlocked share of all guests; for example, 4 unlocked of 10 gives 4 / 10 * 0.5
        // = 0.2. The count is taken before the trim below, so trimming to MaxLoaded does not lower
        // the chance.
        guestChance = (float)unlocked.Count / (float)totalGuests * 0.5f; // Increase the denominator to decrease the guest chance

        while(unlocked.Count > MaxLoaded)
            unlocked.RemoveAt(UnityEngine.Random.Range(0, unlocked.Count));

        // generate keys
        foreach(string key in unlocked) {
            // Each remaining guest contributes one key per skin of its blueprint race.
            GuestShopData data = list.GuestDataForKey(key);

            List<CustomerSkin> skins = masterList.GetCustomerSkinsForRace(data.blueprintKey);
            foreach(CustomerSkin skin in skins) {
                guestKeys.Add(new CustomerKey(data.blueprintKey, skin.presetKey, skin.skinKey));
            }
        }
    }

    void LoadRegularKeys() {
        regularKeys = new List<CustomerKey>();

        List<string> chanceKeys = new List<string>();

        foreach(CustomerChance chance in currentVenueData.customerChance) {
            // Races with zero chance are skipped and repeated race keys are added once, so each
            // race's skins appear only once in regularKeys.
            if(chance.chance > 0 && !chanceKeys.Contains(chance.key))
                chanceKeys.Add(chance.key);
        }

        foreach(string key in chanceKeys) {
            List<CustomerSkin> skins = masterList.GetCustomerSkinsForRace(key);
            foreach(CustomerSkin skin in skins) {
                regularKeys.Add(new CustomerKey(key, skin.presetKey, skin.skinKey));
            }
        }
    }

    void LoadSpecialKeys() {
        specialKeys = new List<CustomerKey>();

        List<string> chanceKeys = new List<string>();

        // Same filtering as for regular keys, but over the venue's special chance table.
        foreach(CustomerChance chance in currentVenueData.specialCustomerChance) {
            if(chance.chance > 0 && !chanceKeys.Contains(chance.key))
                chanceKeys.Add(chance.key);
        }

        foreach(string key in chanceKeys) {
            List<CustomerSkin> skins = masterList.GetCustomerSkinsForRace(key);
            foreach(CustomerSkin skin in skins) {
                specialKeys.Add(new CustomerKey(key, skin.presetKey, skin.skinKey));
            }
        }
    }

}

[Serializable]
public class CustomerRecyclerData
{
    public int spawnCount;
    public CustomerPreset preset;

    public CustomerRecyclerData(CustomerPreset preset, int spawnCount) {
        this.preset = preset;
        this.spawnCount = spawnCount;
    }
}
