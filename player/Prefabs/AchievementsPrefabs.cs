/*
 * Builds the statistics, achievements and quest reward frame prefabs. Each builder first makes the
 * child objects and the row or bar prefabs, then passes them to Add as field pairs. Add's
 * placeholder pass runs afterwards, skips those fields and fills only what is still unset. UI
 * events are hooked up only after the component that owns the handler exists, and FrameOn comes
 * last with the finished panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLocation;
using static Build;

public static partial class Prefabs
{
    /// <summary>The statistics: the venue dropdown (tells the panel), the list of stat rows, the graph and its three toggles.</summary>
    public static GameObject StatsFrame()
    {
        GameObject prefab = Prefab("StatsFrame");
        Transform t = prefab.transform;
        GameObject graph = Obj("Graph", t);
        RectTransform area = (RectTransform)Obj("GraphArea", graph.transform).transform;
        area.sizeDelta = new Vector2(520, 300);
        GameObject bar = Prefab("StatsBar");
        Add<StatsBar>(bar, ("amount", Plain(bar.transform, "BarAmount")), ("label", Plain(bar.transform, "BarDay")));
        GameObject row = Prefab("StatsItem");
        ((RectTransform)row.transform).sizeDelta = new Vector2(600, 60);
        Add<StatsItem>(row, ("categoryText", Localized(row.transform, "StatName")), ("scoreText", Plain(row.transform, "StatValue")));
        // AddComponent, unlike Add, runs no placeholder pass, so the dropdown's caption is set by
        // hand on the next line.
        Dropdown dropdown = Obj("VenueDropdown", t).AddComponent<Dropdown>();
        dropdown.captionText = Plain(dropdown.transform, "VenueShown");
        // GraphMaker is added inline on the graph object, and the component Add returns goes
        // straight into graphMaker; the three toggle fields receive Images, not Toggles.
        StatsPanel panel = Add<StatsPanel>(Obj("StatsPanel", t),
            ("dropdown", dropdown), ("maxDaysOnGraph", 7), ("statsItemPrefab", row),
            ("graphMaker", Add<GraphMaker>(graph, ("graphPosition", area), ("barPrefab", bar))),
            ("dailyStatTitle", Localized(t, "GraphTitle")),
            ("graphButtonActive", new AssetLocation("ui/statsui", "stats_graph_button_on")),
            ("graphButtonInactive", new AssetLocation("ui/statsui", "stats_graph_button_off")),
            ("coinsButton", GraphToggle(t, "CoinsGraphButton")), ("goodsButton", GraphToggle(t, "GoodsGraphButton")),
            ("customersButton", GraphToggle(t, "CustomersGraphButton")));
        dropdown.onValueChanged.AddListener(panel.VenueSelectionChanged);
        // Each Toggle sits on the same object as the Image stored in the panel field, so
        // GetComponent finds it; its onValueChanged passes the new bool state to the handler.
        panel.coinsButton.GetComponent<Toggle>().onValueChanged.AddListener(panel.ShowGraphCoins);
        panel.goodsButton.GetComponent<Toggle>().onValueChanged.AddListener(panel.ShowGraphGoods);
        panel.customersButton.GetComponent<Toggle>().onValueChanged.AddListener(panel.ShowGraphCustomers);
        FrameOn<StatsFrame>(prefab, "STATSFRAME", ("statsPanel", panel));
        return prefab;
    }

    /// <summary>
    /// Adds a Toggle and an Image to one new child and hands back the Image; the caller reaches the
    /// Toggle later through GetComponent.
    /// </summary>
    static Image GraphToggle(Transform parent, string name)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Toggle>();
        return go.AddComponent<Image>();
    }

    /// <summary>The achievements: a row a achievement (name, description, reward, progress bar, claim button, tick).</summary>
    public static GameObject AchievementsFrame()
    {
        GameObject prefab = Prefab("AchievementsFrame");
        GameObject row = Prefab("AchievementsItem");
        ((RectTransform)row.transform).sizeDelta = new Vector2(600, 120);
        Transform r = row.transform;
        row.AddComponent<AudioSource>();
        GameObject progress = Obj("Progress", r);
        // The claim curve holds the value 1 at both time 0 and time 1, so it evaluates flat across
        // that range.
        AchievementsItem item = Add<AchievementsItem>(row,
            ("name", Localized(r, "AchievementName")),
            ("description", Localized(r, "AchievementDescription")),
            ("rewardText", Plain(r, "Reward")),
            ("progressBarContainer", progress.AddComponent<Image>()),
            ("progressBar", Obj("ProgressFill", progress.transform).AddComponent<Image>()),
            ("claimButton", Scenes.Label(r, "ClaimButton", "Achievements.Claim").gameObject.AddComponent<Button>()),
            ("checkIcon", Scenes.Label(r, "Claimed", "Achievements.Claimed").gameObject.AddComponent<Image>()),
            ("claimCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1))));
        // Each of the eight fields is set by name after Add has already run, so Set replaces
        // whatever the placeholder pass put there. A name the item lacks makes Set throw an
        // ArgumentException.
        foreach (string part in new[] { "bronzeBurst", "bronzeGlow", "silverBurst", "silverGlow", "goldBurst", "goldGlow", "crystalBurst", "crystalGlow" }) {
            Set(item, part, ParticlePrefab(part));
        }
        ((Button)Get(item, "claimButton")).onClick.AddListener(item.DidPressClaim);
        AchievementsPanel panel = Add<AchievementsPanel>(Obj("AchievementsPanel", prefab.transform), ("achievementsItemPrefab", row));
        FrameOn<AchievementsFrame>(prefab, "ACHIEVEMENTSFRAME", ("achievementsPanel", panel));
        return prefab;
    }

    public static GameObject QuestRewardFrame()
    {
        return Frame<GoogleQuestRewardFrame>("QuestRewardFrame", null).gameObject;
    }
}
