/*
 * Pushes the venue frame whenever PPFrameManager raises OnShowVenue, falling back to a direct push
 * in Start when no manager existed at enable time.
 */
using UnityEngine;

public class PushVenueFrame : MonoBehaviour {

	[SerializeField]
	private GameObject venueFramePrefab;

	private bool isSubscribed = false;
	
	void OnEnable() {
		if (PPFrameManager.Instance != null) {
			PPFrameManager.Instance.OnShowVenue += PushVenueFramePrefab;
			this.isSubscribed = true;
		}
	}
	
	void OnDisable() {
		// Unsubscribes only if OnEnable subscribed.
		if (this.isSubscribed && PPFrameManager.Instance != null) {
			PPFrameManager.Instance.OnShowVenue -= PushVenueFramePrefab;
		}
	}
	
	// Use this for initialization
	void Start () {
		if (!this.isSubscribed) {
			PushVenueFramePrefab();
		}
	}

	void PushVenueFramePrefab() {
        GameObject frameObject = GameObject.Instantiate(venueFramePrefab);
        Lanretor.UI.Frame frame = frameObject.GetComponent<Lanretor.UI.Frame>();
        PPFrameManager.Instance.Show(frame, true);
	}
}
