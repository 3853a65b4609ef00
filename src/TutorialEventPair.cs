using UnityEngine;

/// <summary>
/// Tutorial event pair.
/// </summary>
[System.Serializable]
public class TutorialEventPair {

    /// <summary>
    /// The key.
    /// </summary>
    public string key;
}
