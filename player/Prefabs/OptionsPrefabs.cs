/*
 * Builds the settings frame, a rating prompt frame and two bare frames as prefabs. OptionsFrame
 * creates the panel's children first and then fills OptionsPanel's fields by name with them. Last,
 * it points the frame back at that panel, so the frame and the panel refer to each other. Each
 * modal is a child of the panel that holds one localized message and starts inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Prefabs
{
    /// <summary>The options frame: its panel with the sliders, the language list and the closed modals.</summary>
    public static GameObject OptionsFrame()
    {
        GameObject prefab = Prefab("OptionsFrame");
        prefab.AddComponent<CanvasGroup>();
        // The frame component exists before the panel is filled, so it can be handed to the panel
        // as optionsFrame.
        OptionsFrame frame = prefab.AddComponent<OptionsFrame>();
        Transform panel = Obj("OptionsPanel", prefab.transform).transform;
        Scenes.Label(panel, "Title", "Settings.Title");
        Scenes.Label(Obj("musicSlider", panel).transform, "Label", "Settings.Music");
        Scenes.Label(Obj("soundSlider", panel).transform, "Label", "Settings.Sound");
        Dropdown dropdown = Obj("languageDropdown", panel).AddComponent<Dropdown>();
        // A null key adds no LocalizedText, so the caption's text is left to the dropdown.
        dropdown.captionText = Scenes.Label(dropdown.transform, "Caption", null);
        Button mainMenu = Obj("mainMenuButton", panel).AddComponent<Button>();
        Scenes.Label(mainMenu.transform, "Label", "Settings.MainMenu");
        // Kept in a variable because yesResetText is placed inside this modal.
        GameObject resetWarning = Modal(panel, "resetModalWarning", "Settings.ResetWarning");
        // The sliders are found by the names given above, so those names must match; each slider
        // object already holds its label.
        Add<OptionsPanel>(panel.gameObject, ("optionsFrame", frame), ("languageDropdown", dropdown),
            ("musicSlider", panel.Find("musicSlider").gameObject.AddComponent<Slider>()),
            ("soundSlider", panel.Find("soundSlider").gameObject.AddComponent<Slider>()),
            ("gameVersionText", Scenes.Label(panel, "gameVersionText", "Settings.GameVersion")),
            ("mainMenuButton", mainMenu), ("resetModalWarning", resetWarning),
            ("yesResetText", Scenes.Label(resetWarning.transform, "yesResetText", "Settings.Yes")),
            ("fbDisconnectModal", Modal(panel, "fbDisconnectModal", "Settings.FbDisconnect")),
            ("resetModalComplete", Modal(panel, "resetModalComplete", "Settings.ResetComplete")),
            ("changeLanguageModal", Modal(panel, "changeLanguageModal", "Settings.ChangeLanguage")));
        // Done after the panel's fields are filled, so GetComponent finds the OptionsPanel.
        Add<OptionsFrame>(prefab, ("optsPanel", panel.GetComponent<OptionsPanel>()));
        return prefab;
    }

    /// <summary>A closed modal with its message.</summary>
    static GameObject Modal(Transform parent, string name, string key)
    {
        GameObject modal = Obj(name, parent);
        Scenes.Label(modal.transform, "Message", key);
        // Deactivated after its label is added, so the message is ready when the code shows it.
        modal.SetActive(false);
        return modal;
    }

    /// <summary>The review prompt: a venue frame whose panel's rate and feedback buttons are pressed.</summary>
    public static GameObject ReviewFrame()
    {
        GameObject prefab = Prefab("ReviewFrame");
        prefab.AddComponent<CanvasGroup>();
        GameObject panel = Obj("ReviewPanel", prefab.transform);
        Scenes.Label(panel.transform, "Title", "Review.Title");
        VenuePanel venuePanel = panel.AddComponent<VenuePanel>();
        // Set separately because this panel's fields are not filled through Add.
        Set(venuePanel, "leaderboardsUnavailablePanel", Obj("leaderboardsUnavailablePanel", panel.transform));
        // Add returns the VenueFrame, whose identifier is then set.
        Set(Add<VenueFrame>(prefab, ("panel", venuePanel)), "identifier", "REVIEWFRAME");
        return prefab;
    }

    /// <summary>The credits that the main menu's about button shows.</summary>
    public static GameObject AboutFrame()
    {
        // A null identifier makes FrameOn skip setting one.
        return Frame<AboutFrame>("AboutFrame", null).gameObject;
    }

    public static GameObject GrantPermissionsFrame()
    {
        return Frame<GrantPermissionFrame>("GrantPermissionsFrame", null).gameObject;
    }
}
