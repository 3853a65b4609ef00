using UnityEngine;
using static Build;

public static partial class Prefabs
{
    /// <summary>
    /// The tutorial's step prefabs, loaded by their Resources path: "Tutorial/Text/NAME" is a hint with the text
    /// "Tutorial.NAME"; "Tutorial/Cutout/NAME" is the same hint over a cut-out highlight (TutorialSquareCutoutAction).
    /// </summary>
    static GameObject TutorialPrefab(string path)
    {
        string key = "Tutorial." + path.Substring(path.LastIndexOf('/') + 1);
        GameObject prefab = Prefab(path);
        if (path.StartsWith("Tutorial/Cutout/")) {
            Add<TutorialSquareCutoutAction>(prefab);
            Scenes.Label(prefab.transform, "HighlightText", key);
        } else {
            Add<TutorialAction>(prefab);
            Scenes.Label(prefab.transform, "TutorialText", key);
        }
        return prefab;
    }
}
