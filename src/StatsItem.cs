/*
 * Scroller cell that shows one statistic's localized category and its score, either as given or
 * looked up through a localized key.
 */
using System;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using PotionPunch;
using TalnoRa.UI;
using SmartLocalization.Editor;
using SmartLocalization;

public class StatsItem : EnhancedScrollerCellView
{

    public LocalizedText categoryText;
    public Text scoreText;

    public void SetStatsData(StatsData data)
    {
        categoryText.SetKey("Stats." + data.category);

        if (data.localize)
        {
            // A localized score is uppercased into a key, so a score of "yes" reads the text under
            // "Statistics.YES".
            string key = "Statistics." + data.score.ToUpperInvariant();
            scoreText.text = LanguageManager.Instance.GetTextValue(key);
        }
        else
        {
            scoreText.text = data.score;
        }
    }
}

public class StatsData
{
    public string category;
    public string score;
    public bool localize;

    public StatsData(string category, string score, bool localize = false)
    {
        this.category = category;
        this.score = score;
        this.localize = localize;
    }
}
