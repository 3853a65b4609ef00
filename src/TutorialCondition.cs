using System;

/// <summary>
/// A tutorial and the PlayerData key that marks it done (set to 1 by TutorialManager.EndTutorial).
/// </summary>
[Serializable]
public class TutorialCondition {
    public string completeKey;
    public TutorialData data;

    /// <summary>
    /// True once the complete key is set, read without adding the key to the save.
    /// </summary>
    public bool IsComplete() {
        if (completeKey == null || completeKey.Length == 0) {
            return false;
        }
        return TutorialCondition.KeyValue(completeKey) > 0;
    }

    /// <summary>
    /// The int value of a PlayerData key, 0 when it is missing.
    /// </summary>
    public static int KeyValue(string key) {
        System.Collections.Hashtable values = PlayerData.Instance.GetValues();
        if (values == null || key == null || !values.ContainsKey(key)) {
            return 0;
        }
        object value = values[key];
        if (value is int) {
            return (int)value;
        }
        if (value is float) {
            return (int)(float)value;
        }
        return 0;
    }
}
