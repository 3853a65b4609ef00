/*
 * Checks the options panel and the screens near it: volumes and language kept across a restart,
 * the language and reset confirmations, the Facebook logout, options opened from the map, the
 * credits, and the review prompt. Options boots a fresh save straight into the panel; MapAfterDays
 * writes its keys after the boot but before Play, so the map that opens sees them. A restart is
 * modelled by a second Play on the first one's SaveFolder, and FB.IsLoggedIn from the Facebook SDK
 * shows the login state.
 */
using Facebook.Unity;
using Xunit;

public class OptionsTests
{
    static PlayerData Data { get { return PlayerData.Instance; } }

    static Play Options()
    {
        Play play = new Play();
        play.Run("wait 5", "press MainMenuFrame.DidPressOptions", "wait 1");
        return play;
    }

    /// <summary>Boots with that many finished days at venue 0 and reaches the map, closing the daily goal's pop-up.</summary>
    static Play MapAfterDays(int days, bool rated = false)
    {
        Play play = new Play();
        play.Run("wait 5");
        Data.SetKeyValue("VENUE0_DAYS", days);
        if (rated) Data.SetKeyValue("GAME_ALREADY_RATED", 1);
        // The eight-second wait lets the map scene load before Escape dismisses what opens over
        // it.
        play.Run("press MainMenuFrame.DidPressPlay", "wait 8", "key Escape", "wait 1");
        return play;
    }

    [Fact]
    public void VolumesAndLanguageAreSetAndKeptForTheNextStart()
    {
        Play play = Options();
        // Index 1 is the French entry here, and answering Yes applies it at once, so the same
        // screen already shows the panel's title in French.
        string screen = play.Run("press OptionsPanel.MusicVolumeChanged 0.3", "press OptionsPanel.SoundVolumeChanged 0.5",
            "press OptionsPanel.LanguageSelectionChanged 1", "press OptionsPanel.ChangeLanguageYesPressed", "look");
        Assert.Contains("Title: Paramètres", screen);
        Assert.Contains("Caption: Français", screen);
        // The music slider's value reaches the BGMPlayer's audio source directly, not only the
        // saved setting.
        Assert.Equal(0.3f, Bribedex.Singleton<BGMPlayer>.Instance.bgmSource.volume);
        play.Run("key Escape", "wait 1", "quit");

        // Booted from the same folder, the second session shows only what the first one kept, so
        // the French button label and the slider values prove they were saved.
        Play again = new Play(play.SaveFolder);
        Assert.Contains("PlayButton: Jouer", again.Run("wait 5", "look"));
        screen = again.Run("press MainMenuFrame.DidPressOptions", "wait 1", "look");
        Assert.Contains("musicSlider: 0.3", screen);
        Assert.Contains("soundSlider: 0.5", screen);
        Assert.Equal("fr", Data.GetStringValueForKey("LANGUAGE_SELECTED"));
    }

    [Fact]
    public void ALanguageChoiceAnsweredNoKeepsTheLanguage()
    {
        Play play = Options();
        // Choosing a language only opens a question; nothing changes until it is answered.
        Assert.Contains("Message: Change the language?", play.Run("press OptionsPanel.LanguageSelectionChanged 1", "look"));
        string screen = play.Run("press OptionsPanel.ChangeLanguageNoPressed", "look");
        Assert.Contains("Caption: English", screen);
        Assert.DoesNotContain("Change the language?", screen);
        Assert.Equal("en", Data.GetStringValueForKey("LANGUAGE_SELECTED"));
    }

    [Fact]
    public void ResetCountsDownThenClearsTheSaveAndANewStartBeginsAnew()
    {
        Play play = new Play();
        // The added day is saved before the options open, so the reset has a finished day to
        // clear.
        play.Run("wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.Save", "press MainMenuFrame.DidPressOptions", "wait 1");
        // The Yes button counts down before it can be used: one second in, it shows 4; five
        // seconds later, no number is left. Carriage returns are removed so the match works with
        // either line ending.
        Assert.Contains("yesResetText: Yes (4)", play.Run("press OptionsPanel.ResetButtonPressed", "wait 1", "look"));
        Assert.Contains("yesResetText: Yes \n", play.Run("wait 5", "look").Replace("\r", ""));
        Assert.Contains("Your progress was erased.", play.Run("press OptionsPanel.ResetDataYesPressed", "look"));
        Assert.Contains("Finished Days: 0", play.Run("press OptionsPanel.ReturnToMainMenu", "wait 5", "look"));
        play.Run("quit");

        // A new boot from the same folder still shows no finished days, so the reset reached the
        // saved data and not only memory.
        Assert.Contains("Finished Days: 0", new Play(play.SaveFolder).Run("wait 5", "look"));
    }

