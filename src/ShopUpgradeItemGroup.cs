using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A shop entry made of upgrade items. ShopItemList fills descriptor and children from the keys
/// when it loads.
/// </summary>
[Serializable]
public class ShopUpgradeItemGroup {

    public string key;
    public string title;
    public ShopUpgradeItemGroupType type;
    public string descriptorKey;
    public List<string> childrenKeys;

    [NonSerialized]
    public ShopUpgradeItem descriptor;
    [NonSerialized]
    public List<ShopUpgradeItem> children;

    public ShopUpgradeItemGroup() {
        childrenKeys = new List<string>();
        children = new List<ShopUpgradeItem>();
    }

    /// <summary>
    /// Builds the group from one MiniJSON "items" entry; the caller adds the children's keys.
    /// </summary>
    public ShopUpgradeItemGroup(Dictionary<string, object> data) : this() {
        object value;
        if (data.TryGetValue("key", out value) && value != null) {
            key = Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        if (data.TryGetValue("title", out value) && value != null) {
            title = Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        descriptorKey = key;
        type = ShopUpgradeItemGroupType.Grouped;
        if (data.TryGetValue("type", out value) && value != null) {
            string typeString = Convert.ToString(value, CultureInfo.InvariantCulture);
            int typeIndex;
            ShopUpgradeItemGroupType parsed;
            if (int.TryParse(typeString, out typeIndex)) {
                type = (ShopUpgradeItemGroupType)typeIndex;
            } else if (Enum.TryParse(typeString, true, out parsed)) {
                type = parsed;
            }
        }
    }

    /// <summary>
    /// A key that names no item leaves a hole in the list; it is skipped.
    /// </summary>
    public void AddChild(ShopUpgradeItem item) {
        if (children == null) {
            children = new List<ShopUpgradeItem>();
        }
        if (item == null) {
            Debug.LogWarning("ShopUpgradeItemGroup " + key + ": a child key names no upgrade item");
            return;
        }
        children.Add(item);
    }

    public string Title() {
        if (title != null && title.Length > 0) {
            return title;
        }
        if (descriptor != null) {
            return descriptor.Title();
        }
        return key;
    }
}
