using System;

/// <summary>
/// One parameter of a tutorial action, e.g. key "IsActive", value "true".
/// </summary>
[Serializable]
public class ActionKeyPair {
    public string key;
    public string value;

    public ActionKeyPair() {
    }

    public ActionKeyPair(string key, string value) {
        this.key = key;
        this.value = value;
    }
}
