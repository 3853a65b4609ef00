/*
 * Drives the game from the main menu to the venue map and checks what the map shows and does: the
 * venue labels, a venue's frame and its day, buying the next venue, boosting a venue by an ad or
 * by gems, and the goals' progress. Each test starts from Map, which boots a fresh save folder and
 * adds one finished day through the debug button before pressing Play. Assertions read both the
 * text dump that a "look" action returns and PlayerData.Instance, so each value reflects the save
 * after the last action run.
 */
using Xunit;

public class MapTests
{
    /// <summary>A save with a day played at venue 0 (the main menu's debug panel), then Play: the map.</summary>
    static Play Map(System.Action setup = null)
    {
        Play play = new Play();
        play.Run("wait 5", "press MainMenuFrame.DidPressDayPlus");
        // The setup runs after the day is added but before Play is pressed, so any value it writes
        // is already in place when the map is built.
        setup?.Invoke();
        play.Run("press MainMenuFrame.DidPressPlay", "wait 6");
        return play;
    }

    /// <summary>
    /// A property rather than a cached field, so each use reads PlayerData.Instance as it is at
    /// that moment, including after a later Play boots from the same folder.
    /// </summary>
    static PlayerData Data => PlayerData.Instance;

    [Fact]
    public void ASaveWithDaysGoesToTheMapWithItsVenues()
    {
        string screen = Map().Run("look");
        Assert.Contains("== scene MapScene", screen);
        // Frames are listed top first, so MapFrame directly over CoinFrame means no pop-up is open
        // on the map.
        Assert.Contains("frames (top first): MapFrame (MAPFRAME), CoinFrame", screen);
        Assert.Contains("Venue0Name: Starluck", screen);
        Assert.Contains("Venue3Name: Cloverleaf", screen);
        Assert.Contains("Venue0Boosts: 0", screen);
    }

    [Fact]
    public void AVenueOpensItsFrameAndPlayLoadsTheDayThere()
    {
        Play play = Map();
        string screen = play.Run("tap Venue0", "wait 1", "look");
        Assert.Contains("frames (top first): VenueFrame, MapFrame (MAPFRAME), CoinFrame", screen);
        Assert.Contains("VenueTitle: Starluck Café", screen);
        Assert.Contains("Goal1: Serve 3 customers in a day", screen);
        Assert.Contains("Days: 1", screen);

        // SwitchVenue loads the Game scene, and GetCurrentVenue confirms the day runs at venue 0.
        Assert.Contains("== scene Game", play.Run("press VenuePanel.SwitchVenue", "wait 8", "look"));
        Assert.Equal(0, Data.GetCurrentVenue());
        // The 200-second wait lets the day run to its end so EvalFrame is shown; going back to the
        // map must leave ANIMATE_PREVIOUS_DAY_COINS at 0.
        Assert.Contains("== scene MapScene", play.Run("wait 200", "press EvalFrame.DidPressMap", "wait 6", "look"));
        Assert.Equal(0, Data.LevelForKey("ANIMATE_PREVIOUS_DAY_COINS"));
    }

