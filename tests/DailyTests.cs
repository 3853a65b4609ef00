/*
 * Drives the daily-goal feature through a scripted Play session and checks the result in
 * PlayerData keys and in the screen text that a "look" command returns. ToMap and PlayDay are
 * reusable command scripts. OnMapWithDaysGoal boots to the map and forces a days goal. StreakAfter
 * backdates the goal's start and runs the map's check, so the streak rules can be tested without
 * real waiting. PlayerData.Instance and NotificationHandler.Pending are shared across tests.
 * Building a Play on an existing save folder reloads that save, which is how persistence is
 * checked.
 */
using System;
using System.Linq;
using Xunit;

public class DailyTests
{
    /// <summary>
    /// Each string is one Play command. This script boots, presses day-plus twice and Play from the
    /// main menu, then waits for the map scene to load.
    /// </summary>
    static readonly string[] ToMap = { "wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressPlay", "wait 8" };
    /// <summary>
    /// Opens venue 0's frame, starts the day and waits long enough for it to end. Its last element
    /// on its own ("wait 140") is reused after EvalFrame.DidPressNextDay, because that button
    /// starts the next day directly.
    /// </summary>
    static readonly string[] PlayDay = { "press PPFrameManager.ShowVenue 0", "wait 2", "press VenueFrame.DidPressPlay", "wait 140" };

    /// <summary>
    /// Reads the singleton on every access, so after a new Play reloads a save the tests see the
    /// reloaded instance and not an old one.
    /// </summary>
    static PlayerData Data { get { return PlayerData.Instance; } }

    /// <summary>Boots, reaches the map (which gives a goal) and sets the goal to "complete 2 days".</summary>
    static Play OnMapWithDaysGoal()
    {
        Play play = new Play();
        play.Run(ToMap);
        // Replaces whatever goal the first map visit drew with the days goal, so that playing days
        // is what moves progress.
        Data.SetStringValueForKey("DAILY_GOAL_KEY", "DAILY_DAYS");
        return play;
    }

    [Fact]
    public void TheFirstMapVisitGivesAGoalWithItsNotificationsAndTheDailyFrameShowsIt()
    {
        // Pending is static and keeps entries from earlier tests, so it is emptied before the
        // notification ids are counted below.
        NotificationHandler.Pending.Clear();
        Play play = new Play();
        string screen = play.Run(ToMap.Concat(new[] { "look" }).ToArray());
        Assert.NotEqual("", Data.GetStringValueForKey("DAILY_GOAL_KEY"));
        // The goal's start time must have been stamped by this boot, within the last five minutes.
        Assert.True((DateTime.Now - DateTime.Parse(Data.GetStringValueForKey("DAILY_GOAL_START"))).TotalMinutes < 5);
        // Ids are sorted first, so the order in which the two notifications were scheduled does
        // not matter.
        Assert.Equal(new[] { 1, 2 }, NotificationHandler.Pending.Select(n => n.id).OrderBy(i => i));
        // The new-goal pop-up opens the daily frame: goal, countdown, prize and the 30-day calendar.
        Assert.Contains("frames (top first): DailyRewardFrame (DAILYREWARDFRAME), MapFrame", screen);
        // The countdown of a goal that has just started reads just under 24 hours.
        Assert.Contains("timeRemainingText: 23:59:", screen);
        Assert.Contains("prizeText: 100", screen);
        Assert.Contains("dayText: 30", screen);
    }

    [Fact]
    public void ADayAddsToTheGoalsProgressShownOnTheDailyFrame()
    {
        Play play = OnMapWithDaysGoal();
        // After one day the script goes back to the map and opens the daily frame to read the
        // progress text.
        string screen = play.Run(PlayDay.Concat(new[] { "press EvalFrame.DidPressMap", "wait 10", "press MapFrame.DidPressDailyReward", "wait 2", "look" }).ToArray());
        Assert.Equal(1, Data.LevelForKey("DAILY_GOAL_PROGRESS"));
        Assert.Contains("taskDescription: Complete <color=#00FF1E>1</color><color=#FFFFFF> / 2</color> days", screen);
    }

