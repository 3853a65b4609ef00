/*
 * Builds and tracks the condiment and garnish add-on stations for the current venue. Load reads
 * the venue's condiment and garnish unlock-key lists. For each unlocked key it creates one prefab
 * instance at the slot matching its list index, restores that station's venue-scoped usage count
 * and adds the key to a list for GameManager. AssetsToLoad lists the jar and sack bundles plus a
 * thumbnail bundle for each unlocked add-on. Tutorial events toggle whether stations can make
 * add-ons, and SaveAddons writes usage back under the same venue-scoped keys that CreateAddOn
 * reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bribedex;

public class AddOnManager : MonoBehaviour, IFrameLoad
{
    [SerializeField]
    private Transform[] condimentPositions;
    [SerializeField]
    private Transform[] garnishPositions;

    /// <summary>
    /// Keys of the add-ons created during the current Load; rebuilt empty on each Load and handed
    /// to GameManager at its end.
    /// </summary>
    private List<string> unlockedAddons;

    /// <summary>
    /// Maps each add-on key to its AddOnMaker, for the duplicate check, tutorial toggles and
    /// saving.
    /// </summary>
    private Hashtable addOns;

    [SerializeField]
    private GameObject addOnPrefab;

    [SerializeField]
    private AddOnList addonList;

    [SerializeField]
    private OrderAvailabilityList availabilityList;

    /// <summary>
    /// Holds whichever unlock-key list Load is walking, first the condiment keys and then the
    /// garnish keys.
    /// </summary>
    private string[] unlockKeys;

	// Use this for initialization
	void Awake ()
    {
        addOns = new Hashtable();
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

    void DidReceiveTutorialActionEvent(TutorialActionEvent tutorialEvent)
    {
        // Each pair sets canMake from its value; a value bool.TryParse cannot read leaves active
        // false, and the key ALL applies it to every created station.
        if (tutorialEvent.eventKey == "ActivateAddons")
        {
            foreach (ActionKeyPair pair in tutorialEvent.table)
            {
                bool active;
                bool.TryParse(pair.value, out active);
                if (pair.key == "ALL")
                {
                    foreach (AddOnMaker maker in addOns.Values)
                    {
                        maker.canMake = active;
                    }
                }
                else
                {
                    AddOnMaker addOn = (AddOnMaker)addOns[pair.key];
                    addOn.canMake = active;
                }
            }
        }
    }

    public void Load()
    {
        unlockedAddons = new List<string>();
        // The loop index is also the slot index, so an empty entry leaves its slot unused rather
        // than shifting later add-ons; e.g. keys {A, "", C} fill slots 0 and 2.
        unlockKeys = availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).condimentKeys;
        for (int i = 0; i < unlockKeys.Length; i++)
        {
            if (unlockKeys[i] != string.Empty)
            {
                LoadAddon(unlockKeys[i], availabilityList.GetItemKey(unlockKeys[i]), i);
            }
        }
        unlockKeys = availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).garnishKeys;
        for (int i = 0; i < unlockKeys.Length; i++)
        {
            if (unlockKeys[i] != string.Empty)
            {
                LoadAddon(unlockKeys[i], availabilityList.GetItemKey(unlockKeys[i]), i);
            }
        }

        Singleton<GameManager>.Instance.SetAvailableAddOns(unlockedAddons);
    }

    public List<string> AssetsToLoad()
    {
        List<string> strings = new List<string>();
        strings.Add(addonList.AssetsForJar().assetBundleName);
        strings.Add(addonList.AssetsForSack().assetBundleName);
        // Uses the same LevelForKey > 0 unlock test as LoadAddon, so the listed thumbnails match
        // the add-ons Load creates.
        foreach (string key in availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).condimentKeys)
        {
            if (PlayerData.Instance.LevelForKey(key) > 0)
            {
                AddOnDetail detail = Singleton<GameManager>.Instance.AddOnDetailForKey(availabilityList.GetItemKey(key));
                strings.Add(detail.thumbnail.assetBundleName);
            }
        }
        foreach (string key in availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).garnishKeys)
        {
            if (PlayerData.Instance.LevelForKey(key) > 0)
            {
                AddOnDetail detail = Singleton<GameManager>.Instance.AddOnDetailForKey(availabilityList.GetItemKey(key));
                strings.Add(detail.thumbnail.assetBundleName);
            }
        }

        return strings;
    }

    void LoadAddon(string unlockKey, string addOnKey, int position)
    {
        // The ContainsKey check keeps Hashtable.Add from throwing when an add-on key repeats or
        // Load runs again.
        if (PlayerData.Instance.LevelForKey(unlockKey) > 0 && !addOns.ContainsKey(addOnKey))
        {
            CreateAddOn(addOnKey, position);
        }
    }

    void CreateAddOn(string addOnKey, int position)
    {
        GameObject newObject = Instantiate(addOnPrefab);
        AddOnMaker addOn = newObject.GetComponent<AddOnMaker>();
        AddOnDetail detail = Singleton<GameManager>.Instance.AddOnDetailForKey(addOnKey);

        addOn.posIndex = position;

        // The parent array is chosen by the detail's type, not by which unlock list the key came
        // from, and position indexes that array.
        if (detail.type == AddOnType.Condiment)
        {
            newObject.transform.parent = condimentPositions[position];
        }
        else
        {
            newObject.transform.parent = garnishPositions[position];
        }

		// Reset after parenting so the station sits exactly on its slot transform.
		newObject.transform.localPosition = Vector3.zero;

        if (detail.type == AddOnType.Condiment)
        {
            addOn.jar = addonList.AssetsForJar();
        }
        else
        {
            addOn.sack = addonList.AssetsForSack();
        }
        addOn.SetAddOnDetail(detail);

        addOns.Add(addOnKey, addOn);

        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        // Usage is stored per venue, e.g. venue 2 and CONDIMENT_1 give VENUE2_CONDIMENT_1;
        // SaveAddons writes the same format.
        string venueAddOnKey = "VENUE" + venueIndex + "_" + addOnKey;
        int used = PlayerData.Instance.LevelForKey(venueAddOnKey);
        addOn.SetUsed(used);

        unlockedAddons.Add(addOnKey);
    }

    public void SaveAddons()
    {
        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        // Only these six keys are written back; a station created under any other key keeps no
        // saved usage.
        string[] addOnKeys = new string[]{"GARNISH_1", "GARNISH_2", "GARNISH_3", "CONDIMENT_1", "CONDIMENT_2", "CONDIMENT_3"};
        foreach (string addOnKey in addOnKeys)
        {
            if (addOns.ContainsKey(addOnKey))
            {
                AddOnMaker addOn = (AddOnMaker)addOns[addOnKey];
                int used = addOn.UsedAddons();
                string venueAddOnKey = "VENUE" + venueIndex + "_" + addOnKey;
                PlayerData.Instance.SetKeyValue(venueAddOnKey, used);
            }
        }
    }
}

/// <summary>
/// Groups an add-on's price, restock and capacity upgrade levels into one value.
/// </summary>
public struct AddOnLevels
{
	public int priceLevel;
	public int restockLevel;
    public int capacityLevel;

    public AddOnLevels(int priceLevel, int restockLevel, int capacityLevel)
    {
        this.priceLevel = priceLevel;
        this.restockLevel = restockLevel;
        this.capacityLevel = capacityLevel;
    }
}
