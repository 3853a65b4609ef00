/*
 * Checks start-up and saving through the scripted Play driver. It covers the splash reaching the
 * main menu, the Escape key's exit frame and quit, a save surviving a restart, and a save cut in
 * half. ScriptTests then runs two longer scripts read from the player's scripts folder. Screens
 * are checked on the text a "look" returns. A second Play built on the first one's SaveFolder
 * starts as a new run from the same files.
 */
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void TheSplashLoadsTheMainMenuWithItsTexts()
    {
        string screen = new Play().Run("wait 5", "look");
        Assert.Contains("== scene MainMenu", screen);
        Assert.Contains("frames (top first): MainMenuFrame (MAINMENUFRAME)", screen);
        Assert.Contains("PlayButton: Play", screen);
        Assert.Contains("textUI: Finished Days: 0", screen);
    }

    [Fact]
    public void TheBackKeyOpensAndClosesTheExitFrameAndItsConfirmQuits()
    {
        Play play = new Play();
        play.Run("wait 5");
        Assert.Contains("frames (top first): ExitFrame (EXITFRAME), MainMenuFrame", play.Run("key Escape", "look"));
        Assert.Contains("frames (top first): MainMenuFrame (MAINMENUFRAME)", play.Run("key Escape", "look"));
        // A third Escape reopens the exit frame so its confirm can be pressed, which quits the
        // session.
        play.Run("key Escape", "press ExitFrame.DidPressConfirm");
        Assert.True(play.Session.HasQuit);
        Assert.True(File.Exists(Path.Combine(play.SaveFolder, "sessionData.dat")));   // PlayerManager.OnApplicationQuit
    }

    [Fact]
    public void TheDebugPanelChangesTheSaveAndASecondStartLoadsIt()
    {
        Play first = new Play();
        // The two DayPlus presses make the finished-day count 2, and Save writes playerInfo.dat
        // before the quit.
        first.Run("wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.Save", "quit");
        Assert.True(File.Exists(Path.Combine(first.SaveFolder, "playerInfo.dat")));

        string screen = new Play(first.SaveFolder).Run("wait 5", "look");
        Assert.Contains("textUI: Finished Days: 2", screen);
    }

    [Fact]
    public void ASaveCutShortByACrashStartsAFreshGame()
    {
        Play first = new Play();
        first.Run("wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.Save", "quit");
        string file = Path.Combine(first.SaveFolder, "playerInfo.dat");
        byte[] data = File.ReadAllBytes(file);
        // Keeps only the first half of the bytes (100 of 200, say), as a write cut off midway
        // would. The next start must then show a day count of 0 instead of failing.
        File.WriteAllBytes(file, data[..(data.Length / 2)]);

        Assert.Contains("textUI: Finished Days: 0", new Play(first.SaveFolder).Run("wait 5", "look"));
    }
}

public class ScriptTests
{
    /// <summary>
    /// CallerFilePath fills testFile with this source file's path at compile time. The scripts are
    /// therefore found in ../player/scripts beside the test sources, whatever the working directory
    /// is.
    /// </summary>
    static string[] Script(string name, [System.Runtime.CompilerServices.CallerFilePath] string testFile = "")
    {
        return File.ReadAllLines(Path.Combine(Path.GetDirectoryName(testFile), "..", "player", "scripts", name));
    }

    [Fact]
    public void TheFirstDayScriptPlaysTheComicTheTutorialAndADayToItsEvaluationAndTheNextDay()
    {
        Play play = new Play();
        string screen = play.Run(Script("first-day.txt"));
        Assert.Contains("frames (top first): EvalFrame (EVALFRAME)", screen);
        Assert.Contains("customersText: 2 / 3", screen);
        // The balance of 24 is checked both on the evaluation screen and in PlayerData.
        Assert.Contains("balanceText: 24", screen);
        Assert.Equal(24, PlayerData.Instance.CurrentCoins);
        // The text before the last PauseButton line must end with the frames line for GameFrame
        // alone. In other words, the script's final look is on the next day's game screen.
        Assert.EndsWith("frames (top first): GameFrame (GAMEFRAME)", screen.Substring(0, screen.LastIndexOf("\n  PauseButton")).TrimEnd());
    }

    [Fact]
    public void TheMapScriptBuysTheNextVenueWithLinkAndOfferRewardsThenBoostsADayByAnAd()
    {
        string screen = new Play().Run(Script("map.txt"));
        Assert.Contains("Goal1: Serve 3 customers in a day", screen);
        Assert.Contains("Title: Not enough gems", screen);
        // VENUES_UNLOCKED at 2 means the script bought the second venue.
        Assert.Equal(2, PlayerData.Instance.LevelForKey("VENUES_UNLOCKED"));
        Assert.Contains("boostText: 7", screen);
        Assert.Contains("Venue0Boosts: 2", screen);
    }
}