    [Fact]
    public void AMetGoalCreditsTheStreaksRewardWhoseCoinsReachTheTopBarAndTheAdDoublesItSaved()
    {
        Play play = OnMapWithDaysGoal();
        float before = Data.CurrentCoins;
        // Plays two days: a full day, then NextDay followed by only the final wait. Progress
        // reaches 2 of 2, and the reward shows once the player returns to the map.
        string screen = play.Run(PlayDay.Concat(new[] { "press EvalFrame.DidPressNextDay" }).Concat(PlayDay.Skip(3))
            .Concat(new[] { "press EvalFrame.DidPressMap", "wait 10", "look" }).ToArray());
        Assert.Contains("frames (top first): DailyRewardCompleteFrame", screen);
        Assert.Contains("rewardText: You got 100 Coins", screen);
        // The top bar must show the credited coins, not only the saved value.
        Assert.Contains("CoinBalance: " + (before + 100), screen);
        Assert.Equal(before + 100, Data.CurrentCoins);
        Assert.Equal(1, Data.LevelForKey("DAILY_GOAL_DONE"));
        Assert.Contains("200 Coins", play.Run("press DailyRewardCompleteFrame.DidPressWatchAd", "wait 3", "look"));
        // Quitting and then reloading the save folder proves that the doubled reward, 100 becoming
        // 200, was written to disk.
        play.Run("quit");
        new Play(play.SaveFolder);
        Assert.Equal(before + 200, Data.CurrentCoins);
    }

    [Fact]
    public void AMetGoalWhosePopUpWasNotShownIsRewardedOnTheNextVisit()
    {
        Play play = OnMapWithDaysGoal();
        // Sets progress straight to the goal of 2 without playing a day.
        Data.SetKeyValue("DAILY_GOAL_PROGRESS", 2);
        // The check queues the reward pop-up; it is not shown before the player quits.
        play.Run("press MapFrame.CheckDailyGoalProgress", "press PlayerManager.Save", "quit");
        Play again = new Play(play.SaveFolder);
        Assert.Contains("rewardText: You got 100 Coins", again.Run("wait 5", "press MainMenuFrame.DidPressPlay", "wait 8", "look"));
    }

    static int StreakAfter(double hoursSinceStart, int done, int streak)
    {
        Play play = OnMapWithDaysGoal();
        // Backdates the start by the given hours. It is written with ToString and read back with
        // DateTime.Parse in the same culture.
        Data.SetStringValueForKey("DAILY_GOAL_START", DateTime.Now.AddHours(-hoursSinceStart).ToString());
        Data.SetKeyValue("DAILY_GOAL_DONE", done);
        Data.SetKeyValue("DAILY_GOAL_STREAK", streak);
        // The map's check compares the elapsed time with the stored done flag and updates the
        // streak.
        play.Run("press MapFrame.CheckDailyGoalProgress");
        return Data.LevelForKey("DAILY_GOAL_STREAK");
    }

    [Fact]
    public void AfterADayADoneGoalRaisesTheStreakAndAnUndoneOneResetsIt()
    {
        // 25 hours with the goal done raises streak 3 to 4, and DONE is cleared for the new goal.
        Assert.Equal(4, StreakAfter(25, 1, 3));
        Assert.Equal(0, Data.LevelForKey("DAILY_GOAL_DONE"));
        Assert.Equal(0, StreakAfter(25, 0, 3));
        // A done goal does not lift a streak of 29 to 30; it resets to 0 instead.
        Assert.Equal(0, StreakAfter(25, 1, 29));
        // Before 24 hours have passed, the streak is left alone.
        Assert.Equal(3, StreakAfter(23, 1, 3));
    }

    [Fact]
    public void AfterTwoDaysTheStreakResetsEvenWhenTheGoalWasDone()
    {
        Assert.Equal(0, StreakAfter(49, 1, 3));
        // A reset also restarts the goal's clock from now.
        Assert.True((DateTime.Now - DateTime.Parse(Data.GetStringValueForKey("DAILY_GOAL_START"))).TotalMinutes < 5);
    }
}
