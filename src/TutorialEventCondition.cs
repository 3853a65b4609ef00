using System;

/// <summary>
/// A general tutorial that may start on entering the map once its requirements hold: each pair
/// names a PlayerData key and the least int value it must have (e.g. "GRILL_LEVEL" "1" for a
/// newly bought grill). Empty values count as 1.
/// </summary>
[Serializable]
public class TutorialEventCondition : TutorialCondition {
    public ActionSearchTable requirements = new ActionSearchTable();

    public bool IsPossible() {
        if (data == null || IsComplete()) {
            return false;
        }
        if (requirements == null) {
            return true;
        }
        foreach (ActionKeyPair pair in requirements) {
            if (pair == null || pair.key == null) {
                continue;
            }
            int least = 1;
            if (pair.value != null && pair.value.Length > 0) {
                int.TryParse(pair.value, out least);
            }
            if (TutorialCondition.KeyValue(pair.key) < least) {
                return false;
            }
        }
        return true;
    }
}
