using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;

/// <summary>
/// Decorates the shop for the current venue and its upgrades. The venue's background comes from
/// VenueData.background (its bundle is loaded by GameManager). Each venue upgrade key
/// (DURATION_VENUE{v}, PATIENCE_VENUE{v}, TIP_VENUE{v}, ARRIVAL_VENUE{v}; levels start at 1) names a
/// VenueUpgradeCategory of the VenueUpgradeList; the collection for the level lists the groups of
/// sprites to place, each group one asset bundle with its items (asset, position, rotation, scale,
/// draw order). As with Counter, AssetsToLoad runs first and chooses what Load places.
/// </summary>
public class VenueManager : MonoBehaviour, IFrameLoad {
    private static readonly string[] upgradeKeys = { "DURATION_VENUE", "PATIENCE_VENUE", "TIP_VENUE", "ARRIVAL_VENUE" };

    [SerializeField]
    private VenueUpgradeList upgradeList;
    [SerializeField]
    private VenueList venueList;

    [SerializeField]
    private SpriteRenderer background;

    /// <summary>
    /// Parent of the placed sprites; this object when not set.
    /// </summary>
    [SerializeField]
    private Transform decorationRoot;

    private List<VenueUpgradeGroup> currentGroups = new List<VenueUpgradeGroup>();
    private List<GameObject> placed = new List<GameObject>();

    public List<string> AssetsToLoad() {
        currentGroups = GroupsForCurrentLevels();

        List<string> keys = new List<string>();
        foreach (VenueUpgradeGroup group in currentGroups) {
            if (!keys.Contains(group.assetBundleName)) {
                keys.Add(group.assetBundleName);
            }
        }
        return keys;
    }

    public void Load() {
        LoadBackground();

        // A second Load replaces the decoration of the first.
        foreach (GameObject go in placed) {
            if (go != null) {
                Destroy(go);
            }
        }
        placed.Clear();

        Transform root = decorationRoot != null ? decorationRoot : transform;
        foreach (VenueUpgradeGroup group in currentGroups) {
            if (group.items == null) {
                continue;
            }
            foreach (VenueUpgradeItem item in group.items) {
                GameObject go = new GameObject(item.assetName, typeof(SpriteRenderer));
                go.transform.SetParent(root);
                go.transform.localPosition = item.position;
                go.transform.localRotation = Quaternion.Euler(item.rotation);
                go.transform.localScale = item.scale;

                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                sr.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(item.assetName, typeof(Sprite));
                sr.sortingOrder = item.drawOrder;

                placed.Add(go);
            }
        }
    }

    private void LoadBackground() {
        if (background == null || venueList == null) {
            return;
        }
        VenueData venue = venueList.GetVenueForIndex(PlayerData.Instance.GetCurrentVenue());
        if (venue.background != null && venue.background.assetName != null && venue.background.assetName.Length > 0) {
            background.sprite = AssetLoader.Instance.ObjectForKey<Sprite>(venue.background.assetName, typeof(Sprite));
        }
    }

    /// <summary>
    /// The groups of every upgrade of the current venue at its level. Keys without a category,
    /// levels below 1 and group names that are not in the list are skipped.
    /// </summary>
    private List<VenueUpgradeGroup> GroupsForCurrentLevels() {
        List<VenueUpgradeGroup> groups = new List<VenueUpgradeGroup>();
        if (upgradeList == null) {
            return groups;
        }

        int venueIndex = PlayerData.Instance.GetCurrentVenue();
        foreach (string upgradeKey in upgradeKeys) {
            string key = upgradeKey + venueIndex;
            VenueUpgradeCategory category = upgradeList.CategoryForKey(key);
            int level = PlayerData.Instance.LevelForKey(key);
            if (category == null || level < 1) {
                continue;
            }

            VenueGroupCollection collection = category.CollectionForIndex(level);
            if (collection == null || collection.groupNames == null) {
                continue;
            }
            foreach (string groupName in collection.groupNames) {
                VenueUpgradeGroup group = upgradeList.GroupForKey(groupName);
                if (group != null && !groups.Contains(group)) {
                    groups.Add(group);
                }
            }
        }
        return groups;
    }
}
