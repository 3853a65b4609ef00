/*
 * Frame that hosts the achievements panel. Once it has finished showing, it tells the panel to
 * build its list. On back it hides itself, hides any blur background found by tag, and fires a
 * tutorial condition event.
 */
using Lanretor.UI;
using UnityEngine;
using Bribedex;
using Lanretor.AssetLoader;
using TalnoRa.Constants;
using TalnoRa.UI;

public class AchievementsFrame : ScalingFrame
{
	[SerializeField]
	private AchievementsPanel achievementsPanel;

	public override void DidPressBack()
	{
		base.DidPressBack();
		PPFrameManager.Instance.HideCurrent(true);

		GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
		if(blur != null) {
			if(blur.GetComponent<BlurShaderPanel>() != null) {
				blur.GetComponent<BlurShaderPanel>().HideBlur(true);
			}
		}

		Singleton<EventManager>.Instance.TriggerEvent (new TutorialConditionEvent("DID_PRESS_ACHIEVE_BACK"));
	}

	protected override void DidShow()
	{
		base.DidShow();

		achievementsPanel.FinishedShowing();
	}

	/// <summary>
	/// Opens the platform's own achievements screen through Unity's Social API.
	/// </summary>
	public void ShowGameCenter()
	{
		Social.ShowAchievementsUI();
	}
}
