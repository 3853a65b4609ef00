/*
 * Builds key lookups for shop items and groups when the asset is enabled, then links each group to
 * its descriptor and child items by key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "ShopItemList", menuName = "ScriptableObjects/ShopItemList")]
public class ShopItemList : JSONScriptableObject
{
	public List<ShopUpgradeItemGroup> upgradeGroups;
	public Hashtable groupsTable;

	public List<ShopUpgradeItem> upgradeItems;
	public Hashtable itemsTable;

	void OnEnable()
	{
		// Items are indexed first because the group loop resolves descriptorKey and childrenKeys
		// through itemsTable. A duplicate key makes Hashtable.Add throw, and a missing key yields
		// null.
		itemsTable = new Hashtable();
		foreach (ShopUpgradeItem item in upgradeItems)
		{
			itemsTable.Add(item.key, item);
			item.Initialize();
		}

		groupsTable = new Hashtable();
		foreach (ShopUpgradeItemGroup group in upgradeGroups)
		{
			groupsTable.Add(group.key, group);

			group.children = new List<ShopUpgradeItem>();
			group.descriptor = (ShopUpgradeItem)itemsTable[group.descriptorKey];

			foreach (string key in group.childrenKeys)
			{
				group.AddChild ((ShopUpgradeItem)itemsTable [key]);
			}
		}
	}

	public ShopUpgradeItem ItemForKey(string key)
	{
		return (ShopUpgradeItem)itemsTable [key];
	}

	public ShopUpgradeItemGroup GroupForKey(string key)
	{
		return (ShopUpgradeItemGroup)groupsTable [key];
	}
}
