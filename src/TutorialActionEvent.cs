using UnityEngine;

/// <summary>
/// Tutorial action event.
/// </summary>
public class TutorialActionEvent : GameEvent {
    public GameObject prefab;
    public string eventKey;
    public ActionSearchTable table;

    /// <summary>
    /// Initializes a new instance of the <see cref="TutorialActionEvent"/> class.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="prefab">Prefab.</param>
    /// <param name="table">Table.</param>
    public TutorialActionEvent(string key, GameObject prefab, ActionSearchTable table) {
        // The handlers take eventKey to choose a handler and table for per-key values.
        this.prefab = prefab;
        this.eventKey = key;
        this.table = table;
    }   
}
