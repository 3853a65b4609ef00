using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The parameters of a tutorial action, in order. Keys may repeat (a handler walks them all);
/// GetValueForKey gives the first match.
/// </summary>
[Serializable]
public class ActionSearchTable : IEnumerable<ActionKeyPair> {

    public List<ActionKeyPair> table = new List<ActionKeyPair>();

    public int Count {
        get { return table == null ? 0 : table.Count; }
    }

    /// <summary>
    /// The value of the first pair with the key, or null when there is none.
    /// </summary>
    public string GetValueForKey(string key) {
        if (table == null) {
            return null;
        }
        foreach (ActionKeyPair pair in table) {
            if (pair != null && pair.key == key) {
                return pair.value;
            }
        }
        return null;
    }

    public IEnumerator<ActionKeyPair> GetEnumerator() {
        if (table == null) {
            yield break;
        }
        foreach (ActionKeyPair pair in table) {
            yield return pair;
        }
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
}
