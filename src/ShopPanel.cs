using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// The list side of the upgrade shop. It lists the upgrades of one category (item upgrades or
/// venue upgrades), hands the selected one to the ShopUpgradePanel, and is that panel's
/// purchase source: a purchase spends the level's price and sets the item's level key in
/// PlayerData; the end of the transaction saves and refreshes the money bars and the panel.
/// A Grouped group is one entry; an Individual group lists each of its children as an entry.
/// </summary>
public class ShopPanel : MonoBehaviour, IShopPurchase {

    [SerializeField]
    private ShopItemList itemList;
    [SerializeField]
    private ShopItemList venueItemList;
    [SerializeField]
    private ShopUpgradePanel upgradePanel;

    /// <summary>
    /// Optional: parent of the list entries.
    /// </summary>
    [SerializeField]
    private Transform listContainer;
    /// <summary>
    /// Optional: one list entry, a Button with a Text below it.
    /// </summary>
    [SerializeField]
    private GameObject listItemPrefab;
    /// <summary>
    /// Optional: the category's heading.
    /// </summary>
    [SerializeField]
    private Text categoryText;

    public AudioSource didBuySfx;

    private class Entry {
        public ShopUpgradeItemGroup group;
        public ShopUpgradeItem item;
        public GameObject view;

        public string Title() {
            return group != null ? group.Title() : item.Title();
        }
    }

    private List<Entry> entries = new List<Entry>();
    private ShopItemCategory category = ShopItemCategory.Items;
    private int selectedIndex = -1;
    private int pendingIndex = -1;
    private bool started;

    private bool inTransaction;
    private List<string> boughtKeys = new List<string>();

    public ShopItemCategory Category { get { return category; } }

    public int SelectedIndex { get { return selectedIndex; } }

    void Awake() {
        if (upgradePanel != null && upgradePanel.purchaseSource == null) {
            upgradePanel.purchaseSource = this;
        }
    }

    /// <summary>
    /// The upgrade panel picks its price layout in its Start, so a selection asked for before the
    /// first frame (ShowShop sets the category right after instantiating) is shown once every
    /// Start of the frame has run.
    /// </summary>
    IEnumerator Start() {
        yield return null;
        started = true;
        if (pendingIndex >= 0) {
            SelectIndex(pendingIndex);
        }
    }

    /// <summary>
    /// Shows a category and selects its entry at index (for venues, the venue's index). An index
    /// outside the list selects the first entry.
    /// </summary>
    public void SetCategory(ShopItemCategory category, int index) {
        this.category = category;
        if (upgradePanel != null) {
            upgradePanel.purchaseSource = this;
        }
        BuildEntries();

        if (categoryText != null) {
            categoryText.text = Localized("Shop." + category.ToString(), category.ToString());
        }

        if (entries.Count == 0) {
            selectedIndex = -1;
            if (upgradePanel != null) {
                upgradePanel.ClearSelected();
            }
            return;
        }
        if (index < 0 || index >= entries.Count) {
            index = 0;
        }
        if (!started) {
            pendingIndex = index;
            return;
        }
        SelectIndex(index);
    }

    public void ShowItems() {
        SetCategory(ShopItemCategory.Items, 0);
    }

    public void ShowVenues() {
        SetCategory(ShopItemCategory.Venues, PlayerData.Instance.GetCurrentVenue());
    }

    public int EntryCount() {
        return entries.Count;
    }

    /// <summary>
    /// Selects the entry at index and shows it in the upgrade panel.
    /// </summary>
    public void SelectIndex(int index) {
        if (index < 0 || index >= entries.Count) {
            return;
        }
        selectedIndex = index;
        Entry entry = entries[index];

        if (upgradePanel != null) {
            if (entry.group != null) {
                upgradePanel.SetPanelData(entry.group);
            } else {
                upgradePanel.SetPanelData(entry.item);
            }
        }
        MarkShown(entry);
    }

    /// <summary>
    /// Selects the entry whose group or item has the key.
    /// </summary>
    public void SelectKey(string key) {
        for (int i = 0; i < entries.Count; i++) {
            Entry entry = entries[i];
            if ((entry.group != null && entry.group.key == key) || (entry.item != null && entry.item.key == key)) {
                SelectIndex(i);
                return;
            }
        }
    }

    #region IShopPurchase

    public void StartTransaction() {
        inTransaction = true;
        boughtKeys.Clear();
    }

    /// <summary>
    /// A level can be bought when it is the next one, within the item's max level, and every
    /// currency covers its price.
    /// </summary>
    public bool CanBuyKey(string key, int level) {
        ShopUpgradeItem item = ItemForKey(key);
        if (item == null) {
            return false;
        }
        if (level < 1 || level > item.maxLevel) {
            return false;
        }
        if (PlayerData.Instance.LevelForKey(key) >= level) {
            return false;
        }
        return PlayerData.Instance.CurrentCoins >= item.UpgradePriceForLevel(level)
            && PlayerData.Instance.CurrentRubies >= item.UpgradeRubiesForLevel(level)
            && PlayerData.Instance.CurrentSapphires >= item.UpgradeSapphiresForLevel(level);
    }

