/*
 * Tests the guest shop, the gacha mail and guests turning up in a day. Guests boots, adds coins
 * and opens the guest UI, and tests then press buy or open on it. SavedGuestLevel reloads player
 * data before reading, so levels are checked as stored. The last two tests build a
 * CustomerGenerator directly and play a day at venue 0. They find the owned guest's customer and
 * read the tip line from Play.Output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GuestTests
{
    static Play Guests(float coins)
    {
        Play play = new Play();
        play.Run("wait 5");
        PlayerData.Instance.EarnCoins(coins);
        play.Run("press PPFrameManager.ShowGuestUI", "wait 2");
        return play;
    }

    static int SavedGuestLevel(string key)
    {
        // Reloading first means the level read is the stored one, not only what the panel changed
        // in memory.
        PlayerManager.Instance.LoadPlayerData();
        return PlayerData.Instance.GetGuestLevel(key);
    }

    [Fact]
    public void BuyingTheSelectedGuestSpendsItsPriceAndRaisesItsLevelInTheSave()
    {
        Play play = Guests(1500);
        string screen = play.Run("look");
        Assert.Contains("GuestName: Hedge Witch", screen);
        Assert.Contains("Price: 1,000", screen);

        screen = play.Run("press GuestPanel.DidPressBuy", "look");
        Assert.Contains("Level: Level 1", screen);
        Assert.Contains("Price: 1,500", screen);   // the next level costs one increment more
        Assert.Equal(1, SavedGuestLevel("GUEST_WITCH"));
        // 1500 - 1000 = 500 coins left after the first level.
        Assert.Equal(500, PlayerData.Instance.CurrentCoins);
    }

    [Fact]
    public void ASwipeAcrossTheCarouselSnapsToTheNextGuestWhoCanThenBeBought()
    {
        Play play = Guests(1500);
        // Dragging from the second carousel item onto the first swipes the carousel to the next
        // guest.
        string screen = play.Run("drag GuestItem(Clone)#2 GuestItem(Clone)#1", "wait 2", "look");
        Assert.Contains("GuestName: Wandering Knight", screen);
        Assert.Contains("Price: 1,500", screen);

        play.Run("press GuestPanel.DidPressBuy");
        Assert.Equal(1, SavedGuestLevel("GUEST_KNIGHT"));
        Assert.Equal(0, PlayerData.Instance.GetGuestLevel("GUEST_WITCH"));
        // The knight's 1500 costs all 1500 coins, and the witch stays unbought.
        Assert.Equal(0, PlayerData.Instance.CurrentCoins);
    }

    [Fact]
    public void WithoutThePriceBuyingOpensThePurchaseModalAndChangesNothing()
    {
        Play play = Guests(999);
        string screen = play.Run("press GuestPanel.DidPressBuy", "look");
        Assert.Contains("PurchaseTitle: Not enough coins", screen);
        Assert.Equal(0, PlayerData.Instance.GetGuestLevel("GUEST_WITCH"));
        // Without the 1000 price, the coins stay at 999.
        Assert.Equal(999, PlayerData.Instance.CurrentCoins);
    }

    [Fact]
    public void TheGachaMailSpendsItsCostAndRaisesTheDrawnGuestsLevel()
    {
        Play play = Guests(6000);
        string screen = play.Run("press GuestFrame.DidPressGachaMail", "wait 1", "look");
        Assert.Contains("frames (top first): GatchaMailFrame (GACHAFRAME), GuestFrame", screen);
        Assert.Contains("Cost: 5,000", screen);

        screen = play.Run("press GatchaMailFrame.DidPressOpen", "look");
        string[] keys = { "GUEST_WITCH", "GUEST_KNIGHT", "GUEST_DRAGON" };
        // Single requires exactly one of the three guests to have been drawn to level 1.
        string drawn = keys.Single(k => SavedGuestLevel(k) == 1);
        Assert.Contains("GuestName: " + LanguageOf(drawn), screen);
        // 6000 - 5000 = 1000 left, too few for a second draw.
        Assert.Equal(1000, PlayerData.Instance.CurrentCoins);

        // The second draw finds too few coins: the purchase modal, and no guest changes.
        screen = play.Run("press GatchaMailFrame.DidPressOpen", "look");
        Assert.Contains("PurchaseTitle: Not enough coins", screen);
        Assert.Equal(1, keys.Sum(k => PlayerData.Instance.GetGuestLevel(k)));
    }

    static string LanguageOf(string guestKey)
    {
        string name = guestKey.Substring("GUEST_".Length);
        // Turns the key into a name key: "GUEST_KNIGHT" becomes "KNIGHT", then "Knight", then
        // "GuestUI.Name_Knight".
        return SmartLocalization.LanguageManager.Instance.GetTextValue("GuestUI.Name_" + name[0] + name.Substring(1).ToLower());
    }

    [Fact]
    public void AGuestThatCannotBeBoughtShowsUnknownUntilOwned()
    {
        Play play = Guests(0);
        // The static selection is set before the guest frame is refreshed by opening and closing
        // the gacha, so the panel then shows the dragon.
        GuestPanel.LastSelected = "GUEST_DRAGON";
        string screen = play.Run("press GuestFrame.DidPressGachaMail", "wait 1", "press GatchaMailFrame.DidPressBack", "wait 1", "look");
        Assert.Contains("GuestName: ???", screen);
        Assert.DoesNotContain("Price:", screen);
    }

    [Fact]
    public void OnlyOwnedGuestsComeAndTheirShareSetsTheGuestChance()
    {
        Play play = new Play();
        play.Run("wait 5");
        PlayerData.Instance.SetGuestLevel("GUEST_KNIGHT", 3);
        GameObject area = Build.Obj("CustomerArea");
        // On an inactive object, the added component's Awake and OnEnable wait until
        // SetActive(true), after the guest level was set.
        area.SetActive(false);
        CustomerGenerator generator = Build.Add<CustomerGenerator>(area);
        area.SetActive(true);

        Assert.Equal(new[] { "guest_knight" }, generator.guestKeys.Select(k => k.raceKey));
        // One of three guests owned gives a share of 1/3, times 0.5, about 0.1667.
        Assert.Equal(1f / 3f * 0.5f, generator.guestChance, 4);   // one of three guests owned
    }

    [Fact]
    public void AnOwnedGuestComesToADayAtVenueZeroAndAddsItsBonusToTheTip()
    {
        Play play = new Play();
        play.Run("wait 5", "press MainMenuFrame.DidPressDayPlus");
        PlayerData.Instance.SetGuestLevel("GUEST_KNIGHT", 3);
        play.Run("press MainMenuFrame.DidPressPlay", "wait 6", "tap Venue0", "wait 1", "press VenuePanel.SwitchVenue", "wait 8");

        Customer knight = null;
        // Polls up to 120 waits for the knight to walk in; NotNull fails if it never does.
        for (int i = 0; i < 120 && knight == null; i++) {
            play.Run("wait 1");
            knight = Object.FindObjectsOfType<Customer>().FirstOrDefault(c => c.customerData != null && c.customerData.levelKey == "GUEST_KNIGHT");
        }
        Assert.NotNull(knight);

        // A fixed bill of 10 and a happy leave make the tip line predictable.
        knight.currentBill = 10f;
        knight.Leave(true);
        string tips = play.Output.ToString().Split('\n').Last(l => l.Contains(" TIPS: "));
        // Takes each "name:value" token from "SAT:" on and parses the part after the colon.
        float[] parts = tips.Substring(tips.IndexOf("SAT:")).Split(' ').Select(p => float.Parse(p.Substring(p.IndexOf(':') + 1))).ToArray();
        Assert.Equal(parts[0] + parts[1] + 10 + 2 * 3, parts[2], 3);   // level 3: base 10 and two increments of 3
    }
}
