using System;
using UnityEngine;

/// <summary>
/// One action of a tutorial step: the key the game's handlers listen for (e.g. "ActivateDispensers",
/// "PauseTimeAction"), its parameters, and optionally a TutorialAction prefab to show (given
/// directly or as a Resources path). A shown prefab goes away at the end of its step, or at the
/// end of the tutorial when keepUntilEnd is set.
/// </summary>
[Serializable]
public class TutorialActionData {
    public string key;
    public GameObject prefab;
    public string prefabPath;
    public bool keepUntilEnd;
    public ActionSearchTable table = new ActionSearchTable();

    /// <summary>
    /// The prefab, loaded from prefabPath the first time when none is set.
    /// </summary>
    public GameObject Prefab() {
        if (prefab == null && prefabPath != null && prefabPath.Length > 0) {
            prefab = Resources.Load<GameObject>(prefabPath);
        }
        return prefab;
    }
}
