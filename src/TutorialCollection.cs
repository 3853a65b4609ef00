using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorials bound to game moments, looked up by event key. A condition without a complete
/// key is given "TUTORIAL_" + its event key.
/// </summary>
[CreateAssetMenu(fileName = "TutorialCollection", menuName = "ScriptableObjects/TutorialCollection")]
public class TutorialCollection : ScriptableObject {

    public List<TutorialInstanceCondition> conditions = new List<TutorialInstanceCondition>();

    void OnEnable() {
        if (conditions == null) {
            return;
        }
        foreach (TutorialInstanceCondition condition in conditions) {
            if (condition != null && (condition.completeKey == null || condition.completeKey.Length == 0)) {
                condition.completeKey = "TUTORIAL_" + condition.eventKey;
            }
        }
    }

    /// <summary>
    /// The condition for the key, or null when there is none, it has no tutorial, or it is
    /// already complete.
    /// </summary>
    public TutorialInstanceCondition EventIsPossible(string eventKey) {
        if (conditions == null) {
            return null;
        }
        foreach (TutorialInstanceCondition condition in conditions) {
            if (condition == null || condition.eventKey != eventKey) {
                continue;
            }
            if (condition.completeKey == null || condition.completeKey.Length == 0) {
                condition.completeKey = "TUTORIAL_" + condition.eventKey;
            }
            if (condition.data != null && !condition.IsComplete()) {
                return condition;
            }
        }
        return null;
    }
}
