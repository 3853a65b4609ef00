/*
 * Label over a map venue that shows its name, a progress bar and a boost count. SetProgressValues
 * stores the old and new progress and draws the old value. OnLabelShow then animates from old to
 * new over half a second, and crossing 1 makes the venue play sparks. Boost, label and lock
 * actions are passed on to the linked MapVenue. Boost and label act only when the current frame is
 * identified as "MAPFRAME".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using SmartLocalization;
using SmartLocalization.Editor;
using TalnoRa.Constants;


public class MapVenueLabel : MonoBehaviour {
	public LocalizedText mapLabel;
	public LocalizedText mapLabelBoosted;

	public Text progressText;
	public GameObject progressStar;
	public Image progressFill;
	public Outline progressOutline;

	public Image boostIcon;
	public Text boostQtyText;
	public LocalizedText boostQtyLabel;

	public Image lockImageActive;
	public Image lockImageInactive;

	[SerializeField]
	private AudioSource audioSource;

	[SerializeField]
	private AudioClip boostSound;

	public MapVenue mapVenue;

	/// <summary>
	/// Stored by SetProgressValues so that OnLabelShow can animate between them later.
	/// </summary>
	private float oldProgress = 0f;
	private float newProgress = 0f;

	public void SetText (string title) {
		mapLabel.localizedKey = "VenueName." + title;
		mapLabelBoosted.localizedKey = "VenueName." + title;	
	}

	void Start () {
	}

	public void SetProgressValues(float oldProgress, float newProgress) {
		this.oldProgress = oldProgress;
		this.newProgress = newProgress;

		SetProgress (oldProgress);
	}

	public void SetProgress (float progress) {
		// At 1 or above, a star replaces the percentage text and the fill and outline colors
		// change. Below 1, only the text and the fill are updated.
		if (progress >= 1f) {
			progressStar.gameObject.SetActive (true);
			progressText.gameObject.SetActive (false);

			progressFill.color = new Color (0, 0.59f, 1);
			progressOutline.effectColor = new Color (0.56f, 1, 1);

			progressFill.fillAmount = progress;
		} else {
			progressStar.gameObject.SetActive (false);
			progressText.gameObject.SetActive (true);
			// The cast truncates. Example: 0.456 becomes 45, which is shown as "45%".
			progressText.text = Constants.FormattedCoins ((int)(progress * 100)) + "%";

			progressFill.fillAmount = progress;
		}
	}

	public IEnumerator AnimateProgress (float oldProgress, float newProgress, float duration) {
		float currentTime = 0f;

		while (currentTime < duration) {
			currentTime += Time.deltaTime;

			// currentTime can pass duration on the last frame, so it is held at duration and the
			// value never passes newProgress.
			SetProgress (oldProgress + (newProgress - oldProgress) * (Mathf.Min (currentTime, duration) / duration));

			yield return null;
		}
		SetProgress (newProgress);

		// Sparks play only when this animation crosses 1, not when the progress was already
		// complete.
		if (oldProgress < 1f && newProgress >= 1f) {
			mapVenue.AnimateSparks ();
		}

	}

	public void OnLabelShow () {
		StartCoroutine( AnimateProgress (oldProgress, newProgress, 0.5f));
	}

	public void OnPressBoost () {
		//Check if mapframe
		if (PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME") {
			// Hides the frame returned by FrameFromTop(1), shows the watch-ad screen for this
			// venue's index, and then shows the blur background if one is tagged.
			PPFrameManager.Instance.FrameFromTop (1).Hide (true);
			PPFrameManager.Instance.ShowWatchAd (mapVenue.venueIndex);

			GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
			if(blur != null) {
				if(blur.GetComponent<BlurShaderPanel>() != null) {
					blur.GetComponent<BlurShaderPanel>().ShowBlur(true);
				}
			}
		}
	}

	public void SetBoostQuantity (int boostCount) {
		boostQtyText.text = boostCount.ToString();

		// Only counts above 1 use the plural key. Both 0 and 1 give "MapFrame.Boost", and 2 gives
		// "MapFrame.Boosts".
		boostQtyLabel.localizedKey = boostCount > 1 ? "MapFrame.Boosts" : "MapFrame.Boost";
	}

	public void ShowBoostedAnimation () {
		mapVenue.VenueBoosted ();

		audioSource.clip = boostSound;
		AudioManager.PlaySFX (audioSource);
	}

	public void DidPressLabel() {
		//Check if mapframe
		if (PPFrameManager.Instance.CurrentFrame != null &&
			PPFrameManager.Instance.CurrentFrame.Identifier == "MAPFRAME") {
			mapVenue.DidPressVenue ();
		}
	}

	public void SetLockImage(bool active) {
		// Passing true hides the inactive image and false hides the active one. Neither image is
		// ever turned back on here, so the result depends on the state they start in.
		if (active) {
			lockImageInactive.gameObject.SetActive (false);
		} else {
			lockImageActive.gameObject.SetActive (false);
		}
	}

	public void OnLockRemove() {
		mapVenue.LockRemoved ();
	}
}
