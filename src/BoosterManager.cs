/*
 * Builds and tracks booster stations for the current venue. Load walks the venue's gem unlock
 * keys. For each unlocked booster it creates one prefab instance at the slot matching its list
 * index, restores the saved quantity and adds the key to a list for GameManager. AssetsToLoad
 * lists the bag bundle plus a thumbnail bundle for each unlocked booster. Tutorial events toggle
 * stations and set minimum fills, and SaveBoosters writes quantities back under the keys
 * CreateBooster reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bribedex;

public class BoosterManager : MonoBehaviour, IFrameLoad
{
    [SerializeField]
    private Transform[] positions;

    private List<string> unlockedBoosters;

    /// <summary>
    /// Maps booster keys to their BoosterMaker components; filled only by CreateBooster.
    /// </summary>
    private Hashtable boosters;

    [SerializeField]
    private GameObject boosterMakerPrefab;

    [SerializeField]
    private BoosterList boosterList;

    [SerializeField]
    private OrderAvailabilityList availabilityList;

	void Awake ()
    {
		boosters = new Hashtable();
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
        if (tutorialEvent.eventKey == "ActivateBoosters")
        {
            foreach (ActionKeyPair pair in tutorialEvent.table)
            {
                bool active;
                bool.TryParse(pair.value, out active);
                // An unreadable value leaves active false. An ALL pair sets every station and then
                // ends the loop, so pairs after it in the table are not applied.
                if (pair.key == "ALL")
                {
                    foreach (BoosterMaker maker in boosters.Values)
                    {
                        maker.canMake = active;
                    }
                    break;
                }

                BoosterMaker booster = (BoosterMaker)boosters[pair.key];
                booster.canMake = active;
            }
        }
        else if (tutorialEvent.eventKey == "BoosterFill")
        {
            foreach (ActionKeyPair pair in tutorialEvent.table.table)
            {
                // A value int.TryParse cannot read gives a minimum fill of 0; ALL applies the fill
                // to every created station.
                int fill = 0;
                int.TryParse(pair.value, out fill);
                if (pair.key == "ALL")
                {
                    foreach (BoosterMaker maker in boosters.Values)
                    {
                        maker.SetMinimumFill(fill);
                    }
                }
                else
                {
                    BoosterMaker booster = (BoosterMaker)boosters[pair.key];
                    booster.SetMinimumFill(fill);
                }
            }
        }
    }

    public void Load()
    {
        unlockedBoosters = new List<string>();

        // The index i is the slot index, so an empty entry leaves its position unused.
        unlockKeys = availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).gemKeys;
        for (int i = 0; i < unlockKeys.Length; i++)
        {
            if (unlockKeys[i] != string.Empty)
            {
                LoadBooster(unlockKeys[i], availabilityList.GetItemKey(unlockKeys[i]), i);
            }
        }

        Singleton<GameManager>.Instance.SetAvailableBoosters(unlockedBoosters);
    }

    public List<string> AssetsToLoad()
    {
        List<string> strings = new List<string>();
        strings.Add(boosterList.AssetsForBag().assetBundleName);
        // Uses the same unlock test as LoadBooster, so the listed thumbnails match the boosters
        // Load creates.
        foreach (string key in availabilityList.GetAvailableItems(PlayerData.Instance.GetCurrentVenue()).gemKeys)
        {
            if (PlayerData.Instance.LevelForKey(key) > 0)
            {
                BoosterDetail detail = Singleton<GameManager>.Instance.BoosterDetailForKey(availabilityList.GetItemKey(key));
                strings.Add(detail.thumbnail.assetBundleName);
            }
        }

        return strings;
    }

    /// <summary>
    /// Scratch field holding the gem key list while Load walks it.
    /// </summary>
    string[] unlockKeys;

    void LoadBooster(string unlockKey, string boosterKey, int position)
    {
        // The ContainsKey check keeps Hashtable.Add from throwing when a booster key repeats or
        // Load runs again.
        if (PlayerData.Instance.LevelForKey(unlockKey) > 0 && !boosters.ContainsKey(boosterKey))
        {
            CreateBooster(boosterKey, position);
        }
    }

    void CreateBooster(string boosterKey, int position)
    {
        GameObject newObject = Instantiate(boosterMakerPrefab);
        BoosterMaker booster = newObject.GetComponent<BoosterMaker>();
        Transform parent = positions[position];

        booster.posIndex = position;

        newObject.transform.parent = parent;
        newObject.transform.localPosition = Vector3.zero;

        booster.posIndex = position;

        BoosterDetail detail = Singleton<GameManager>.Instance.BoosterDetailForKey(boosterKey);
        booster.bag = boosterList.AssetsForBag();
        booster.SetBoosterDetail(detail);

        boosters.Add(boosterKey, booster);

        // Quantity is stored under the booster key plus _QUANTITY, not scoped by venue; e.g.
        // BOOSTER1 reads BOOSTER1_QUANTITY.
        int quantity = PlayerData.Instance.LevelForKey(boosterKey + "_QUANTITY");
        booster.SetQuantity(quantity);
        unlockedBoosters.Add(boosterKey);
    }

    public void SaveBoosters()
    {
        // Only these two boosters are saved, under the same _QUANTITY keys CreateBooster reads.
        string[] boosterKeys = new string[]{"BOOSTER1", "BOOSTER2"};
        foreach (string boosterKey in boosterKeys)
        {
            if (boosters.ContainsKey(boosterKey))
            {
                BoosterMaker booster = (BoosterMaker)boosters[boosterKey];
                int quantity = booster.GetQuantity();
                string quantityKey = boosterKey + "_QUANTITY";
                PlayerData.Instance.SetKeyValue(quantityKey, quantity);
            }
        }
    }
}
