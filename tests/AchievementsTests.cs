/*
 * Plays one day end to end through the scripted Play driver, then checks the achievement,
 * statistics and platform-reporting screens that follow it. Each test starts a fresh Play and runs
 * DayThenMap before its own steps. Screens are checked as the text that "look" returns, and game
 * state through the shared PlayerData.Instance. The platform test instead reads what the Social
 * and Play Games stubs recorded, so it clears their static collections first and sets
 * Application.platform only for its own run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementsTests
{
    /// <summary>
    /// Shared opening for these tests: after the splash, two day bumps on the menu make the played
    /// day the third (the stats show Day 3). Then the daily reward is closed, venue 0 is played,
    /// 140 seconds let the day run out, and the evaluation is left for the map.
    /// </summary>
    static readonly string[] DayThenMap = { "wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressDayPlus",
        "press MainMenuFrame.DidPressPlay", "wait 8", "press DailyRewardFrame.DidPressBack", "wait 2", "press PPFrameManager.ShowVenue 0", "wait 2", "press VenueFrame.DidPressPlay",
        "wait 140", "press EvalFrame.DidPressMap", "wait 10" };

    /// <summary>
    /// A property, not a cached field, so after a new Play on a save folder each read gets whatever
    /// PlayerData.Instance is then.
    /// </summary>
    static PlayerData Data { get { return PlayerData.Instance; } }

    [Fact]
    public void AMetAchievementIsClaimedByItsRowsButtonForItsRewardShownClaimedAndSaved()
    {
        Play play = new Play();
        play.Run(DayThenMap);
        float before = Data.CurrentCoins;
        // The achievements frame is opened from the map, and the First Day row is expected to be
        // met and offer Claim.
        string screen = play.Run("press MapFrame.DidPressAchievements", "wait 2", "look");
        Assert.Contains("AchievementName: First Day", screen);
        Assert.Contains("ClaimButton: Claim", screen);
        // Only the met row shows its claim button.
        screen = play.Run("tap ClaimButton", "wait 2", "look", "quit");
        Assert.Contains("Claimed: Claimed", screen);
        Assert.DoesNotContain("ClaimButton: Claim", screen);
        // The claim pays exactly 100 coins; the ruby and sapphire check after the reload shows
        // that nothing else was paid.
        Assert.Equal(before + 100, Data.CurrentCoins);
        // A second Play on the same folder loads the save written at quit, so the checks below see
        // the stored state rather than the live one.
        new Play(play.SaveFolder);
        Assert.Equal(1, Data.GetAchievementLevel("ACHV_FIRST_DAY"));
        Assert.Equal(0, Data.GetAchievementLevel("ACHV_SERVE_50") + Data.GetAchievementLevel("ACHV_EARN_5000"));
        Assert.Equal(before + 100, Data.CurrentCoins);
        Assert.Equal(0, Data.CurrentRubies + Data.CurrentSapphires);
    }

    [Fact]
    public void TheStatsFrameShowsTheDaysTotalsForOneVenueAndAllWithTheThreeGraphs()
    {
        Play play = new Play();
        play.Run(DayThenMap);
        string venue = play.Run("press MapFrame.DidPressStatistics", "wait 2", "look");
        Assert.Contains("StatName: Days Completed", venue);
        Assert.Contains("StatValue: 1", venue);
        Assert.Contains("GraphTitle: Daily Coins Earned", venue);
        // Day 3 is the played day, since the two menu bumps came before it.
        Assert.Contains("BarDay: Day 3", venue);
        // Index 0 of the venue selection is expected to give the all-venues figures, which still
        // hold the one played day.
        string all = play.Run("press StatsPanel.VenueSelectionChanged 0", "wait 2", "look");
        Assert.Contains("StatName: Days Completed", all);
        Assert.Contains("BarDay: Day 3", all);
        // Each ShowGraph toggle is checked by the title of the graph it brings up.
        Assert.Contains("GraphTitle: Daily Goods Sold", play.Run("press StatsPanel.ShowGraphGoods True", "wait 2", "look"));
        Assert.Contains("GraphTitle: Daily Customers Served", play.Run("press StatsPanel.ShowGraphCustomers True", "wait 2", "look"));
    }

    [Fact]
    public void TheStatsFrameOpenedOnAllVenuesShowsTheirTotalsAtOnce()
    {
        Play play = new Play();
        play.Run(DayThenMap);
        // Here the stats are opened from venue 0's frame with -1 as the argument, which should
        // give the all-venues view at once.
        string all = play.Run("press PPFrameManager.ShowVenue 0", "wait 2", "press VenueFrame.DidPressStats -1", "wait 2", "look");
        Assert.Contains("StatName: Days Completed", all);
        Assert.Contains("BarDay: Day 3", all);
    }

    [Fact]
    public void ADaysEndReportsAchievementsTheVenuesScoreAndEventsToThePlatform()
    {
        // The stubs keep these reports in static collections that outlive a test, so they are
        // emptied before this run.
        Social.ReportedProgress.Clear();
        Social.ReportedScores.Clear();
        GooglePlayGames.PlayGamesPlatform.IncrementedEvents.Clear();
        // Android makes the game report under its Play Games ids (the CgkI_ keys below). The
        // finally block resets the platform to WindowsPlayer even if the run throws, so later
        // tests are unaffected.
        Application.platform = RuntimePlatform.Android;
        try {
            new Play().Run(DayThenMap);
        } finally {
            Application.platform = RuntimePlatform.WindowsPlayer;
        }
        Assert.Equal(100, Social.ReportedProgress["CgkI_first_day"]);
        // An unmet achievement is still reported, at 0.
        Assert.Equal(0, Social.ReportedProgress["CgkI_serve_50"]);
        Assert.Contains(Social.ReportedScores, s => s.board == "CgkI_lb_venue0");
        Assert.True(GooglePlayGames.PlayGamesPlatform.IncrementedEvents.ContainsKey("CgkI_ev_customers"));
    }

    [Fact]
    public void AnUnmetAchievementShowsItsProgressAndTheCoinsGraphTakesFractionalEarnings()
    {
        Play play = new Play();
        play.Run(DayThenMap);
        // These values go straight into the data after the day and before the frames open, so the
        // screens must pick them up from the data.
        Data.IncrementStat("STATS_COINS_EARNED", 2500);
        Data.AppendUpgradeString("STATS_DAILY_COINS", "12.5");
        play.Run("press MapFrame.DidPressAchievements", "wait 2");
        // Only progress fills active in the hierarchy count, and the fullest of them is the one
        // checked.
        Image fill = Object.FindObjectsOfType<AchievementsItem>().Select(i => i.transform.Find("Progress/ProgressFill"))
            .Where(t => t != null && t.gameObject.activeInHierarchy).Select(t => t.GetComponent<Image>()).OrderBy(i => i.fillAmount).Last();
        Assert.Equal(0.5f, fill.fillAmount);
        string screen = play.Run("press AchievementsFrame.DidPressBack", "wait 2", "press MapFrame.DidPressStatistics", "wait 2",
            "press StatsPanel.VenueSelectionChanged 0", "wait 2", "look");
        // The 12.5 appended as a string still parses and shows as 12 in a bar's amount.
        Assert.Contains("BarAmount: 12", screen);
    }

    [Fact]
    public void ThePlatformButtonsReachItsAchievementsLeaderboardsAndQuests()
    {
        Play play = new Play();
        play.Run(DayThenMap);
        // The returned text includes the stubs' log lines, so each platform UI call shows up there
        // without a look.
        string log = play.Run("press MapFrame.DidPressGoogleQuests", "press MapFrame.DidPressAchievements", "wait 2",
            "press AchievementsFrame.ShowGameCenter", "press AchievementsFrame.DidPressBack", "wait 2",
            "press PPFrameManager.ShowVenue 0", "wait 2", "press VenuePanel.DidPressLeaderboards");
        Assert.Contains("PlayGames: quests UI", log);
        Assert.Contains("Social: achievements UI", log);
        Assert.Contains("Social: leaderboard UI", log);
    }
}
