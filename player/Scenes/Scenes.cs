/*
 * Builds each scene's objects in code, chosen by name in Build, and logs an error for a name it
 * does not know. Splash makes the objects that carry DontDestroyOnLoad, the frame manager holding
 * every frame prefab, and the camera. MainMenu makes the menu's objects and its loader, and pushes
 * the main menu frame. Label is the shared Text helper that Prefabs also uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lanretor.AssetLocation;
using SmartLocalization.Editor;
using static Build;

/// <summary>
/// The scenes that the engine's player would load from scene files, built in code with the objects, names, tags and
/// data that the game's code looks up.
/// </summary>
public static partial class Scenes
{
    public static void Build(string name)
    {
        switch (name) {
            case "Splash": Splash(); break;
            case "MainMenu": MainMenu(); break;
            case "Comics": Comics(); break;
            case "MapScene": MapScene(); break;
            case "Game": Game(); break;
            default: Debug.LogError("The player has no scene " + name); break;
        }
    }

    /// <summary>A child with a Text whose key comes from the language file.</summary>
    public static Text Label(Transform parent, string name, string key)
    {
        GameObject go = Obj(name, parent);
        Text text = go.AddComponent<Text>();
        // With a null key the code sets the text itself. An empty key still adds a LocalizedText,
        // which callers such as Localized look up and set the key on later.
        if (key != null) go.AddComponent<LocalizedText>().localizedKey = key;
        return text;
    }

    /// <summary>The engine's first scene: the global objects, kept across scenes, and the splash.</summary>
    static void Splash()
    {
        Add<SystemSettings>(Obj("SystemSettings"));
        GameObject frameManager = Obj("PPFrameManager");
        frameManager.AddComponent<DontDestroyOnLoad>();
        GameObject loading = Obj("LoadingScreen", frameManager.transform);
        // The loading screen starts hidden under the frame manager, and LoadingScreen is made
        // first so it can be passed as the manager's loader.
        loading.SetActive(false);
        LoadingScreen loader = Add<LoadingScreen>(loading, ("spriteLocation", "LoadingScreen/LoadingSprite"), ("spineLocation", "LoadingScreen/LoadingSpine"));
        Prefabs.WireFrameManager(Add<PPFrameManager>(frameManager, ("loader", loader)));

        foreach (Type global in new[] { typeof(EventManager), typeof(Lanretor.AssetLoader.AssetLoader), typeof(PlayerManager),
                typeof(AudioManager), typeof(BGMPlayer), typeof(LocalizationManager), typeof(TutorialManager), typeof(PlayfabManager),
                typeof(SocialManager), typeof(AdManager), typeof(Purchaser), typeof(GameCenterController), typeof(AnalyticsManager), typeof(AssetValidator) }) {
            // Each global gets its own object named after its type. AudioManager is the only one
            // that passes the third Obj argument.
            GameObject go = Obj(global.Name, null, global == typeof(AudioManager) ? "AudioManager" : null);
            go.AddComponent<DontDestroyOnLoad>();
            if (global == typeof(TutorialManager)) {
                go.AddComponent<Canvas>();
                go.AddComponent<TutorialSaver>();
                // The tap-next catcher: the whole screen, in front of the scene.
                go.AddComponent<BoxCollider2D>().size = new Vector2(40, 20);
                // With the camera at z -10 and scene objects at z 0, z -5 puts this collider
                // between them.
                go.transform.position = new Vector3(0, 0, -5);
            }
            // The manager component is added last, so the object's other components are already on
            // it.
            Wire(go.AddComponent(global), 2);
        }
        GameObject camera = Obj("Main Camera", null, "MainCamera");
        camera.AddComponent<DontDestroyOnLoad>();
        Camera cam = camera.AddComponent<Camera>();
        // An orthographic size of 5 shows y from -5 to 5, the range the Game scene's positions
        // use.
        cam.orthographicSize = 5;
        camera.transform.position = new Vector3(0, 0, -10);
        Add<SplashScreen>(Obj("SplashScreen"));
    }

    static void MainMenu()
    {
        GameObject objects = Obj("MainMenuObjects", null, "MainMenuObjects");
        MainMenuObjects menuObjects = Add<MainMenuObjects>(objects,
            ("spineLocation", new AssetLocation("mainmenu_spine", "MainMenuSpine")),
            ("staticLocation", new AssetLocation("mainmenu_static", "MainMenuStatic")));
        // The loader is given the menu objects made just above.
        Add<MainMenuFrameLoader>(Obj("MainMenuFrameLoader"), ("mainMenuObjs", menuObjects));
        Add<PushFrame>(Obj("PushFrame"), ("prefab", Prefabs.MainMenuFrame()));
        Add<LoadingIndicator>(Obj("LoadingIndicator", null, "LoadingIndicator"));
    }
}
