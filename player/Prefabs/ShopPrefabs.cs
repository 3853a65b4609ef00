using System;
using System.Collections.Generic;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Prefabs
{
    /// <summary>The upgrade shop: the list of the Items or Venues category (ShopPanel) and the selected upgrade's
    /// panel with its title, details, rating rows, price, preview and buy button.</summary>
    public static GameObject ShopFrame()
    {
        GameObject root = Prefab("ShopFrame");
        ShopFrame frame = root.AddComponent<ShopFrame>();
        GameObject panelObject = Obj("ShopPanel", root.transform);
        ShopPanel panel = panelObject.AddComponent<ShopPanel>();

        GameObject upgradeObject = Obj("UpgradePanel", root.transform);
        GameObject buy = Obj("BuyButton", upgradeObject.transform);
        GameObject preview = Obj("Preview", upgradeObject.transform);
        ShopUpgradePanel upgrade = Add<ShopUpgradePanel>(upgradeObject,
            ("shopframe", frame), ("shopPanel", panel),
            ("titleText", Localized(upgradeObject.transform, "Title")),
            ("detailsText", Localized(upgradeObject.transform, "Details")),
            ("buyButton", buy.AddComponent<Button>()),
            ("buyButtonText", Scenes.Label(buy.transform, "Label", "Shop.Purchase!").GetComponent<LocalizedText>()),
            ("purchaseModalPrefab", ShopPurchaseModal()),
            ("shopPriceRegular", ShopPrice(upgradeObject.transform, "Price")),
            ("shopPriceSmall", ShopPrice(upgradeObject.transform, "PriceSmall")),
            ("ratings", Add<ShopRatingHandler>(Obj("Ratings", upgradeObject.transform), ("shopRatingPrefab", ShopRatingRow()))),
            ("loader", Add<ShopThumbnailLoader>(preview)), ("imageObj", preview));

        Add<ShopPanel>(panelObject,
            ("itemList", ShopItems("Shop/ShopItems")), ("venueItemList", ShopItems("Shop/VenueShopItems")),
            ("upgradePanel", upgrade), ("listContainer", Obj("List", panelObject.transform).transform),
            ("listItemPrefab", ShopEntry()), ("categoryText", Scenes.Label(panelObject.transform, "Category", null)));
        FrameOn<ShopFrame>(root, "SHOPFRAME", ("shopPanel", panel));
        return root;
    }

    /// <summary>A shop list as the editor's ConvertToJSON made it from the JSON of "definitions" and "items" (a
    /// TextAsset in Resources); the copy is the asset as the game loads it, whose OnEnable builds the tables.</summary>
    public static ShopItemList ShopItems(string path)
    {
        ConvertToJSON convert = Prefab("ConvertToJSON").AddComponent<ConvertToJSON>();
        convert.itemList = (ShopItemList)Activator.CreateInstance(typeof(ShopItemList), true);
        convert.jsonAsset = Resources.Load<TextAsset>(path);
        convert.LoadJSON();
        ShopItemList list = UnityEngine.Object.Instantiate(convert.itemList);
        list.name = path.Substring(path.LastIndexOf('/') + 1);
        return list;
    }

    /// <summary>One entry of the shop's list: a button with its label.</summary>
    static GameObject ShopEntry()
    {
        GameObject entry = Prefab("ShopEntry");
        entry.AddComponent<Button>();
        Scenes.Label(entry.transform, "Label", null);
        return entry;
    }

    /// <summary>The price in coins, rubies and sapphires: each a container with its amount.</summary>
    static ShopPrice ShopPrice(Transform parent, string name)
    {
        GameObject price = Obj(name, parent);
        List<(string, object)> fields = new List<(string, object)>();
        foreach (string currency in new[] { "Coin", "Ruby", "Sapphire" }) {
            GameObject container = Obj(currency + "s", price.transform);
            fields.Add((currency.ToLower() + "PriceContainer", container));
            fields.Add((currency.ToLower() + "PriceText", Scenes.Label(container.transform, currency + "Price", null)));
        }
        return Add<ShopPrice>(price, fields.ToArray());
    }

    /// <summary>A rating row: the current and the next level's bar, and the item's thumbnail.</summary>
    static GameObject ShopRatingRow()
    {
        GameObject row = Prefab("RatingRow");
        Image[] bars = { Obj("Current", row.transform).AddComponent<Image>(), Obj("Next", row.transform).AddComponent<Image>() };
        Add<ShopRatingRow>(row, ("ratings", bars));
        return row;
    }

    /// <summary>The "not enough coins / gems" modal; the upgrade panel tells it its frame.</summary>
    static GameObject ShopPurchaseModal()
    {
        GameObject modal = Prefab("ShopPurchaseModal");
        ShopPurchaseModal component = modal.AddComponent<ShopPurchaseModal>();
        Set(component, "title", Scenes.Label(modal.transform, "Title", "Purchase.Title").GetComponent<LocalizedText>());
        Set(component, "description", Scenes.Label(modal.transform, "Description", "Purchase.Description").GetComponent<LocalizedText>());
        Set(component, "buttonText", Scenes.Label(modal.transform, "Button", "Purchase.Button").GetComponent<LocalizedText>());
        return modal;
    }
}
