using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Enhanced scroll pair.
/// </summary>
[System.Serializable]
public class EnhancedScrollPair : TutorialEventPair {
    
    /// <summary>
    /// The scroller.
    /// </summary>
    public EnhancedScroller scroller;
}

/// <summary>
/// Tutorial enhanced scroll handler.
/// </summary>
public class TutorialEnhancedScrollHandler : TutorialEventHandler<EnhancedScrollPair> {

    /// <summary>
    /// The universal key.
    /// </summary>
    /// <returns>The key.</returns>
    protected override string UniversalKey() {
        // Key that action events must carry to toggle the scrollers listed here.
        return "ActivateEnhancedScrollViews";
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
    
    protected override void DisablePair(EnhancedScrollPair pair) {
        base.DisablePair(pair);
        // Any MenuSnapController on the same object is switched along with the scroller, so
        // snapping stops whenever scrolling does.
        pair.scroller.enabled = false;
        MenuSnapController menuController = pair.scroller.GetComponent<MenuSnapController>();
        if(menuController != null){
            menuController.isEnabled = false;
        }
    }
    
    protected override void EnablePair(EnhancedScrollPair pair) {
        base.EnablePair(pair);
        // Mirrors DisablePair, turning both the scroller and its snap controller back on.
        pair.scroller.enabled = true;
        MenuSnapController menuController = pair.scroller.GetComponent<MenuSnapController>();
        if(menuController != null){
            menuController.isEnabled = true;
        }
    }
}
