/*
 * Writes the sprites under this object into a venue upgrade group keyed by the object's name,
 * replacing whatever items the group held before; it also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VenueGroupSaver : MonoBehaviour {

    private string groupName;
    public string bundlename;
    public VenueUpgradeList upgradeList;


	public void SaveToGroup () {
        groupName = name;


        if (upgradeList == null)
        {
            Debug.Log("upgrade list not found");
            return;
        }

        //look for group
        VenueUpgradeGroup group = upgradeList.EditGroupForKey(groupName);
        if (group == null)
        {
            group = new VenueUpgradeGroup();
            upgradeList.AddGroup(group);
        }
        group.upgradeKey = groupName;
        group.assetBundleName = bundlename;
        // Clearing first makes a repeated save overwrite the group instead of appending
        // duplicates.
        group.items.Clear();

        //add items to selected group
        SpriteRenderer[] spriteObjects = gameObject.GetComponentsInChildren<SpriteRenderer>();
        // Includes a renderer on this object itself, and each item stores its transform relative
        // to its own parent, which is this object only for direct children.
        foreach (SpriteRenderer spriteRenderer in spriteObjects)
        {
            VenueUpgradeItem item = new VenueUpgradeItem();
            item.assetName = spriteRenderer.sprite.name;
            item.position = spriteRenderer.transform.localPosition;
            item.rotation = spriteRenderer.transform.localRotation.eulerAngles;
            item.scale = spriteRenderer.transform.localScale;
            item.drawOrder = spriteRenderer.sortingOrder;

            group.AddItem(item);
        }
	}
}
