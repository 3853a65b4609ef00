using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Interactable pair.
/// </summary>
[System.Serializable]
public class InteractablePair : TutorialEventPair {

    /// <summary>
    /// The object.
    /// </summary>
    public Selectable obj;
}

/// <summary>
/// Tutorial selectable handler.
/// </summary>
public class TutorialSelectableHandler : TutorialEventHandler<InteractablePair> { 
   
    /// <summary>
    /// Gets the universal key.
    /// </summary>
    /// <returns>The key.</returns>
    protected override string UniversalKey() {
        return "ActivateInteractables";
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
    protected override void DisablePair(InteractablePair pair) {
        base.DisablePair(pair);
        
        // base is called first, then the Selectable is switched on or off as a whole.
        pair.obj.interactable = false;
    }

    /// <summary>
    /// Enables the pair.
    /// </summary>
    /// <param name="pair">Pair.</param>
    protected override void EnablePair(InteractablePair pair) {
        base.EnablePair(pair);
        
        pair.obj.interactable = true;
    }
}
