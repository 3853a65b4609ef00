/*
 * Builds the venue's dispensers, applies their upgrade levels and works out which fills can be
 * offered. Load walks the venue's dispenser unlock keys. It creates each unlocked dispenser at the
 * slot matching its list index and ORs that slot blueprint's fill bit into a shared mask. It then
 * refreshes parameters, venue-scoped usage and detail from the player's quality, capacity, restock
 * and fill-rate levels. CheckAvailableFills keeps only the unlocked fills whose bits are all in
 * that mask, and the list goes to GameManager. AssetsToLoad lists dispenser and tap bundles for
 * the same level-based details, and SaveFills writes usage back.
 */
using UnityEngine;
using System.Collections;
using Bribedex;
using System.Collections.Generic;

public class DispenserManager : MonoBehaviour, IFrameLoad
{
    [SerializeField]
    private Transform[] positions;

    private int dispenserCount;

    private Hashtable dispensers;

    [SerializeField]
    private GameObject dispenserPrefab;

    [SerializeField]
    private DispenserList dispenserList;

    /// <summary>
    /// Bitmask of fill bits from every dispenser added so far; only DispenserEnabled changes it,
    /// and it only sets bits.
    /// </summary>
    private short enabledDispensers;

    /// <summary>
    /// Fills that pass FilterAvailableFill during the current Load; recreated empty at the start of
    /// each Load.
    /// </summary>
    private List<short> availableFills;
    
    [SerializeField]
    private Lanretor.Touch.DropArea targetArea;

    [SerializeField]
    private OrderAvailabilityList availabilityList;

	void Awake ()
    {
        dispensers = new Hashtable();
        dispenserCount = 0;
	}

    void OnEnable()
    {
        Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
    }

