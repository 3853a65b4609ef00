/*
 * Tests the in-app store, the offers and the ad timing, all reached from the map. Purchases go
 * through UnityEngine.Purchasing and are declined unless StandInStore.AnswerPaid is set; the one
 * test that sets it clears it in a finally block, because that flag is static and tests share
 * statics while running one at a time. Offer rewards that depend on leaving the app are paid on a
 * pause and resume, and a second pause and resume must pay nothing more. Helpers build on each
 * other: Boot, then Map, then Offers or SignedInOffers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    static PlayerData Data { get { return PlayerData.Instance; } }

    /// <summary>
    /// The Escape dismisses what opens over the map after Play, leaving only the map.
    /// </summary>
    static readonly string[] ToMap = { "wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressPlay", "wait 8", "key Escape", "wait 1" };
    /// <summary>
    /// The 140-second wait plays the day to its end.
    /// </summary>
    static readonly string[] PlayDay = { "press PPFrameManager.ShowVenue 0", "wait 2", "press VenueFrame.DidPressPlay", "wait 140" };

    /// <summary>A new start of the app: the store connection that Purchaser keeps in statics is dropped, as a new process has none.</summary>
    static Play Boot()
    {
        return new Play();
    }

    static Play Map()
    {
        Play play = Boot();
        play.Run(ToMap);
        return play;
    }

    /// <summary>From the map, the store of that currency, then its free pack, which opens the offers.</summary>
    static Play Offers(string currency)
    {
        Play play = Map();
        // The currency name completes the button's method, as in CoinFrame.DidPressCoins; buying
        // the free pack then opens the offers.
        play.Run("press CoinFrame.DidPress" + currency, "wait 1", "press InAppItem.DidPressBuyButton", "wait 1");
        return play;
    }

    /// <summary>Signed in to Facebook from the main menu (taking the link bonus), then the coin offers from the map.</summary>
    static Play SignedInOffers()
    {
        Play play = Boot();
        play.Run("wait 5", "press MainMenuFrame.DidPressFacebookLogin", "press FacebookFrame.DidPressConnect", "wait 1",
            "press GetSaveFrame.ButtonConfirm", "wait 1");
        // The first "wait 5" is skipped because the boot and the login have already run.
        play.Run(ToMap.Skip(1).ToArray());
        play.Run("press CoinFrame.DidPressCoins", "wait 1", "press InAppItem.DidPressBuyButton", "wait 1");
        return play;
    }

    [Fact]
    public void TheCoinStoreListsThePacksWithTheStorePrices()
    {
        string screen = Map().Run("press CoinFrame.DidPressCoins", "wait 1", "look");
        Assert.Contains("frames (top first): InAppFrame (INAPPFRAME), MapFrame", screen);
        // Name, quantity and price come on consecutive lines; carriage returns are removed so the
        // match works with either line ending.
        Assert.Contains("Name: Pouch of coins\n  Quantity: 7,500\n  Price: $0.01", screen.Replace("\r", ""));
        Assert.Contains("Name: Free coins", screen);
        Assert.Contains("Name: Crate of gems", Map().Run("press CoinFrame.DidPressGems", "wait 1", "look"));
    }

    [Fact]
    public void AnUnpaidPurchaseShowsTheErrorAndCreditsNothing()
    {
        Play play = Map();
        float coins = Data.CurrentCoins;
        string screen = play.Run("press CoinFrame.DidPressCoins", "wait 1", "tap BuyButton#2", "wait 1", "look");
        // The declined payment is printed, shown as a failure, and credits no coins.
        Assert.Contains("payment declined for coins_pouch", screen);
        Assert.Contains("Title: Purchase failed", screen);
        Assert.Equal(coins, Data.CurrentCoins);
        // Closing the failure frame returns to the coin store, not to the map.
        Assert.Contains("frames (top first): InAppFrame", play.Run("press PurchaseFrame.PurchaseComplete", "wait 1", "look"));
        // A button calls a method with no argument or one: the purchase with an amount is not reached.
        Assert.Contains("? press takes no argument or one", play.Run("press InAppPanel.BuyItem gems_crate Gems 2000", "wait 1"));
        Assert.Equal(0, Data.CurrentRubies + Data.CurrentSapphires);
    }

    [Fact]
    public void APaidPurchaseIsStillRefusedByTheReceiptCheck()
    {
        Play play = Map();
        float rubies = Data.CurrentRubies;
        // The finally block clears the flag even when the assertion fails.
        StandInStore.AnswerPaid = true;
        try {
            string screen = play.Run("press CoinFrame.DidPressGems", "wait 1", "press InAppPanel.BuyItem gems_pouch", "wait 1", "look");
            Assert.Contains("Message: The receipt could not be validated.", screen);
        } finally {
            StandInStore.AnswerPaid = false;
        }
        Assert.Equal(rubies, Data.CurrentRubies);
    }

    [Fact]
    public void RemoveAdsFailsUnpaidAndAdsStay()
    {
        Play play = Map();
        Assert.Contains("BuyButton: $0.01", play.Run("press CoinFrame.DidPressRemoveAds", "wait 1", "look"));
        Assert.Contains("Message: The purchase was cancelled.", play.Run("press RemoveAdsFrame.BuyRemoveAds", "wait 1", "look"));
        // The ads flag stays 0, and closing the message returns to the map.
        Assert.Equal(0, Data.LevelForKey("ADS_DISABLED"));
        Assert.Contains("frames (top first): MapFrame", play.Run("press PurchaseFrame.PurchaseComplete", "wait 1", "look"));
    }

    [Fact]
    public void TheBackKeyClosesTheRemoveAdsFrameAndShowsTheMapAgain()
    {
        Play play = Map();
        play.Run("press MapFrame.DidPressUpgrades", "wait 2", "tap TutorialManager", "press ShopFrame.DidPressBack", "wait 1", "key Escape", "wait 1");
        Assert.Contains("frames (top first): RemoveAdsFrame, MapFrame", play.Run("press CoinFrame.DidPressRemoveAds", "wait 1", "look"));
        string screen = play.Run("key Escape", "wait 1", "look");
        Assert.Contains("frames (top first): MapFrame (MAPFRAME), CoinFrame", screen);
        // The map shows a balance of 0 once the frame is closed.
        Assert.Contains("CoinBalance: 0", screen);
    }

    [Fact]
    public void TheVideoOfferGivesGemsOnce()
    {
        Play play = Offers("Gems");
        float rubies = Data.CurrentRubies, sapphires = Data.CurrentSapphires;
        string screen = play.Run("press OffersItem.DidPressBuyButton", "wait 1", "look");
        Assert.Contains("Title: Congratulations!", screen);
        // Watching the video adds 5 rubies and 5 sapphires.
        Assert.Equal(rubies + 5, Data.CurrentRubies);
        Assert.Equal(sapphires + 5, Data.CurrentSapphires);
        // A later pause and resume must not pay the reward a second time.
        play.Run("press EarningModal.Confirm", "pause", "resume", "wait 1");
        Assert.Equal(rubies + 5, Data.CurrentRubies);
    }

    [Fact]
    public void TheFollowOfferPaysOnResumeOnce()
    {
        Play play = Offers("Coins");
        float coins = Data.CurrentCoins;
        // The button only opens a link and pays nothing until the app is resumed.
        Assert.Contains("OpenURL: twitter:", play.Run("press OffersItem.DidPressBuyButton", "wait 1"));
        Assert.Equal(coins, Data.CurrentCoins);
        Assert.Contains("Message: Thanks for following us!", play.Run("pause", "resume", "look"));
        // Worked example: resuming adds 500 coins once; after another pause and resume the total
        // is still the starting coins plus 500, and TW_FOLLOW is set to 1.
        Assert.Equal(coins + 500, Data.CurrentCoins);
        play.Run("press EarningModal.Confirm", "pause", "resume", "wait 1");
        Assert.Equal(coins + 500, Data.CurrentCoins);
        Assert.Equal(1, Data.LevelForKey("TW_FOLLOW"));
    }

    [Fact]
    public void TheLikeOfferPaysOnResumeOnlyWhenSignedInToFacebook()
    {
        Play play = Offers("Coins");
        float coins = Data.CurrentCoins;
        // Without a Facebook sign-in, liking the page pays nothing on resume.
        play.Run("tap BuyButton#1", "pause", "resume");
        Assert.Equal(coins, Data.CurrentCoins);

        play = SignedInOffers();
        coins = Data.CurrentCoins;
        Assert.Contains("Message: Thanks for liking our page!", play.Run("tap BuyButton#1", "wait 1", "pause", "resume", "look"));
        Assert.Equal(coins + 500, Data.CurrentCoins);
    }

    [Fact]
    public void TheInviteOfferSendsInvitesAndPaysForNoFriendWhenNoneJoined()
    {
        Play play = SignedInOffers();
        float coins = Data.CurrentCoins;
        Assert.Contains("Title: Invites sent!", play.Run("tap BuyButton#2", "wait 1", "look"));
        play.Run("press EarningModal.Confirm", "pause", "resume", "wait 1");
        // The invites are sent, but with no friend joined nothing is paid.
        Assert.Equal(coins, Data.CurrentCoins);
    }

    [Fact]
    public void AnInterstitialIsRequestedEverySecondDay()
    {
        Play play = Map();
        Assert.DoesNotContain("Interstitial", play.Run(PlayDay));
        // The first day requests no interstitial. NextDay starts the second day itself, so only
        // the final wait of PlayDay is added, and that day requests one; SHOW_LEVEL_AD then reads
        // 2.
        Assert.Contains("AdManager requested: Interstitial", play.Run(new[] { "press EvalFrame.DidPressNextDay" }.Concat(PlayDay.Skip(3)).ToArray()));
        Assert.Equal(2, Data.LevelForKey("SHOW_LEVEL_AD"));
    }
}
