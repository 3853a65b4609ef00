/*
 * Closes the settings screen back to the frame beneath it, or leaves for the main menu scene. Back
 * and main menu save settings first, and Back also hides the blur backdrop that the map's handlers
 * turn on.
 */
using UnityEngine;
using UnityEngine.UI;
using Bribedex;
using TalnoRa.UI;

public class OptionsFrame : ScalingFrame {
	public OptionsPanel optsPanel;

	public override void DidPressBack ()
	{
		base.DidPressBack ();
		PlayerManager.Instance.SaveSettings();
		PPFrameManager.Instance.HideCurrent(true);
		// A frame beneath is shown only when the stack holds more than one frame.
		if (PPFrameManager.Instance.FrameCount() > 1) {
			PPFrameManager.Instance.FrameFromTop(1).Show(true);
		}
		
		GameObject BlurRef =  GameObject.FindGameObjectWithTag("BlurBackground");
		
		
		
		if(BlurRef != null && BlurRef.GetComponent<BlurShaderPanel>() != null)
		{
			BlurRef.GetComponent<BlurShaderPanel>().HideBlur(true);
		}

	}

	/// <summary>
	/// Reset, support and tutorial presses close this frame and show the one beneath, without
	/// saving settings or hiding the blur.
	/// </summary>
	public void DidPressReset() {
		PPFrameManager.Instance.HideCurrent(true);
		PPFrameManager.Instance.FrameFromTop(1).Show(true);
	}

	public void DidPressSupport() {
		PPFrameManager.Instance.HideCurrent(true);
		PPFrameManager.Instance.FrameFromTop(1).Show(true);
	}

	public void DidPressTutorial() {
		PPFrameManager.Instance.HideCurrent(true);
		PPFrameManager.Instance.FrameFromTop(1).Show(true);
	}

	public void DidPressMainMenu() {
		PlayerManager.Instance.SaveSettings();
		PPFrameManager.Instance.NavigateToScene("MainMenu");
		PPFrameManager.Instance.HideAll(true);
	}

	/// <summary>
	/// Takes effect only if called before OptionsPanel.Start, which reads the flag once to hide its
	/// main-menu button.
	/// </summary>
	public void HideMainMenu() {
		optsPanel.disableMainMenu = true;
	}
}
