/*
 * Frames offers for one currency type. SetOffersType updates the title at once and keeps the type,
 * which the panel receives when the frame shows; back hides the blur and the current frame.
 */
using UnityEngine;
using TalnoRa.UI;

public class OffersFrame : ScalingFrame
{
	public OffersPanel offersPanel;
	InAppType type;

	public override void DidPressBack() {
		base.DidPressBack ();

		GameObject blurBackground = GameObject.FindGameObjectWithTag ("BlurBackground");
		if (blurBackground != null && blurBackground.GetComponent<BlurShaderPanel> () != null) {
			blurBackground.GetComponent<BlurShaderPanel> ().HideBlur (true);
		}

		PPFrameManager.Instance.HideCurrent (true);
	}


	public void SetOffersType(InAppType type) {
		this.type = type;
		offersPanel.UpdateText (type);
	}

	protected override void DidShow() {
		base.DidShow ();
		offersPanel.SetType (type);
	}
}
