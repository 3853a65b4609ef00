/*
 * Keeps the general tutorials as a list of conditions and returns the first that can start. Before
 * each pick, and when the asset is enabled, a condition without a complete key gets one:
 * "TUTORIAL_" plus its tutorial's key, or plus "EVENT" and its list position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The general tutorials, in priority order.
/// </summary>
[CreateAssetMenu(fileName = "TutorialEventCollection", menuName = "ScriptableObjects/TutorialEventCollection")]
public class TutorialEventCollection : ScriptableObject {

    public List<TutorialEventCondition> events = new List<TutorialEventCondition>();

    void OnEnable() {
        EnsureCompleteKeys();
    }

    private void EnsureCompleteKeys() {
        if (events == null) {
            return;
        }
        for (int i = 0; i < events.Count; i++) {
            TutorialEventCondition condition = events[i];
            if (condition != null && (condition.completeKey == null || condition.completeKey.Length == 0)) {
                // For example, the third entry without a data key gets "TUTORIAL_EVENT2", so
                // moving that entry in the list changes which saved key marks it done.
                string name = condition.data != null && condition.data.key != null && condition.data.key.Length > 0 ? condition.data.key : "EVENT" + i;
                condition.completeKey = "TUTORIAL_" + name;
            }
        }
    }

    /// <summary>
    /// The first tutorial whose requirements hold and that is not complete, or null.
    /// </summary>
    public TutorialEventCondition NextPossibleEvent() {
        if (events == null) {
            return null;
        }
        // Running this again before the walk means no condition is checked with an empty complete
        // key, which IsComplete would always read as not done.
        EnsureCompleteKeys();
        foreach (TutorialEventCondition condition in events) {
            if (condition != null && condition.IsPossible()) {
                return condition;
            }
        }
        return null;
    }
}