    void OnDisable()
    {
        if (Singleton<EventManager>.Instance != null)
        {
            Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidReceiveTutorialActionEvent);
        }
    }

    public void SaveFills()
    {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        // Only these five keys are saved, each under a venue-scoped key such as
        // VENUE1_RED_DISPENSER, the same key UpdateLevels reads.
        string[] dispenserKeys = new string[]{"RED_DISPENSER", "YELLOW_DISPENSER", "BLUE_DISPENSER", "WHITE_DISPENSER", "BLACK_DISPENSER"};
        foreach (string dispenserKey in dispenserKeys)
        {
            if (dispensers.ContainsKey(dispenserKey))
            {
                Dispenser dispenser = (Dispenser)dispensers[dispenserKey];
                int used = dispenser.UsedFills();
                string venueDispenserKey = "VENUE" + venueIndex + "_" + dispenserKey;
                PlayerData.Instance.SetKeyValue(venueDispenserKey, used);
            }
        }
    }

    public void Load()
    {
        availableFills = new List<short>();

        // Index i doubles as the slot and blueprint index, so an empty entry leaves that position
        // unused.
        unlockKeys = availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).dispenserKeys;
        for (int i = 0; i < unlockKeys.Length; i++)
        {
            if (unlockKeys[i] != string.Empty)
            {
                LoadDispenser(unlockKeys[i], availabilityList.GetItemKey(unlockKeys[i]), i);
            }
        }

        // Runs after the loop because the mask it tests is built as dispensers are added.
        CheckAvailableFills();

        Singleton<GameManager>.Instance.SetAvailableFills(availableFills);
    }

    string[] unlockKeys;

    void LoadDispenser(string unlockKey, string dispenserKey, int position)
    {
        // Levels are applied even when the dispenser already exists, so running Load again picks
        // up upgrades bought since the last load.
        if (PlayerData.Instance.LevelForKey(unlockKey) > 0)
        {
            if (!dispensers.ContainsKey(dispenserKey))
            {
                AddDispenser(dispenserKey, position);
            }

            DispenserKeys keys = dispenserList.GetDispenserKeys(dispenserKey);
            UpdateLevels(dispenserKey, LevelsForKeys(keys.qualityLevelKey, keys.capacityLevelKey,
                keys.restockLevelKey, keys.fillRateLevelKey));
        }
    }

    void UpdateLevels(string dispenserKey, DispenserLevelList levelList)
    {
        Dispenser dispenser = (Dispenser)dispensers[dispenserKey];
        // The blueprint is picked by slot, and the four levels select parameters from it; the
        // displayed detail depends on the levels alone.
        DispenserParameterBlueprint blueprint = dispenserList.BlueprintForIndex(dispenser.posIndex);
        DispenserParameters parameters = blueprint.ParametersForLevelList(levelList);
        dispenser.SetDispenserParams(parameters);

        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        string venueDispenserKey = "VENUE" + venueIndex + "_" + dispenserKey;
        // Restores usage saved by SaveFills for this venue, e.g. venue 0 and BLUE_DISPENSER read
        // VENUE0_BLUE_DISPENSER.
        int used = PlayerData.Instance.LevelForKey(venueDispenserKey);
        dispenser.SetUsedFill(used);

        DispenserDetail detail = dispenserList.DispenserDetailForLevel(levelList);
        dispenser.SetDispenserDetail(detail);
    }

    DispenserLevelList LevelsForKeys(string qualityKey, string capacityKey, string restockKey, string fillRateKey)
    {
        int qualityLevel = PlayerData.Instance.LevelForKey(qualityKey);
        int capacityLevel = PlayerData.Instance.LevelForKey(capacityKey);
        int restockLevel = PlayerData.Instance.LevelForKey(restockKey);
        int fillRateLevel = PlayerData.Instance.LevelForKey(fillRateKey);

        return new DispenserLevelList(qualityLevel, capacityLevel, restockLevel, fillRateLevel);
    }

    void AddDispenser(string dispenserKey, int posIndex)
    {
        GameObject newObject = Instantiate(dispenserPrefab);
        Dispenser dispenser = newObject.GetComponent<Dispenser>();

        dispenser.posIndex = posIndex;

        DispenserParameterBlueprint blueprint = dispenserList.BlueprintForIndex(posIndex);
        // Sets this slot's fill bit in the mask before CheckAvailableFills runs.
        DispenserEnabled(blueprint.fillKey);

        dispenser.SetDropTarget(targetArea);

        Transform dispenserContainer = positions[posIndex];

        newObject.transform.parent = dispenserContainer;
        newObject.transform.localPosition = Vector3.zero;

        dispensers.Add(dispenserKey, dispenser);
        dispenserCount++;
    }

    public void DispenserEnabled(short newFill)
    {
        // Bitwise OR, so enabling the same fill twice changes nothing; e.g. 1 then 2 leaves the
        // mask at 3.
        enabledDispensers |= newFill;
    }

    public void CheckAvailableFills()
    {
        // Fills are tested and added in this order. Values 1, 2, 4, 8 and 16 are single bits and
        // the others combine them, e.g. 3 is bits 1 and 2, and 24 is bits 8 and 16.
        if (PlayerData.Instance.LevelForKey("RED_DISP_UNLOCK") > 0)
            FilterAvailableFill(1);

        if (PlayerData.Instance.LevelForKey("YELLOW_DISP_UNLOCK") > 0)
            FilterAvailableFill(2);

        if (PlayerData.Instance.LevelForKey("BLUE_DISP_UNLOCK") > 0)
            FilterAvailableFill(4);

        if (PlayerData.Instance.LevelForKey("WHITE_DISP_UNLOCK") > 0)
            FilterAvailableFill(8);

        if (PlayerData.Instance.LevelForKey("BLACK_DISP_UNLOCK") > 0)
            FilterAvailableFill(16);

        if (PlayerData.Instance.LevelForKey("ORANGE_FILL_UNLOCK") > 0)
            FilterAvailableFill(3);

        if (PlayerData.Instance.LevelForKey("VIOLET_FILL_UNLOCK") > 0)
            FilterAvailableFill(5);

        if (PlayerData.Instance.LevelForKey("GREEN_FILL_UNLOCK") > 0)
            FilterAvailableFill(6);

        if (PlayerData.Instance.LevelForKey("BROWN_FILL_UNLOCK") > 0)
            FilterAvailableFill(7);

        if (PlayerData.Instance.LevelForKey("PINK_FILL_UNLOCK") > 0)
            FilterAvailableFill(9);

        if (PlayerData.Instance.LevelForKey("CREAM_FILL_UNLOCK") > 0)
            FilterAvailableFill(10);

        if (PlayerData.Instance.LevelForKey("CYAN_FILL_UNLOCK") > 0)
            FilterAvailableFill(12);

        if (PlayerData.Instance.LevelForKey("PEACH_FILL_UNLOCK") > 0)
            FilterAvailableFill(11);

        if (PlayerData.Instance.LevelForKey("LAVENDER_FILL_UNLOCK") > 0)
            FilterAvailableFill(13);

        if (PlayerData.Instance.LevelForKey("LIME_FILL_UNLOCK") > 0)
            FilterAvailableFill(14);

        if (PlayerData.Instance.LevelForKey("MAROON_FILL_UNLOCK") > 0)
            FilterAvailableFill(17);

        if (PlayerData.Instance.LevelForKey("GOLD_FILL_UNLOCK") > 0)
            FilterAvailableFill(18);

        if (PlayerData.Instance.LevelForKey("INDIGO_FILL_UNLOCK") > 0)
            FilterAvailableFill(20);

        if (PlayerData.Instance.LevelForKey("RUST_FILL_UNLOCK") > 0)
            FilterAvailableFill(19);

        if (PlayerData.Instance.LevelForKey("PURPLE_FILL_UNLOCK") > 0)
            FilterAvailableFill(21);

        if (PlayerData.Instance.LevelForKey("OLIVE_FILL_UNLOCK") > 0)
            FilterAvailableFill(22);

        if (PlayerData.Instance.LevelForKey("GRAY_FILL_UNLOCK") > 0)
            FilterAvailableFill(24);
    }

    public void FilterAvailableFill(short fillValue)
    {
        // Passes only when every bit of fillValue is in the mask: with mask 3, fill 3 passes, but
        // fill 5 (bits 1 and 4) fails until a bit-4 dispenser is added. availableFills must
        // already exist, which Load ensures.
        if ((enabledDispensers & fillValue) == fillValue)
        {
            availableFills.Add(fillValue);
        }
    }

    public List<string> AssetsToLoad()
    {
        List<string> strings = new List<string>();
        // Overwrites the same unlockKeys field Load uses. Each unlocked entry adds bundles chosen
        // through the same level lookup UpdateLevels uses, so they match the detail each dispenser
        // will show.
        unlockKeys = availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).dispenserKeys;
        for (int i = 0; i < unlockKeys.Length; i++)
        {
            string key = unlockKeys[i];
            if (PlayerData.Instance.LevelForKey(key) > 0)
            {
                DispenserKeys keys = dispenserList.GetDispenserKeys(availabilityList.GetItemKey(key));
                GetAssetForLevel(strings, keys);
            }
        }

        return strings;
    }

    void GetAssetForLevel(List<string> strings, DispenserKeys keys)
    {
        DispenserLevelList levelLists =
            LevelsForKeys(keys.qualityLevelKey, keys.capacityLevelKey, keys.restockLevelKey, keys.fillRateLevelKey);
        DispenserDetail detail = dispenserList.DispenserDetailForLevel(levelLists);
        strings.Add(detail.dispenserAssets.assetBundleName);
        strings.Add(detail.tapAssets.assetBundleName);
    }

    void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent)
    {
        if (tutorialEvent.eventKey == "ActivateDispensers")
        {
            // ALL applies to every dispenser; unreadable values give false here and 0 in the
            // DispenserFill branch.
            foreach (ActionKeyPair pair in tutorialEvent.table.table)
            {
                bool active;
                bool.TryParse(pair.value, out active);
                if (pair.key == "ALL")
                {
                    foreach (Dispenser dispenser in dispensers.Values)
                    {
                        dispenser.SetIsActive(active);
                    }
                }
                else
                {
                    Dispenser unit = (Dispenser)dispensers[pair.key];
                    unit.SetIsActive(active);
                }
            }
        }
        else if (tutorialEvent.eventKey == "DispenserFill")
        {
            foreach (ActionKeyPair pair in tutorialEvent.table.table)
            {
                int fill = 0;
                int.TryParse(pair.value, out fill);
                if (pair.key == "ALL")
                {
                    foreach (Dispenser dispenser in dispensers.Values)
                    {
                        dispenser.SetMinimumFill(fill);
                    }
                }
                else
                {
                    Dispenser unit = (Dispenser)dispensers[pair.key];
                    unit.SetMinimumFill(fill);
                }
            }
        }
    }
}
