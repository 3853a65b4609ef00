/*
 * Stats screen frame. On back it hides itself, shows the frame below it again, hides the blur
 * background and reports a tutorial condition.
 */
using UnityEngine;

using Lanretor.UI;
using Lanretor.Loading;

using PotionPunch;
using TalnoRa.UI;
using TalnoRa.Constants;

using Bribedex;

public class StatsFrame : ScalingFrame
{

    public StatsPanel statsPanel;

    private bool hideGnomeBackground;

    public override void DidPressBack()
    {
        base.DidPressBack();
        hideGnomeBackground = true;

        PPFrameManager.Instance.HideCurrent(true);
        // The frame one below the top is shown again after this one is hidden.
        PPFrameManager.Instance.FrameFromTop(1).Show(true);

        GameObject go = GameObject.FindGameObjectWithTag("BlurBackground");
        if(go != null && go.GetComponent<BlurShaderPanel>() != null)
        {
            go.GetComponent<BlurShaderPanel>().HideBlur(true);
        }

        Singleton<EventManager>.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_STATS_BACK"));
    }

    public void SetVenueShown(int index)
    {
        statsPanel.SetVenueOnDropdown(index);
    }

    protected override void DidShow()
    {
        base.DidShow();

        // The panel is told only after the base show handling is done.
        statsPanel.FinishedShowing();
    }
}
