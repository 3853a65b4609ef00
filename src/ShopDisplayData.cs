/*
 * Tracks shop items that have been shown, in a Hashtable that PlayerData.ChangePlayerData replaces
 * on load.
 */
using System;
using System.Collections;

[Serializable]
public class ShopDisplayData {

    public Hashtable shownItems;

    public ShopDisplayData() {
        shownItems = new Hashtable();
    }

    public static ShopDisplayData Instance { get { return PlayerManager.Instance.ShopDisplayData; } }
}
