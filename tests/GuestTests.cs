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

    static int SavedGuestLevel(Play play, string key)
    {
        PlayerManager.Instance.LoadPlayerData();
        return PlayerData.Instance.GetGuestLevel(key);
    }

    [Fact]
    public void BuyingTheSelectedGuestSpendsItsPriceAndRaisesItsLevelInTheSave()
    {
        Play play = Guests(1500);
        string screen = play.Run("look");
        Assert.Contains("GuestName: GuestUI.Name_Witch", screen);
        Assert.Contains("Price: 1,000", screen);

        screen = play.Run("press GuestPanel.DidPressBuy", "look");
        Assert.Contains("Level: Level 1", screen);
        Assert.Contains("Price: 1,500", screen);   // the next level costs one increment more
        Assert.Equal(1, SavedGuestLevel(play, "GUEST_WITCH"));
        Assert.Equal(500, PlayerData.Instance.CurrentCoins);
    }

    [Fact]
    public void WithoutThePriceBuyingOpensThePurchaseModalAndChangesNothing()
    {
        Play play = Guests(999);
        string screen = play.Run("press GuestPanel.DidPressBuy", "look");
        Assert.Contains("PurchaseTitle: Not enough coins", screen);
        Assert.Equal(0, PlayerData.Instance.GetGuestLevel("GUEST_WITCH"));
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
        string drawn = keys.Single(k => SavedGuestLevel(play, k) == 1);
        Assert.Contains("GuestName: " + LanguageOf(drawn), screen);
        Assert.Equal(1000, PlayerData.Instance.CurrentCoins);

        // The second draw finds too few coins: the purchase modal, and no guest changes.
        screen = play.Run("press GatchaMailFrame.DidPressOpen", "look");
        Assert.Contains("PurchaseTitle: Not enough coins", screen);
        Assert.Equal(1, keys.Sum(k => PlayerData.Instance.GetGuestLevel(k)));
    }

    static string LanguageOf(string guestKey)
    {
        string name = guestKey.Substring("GUEST_".Length);
        return SmartLocalization.LanguageManager.Instance.GetTextValue("GuestUI.Name_" + name[0] + name.Substring(1).ToLower());
    }

    [Fact]
    public void AGuestThatCannotBeBoughtShowsUnknownUntilOwned()
    {
        Play play = Guests(0);
        GuestPanel.LastSelected = "GUEST_DRAGON";
        string screen = play.Run("press GuestFrame.DidPressGachaMail", "wait 1", "press GatchaMailFrame.DidPressBack", "wait 1", "look");
        Assert.Contains("GuestName: ???", screen);
        Assert.DoesNotContain("Price:", screen);
    }

    [Fact]
    public void OwnedGuestsComeToTheVenueAndPayTheirLevelsBonus()
    {
        Play play = new Play();
        play.Run("wait 5");
        PlayerData.Instance.SetGuestLevel("GUEST_KNIGHT", 3);
        GameObject area = Build.Obj("CustomerArea");
        area.SetActive(false);
        CustomerGenerator generator = Build.Add<CustomerGenerator>(area);
        area.SetActive(true);

        Assert.Equal(new[] { "guest_knight" }, generator.guestKeys.Select(k => k.raceKey));
        Assert.Equal(1f / 3f * 0.5f, generator.guestChance, 4);
        CustomerData data = Resources.Load<CustomerMasterList>("CustomerMasterList").CustomerDataWithKey(generator.guestKeys[0]);
        Assert.Equal("GUEST_KNIGHT", data.levelKey);
        Assert.Equal(10 + 2 * 3, data.paymentBonus.GetBonusForLevel(PlayerData.Instance.GetGuestLevel(data.levelKey)));
    }
}