    [Fact]
    public void ResetAnsweredNoKeepsTheSave()
    {
        Play play = new Play();
        // Answering No and then Escape returns to the main menu with the added day still counted.
        play.Run("wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressOptions", "wait 1",
            "press OptionsPanel.ResetButtonPressed", "wait 1", "press OptionsPanel.ResetDataNoPressed", "key Escape", "wait 1");
        Assert.Contains("Finished Days: 1", play.Run("look"));
    }

    [Fact]
    public void FacebookDisconnectLogsOut()
    {
        Play play = new Play();
        play.Run("wait 5", "press MainMenuFrame.DidPressFacebookLogin", "press FacebookFrame.DidPressConnect", "wait 1");
        Assert.True(FB.IsLoggedIn);
        play.Run("press MainMenuFrame.DidPressOptions", "wait 1", "press OptionsPanel.FbDisconnectPressed");
        Assert.Contains("Message: Disconnect from Facebook?", play.Run("look"));
        play.Run("press OptionsPanel.FbDisconnectYesPressed");
        // Answering Yes to the question ends the Facebook session.
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void OptionsFromTheMapReturnToTheMainMenu()
    {
        Play play = MapAfterDays(1);
        // Opened from the map, the options frame offers a way back to the main menu.
        Assert.Contains("Label: Main menu", play.Run("press MapFrame.DidPressSettings", "wait 1", "look"));
        Assert.Contains("== scene MainMenu", play.Run("press OptionsFrame.DidPressMainMenu", "wait 5", "look"));
    }

    [Fact]
    public void TheCreditsOpenAndADoubleTapClosesThem()
    {
        Play play = new Play();
        string screen = play.Run("wait 5", "press MainMenuFrame.DidPressAbout", "wait 1", "look");
        Assert.Contains("frames (top first): AboutFrame, MainMenuFrame", screen);
        Assert.Contains("Game Designer", screen);
        // Right after the second tap the credits are still shown; the third tap, a second later,
        // leaves only the main menu.
        Assert.Contains("AboutFrame", play.Run("press AboutFrame.DidTap", "wait 1", "press AboutFrame.DidTap", "look"));
        Assert.Contains("frames (top first): MainMenuFrame", play.Run("press AboutFrame.DidTap", "wait 1", "look"));
    }

    [Fact]
    public void TheReviewPromptComesOnThe25thDayAndRateSetsRated()
    {
        Play play = MapAfterDays(25);
        // With 25 finished days, the review frame opens over the map and the day it was shown is
        // stored.
        Assert.Contains("frames (top first): VenueFrame (REVIEWFRAME), MapFrame", play.Run("look"));
        Assert.Equal(25, Data.LevelForKey("REVIEW_SHOWN_DAY"));
        // Rate opens a market link and marks the game as rated; Feedback opens a mail link. Both
        // are checked in the printed output.
        Assert.Contains("OpenURL: market://", play.Run("press VenuePanel.DidPressRate"));
        Assert.Equal(1, Data.LevelForKey("GAME_ALREADY_RATED"));
        Assert.Contains("OpenURL: mailto:feedback@", play.Run("press VenuePanel.DidPressFeedback"));
    }

    [Fact]
    public void TheReviewPromptIsNotOfferedOnOtherDaysOrOnceRated()
    {
        // Day 24 gets no prompt, and neither does day 25 once GAME_ALREADY_RATED is set.
        Assert.DoesNotContain("REVIEWFRAME", MapAfterDays(24).Run("look"));
        Assert.DoesNotContain("REVIEWFRAME", MapAfterDays(25, rated: true).Run("look"));
    }
}
