/// <summary>
/// Tutorial condition event.
/// </summary>
public class TutorialConditionEvent : GameEvent {
    public string eventKey;
    /// <summary>
    /// The key is matched by the current tutorial data, for example "DID_TAP_NEXT".
    /// </summary>
    public TutorialConditionEvent(string key) {
        this.eventKey = key;
    }
}
