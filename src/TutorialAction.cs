using UnityEngine;

/// <summary>
/// Base of the visual tutorial prefabs (cut-outs, arrows, hints). TutorialData instantiates the
/// prefab, hands it its action data, and tells it to exit when its step ends.
/// </summary>
public class TutorialAction : MonoBehaviour {

    protected TutorialActionData actionData;

    public TutorialActionData ActionData { get { return actionData; } }

    public virtual void LoadTutorialActionData(TutorialActionData data) {
        actionData = data;
    }

    public virtual void ExitTutorialAction() {
        Destroy(this.gameObject);
    }
}
