using UnityEngine;
using Lanretor.UI;

/// <summary>
/// The day's HUD ("GAMEFRAME"): it holds the time, coin and customer panels, which follow their
/// own events, and the pause button. GameManager starts the post-game when this frame hides.
/// </summary>
public class GameFrame : MovingFrame
{
	public GameFrame()
	{
		identifier = "GAMEFRAME";
	}

	/// <summary>
	/// The HUD must stay up under the pause frame; hiding it would end the day. So it is kept
	/// visible the same way as for the back key in PPFrameManager.Update.
	/// </summary>
	public void DidPressPause()
	{
		// Blocked during a tutorial, as the back key is.
		if (GameManager.Instance.hasTutorial || TutorialManager.Instance.currentData != null)
		{
			return;
		}
		if (PPFrameManager.Instance.CurrentFrame == this)
		{
			shouldHide = false;
		}
		PPFrameManager.Instance.ShowPause();
	}
}
