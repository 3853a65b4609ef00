/*
 * Holds the stats categories and resolves a key to the label of the first matching category, or to
 * null when none matches.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "StatsList", menuName = "ScriptableObjects/StatsList")]
public class StatsList : ScriptableObject {
    [SerializeField]
    private StatsCategory[] statsList;

    public StatsCategory[] GetCategoryList() {
        return statsList;
    }

    public string GetLabelForKey(string key) {
        foreach(StatsCategory category in statsList) {
            if(category.key == key) {
                return category.label;
            }
        }
        return null;
    }
}
