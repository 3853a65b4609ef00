using UnityEngine;

/// <summary>
/// Tutorial saver.
/// </summary>
public class TutorialSaver : MonoBehaviour {
    
    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    protected virtual void OnEnable() {
        EventManager.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
    }
    
    /// <summary>
    /// This function is called when the behaviour becomes disabled () or inactive.
    /// </summary>
    protected virtual void OnDisable() {
        if(EventManager.Instance != null){
            EventManager.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
        }
    }

    /// <summary>
    /// Tutorials the event received.
    /// </summary>
    /// <param name="tutorialEvent">Tutorial event.</param>
    public void TutorialEventReceived(TutorialActionEvent tutorialEvent) {
        // Every pair in the table is written as an int value, and all are saved together once.
        if(tutorialEvent.eventKey == "SaveParameterValue") {
            //Loop through the passed in search tables
            foreach(ActionKeyPair pair in tutorialEvent.table) {
                int value;
                // A non-numeric value is stored as 0.
                int.TryParse(pair.value, out value);  
                
                PlayerData.Instance.SetKeyValue(pair.key, value);
            }

            // One save after the loop, not one per key.
            PlayerManager.Instance.Save();
        }
    }
}
