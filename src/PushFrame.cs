/*
 * Pushes the scene's starting frame: if the manager is mid-load when this is enabled, it waits
 * once for LoadingFinishEnd; otherwise Start pushes the frame right away.
 */
using UnityEngine;

public class PushFrame : MonoBehaviour {

	[SerializeField]
	private GameObject prefab;
	[SerializeField]
	private GameObject venuePrefab;

	private bool isSubscribed = false;

	void OnEnable() {
		if (PPFrameManager.Instance != null && PPFrameManager.Instance.IsLoading) {
			EventManager.Instance.AddListenerOnce<LoadingFinishEnd>(PushFramePrefab);
			this.isSubscribed = true;
		}
	}

	void OnDisable() {
		// The listener is removed only if OnEnable registered it.
		if (this.isSubscribed && PPFrameManager.Instance != null && EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<LoadingFinishEnd>(PushFramePrefab);
		}
	}
	
	// Use this for initialization
	void Start () {
		// Start runs after OnEnable, so isSubscribed already tells whether the push is waiting on
		// the event.
		if (!this.isSubscribed) {
			PushFramePrefab(null);
		}
	}
    
    void PushFramePrefab(LoadingFinishEnd finishEvent) {
        // For "VENUE" the base prefab is shown with false and the venue frame pushed above it with
        // true; otherwise only the base prefab is shown, with true.
        if (PPFrameManager.Instance.initialFrame == "VENUE") {
            GameObject frameObject = GameObject.Instantiate(prefab);
            Lanretor.UI.Frame frame = frameObject.GetComponent<Lanretor.UI.Frame>();
            PPFrameManager.Instance.Show(frame, false);

            GameObject venueFrameObject = GameObject.Instantiate(venuePrefab);
            Lanretor.UI.Frame venueFrame = venueFrameObject.GetComponent<Lanretor.UI.Frame>();
            PPFrameManager.Instance.Show(venueFrame, true);
        }
        else {
            GameObject frameObject = GameObject.Instantiate(prefab);
            Lanretor.UI.Frame frame = frameObject.GetComponent<Lanretor.UI.Frame>();
            PPFrameManager.Instance.Show(frame, true);
        }
	}
}
