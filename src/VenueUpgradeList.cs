/*
 * Stores venue upgrade groups, each a bundle location with positioned items, and categories that
 * list group names per index. OnEnable builds key tables from both serialized lists.
 * EditGroupForKey and AddGroup work on the list directly. GroupForKey reads the table instead, so
 * it does not see a group added through AddGroup until the table is rebuilt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lanretor.AssetLocation;  

[CreateAssetMenu (fileName = "VenueUpgradeList", menuName = "ScriptableObjects/VenueUpgradeList")] 
[ExecuteInEditMode]
public class VenueUpgradeList : JSONScriptableObject {

    [SerializeField]
    List<VenueUpgradeGroup> upgradeGroups;

    Hashtable groupsTable;

    [SerializeField]
    List<VenueUpgradeCategory> categories;

    Hashtable categoriesTable;

    public VenueUpgradeGroup EditGroupForKey(string key) {
        // A linear scan over the serialized list returns the first group with the key, even one
        // added after OnEnable.
        foreach(VenueUpgradeGroup group in upgradeGroups) {
            if(group.upgradeKey == key) {
                return group;
            }
        }
        return null;
    }

    public void AddGroup(VenueUpgradeGroup group) {
        upgradeGroups.Add(group);
    }

    void OnEnable() {
        // A duplicate category key or group key makes Add throw while the tables are built.
        categoriesTable = new Hashtable();
        foreach(VenueUpgradeCategory category in categories) {
            categoriesTable.Add(category.key, category);
        }
        groupsTable = new Hashtable();
        foreach(VenueUpgradeGroup group in upgradeGroups) {
            groupsTable.Add(group.upgradeKey, group);
        }
    }

    public VenueUpgradeCategory CategoryForKey(string key) {
        if(categoriesTable.ContainsKey(key)) {
            return (VenueUpgradeCategory)categoriesTable[key];
        }
        return null;
    }

    public VenueUpgradeGroup GroupForKey(string key) {
        if(groupsTable.ContainsKey(key)) {
            return (VenueUpgradeGroup)groupsTable[key];
        }
        return null;
    }
}

[Serializable]
[ExecuteInEditMode]
public class VenueUpgradeGroup : BundleLocation{
    public string upgradeKey;

    public List<VenueUpgradeItem> items;

    public VenueUpgradeGroup() {
        // The constructor creates the item list so AddItem can be called on a new group right
        // away.
        items = new List<VenueUpgradeItem>();
    }

    public void AddItem(VenueUpgradeItem item) {
        items.Add(item);
    }
}

[Serializable]
[ExecuteInEditMode]
public class VenueUpgradeItem {
    public string assetName;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
    public int drawOrder;
}

[Serializable]
[ExecuteInEditMode]
public class VenueUpgradeCategory {
    public string key;
    
    [SerializeField]
    private List<VenueGroupCollection> groups;

    public VenueGroupCollection CollectionForIndex(int index) {
        // The index is 1-based: index 1 returns the first collection, and index 0 throws.
        return groups[index - 1];
    }
}

[Serializable]
[ExecuteInEditMode]
public class VenueGroupCollection {
    public List<string> groupNames;
}
