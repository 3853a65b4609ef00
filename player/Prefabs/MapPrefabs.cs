/*
 * Builds the map's frame prefabs and the coin burst, and holds Plain, the keyless label helper
 * that the other prefab builders also use. Each builder creates and names the child objects a
 * frame needs, then passes them as field pairs to Add or FrameOn, so only the fields left out get
 * placeholders. The venue card groups its labels under main, info, unlock and coming-soon panels.
 * The top bar gives each currency bar its own tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalnoRa.UI;
using static Build;

/// <summary>The map's frames: the venue card, the top bar, the map buttons and the boost offer.</summary>
public static partial class Prefabs
{
    /// <summary>A Text that the code fills (no key).</summary>
    static Text Plain(Transform parent, string name)
    {
        // Passes a null key, so the label gets no localization key.
        return Scenes.Label(parent, name, null);
    }

    /// <summary>The coin layer's burst: particles (an Image and a CurrencyItem) that fly to the top bar's targets.</summary>
    public static GameObject CurrencyBurst()
    {
        GameObject particle = Prefab("CurrencyParticle");
        particle.AddComponent<Image>();
        Add<CurrencyItem>(particle, ("animator", particle.AddComponent<Animator>()));
        // One linear curve instance runs from 0 at time 0 to 1 at time 1 (0.5 at 0.5). All six
        // curve fields share it, so a change to it reaches every one of them.
        AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
        GameObject burst = Prefab("CurrencyBurst");
        Add<CurrencyBurst>(burst, ("particlePrefab", particle), ("awayMoveCurve", curve), ("awayAnimCurve", curve),
            ("awayEaseCurve", curve), ("towardMoveCurve", curve), ("towardAnimCurve", curve), ("towardEaseCurve", curve));
        return burst;
    }

    /// <summary>The venue card: coming soon, unlocked (goals, stats, high score, Play) or locked (prices, day rule).</summary>
    public static GameObject VenueFrame()
    {
        GameObject prefab = Prefab("VenueFrame");
        // The frame component is added first, so the same instance can fill both venueFrame and
        // frame on the panel.
        VenueFrame frame = prefab.AddComponent<VenueFrame>();
        Transform t = prefab.transform;
        GameObject main = Obj("MainPanel", t), soon = Obj("ComingSoonPanel", t);
        GameObject info = Obj("InfoPanel", main.transform), unlock = Obj("UnlockPanel", main.transform);
        Scenes.Label(soon.transform, "ComingSoon", "Venue.ComingSoon");
        List<GoalItem> goals = new List<GoalItem>();
        // Builds three goal rows named Goal1 to Goal3 (i plus 1), each a text from Localized plus
        // a fill Image; the Filled type makes the image show progress through its fillAmount.
        for (int i = 0; i < 3; i++) {
            goals.Add(new GoalItem { goalText = Localized(info.transform, "Goal" + (i + 1)).GetComponent<Text>(),
                goalProgressFill = Obj("Goal" + (i + 1) + "Fill", info.transform).AddComponent<Image>() });
            goals[i].goalProgressFill.type = Image.Type.Filled;
        }
        // Each currency gets a container with its text inside, and the two are passed as separate
        // fields.
        GameObject coins = Obj("CoinPrice", unlock.transform), rubies = Obj("RubyPrice", unlock.transform), sapphires = Obj("SapphirePrice", unlock.transform);
        VenuePanel panel = Add<VenuePanel>(Obj("VenuePanel", t),
            ("venueFrame", frame), ("frame", frame),
            ("venueName", Plain(t, "VenueTitle")),
            ("mainPanel", main), ("comingSoonPanel", soon), ("infoPanel", info), ("unlockPanel", unlock),
            ("descriptionText", Plain(unlock.transform, "Description")),
            ("coinPriceContainer", coins), ("coinPriceText", Plain(coins.transform, "Coins")),
            ("rubyPriceContainer", rubies), ("rubyPriceText", Plain(rubies.transform, "Rubies")),
            ("sapphirePriceContainer", sapphires), ("sapphirePriceText", Plain(sapphires.transform, "Sapphires")),
            ("dayConditionText", Scenes.Label(unlock.transform, "DayCondition", "Venue.DayCondition")),
            ("customersStat", Plain(info.transform, "Customers")), ("earningsStat", Plain(info.transform, "Earnings")),
            ("daysStat", Plain(info.transform, "Days")), ("highScoreText", Plain(info.transform, "HighScore")),
            ("goalItems", goals), ("purchaseModalPrefab", ShopPurchaseModal()));
        FrameOn<VenueFrame>(prefab, null, ("panel", panel));
        return prefab;
    }

    /// <summary>The top bar (tag CoinFrame): the coin, ruby and sapphire bars, each the target of its currency bursts.</summary>
    public static GameObject MapCoinsFrame()
    {
        GameObject prefab = Prefab("MapCoinsFrame");
        // Unity throws if a tag is not defined in the project; this applies to this tag and to the
        // three passed to MapMoneyBar.
        prefab.tag = "CoinFrame";
        FrameOn<CoinFrame>(prefab, null,
            ("coinsBar", MapMoneyBar(prefab.transform, "CoinBar", "CoinBalance", "CoinTarget")),
            ("rubyBar", MapMoneyBar(prefab.transform, "RubyBar", "RubyBalance", "RubyTarget")),
            ("sapphireBar", MapMoneyBar(prefab.transform, "SapphireBar", "SapphireBalance", "SapphireTarget")));
        return prefab;
    }

    /// <summary>
    /// Creates a tagged bar with an AudioSource and a balance text, then adds ShopMoneyBar with
    /// that text as priceText.
    /// </summary>
    static ShopMoneyBar MapMoneyBar(Transform parent, string name, string textName, string tag)
    {
        GameObject bar = Obj(name, parent, tag);
        bar.AddComponent<AudioSource>();
        return Add<ShopMoneyBar>(bar, ("priceText", Plain(bar.transform, textName)));
    }

    /// <summary>The map's buttons and badges (MAPFRAME).</summary>
    public static GameObject MapUIFrame()
    {
        GameObject prefab = Prefab("MapUIFrame");
        Transform t = prefab.transform;
        GameObject upgrades = Obj("UpgradesBadge", t), achievements = Obj("AchievementsBadge", t), daily = Obj("DailyBadge", t);
        foreach (GameObject badge in new[] { upgrades, achievements, daily }) badge.AddComponent<Animator>();
        // Each badge's count is a Plain text under that badge, and the daily badge carries both a
        // check child and an exclamation child; the two shop lists come from different paths.
        FrameOn<Lanretor.UI.MapFrame>(prefab, "MAPFRAME",
            ("upgradesNotif", upgrades), ("upgradesNotifText", Plain(upgrades.transform, "UpgradesCount")),
            ("achvNotif", achievements), ("achvNotifText", Plain(achievements.transform, "AchievementsCount")),
            ("shopItemList", ShopItems("Shop/ShopItems")), ("venueItemList", ShopItems("Shop/VenueShopItems")),
            ("dailyTaskNotif", daily), ("dailyTaskCheck", Obj("DailyCheck", daily.transform)), ("dailyTaskExclam", Obj("DailyExclam", daily.transform)));
        return prefab;
    }

    /// <summary>The boost offer: watch an ad or pay gems, then the result.</summary>
    public static GameObject WatchAdFrame()
    {
        GameObject prefab = Prefab("WatchAdFrame");
        Transform t = prefab.transform;
        // The three modals are siblings under the frame, each holding its own text from Localized.
        GameObject main = Obj("MainModal", t), gems = Obj("UseGemsModal", t), notif = Obj("NotifModal", t);
        FrameOn<WatchAdFrame>(prefab, null,
            ("mainModal", main), ("useGemsModal", gems), ("notifModal", notif),
            ("venueNameLabel", Localized(main.transform, "BoostVenue")), ("gemCost", Localized(main.transform, "GemCost")),
            ("useGemsText", Localized(gems.transform, "GemAsk")), ("notifText", Localized(notif.transform, "BoostNotice")));
        return prefab;
    }
}
