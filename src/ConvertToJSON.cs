using System.Collections.Generic;
using UnityEngine;
using Lanretor.AssetLoader;

[ExecuteInEditMode]
public class ConvertToJSON : MonoBehaviour {
    public ShopItemList itemList;
    public TextAsset jsonAsset;
    /// <summary>
    /// Rebuilds both lists on itemList from the JSON asset.
    /// </summary>
    public void Process() {
        Debug.Log("PROCESS");
        LoadJSON();
    }
    public void LoadJSON() {
        // Read our strings
        var dic = MiniJSON.Json.Deserialize(jsonAsset.text) as Dictionary<string, object>;

        // Throws if "definitions" or "items" is missing; a value of the wrong type becomes null
        // and fails in the loop.
        var defs = dic["definitions"] as List<object>;

        // Add all upgrade items
        var items = dic["items"] as List<object>;

        // Replacing the lists drops any entries made before, so an import never adds to old ones.
        itemList.upgradeItems = new List<ShopUpgradeItem>();
        itemList.upgradeGroups = new List<ShopUpgradeItemGroup>();

        foreach (var definition in defs) {
            var itemData = definition as Dictionary<string, object>;        // Get the elements of one item
            var upgradeItem = new ShopUpgradeItem(itemData);              // Use the new, generic ShopUpgradeItem constructor.
            itemList.upgradeItems.Add(upgradeItem);                    // Add it to the upgrade items list
        }

        // Add all upgrade item groups
        foreach (var item in items) {
            var groupData = item as Dictionary<string, object>;        // Get the elements of one item
            var group = new ShopUpgradeItemGroup(groupData);      // Use the new, generic ShopUpgradeItemGroup constructor.
            group.childrenKeys = new List<string>();                // Init the list for its child items
            itemList.upgradeGroups.Add(group);                         // Add it to the upgrade item groups list
            // The description is looked up with the group's own key.
            group.descriptorKey = group.key;                        // Set the key for finding its description

            var children = (List<object>)groupData["children"];            // Get the list of elements for its children
            foreach (var child in children) {
                // Every child entry must be a string, or the cast throws.
                var childKey = (string)child;                // Next two simply adds the children key to its child keys list
                group.childrenKeys.Add(childKey);
            }

        }
    }
}
