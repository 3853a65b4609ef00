using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scroll pair.
/// </summary>
[System.Serializable]
public class ScrollPair : TutorialEventPair {

    /// <summary>
    /// The object.
    /// </summary>
    public ScrollRect obj;

    /// <summary>
    /// The horizontal enabled.
    /// </summary>
    public bool horizontalEnabled;

    /// <summary>
    /// The vertical enabled.
    /// </summary>
    public bool verticalEnabled;
}

/// <summary>
/// Tutorial scroll handler.
/// </summary>
public class TutorialScrollHandler : TutorialEventHandler<ScrollPair> {

    /// <summary>
    /// Gets the universal key.
    /// </summary>
    /// <returns>The key.</returns>
    protected override string UniversalKey() {
        return "ActivateScrollViews";
    }

    /// <summary>
    /// This function is called when the object becomes disabled or inactive.
    /// </summary>
    protected override void OnDisable() {
        base.OnDisable();
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
    }

    /// <summary>
    /// Disables the pair.
    /// </summary>
    /// <param name="pair">Pair.</param>
    protected override void DisablePair(ScrollPair pair) {
        base.DisablePair(pair);
        // The current axis settings are captured before locking, so EnablePair can restore them;
        // an already locked view keeps the captured originals.
        if (pair.obj.vertical || pair.obj.horizontal) {
            pair.verticalEnabled = pair.obj.vertical;
            pair.horizontalEnabled = pair.obj.horizontal;
        }

        pair.obj.vertical = false;
        pair.obj.horizontal = false;
    }

    /// <summary>
    /// Enables the pair.
    /// </summary>
    /// <param name="pair">Pair.</param>
    protected override void EnablePair(ScrollPair pair) {
        base.EnablePair(pair);
        // Restores what was captured, or the serialized values if this pair was never disabled.
        pair.obj.vertical = pair.verticalEnabled;
        pair.obj.horizontal = pair.horizontalEnabled;
    }
}