    [Fact]
    public void WithThirtyDaysAndThePriceTheNextVenueIsBoughtAndPlayed()
    {
        Play play = Map();
        // These values go straight into PlayerData after the map is already shown, so they are in
        // place when the buy button is pressed.
        Data.SetKeyValue("VENUE0_DAYS", 30);
        Data.EarnCoins(2000);
        Data.EarnRubyGems(5);
        Data.EarnSapphireGems(5);
        string screen = play.Run("tap Venue1", "wait 1", "press VenuePanel.DidPressBuyButton", "wait 1", "look");
        Assert.Equal(2, Data.LevelForKey("VENUES_UNLOCKED"));
        // Worked example: 2000 coins minus the 1000 price leaves 1000, and the 5 rubies and 5
        // sapphires both fall to 0, so the purchase also takes those gems.
        Assert.Equal(1000f, Data.CurrentCoins);
        Assert.Equal(0f, Data.CurrentRubies);
        Assert.Equal(0f, Data.CurrentSapphires);
        // The purchase also starts venue 1's duration upgrade at level 1 and records that its lock
        // was removed.
        Assert.Equal(1, Data.LevelForKey("DURATION_VENUE1"));
        Assert.Contains("frames (top first): MapFrame (MAPFRAME), CoinFrame", screen);
        Assert.Contains("CoinBalance: 1,000", screen);
        Assert.Equal(1, Data.LevelForKey("VENUE1_LOCK_REMOVED"));

        // A day there, with dwarves among its customers.
        Assert.Contains("frames (top first): GameFrame (GAMEFRAME)", play.Run("tap Venue1", "wait 1", "press VenuePanel.SwitchVenue", "wait 30", "look"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Customer>(), c => c.customerData.customerKey.raceKey == "dwarf");
        // Whatever race is drawn, a customer is found for every drop point.
        CustomerGenerator generator = UnityEngine.Object.FindObjectOfType<CustomerGenerator>();
        int dropPoints = UnityEngine.Object.FindObjectOfType<CustomerArea>().dropPoints.Count;
        // Races are drawn at random, so the draw is repeated 20 times. Each round passes the keys
        // already seated and keeps asking until every drop point is filled; Assert.IsType fails if
        // the generator ever returns null.
        for (int round = 0; round < 20; round++) {
            var seated = new System.Collections.Generic.List<CustomerKey>();
            while (seated.Count < dropPoints)
                seated.Add(Assert.IsType<CustomerKey>(generator.RequestCustomerKey(false, seated)));
        }
        // The further 150 seconds finish the day at venue 1, which counts one completed day there.
        Assert.Contains("frames (top first): EvalFrame", play.Run("wait 150", "look"));
        Assert.Equal(1, Data.GetStatInt("VENUE1_STATS_DAYS_COMPLETED"));

        // A new Play on the same folder boots from what was saved, so the unlock and venue 1's day
        // count must have been kept.
        new Play(play.SaveFolder).Run("wait 5");
        Assert.Equal(2, Data.LevelForKey("VENUES_UNLOCKED"));
        Assert.Equal(1, Data.LevelForKey("VENUE1_DAYS"));
    }

    [Fact]
    public void AWatchedAdBoostsTheVenueForThreeDays()
    {
        Play play = Map();
        Assert.Contains("BoostVenue: Starluck", play.Run("press MapVenueLabel.OnPressBoost", "wait 1", "look"));
        Assert.Contains("BoostNotice: Starluck is boosted for the next 3 days!", play.Run("press WatchAdFrame.DidPressWatchAd", "wait 1", "look"));
        string screen = play.Run("press WatchAdFrame.DidPressBack", "wait 1", "look");
        Assert.Contains("Venue0Boosts: 3", screen);
        Assert.Contains("Venue0NameBoosted: Starluck", screen);
        Assert.Equal(3, Data.LevelForKey("VENUE0_BOOSTS_LEFT"));
    }

    [Theory]
    [InlineData(2000, 30, true)]
    [InlineData(999, 30, false)]
    [InlineData(2000, 29, false)]
    public void AVenueIsBoughtOnlyWithItsPriceAndThirtyDaysAtTheVenueBefore(int coins, int days, bool bought)
    {
        Play play = Map();
        Data.SetKeyValue("VENUE0_DAYS", days);
        Data.EarnCoins(coins);
        Data.EarnRubyGems(5);
        Data.EarnSapphireGems(5);
        string screen = play.Run("tap Venue1", "wait 1", "press VenuePanel.DidPressBuyButton", "wait 1", "look");
        // Worked cases: 2000 coins and 30 days buy the venue, leaving 1000; 999 coins keep all 999
        // and show "Not enough coins"; 29 days keep the 2000 and still show a "Not enough" title.
        Assert.Equal(bought ? 2 : 1, Data.LevelForKey("VENUES_UNLOCKED"));
        Assert.Equal(bought ? coins - 1000 : coins, Data.CurrentCoins);
        Assert.Equal(!bought, screen.Contains("Title: Not enough"));
        if (coins < 1000) Assert.Contains("Title: Not enough coins", screen);
    }

    [Fact]
    public void ALockedVenueShowsItsPriceAndDayRuleAndTheLastVenuesAreComingSoon()
    {
        Play play = Map();
        string screen = play.Run("tap Venue1", "wait 1", "look");
        Assert.Contains("Coins: 1,000", screen);
        Assert.Contains("DayCondition: Play 30 days at Starluck Café to unlock", screen);
        // Venue 4 shows only a coming-soon notice, with no goal lines.
        screen = play.Run("press VenueFrame.DidPressBack", "wait 1", "tap Venue4", "wait 1", "look");
        Assert.Contains("ComingSoon: Coming soon", screen);
        Assert.DoesNotContain("Goal1:", screen);
    }

    [Fact]
    public void GemsBoostOnlyWhenThePriceIsAtHand()
    {
        Play play = Map();
        // With no gems, TryUseGems shows a notice and adds no boosts.
        string screen = play.Run("press MapVenueLabel.OnPressBoost", "press WatchAdFrame.DidPressUseGems", "press WatchAdFrame.TryUseGems", "wait 1", "look");
        Assert.Contains("BoostNotice: Not enough gems.", screen);
        Assert.Equal(0, Data.LevelForKey("VENUE0_BOOSTS_LEFT"));

        // Worked example: 7 rubies earned and 2 left after the boost, so the 3 boosts cost 5
        // rubies.
        Data.EarnRubyGems(7);
        play.Run("press WatchAdFrame.DidPressBack", "press MapVenueLabel.OnPressBoost", "press WatchAdFrame.DidPressUseGems", "press WatchAdFrame.TryUseGems");
        Assert.Equal(3, Data.LevelForKey("VENUE0_BOOSTS_LEFT"));
        Assert.Equal(2f, Data.CurrentRubies);
    }

    [Fact]
    public void EachDayPlayedAtABoostedVenueUsesOneBoost()
    {
        Play play = Map();
        play.Run("press MapVenueLabel.OnPressBoost", "press WatchAdFrame.DidPressWatchAd", "press WatchAdFrame.DidPressBack", "wait 1");
        play.Run("tap Venue0", "wait 1", "press VenuePanel.SwitchVenue", "wait 200");
        // One day played at the boosted venue takes the count from 3 to 2, and the map label shows
        // the same.
        Assert.Equal(2, Data.LevelForKey("VENUE0_BOOSTS_LEFT"));
        Assert.Contains("Venue0Boosts: 2", play.Run("press EvalFrame.DidPressMap", "wait 6", "look"));
    }

    [Fact]
    public void TheMapLabelShowsTheGoalsProgressInPart()
    {
        string screen = Map(() => Data.SetStatValue("VENUE0_STATS_MOST_EARNINGS_IN_A_DAY", 50)).Run("look");
        // One goal of three half met: a sixth.
        Assert.Contains("Venue0Progress: 16%", screen);
    }
}
