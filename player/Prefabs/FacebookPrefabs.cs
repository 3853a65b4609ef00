/*
 * Builds the Facebook connect frame, with its title, message and button labels under it, and the
 * save frame. The save frame's four labels are created inside Add's argument list, so they are
 * already set when Add's placeholder pass runs.
 */
using UnityEngine;
using SmartLocalization.Editor;
using static Build;

public static partial class Prefabs
{
    public static GameObject FacebookFrame()
    {
        FacebookFrame frame = Frame<FacebookFrame>("FacebookFrame", null);
        Scenes.Label(frame.transform, "Title", "FacebookFrame.Title");
        Scenes.Label(frame.transform, "Message", "FacebookFrame.Message");
        Scenes.Label(frame.transform, "ConnectButton", "FacebookFrame.Connect");
        return frame.gameObject;
    }

    /// <summary>The save frame's message and its three buttons (a label each), set before the frame is wired.</summary>
    public static GameObject GetSaveFrame()
    {
        GameObject prefab = Prefab("GetSaveFrame");
        prefab.AddComponent<CanvasGroup>();
        // The message label gets an empty key, and the frame receives its LocalizedText.
        Add<GetSaveFrame>(prefab,
            ("messageText", Scenes.Label(prefab.transform, "Message", "").GetComponent<LocalizedText>()),
            ("closeButton", Scenes.Label(prefab.transform, "CloseButton", "GetSaveFrame.Close").gameObject),
            ("continueButton", Scenes.Label(prefab.transform, "ContinueButton", "GetSaveFrame.Continue").gameObject),
            ("cancelButton", Scenes.Label(prefab.transform, "CancelButton", "GetSaveFrame.Cancel").gameObject));
        return prefab;
    }
}
