using UnityEngine;

/// <summary>
/// Component pair.
/// </summary>
[System.Serializable]
public class ComponentPair : TutorialEventPair {
    
    /// <summary>
    /// The behaviour.
    /// </summary>
    public Behaviour behaviour;
}

/// <summary>
/// Tutorial component handler.
/// </summary>
public class TutorialComponentHandler : TutorialEventHandler<ComponentPair> {

    /// <summary>
    /// The universal key.
    /// </summary>
    protected override string UniversalKey() {
        // Only TutorialActionEvents whose key equals this string reach the pairs below.
        return "ActivateComponents";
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
    protected override void DisablePair(ComponentPair pair) {
        base.DisablePair(pair);
        // base.DisablePair is called first so the shared handler hook always runs before the
        // Behaviour is toggled.
        pair.behaviour.enabled = false;
    }

    /// <summary>
    /// Enables the pair.
    /// </summary>
    /// <param name="pair">Pair.</param>
    protected override void EnablePair(ComponentPair pair) {
        base.EnablePair(pair);
        pair.behaviour.enabled = true;
    }
}
