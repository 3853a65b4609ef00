using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Editor;
using static Build;

public static partial class Prefabs
{
    /// <summary>The coin and gem store: its panel lists InAppList's packs under "Items".</summary>
    public static GameObject InAppFrame()
    {
        GameObject prefab = Prefab("InAppFrame");
        prefab.AddComponent<CanvasGroup>();
        InAppFrame frame = prefab.AddComponent<InAppFrame>();
        GameObject panel = Obj("InAppPanel", prefab.transform);
        Add<InAppPanel>(panel, ("inAppFrame", frame), ("title", Localized(panel.transform, "Title")),
            ("targetParent", Obj("Items", panel.transform).transform), ("inAppItemPrefab", InAppItem()));
        Add<InAppFrame>(prefab, ("identifier", "INAPPFRAME"), ("inAppPanel", panel.GetComponent<InAppPanel>()));
        return prefab;
    }

    /// <summary>One pack: its name, quantity and price.</summary>
    static GameObject InAppItem()
    {
        GameObject prefab = Prefab("InAppItem");
        Button buy = Obj("BuyButton", prefab.transform).AddComponent<Button>();
        // The placer is set up before the item, whose Awake uses it.
        InAppItem item = Add<InAppItem>(prefab, ("placer", Add<Lanretor.AssetLoader.AssetPlacer>(prefab)), ("itemName", Localized(prefab.transform, "Name")),
            ("coinsCount", Scenes.Label(prefab.transform, "Quantity", null)),
            ("itemPrice", Scenes.Label(prefab.transform, "Price", null)), ("buyButton", buy.gameObject.AddComponent<Image>()));
        buy.onClick.AddListener(item.DidPressBuyButton);
        return prefab;
    }

    /// <summary>The free offers: its panel lists InAppList's offers under "Offers" and opens its reward modal.</summary>
    public static GameObject OffersFrame()
    {
        GameObject prefab = Prefab("OffersFrame");
        prefab.AddComponent<CanvasGroup>();
        OffersFrame frame = prefab.AddComponent<OffersFrame>();
        GameObject panel = Obj("OffersPanel", prefab.transform);
        GameObject item = Prefab("OffersItem");
        OffersItem offer = Add<OffersItem>(item, ("itemName", Localized(item.transform, "Name")),
            ("coinsCount", Scenes.Label(item.transform, "Quantity", null)));
        Obj("BuyButton", item.transform).AddComponent<Button>().onClick.AddListener(offer.DidPressBuyButton);
        Add<OffersPanel>(panel, ("inAppFrame", frame), ("title", Localized(panel.transform, "Title")),
            ("targetParent", Obj("Offers", panel.transform).transform), ("inAppItemPrefab", item),
            ("purchaseModalPrefab", EarningModal()));
        Add<OffersFrame>(prefab, ("identifier", "OFFERSFRAME"), ("offersPanel", panel.GetComponent<OffersPanel>()));
        return prefab;
    }

    /// <summary>The reward modal: title, message and button texts set by key.</summary>
    static GameObject EarningModal()
    {
        GameObject prefab = Prefab("EarningModal");
        Add<EarningModal>(prefab, ("title", Scenes.Label(prefab.transform, "Title", "")),
            ("description", Scenes.Label(prefab.transform, "Message", "")),
            ("buttonText", Scenes.Label(prefab.transform, "Button", "")));
        return prefab;
    }

    public static GameObject RemoveAdsFrame()
    {
        GameObject prefab = Prefab("RemoveAdsFrame");
        prefab.AddComponent<CanvasGroup>();
        Scenes.Label(prefab.transform, "Title", "RemoveAds.Title");
        // The buy button's label is localized from its key, then shows the store's price once the frame starts.
        TextLocalizer buy = Obj("BuyButton", prefab.transform).AddComponent<TextLocalizer>();
        Set(buy, "m_Text", "RemoveAds.Buy");
        Add<RemoveAdsFrame>(prefab, ("buyButtonText", buy));
        return prefab;
    }

    /// <summary>The purchase result: title and message set by key.</summary>
    public static GameObject PurchaseFrame()
    {
        GameObject prefab = Prefab("PurchaseFrame");
        prefab.AddComponent<CanvasGroup>();
        Add<PurchaseFrame>(prefab, ("title", Localized(prefab.transform, "Title")), ("body", Localized(prefab.transform, "Message")));
        return prefab;
    }

    /// <summary>A Text whose key the code sets.</summary>
    static LocalizedText Localized(Transform parent, string name)
    {
        return Scenes.Label(parent, name, "").GetComponent<LocalizedText>();
    }
}
