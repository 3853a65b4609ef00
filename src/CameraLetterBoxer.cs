using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
public class CameraLetterBoxer : MonoBehaviour {
	/// <summary>
	/// x is the lowest and y the highest width-to-height ratio supported; both are compared against
	/// longer side divided by shorter side.
	/// </summary>
	public Vector2 scaleRange;

	// Use this for initialization
	void Awake () {
		CalculateLetterBox ();
	}

	void CalculateLetterBox() {
        // Keeps the aspect ratio within the range the scales are able to support;
        // wider screens are snapped to the upper limit and the remaining space is left black.
        Vector2 adjustedScreenSize = SortedScreenSize();
		// Example: 2400x1080 gives about 2.22; with an upper limit of 2.0 the viewport width
		// becomes 1080*2/2400 = 0.9.
		float currentValue = adjustedScreenSize.x / adjustedScreenSize.y;

		// Default to the unscaled size
		Vector2 scaledScreenSize = adjustedScreenSize;
		float scaleWidth = 0;

		// Resolution is less than our lower range
		if (currentValue < scaleRange.x) {
			// let Unity's Camera Scaler do its Stuff
		} else if (currentValue > scaleRange.y) {
			// Update scale rate
			scaleWidth = adjustedScreenSize.y * scaleRange.y / adjustedScreenSize.x;
			// Snap to upper range
			scaledScreenSize = new Vector2 (adjustedScreenSize.y*scaleRange.y, adjustedScreenSize.y);
			// Make sure camera is centered into available space
			float leftOffset = (1f - scaleWidth) * 0.5f;
            // Viewport rect limiting the camera to the supported area, along the longer side
            // (the height in portrait).
            Rect tempRect = Screen.width > Screen.height ? new Rect (leftOffset, 0, scaleWidth, 1) : new Rect (0, leftOffset, 1, scaleWidth);
			// Adjust viewport
			SetCameraViewPortRect (tempRect);
		}
	}

	void SetCameraViewPortRect(Rect rect) {
		gameObject.GetComponent<Camera> ().rect = rect;
	}

	// Always returns the longer side as width, regardless of orientation.
	Vector2 SortedScreenSize() {
		// A square screen takes the second branch, which gives the same values.
		if (Screen.width > Screen.height) {
			return new Vector2 (Screen.width, Screen.height);
		}
		return new Vector2(Screen.height, Screen.width);
	}

	// Update is called once per frame
	void Update () {
        
	}
}