    /// <summary>
    /// Spends the level's price and sets the level. Outside a transaction it is committed at once.
    /// </summary>
    public void BuyKey(string key, int level) {
        ShopUpgradeItem item = ItemForKey(key);
        if (item == null) {
            Debug.LogWarning("ShopPanel: no upgrade item for key " + key);
            return;
        }

        float coins = item.UpgradePriceForLevel(level);
        int rubies = (int)item.UpgradeRubiesForLevel(level);
        int sapphires = (int)item.UpgradeSapphiresForLevel(level);

        if (coins > 0) {
            PlayerData.Instance.SpendCoins(coins);
            PlayerData.Instance.IncrementStat("STATS_COINS_SPENT_UPGRADES", (int)coins);
        }
        if (rubies > 0) {
            PlayerData.Instance.SpendRubyGems(rubies);
        }
        if (sapphires > 0) {
            PlayerData.Instance.SpendSapphireGems(sapphires);
        }
        PlayerData.Instance.SetKeyValue(key, level);
        boughtKeys.Add(key);

        if (!inTransaction) {
            Commit();
        }
    }

    public void EndTransaction() {
        inTransaction = false;
        Commit();
    }

    #endregion

    /// <summary>
    /// Saves what the transaction bought, tells the money bars, the tutorial and the panel.
    /// </summary>
    private void Commit() {
        if (boughtKeys.Count == 0) {
            return;
        }
        List<string> bought = new List<string>(boughtKeys);
        boughtKeys.Clear();

        PlayerManager.Instance.Save();
        EventManager.Instance.TriggerEvent(new RefreshCurrencyEvent());

        if (didBuySfx != null) {
            AudioManager.PlaySFX(didBuySfx);
        }

        foreach (string key in bought) {
            EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_BUY_" + key));
        }
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_BUY_UPGRADE"));

        if (upgradePanel != null) {
            upgradePanel.Refresh();
        }
        RefreshLabels();
    }

    private ShopItemList CurrentList() {
        return category == ShopItemCategory.Venues ? venueItemList : itemList;
    }

    /// <summary>
    /// Looks the key up in the shown list first, then in the other one.
    /// </summary>
    private ShopUpgradeItem ItemForKey(string key) {
        ShopItemList first = CurrentList();
        ShopItemList second = first == itemList ? venueItemList : itemList;
        ShopUpgradeItem item = FindItem(first, key);
        if (item == null) {
            item = FindItem(second, key);
        }
        return item;
    }

    private static ShopUpgradeItem FindItem(ShopItemList list, string key) {
        if (list == null || key == null) {
            return null;
        }
        if (list.itemsTable != null) {
            return list.itemsTable[key] as ShopUpgradeItem;
        }
        if (list.upgradeItems != null) {
            foreach (ShopUpgradeItem item in list.upgradeItems) {
                if (item != null && item.key == key) {
                    return item;
                }
            }
        }
        return null;
    }

    private void BuildEntries() {
        foreach (Entry old in entries) {
            if (old.view != null) {
                Destroy(old.view);
            }
        }
        entries.Clear();
        selectedIndex = -1;

        ShopItemList list = CurrentList();
        if (list == null || list.upgradeGroups == null) {
            return;
        }

        foreach (ShopUpgradeItemGroup group in list.upgradeGroups) {
            if (group == null) {
                continue;
            }
            if (group.type == ShopUpgradeItemGroupType.Grouped || group.children == null) {
                if (group.children != null && group.descriptor != null) {
                    entries.Add(new Entry { group = group });
                }
            } else {
                foreach (ShopUpgradeItem child in group.children) {
                    entries.Add(new Entry { item = child });
                }
            }
        }

        if (listItemPrefab != null && listContainer != null) {
            for (int i = 0; i < entries.Count; i++) {
                int index = i;
                GameObject view = Instantiate(listItemPrefab);
                view.transform.SetParent(listContainer);
                view.transform.localScale = Vector3.one;
                view.name = "ShopEntry" + i;
                entries[i].view = view;

                Button button = view.GetComponent<Button>();
                if (button != null) {
                    button.onClick.AddListener(() => SelectIndex(index));
                }
            }
            RefreshLabels();
        }
    }

    /// <summary>
    /// Each entry shows its title and its level, e.g. "Red Dispenser 2/5".
    /// </summary>
    private void RefreshLabels() {
        foreach (Entry entry in entries) {
            if (entry.view == null) {
                continue;
            }
            Text label = entry.view.transform.GetComponentInChildren<Text>();
            if (label == null) {
                continue;
            }
            string title = entry.Title();
            string text = Localized("ShopItems." + title, title);
            if (entry.item != null) {
                text += " " + PlayerData.Instance.LevelForKey(entry.item.key) + "/" + entry.item.maxLevel;
            }
            label.text = text;
        }
    }

    /// <summary>
    /// Remembers that the player has seen the entry, for the shop's "new" marks.
    /// </summary>
    private void MarkShown(Entry entry) {
        if (PlayerManager.Instance == null || ShopDisplayData.Instance == null) {
            return;
        }
        string key = entry.group != null ? entry.group.key : entry.item.key;
        if (key != null) {
            ShopDisplayData.Instance.shownItems[key] = 1;
        }
    }

    private static string Localized(string key, string fallback) {
        if (LanguageManager.Instance != null) {
            string value = LanguageManager.Instance.GetTextValue(key);
            if (value != null && value.Length > 0) {
                return value;
            }
        }
        return fallback;
    }
}
