/*
 * Pregame banner that fills in level name, day number and goal from a level DataTable, then hides
 * itself two seconds after it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalnoRa.UI;
using UnityEngine.UI;
using Lanretor.AssetLoader;
using SmartLocalization;

public class PregameFrame : ScalingFrame
{
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text dayText;
    [SerializeField]
    private Text goalText;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip dayStartAudio;
    [SerializeField]
    private ImageAssetPlacer assetPlacer;

    protected override void DidShow() {
        base.DidShow();

        StartCoroutine(HideInDuration(2f));
    }

    IEnumerator HideInDuration(float duration) {
        yield return new WaitForSeconds(duration);

        // Hides whatever frame is current when the delay ends.
        PPFrameManager.Instance.HideCurrent(true);
    }

    public void SetData(DataTable table) {
        levelText.text = LanguageManager.Instance.GetTextValue(table.StringForKey("LEVEL_NAME_KEY"));
        // The day shown is one more than the stored day count for the venue, e.g. 0 stored days
        // displays as day 1.
        string dayString = string.Format(LanguageManager.Instance.GetTextValue("Pregame.DayCount"), string.Empty + (PlayerData.Instance.GetDaysForCurrentVenue() + 1));
        dayText.text = dayString;
        // A target of exactly one customer shows the boss goal text; any other value is formatted
        // into the customers goal, e.g. 12 fills the placeholder with "12".
        if (table.IntForKey("TARGET_CUSTOMERS") == 1) {
            string goal = LanguageManager.Instance.GetTextValue("Pregame.ServeBoss");
            goalText.text = goal;
        }
        else {
            string goal = string.Format(LanguageManager.Instance.GetTextValue("Pregame.ServeCustomers"), string.Empty + table.IntForKey("TARGET_CUSTOMERS"));
            goalText.text = goal;
        }
        this.assetPlacer.ReplaceAssets(null);
    }
}
