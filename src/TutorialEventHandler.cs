using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial event handler.
/// </summary>
public class TutorialEventHandler<T> : MonoBehaviour where T : TutorialEventPair {
    
    /// <summary>
    /// The component pairs.
    /// </summary>
    [SerializeField]
    protected List<T> pairs;

    /// <summary>
    /// Gets the universal key.
    /// </summary>
    /// <returns>The key.</returns>
    protected virtual string UniversalKey() {
        // Subclasses override this; an event only acts on a handler whose key matches exactly.
        return "ActivateHandlers";
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    protected virtual void OnEnable() {
        // Listens only while enabled, so a disabled handler ignores tutorial actions.
        EventManager.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
    }

    /// <summary>
    /// This function is called when the behaviour becomes disabled () or inactive.
    /// </summary>
    protected virtual void OnDisable() {
        // The EventManager may already be destroyed during teardown, hence the null check.
        if(EventManager.Instance != null){
            EventManager.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
        }
    }

    /// <summary>
    /// Disables the pair.
    /// </summary>
    /// <param name="pair">Pair.</param>
    protected virtual void DisablePair(T pair) {
    }

    /// <summary>
    /// Enables the pair.
    /// </summary>
    /// <param name="pair">Pair.</param>
    protected virtual void EnablePair(T pair) {
    }

    /// <summary>
    /// Tutorials the event received.
    /// </summary>
    /// <param name="tutorialEvent">Tutorial event.</param>
    public void TutorialEventReceived(TutorialActionEvent tutorialEvent) {
        if(tutorialEvent.eventKey == this.UniversalKey()) {
            //Loop through the passed in search tables
            foreach(ActionKeyPair pair in tutorialEvent.table) {

                //if the event batch specifies ALL as its key then enable or disable all
                if(pair.key == "ALL") {
                    bool enableAll;
                    // A value that does not parse as a bool counts as false, so "ALL" with a bad
                    // value disables every pair.
                    bool.TryParse(pair.value, out enableAll);    
                    
                    foreach(T script in pairs) {
                        if(enableAll) {
                            this.EnablePair(script);
                        }else{
                            this.DisablePair(script);
                        }
                    }

                }else{
                    //Parse the pair key based on enable / disable
                    bool enable;
                    // An unparsable value disables the matching pair.
                    bool.TryParse(pair.value, out enable);

                    //Loop through the scripts to turn them on / off
                    foreach(T script in pairs) {
                        if(pair.key == script.key) {
                            if(enable) {
                                this.EnablePair(script);
                            }else{
                                this.DisablePair(script);
                            }
                            // Only the first pair with this key is toggled; later duplicates are
                            // skipped.
                            break;
                        }
                    }
                }
                
            }
            
        }
    }
}
