/*
 * Frames the coin or gem store. SetInAppType updates the title at once and keeps the type, which
 * the panel uses to build items when the frame shows; hiding destroys those items.
 */
using UnityEngine;
using TalnoRa.UI;

public class InAppFrame : ScalingFrame
{
	public InAppPanel inAppPanel;
	string type;

	public override void DidPressBack() {
		base.DidPressBack ();

		// The blur panel is found by tag, and hiding it is skipped when either the object or its
		// component is missing.
		GameObject blurBackground = GameObject.FindGameObjectWithTag ("BlurBackground");
		if (blurBackground != null && blurBackground.GetComponent<BlurShaderPanel> () != null) {
			blurBackground.GetComponent<BlurShaderPanel> ().HideBlur (true);
		}

		PPFrameManager.Instance.HideCurrent (true);
	}


	public void SetInAppType(string type) {
		this.type = type;
		inAppPanel.UpdateText (type);
	}

	protected override void DidShow() {
		base.DidShow ();
		inAppPanel.SetType (type);
	}

	protected override void DidHide() {
		base.DidHide ();
		inAppPanel.ClearItems ();
	}
}
