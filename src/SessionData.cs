/*
 * Per-session state: when the last session started and a float store that inserts 0 for a key on
 * first read. Instance reads the copy held by PlayerManager.
 */
using System;
using System.Collections;

[Serializable]
public class SessionData {
    public DateTime lastSession;
    private Hashtable values;

    public SessionData() {
        // A new instance counts as a session started now.
        lastSession = DateTime.Now;
        values = new Hashtable();
    }

    public static SessionData Instance { get { return PlayerManager.Instance.SessionData; } }

    public void SaveNewSession() {
        lastSession = DateTime.Now;
    }

    /// <summary>
    /// A missing key is stored as a boxed 0.0f, so later reads and increments see it.
    /// </summary>
    public float FloatForKey(string key) {
        if (!values.ContainsKey(key)) {
            values[key] = 0.0f;
        }
        return (float)values[key];
    }

    public void SetFloatValue(string key, float level) {
        values[key] = level;
    }

    /// <summary>
    /// A missing key starts at the increment; a stored non-float value throws InvalidCastException.
    /// </summary>
    public void IncrementFloat(string key, float increment) {
        if (values.ContainsKey(key)) {
            float level = (float)values[key];
            level = level + increment;
            values[key] = level;
        } else {
            values[key] = increment;
        }
    }
}
