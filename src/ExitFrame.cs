using UnityEngine;
using Lanretor.UI;
using TalnoRa.UI;

/// <summary>
/// "Quit the game?" dialog, opened by the back key on the main menu or the map root. Confirm
/// quits; cancel or back closes it. PPFrameManager.ShowExit keeps the frame beneath visible,
/// so closing makes that frame hideable again, as PauseFrame does (a MovingFrame goes back to
/// its default of staying visible).
/// </summary>
public class ExitFrame : ScalingFrame
{
	public void DidPressConfirm()
	{
		PlayerManager.Instance.SaveSettings();
		Application.Quit();
	}

	public void DidPressCancel()
	{
		DidPressBack();
	}

	public override void DidPressBack()
	{
		base.DidPressBack();

		if (PPFrameManager.Instance.CurrentFrame == this)
		{
			PPFrameManager.Instance.HideCurrent(true);
			Frame beneath = PPFrameManager.Instance.CurrentFrame;
			if (beneath != null)
			{
				beneath.shouldHide = !(beneath is MovingFrame);
			}
		}
	}
}
