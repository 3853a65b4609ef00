/*
 * Holds a static auto-complete flag and a root-toggle method, but destroys its own game object on
 * Awake.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameCheats : MonoBehaviour {

	public GameObject root;

    private void Awake() {
        Destroy(gameObject);
    }


    public void ToggleCheats() {
		root.SetActive (!root.activeSelf);
	}

	public static bool autoComplete;

	public void ToggleAutoComplete(bool value) {
		autoComplete = value;
	}
}
