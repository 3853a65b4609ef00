using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Editor;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// The map hub: its bundle loader, the top bar and the map frame pushed after loading (the venue frame over them
    /// when the scene is entered for a venue), a MapVenue with its label for each venue, and the map's helpers.
    /// </summary>
    static void MapScene()
    {
        Add<FrameLoader>(Obj("MapFrameLoader"), ("assetsToLoad", new List<string> { "map_venues" }));
        Add<PushFrame>(Obj("PushCoinFrame"), ("prefab", Prefabs.MapCoinsFrame()));
        Add<PushFrame>(Obj("PushFrame"), ("prefab", Prefabs.MapUIFrame()), ("venuePrefab", Prefabs.VenueFrame()));
        // Venue 0 last, so that a press on a MapVenue or MapVenueLabel reaches the first venue.
        for (int i = 4; i >= 0; i--) MapVenuePin(i);
        Add<TutorialLoader>(Obj("TutorialLoader"));
        GameObject blur = Obj("BlurShaderPanel", null, "BlurBackground");
        Add<BlurShaderPanel>(blur, ("image", blur.AddComponent<Image>()));
        Add<PPCurrencySpawner>(Obj("CoinLayer", null, "CoinLayer"), ("burstPrefab", Prefabs.CurrencyBurst()));
        Add<LoadingIndicator>(Obj("LoadingIndicator", null, "LoadingIndicator"));
    }

    /// <summary>"Venue{i}": the venue's collider (a tap opens its frame) and its label: name, goal progress, boosts, locks.</summary>
    static void MapVenuePin(int index)
    {
        string name = "Venue" + index;
        GameObject go = Obj(name);
        BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
        MapVenue venue = go.AddComponent<MapVenue>();
        Transform label = Obj(name + "Label", go.transform).transform;
        MapVenueLabel mapLabel = Add<MapVenueLabel>(label.gameObject, ("mapVenue", venue),
            ("mapLabel", Label(label, name + "Name", "").GetComponent<LocalizedText>()),
            ("mapLabelBoosted", Label(label, name + "NameBoosted", "").GetComponent<LocalizedText>()),
            ("progressText", Label(label, name + "Progress", null)),
            ("boostQtyText", Label(label, name + "Boosts", null)),
            ("boostQtyLabel", Label(label, name + "BoostWord", "").GetComponent<LocalizedText>()),
            ("lockImageActive", Obj(name + "Lock", label).AddComponent<Image>()),
            ("lockImageInactive", Obj(name + "LockClosed", label).AddComponent<Image>()));
        Add<MapVenue>(go, ("venueIndex", index), ("venueCollider", collider), ("label", mapLabel));
    }
}
