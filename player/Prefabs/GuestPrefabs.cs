/*
 * Builds the guest and gacha mail frame prefabs, with their shared purchase modal and particle
 * prefabs. The guest frame is a horizontal, snapping EnhancedScroller fed a GuestItem cell and a
 * spacer cell, plus a buy button, a banner and a modal, all handed to GuestPanel. The GuestFrame
 * component is created once, as the panel's parentFrame. The later Add then reuses it, because Add
 * returns an existing component of that type. Both frames get their identifier through reflection
 * after Add.
 */
using EnhancedUI.EnhancedScroller;
using Lanretor.AssetLocation;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Prefabs
{
    /// <summary>The guests: a carousel of GuestItem cells between two spacers, the banner and the buy button.</summary>
    public static GameObject GuestFrame()
    {
        GameObject prefab = Prefab("GuestFrame");
        GameObject panelObject = Obj("GuestPanel", prefab.transform);
        // A carousel as wide as the screen that snaps the guest under its centre to the centre.
        EnhancedScroller scroller = Add<EnhancedScroller>(Obj("Scroller", panelObject.transform),
            ("scrollDirection", EnhancedScroller.ScrollDirectionEnum.Horizontal), ("snapping", true),
            ("snapWatchOffset", 0.5f), ("snapJumpToOffset", 0.5f), ("snapCellCenterOffset", 0.5f));
        ((RectTransform)scroller.transform).sizeDelta = new Vector2(1200, 600);
        // Add is used rather than AddComponent, so the ScrollRect's unset serialized references
        // also receive placeholders.
        Add<ScrollRect>(scroller.gameObject);
        scroller.gameObject.AddComponent<MenuSnapController>();
        GameObject currency = Obj("BuyButton", panelObject.transform);
        Add<CurrencyIcon>(currency, ("priceText", Scenes.Label(currency.transform, "Price", null)));
        GuestPanel panel = Add<GuestPanel>(panelObject,
            ("scroller", scroller),
            ("guestItemPrefab", GuestItemCell()),
            ("spacingPrefab", Prefab("GuestSpacing").AddComponent<EnhancedScrollerCellView>().gameObject),
            ("currency", currency.GetComponent<CurrencyIcon>()),
            ("bannerText", Obj("GuestName", panelObject.transform).AddComponent<TextLocalizer>()),
            ("modalPrefab", GuestModal()),
            ("parentFrame", prefab.AddComponent<GuestFrame>()));
        // Add's placeholder pass filled selectedItem with a child named after the field.
        // Destroying that child leaves the field comparing equal to null under Unity's object
        // equality.
        Object.DestroyImmediate(panel.selectedItem.gameObject);   // nothing is selected before the first snap
        prefab.AddComponent<CanvasGroup>();
        // GetComponent finds the GuestFrame added above as parentFrame, so this sets guestPanel
        // and guestAssets on that same component instead of adding a second one.
        GuestFrame frame = Add<GuestFrame>(prefab, ("guestPanel", panel),
            ("guestAssets", new BundleLocation { assetBundleName = "guests" }));
        // Set works through reflection and also searches base classes, so the identifier field
        // need not be declared on GuestFrame itself; an absent field throws.
        Set(frame, "identifier", "GUESTFRAME");
        Scenes.Label(Obj("GachaButton", prefab.transform).transform, "Title", "GuestUI.Gacha_Mail");
        return prefab;
    }

    /// <summary>The gacha mail: its price, and the guest that came.</summary>
    public static GameObject GachaFrame()
    {
        GameObject prefab = Prefab("GachaFrame");
        GameObject result = Obj("Result", prefab.transform);
        prefab.AddComponent<CanvasGroup>();
        GatchaMailFrame frame = Add<GatchaMailFrame>(prefab, ("modalPrefab", GuestModal()),
            ("costText", Scenes.Label(prefab.transform, "Cost", null)), ("resultContainer", result),
            ("guestNameText", Scenes.Label(result.transform, "GuestName", null)),
            ("guestRarityText", Scenes.Label(result.transform, "Rarity", null)),
            ("guestLevelText", Scenes.Label(result.transform, "Level", null)));
        Set(frame, "identifier", "GACHAFRAME");
        Scenes.Label(prefab.transform, "Title", "GuestUI.Gacha_Mail");
        return prefab;
    }

    /// <summary>A guest cell: its portrait with the level label, the rarity particles and the sprite mask.</summary>
    static GameObject GuestItemCell()
    {
        GameObject cell = Prefab("GuestItem");
        GameObject label = Obj("LevelPanel", cell.transform);
        GuestImagePortrait portrait = Add<GuestImagePortrait>(Obj("Portrait", cell.transform),
            ("rarityDetails", RarityDetails()),
            ("labelImage", label.AddComponent<Image>()),
            ("labelText", Scenes.Label(label.transform, "Level", null)));
        // backParticleRoot is not set explicitly, so it holds the placeholder child that the
        // placeholder pass created, and the SpriteMask goes on that child.
        portrait.backParticleRoot.gameObject.AddComponent<SpriteMask>();
        Add<GuestItem>(cell, ("portrait", portrait));
        return cell;
    }

    /// <summary>The rarity details, whose particle prefabs are the player's (a particle system each).</summary>
    static GuestRarityDetails RarityDetails()
    {
        // Loads the shared rarity asset from Resources and replaces both particle prefabs of every
        // entry with new ones; if the asset is missing, the loop throws.
        GuestRarityDetails details = Resources.Load<GuestRarityDetails>("GuestRarityDetails");
        foreach (GuestRarityDetail detail in details.rarityDetails) {
            detail.particleBackPrefab = ParticlePrefab("RarityBackParticle");
            detail.particleFrontPrefab = ParticlePrefab("RarityFrontParticle");
        }
        return details;
    }

    /// <summary>
    /// Only a ParticleSystem is added; unlike Particles, this makes a separate prefab with no
    /// renderer and no parent.
    /// </summary>
    static GameObject ParticlePrefab(string name)
    {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<ParticleSystem>();
        return prefab;
    }

    /// <summary>The modal offering the currency store when the player cannot pay.</summary>
    static GameObject GuestModal()
    {
        GameObject prefab = Prefab("GuestPurchaseModal");
        Transform t = prefab.transform;
        Add<GuestPurchaseModal>(prefab,
            ("title", Scenes.Label(t, "PurchaseTitle", "Purchase.Title").GetComponent<LocalizedText>()),
            ("description", Scenes.Label(t, "PurchaseDescription", "Purchase.Description").GetComponent<LocalizedText>()),
            ("buttonText", Scenes.Label(t, "PurchaseButton", "Purchase.Button").GetComponent<LocalizedText>()));
        return prefab;
    }
}
