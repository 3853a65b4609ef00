/*
 * Applies the configured unlock rules to PlayerData and reports whether any rule fired during this
 * call.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "UnlockList", menuName = "ScriptableObjects/UnlockList")]
public class UnlockList : ScriptableObject {

    [SerializeField]
    private UnlockCondition[] unlocks;

    public bool CheckUnlocks() {
        bool change = false; 
        foreach(UnlockCondition condition in unlocks) {
            ConditionPair checkPair = condition.conditionPair;
            // A rule with both keys fires when the checked level reaches the threshold while
            // isUnlockedKey still reads 0. For example, with key level 3 and threshold 3, it
            // fires. Once an unlock sets isUnlockedKey to a non-zero value, the rule stops firing.
            if(checkPair.key != string.Empty && condition.isUnlockedKey != string.Empty) {
                if(PlayerData.Instance.LevelForKey(checkPair.key) >= checkPair.level &&
                    PlayerData.Instance.LevelForKey(condition.isUnlockedKey) == 0) {
                    change = true;
                    foreach(ConditionPair pair in condition.unlocks) {
                        if(pair.type == UnlockType.Increase) {
                            PlayerData.Instance.IncrementKey(pair.key, pair.level);
                        } else {
                            PlayerData.Instance.SetKeyValue(pair.key, pair.level);
                        }
                    }
                }
            } else if(condition.isUnlockedKey == string.Empty &&
                    PlayerData.Instance.LevelForKey(checkPair.key) == checkPair.level) {
                change = true;
                foreach(ConditionPair pair in condition.unlocks) {
                    PlayerData.Instance.SetKeyValue(pair.key, pair.level);
                }
            }
        }
        return change;
    }
}

[System.Serializable]
public class UnlockCondition {
    public string isUnlockedKey;
    public ConditionPair conditionPair;
    public ConditionPair[] unlocks;
}

[System.Serializable]
public class ConditionPair {
    public string key;
    public int level;
    /// <summary>
    /// Pairs left at the default Set overwrite the key; Increase adds the level to it instead.
    /// </summary>
    public UnlockType type = UnlockType.Set;
}
