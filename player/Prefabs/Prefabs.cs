using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// The prefabs that the game's code instantiates: frames, items and the Resources and bundle prefabs that the code
/// asks for components.
/// </summary>
public static partial class Prefabs
{
    static readonly Dictionary<string, GameObject> provided = new Dictionary<string, GameObject>();

    /// <summary>Resources.Load and the asset loader's bundle prefabs: a blank prefab named by its path.</summary>
    public static Object Provide(string path)
    {
        GameObject prefab;
        if (!provided.TryGetValue(path, out prefab) || prefab == null) {
            prefab = path.StartsWith("Tutorial/") ? TutorialPrefab(path) : path == "RuneEffect" ? RuneEffect(path) : Prefab(path);
            prefab.AddComponent<Animator>();
            provided[path] = prefab;
        }
        return prefab;
    }

    /// <summary>A frame prefab: the frame component with its identifier, and its fields filled.</summary>
    public static T Frame<T>(string name, string identifier, params (string, object)[] fields) where T : Lanretor.UI.Frame
    {
        return FrameOn<T>(Prefab(name), identifier, fields);
    }

    /// <summary>Frame&lt;T&gt; on a prefab whose parts are made first.</summary>
    static T FrameOn<T>(GameObject prefab, string identifier, params (string, object)[] fields) where T : Lanretor.UI.Frame
    {
        prefab.AddComponent<CanvasGroup>();
        T frame = Add<T>(prefab, fields);
        if (identifier != null) Set(frame, "identifier", identifier);
        return frame;
    }

    /// <summary>The frame prefabs in PPFrameManager's fields; each area's file builds its own.</summary>
    public static void WireFrameManager(PPFrameManager manager)
    {
        manager.exitFramePrefab = ExitFrame();
        manager.venueFramePrefab = VenueFrame();
        manager.mapCoinsFramePrefab = MapCoinsFrame();
        manager.mapUIFramePrefab = MapUIFrame();
        manager.watchAdPrefab = WatchAdFrame();
        manager.pauseFramePrefab = PauseFrame();
        manager.shopFramePrefab = ShopFrame();
        manager.guestUIFramePrefab = GuestFrame();
        manager.gachaFramePrefab = GachaFrame();
        manager.dailyRewardFramePrefab = DailyRewardFrame();
        manager.dailyRewardCompleteFramePrefab = DailyRewardCompleteFrame();
        manager.statsFramePrefab = StatsFrame();
        manager.achievementsFramePrefab = AchievementsFrame();
        manager.questRewardFramePrefab = QuestRewardFrame();
        manager.optionsFramePrefab = OptionsFrame();
        manager.reviewPrefab = ReviewFrame();
        manager.grantPermissionsPrefab = GrantPermissionsFrame();
        manager.inAppFramePrefab = InAppFrame();
        manager.offersFramePrefab = OffersFrame();
        manager.removeAdsPrefab = RemoveAdsFrame();
        manager.purchasePrefab = PurchaseFrame();
        manager.facebookFramePrefab = FacebookFrame();
        manager.getSavePrefab = GetSaveFrame();
    }

    public static GameObject ExitFrame()
    {
        ExitFrame frame = Frame<ExitFrame>("ExitFrame", "EXITFRAME");
        Scenes.Label(frame.transform, "Title", "Exit.Title");
        return frame.gameObject;
    }

    public static GameObject MainMenuFrame()
    {
        MainMenuFrame frame = Frame<MainMenuFrame>("MainMenuFrame", "MAINMENUFRAME", ("aboutFrame", AboutFrame()));
        Scenes.Label(frame.transform, "PlayButton", "MainMenu.Play");
        Scenes.Label(frame.transform, "OptionsButton", "MainMenu.Options");
        Scenes.Label(frame.transform, "AboutButton", "MainMenu.About");
        return frame.gameObject;
    }
}
