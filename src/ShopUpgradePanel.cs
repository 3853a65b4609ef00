/*
 * Shows one shop upgrade, or a group of upgrades as several rows, with current and next values,
 * the price of one more level and a buy button. SetPanelData resets the three price totals, and
 * UpdateRatingRow adds the next-level price of each row below its maximum. UpdatePrices and
 * UpdateBuyButton then read those totals. Buying checks the totals against the player's balances
 * and goes through purchaseSource inside a start and end transaction pair, or else opens a
 * currency modal. Thumbnails not yet in memory are requested by bundle, counted in assetsToLoad,
 * and set once the last one arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Lanretor.AssetLoader;
using SmartLocalization;
using SmartLocalization.Editor;
using PotionPunch;
using PotionPunch.Managers;
using TalnoRa.UI;

public class ShopUpgradePanel : MonoBehaviour
{

    [SerializeField]
    private ShopFrame shopframe;
    [SerializeField]
    private ShopPanel shopPanel;
    [SerializeField]
    private LocalizedText titleText;
    [SerializeField]
    private Image thumbnail;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private LocalizedText buyButtonText;
    [SerializeField]
    private LocalizedText detailsText;
    [SerializeField]
    private GameObject purchaseModalPrefab;

    [SerializeField]
    private ShopPrice shopPriceRegular;
    [SerializeField]
    private ShopPrice shopPriceSmall;

    private ShopPrice shopPrice;

    //Data
    private int currentLevel;
    /// <summary>
    /// Next-level prices summed over every row not at its maximum; all three at zero means there is
    /// nothing left to buy.
    /// </summary>
    private float totalCoinPrice;
    private float totalRubyPrice;
    private float totalSapphirePrice;

    [SerializeField]
    private ShopRatingHandler ratings;

    private ShopUpgradeItemGroup itemGroup;
    private ShopUpgradeItem item;

    public IShopPurchase purchaseSource;
    public ShopThumbnailLoader loader;
    /// <summary>
    /// Number of thumbnail bundles requested but not yet loaded.
    /// </summary>
    private int assetsToLoad;
    public GameObject imageObj;

    void Start()
    {
        // The price widget is picked by aspect ratio, with 16:9 using the small one. Both start
        // hidden and UpdatePrices shows the chosen one, so it relies on Start having run first.
        if (PPDevice.RatioForSize(Screen.width, Screen.height) == Bribedex.Mobile.AspectRatio._16x9)
        {
            shopPriceRegular.gameObject.SetActive(false);
            shopPriceSmall.gameObject.SetActive(false);
            shopPrice = shopPriceSmall;
        }
        else
        {
            shopPriceRegular.gameObject.SetActive(false);
            shopPriceSmall.gameObject.SetActive(false);
            shopPrice = shopPriceRegular;
        }
    }

    void DidLoadTutorialEvent(TutorialActionEvent actionEvent)
    {
    }

    private void OnEnable()
    {
        Bribedex.Singleton<EventManager>.Instance.AddListener<TutorialActionEvent>(DidLoadTutorialEvent);
    }

    private void OnDisable()
    {
        if (Bribedex.Singleton<EventManager>.Instance != null)
        {
            Bribedex.Singleton<EventManager>.Instance.RemoveListener<TutorialActionEvent>(DidLoadTutorialEvent);
        }
    }

    public void ClearSelected()
    {
        imageObj.SetActive(false);
        // Both selections are cleared, so a later Refresh does nothing until new data is set.
        itemGroup = null;
        item = null;
        loader.Unload();
    }

    /// <summary>
    /// Set panel data given an item group to display
    /// </summary>
    /// <param name="itemGroup"></param>
    public void SetPanelData(ShopUpgradeItemGroup itemGroup)
    {
        imageObj.SetActive(true);
        this.itemGroup = itemGroup;
        this.item = null;

        currentLevel = PlayerData.Instance.LevelForKey(itemGroup.key);

        titleText.SetKey("ShopItems." + itemGroup.Title());

        // row setup
        ratings.SetRatingCount(itemGroup.children.Count);

        // A group shows one row per child and no description text.
        detailsText.gameObject.SetActive(false);

        // The totals are reset first because UpdateRatingRow adds to them for each row.
        totalCoinPrice = 0;
        totalRubyPrice = 0;
        totalSapphirePrice = 0;

        // progress setup
        for (int i = 0; i < itemGroup.children.Count; ++i)
        {
            ShopUpgradeItem childItem = itemGroup.children[i];
            int lvl = PlayerData.Instance.LevelForKey(childItem.key);
            UpdateRatingRow(childItem, lvl, i);
        }

        // The preview loads only for a non-empty key; otherwise any previous preview is unloaded.
        if (itemGroup.descriptor.previewKey != null && itemGroup.descriptor.previewKey.Length > 0)
        {
            loader.Load(itemGroup.descriptor.previewKey);
        }
        else
        {
            loader.Unload();
        }

        UpdatePrices();
        UpdateBuyButton();
    }

    /// <summary>
    /// Set panel data given an item to display
    /// </summary>
    /// <param name="item"></param>
    public void SetPanelData(ShopUpgradeItem item)
    {
        imageObj.SetActive(true);

        this.itemGroup = null;
        this.item = item;
        currentLevel = PlayerData.Instance.LevelForKey(item.key);

        titleText.SetKey("ShopItems." + item.Title());

        totalCoinPrice = 0;
        totalRubyPrice = 0;
        totalSapphirePrice = 0;

        // A single item uses one row and shows its description.
        ratings.SetRatingCount(1);

        detailsText.gameObject.SetActive(true);
        detailsText.SetKey("ShopDescription." + item.details);
        UpdateRatingRow(item, currentLevel, 0);

        if (item.previewKey != null && item.previewKey.Length > 0)
        {
            loader.Load(item.previewKey);
        }
        else
        {
            loader.Unload();
        }

        UpdatePrices();
        UpdateBuyButton();
    }

    private void UpdatePrices()
    {
        shopPrice.gameObject.SetActive(true);
        shopPrice.SetData(totalCoinPrice, totalRubyPrice, totalSapphirePrice);
    }

    private void UpdateBuyButton()
    {
        // The button is enabled if any total is above zero; for a group whose every child is at
        // maximum, all totals stay zero, so it turns grey and shows the max level text.
        if (totalCoinPrice > 0 || totalRubyPrice > 0 || totalSapphirePrice > 0)
        {
            buyButton.interactable = true;
            buyButtonText.localizedKey = "Shop.Purchase!";
            buyButtonText.GetComponent<Text>().color = Color.white;
        }
        else
        {
            buyButton.interactable = false;
            buyButtonText.localizedKey = "Shop.Max Level!";
            buyButtonText.GetComponent<Text>().color = new Color(0.7f, 0.7f, 0.7f);
        }
    }

    private void UpdateRatingRow(ShopUpgradeItem item, int currentLevel, int index)
    {
        // Slot 0 of the row holds the value at the current level.
        float val = item.ValueLevelProgress(currentLevel);

        //Current value
        ratings.SetValueForIndex(val, index, 0);

        //Next value
        if (currentLevel < item.maxLevel)
        {
            // Only below the maximum does slot 1 get the next level's value and that level's
            // prices get added; level 2 of 5 adds the level 3 prices, while level 5 of 5 adds
            // nothing.
            float hypo = item.ValueLevelProgress(currentLevel + 1);

            //Hypo value
            ratings.SetValueForIndex(hypo, index, 1);

            totalCoinPrice += item.UpgradePriceForLevel(currentLevel + 1);
            totalRubyPrice += item.UpgradeRubiesForLevel(currentLevel + 1);
            totalSapphirePrice += item.UpgradeSapphiresForLevel(currentLevel + 1);
        }

        //Thumbnail icon
        if (item.thumb != null)
        {
            Sprite thumb = AssetLoader.Instance.ObjectForKey<Sprite>(item.thumb.assetName, typeof(Sprite));
            ratings.SetSpriteForIndex(thumb, index);

            // A null sprite means the bundle is not loaded yet, so the row keeps the null sprite,
            // the counter rises and the bundle is requested.
            if (thumb == null)
            {
                ++assetsToLoad;
                AssetLoader.Instance.LoadAssetBundle(item.thumb.assetBundleName, DidLoadThumbBundle);
            }
        }
    }

    private void DidLoadThumbBundle(string bundlename)
    {
        // Only the callback that brings the counter back to zero refreshes anything.
        --assetsToLoad;
        // A group reloads its rows; a single item just takes its now loaded thumb.
        if (assetsToLoad == 0 && this.itemGroup != null)
        {
            ReloadThumbs(this.itemGroup);
        }
        else if (assetsToLoad == 0 && this.item != null)
        {
            ratings.SetSpriteForIndex(AssetLoader.Instance.ObjectForKey<Sprite>(this.item.thumb.assetName, typeof(Sprite)), 0);
        }
    }

    public void ReloadThumbs(ShopUpgradeItemGroup itemGroup)
    {
        // Reruns the row loop of SetPanelData and recomputes the totals, but leaves the title,
        // preview, price display and buy button as they are.
        currentLevel = PlayerData.Instance.LevelForKey(itemGroup.key);

        totalCoinPrice = 0;
        totalRubyPrice = 0;
        totalSapphirePrice = 0;

        // progress setup
        for (int i = 0; i < itemGroup.children.Count; ++i)
        {
            ShopUpgradeItem childItem = itemGroup.children[i];
            int lvl = PlayerData.Instance.LevelForKey(childItem.key);
            UpdateRatingRow(childItem, lvl, i);
        }
    }

    public void DidPressBuyButton()
    {
        // The purchase goes ahead only if all three balances cover their totals.
        if (PlayerData.Instance.CurrentCoins >= totalCoinPrice
            && PlayerData.Instance.CurrentRubies >= totalRubyPrice 
            && PlayerData.Instance.CurrentSapphires >= totalSapphirePrice)
        {
            if (itemGroup != null)
            {
                BuyMultipleLevels(itemGroup.children);
            }
            else
            {
                BuyLevel(item);
            }
        }
        else
        {
            // not enough coin - trigger modal
            GameObject go = GameObject.Instantiate(purchaseModalPrefab);
            // The modal goes under the shop panel with zero offsets, so its rect matches its
            // anchors.
            go.transform.SetParent(shopPanel.gameObject.transform);
            go.transform.localScale = Vector3.one;
            go.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            go.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            ShopPurchaseModal modal = go.GetComponent<ShopPurchaseModal>();
            modal.SetFrame(shopframe);
            
            // A coin shortfall gives the coin modal; otherwise it opens with Ruby, which the modal
            // shows as gems.
            if (PlayerData.Instance.CurrentCoins < totalCoinPrice)
            {
                modal.SetPurchaseData(CurrencyType.Coin);
            }
            else
            {
                modal.SetPurchaseData(CurrencyType.Ruby);
            }
        }
    }

    public void BuyMultipleLevels(List<ShopUpgradeItem> items)
    {
        // One transaction wraps every child, so each child rises one level within a single start
        // and end pair.
        purchaseSource.StartTransaction();

        foreach (ShopUpgradeItem childItem in items)
        {
            BuyItem(childItem);
        }

        purchaseSource.EndTransaction();
    }

    public void BuyLevel(ShopUpgradeItem item)
    {
        purchaseSource.StartTransaction();

        BuyItem(item);

        purchaseSource.EndTransaction();
    }

    private void BuyItem(ShopUpgradeItem item)
    {
        int lvl = PlayerData.Instance.LevelForKey(item.key);

        // A child already at maximum, or one purchaseSource refuses, is skipped; each other child
        // is bought at its next level.
        if (lvl < item.maxLevel && purchaseSource.CanBuyKey(item.key, lvl + 1))
        {
            purchaseSource.BuyKey(item.key, lvl + 1);
        }
    }

    /// <summary>
    /// Refresh the current view
    /// </summary>
    public void Refresh()
    {
        // Rebuilds the panel from whichever selection is set, with the group taking precedence.
        if (itemGroup != null)
        {
            SetPanelData(itemGroup);
        }
        else if(item != null)
        {
            SetPanelData(item);
        }
    }
}
