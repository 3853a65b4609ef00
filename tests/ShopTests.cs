/*
 * Exercises the upgrade shop opened from the map: the prices and levels it lists, what a purchase
 * spends and saves, the modal shown when the price is not at hand, and how the bought levels
 * change the next day's dispensers, cups, makers, patience, tips and wash time. The ToMap and
 * ToDay action lists are shared by the helpers; Day writes levels into PlayerData between them, so
 * the day's scene is built with those levels. SavedLevel reloads the save before reading a key, so
 * it checks what was written, not what is in memory. Build.Get reads fields of game objects by
 * name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The added day makes Play lead to the map.
    /// </summary>
    static readonly string[] ToMap = { "wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressPlay", "wait 6" };
    /// <summary>
    /// ShowVenue 0 opens venue 0's frame directly, and its Play button starts the day; ten seconds
    /// let the day's scene load.
    /// </summary>
    static readonly string[] ToDay = { "press PPFrameManager.ShowVenue 0", "wait 2", "press VenueFrame.DidPressPlay", "wait 10" };

    static PlayerData Data { get { return PlayerData.Instance; } }

    /// <summary>Boots to the map with these coins and opens the shop from its upgrades button.</summary>
    static Play Shop(float coins)
    {
        Play play = new Play();
        play.Run(ToMap);
        Data.EarnCoins(coins);
        play.Run("press MapFrame.DidPressUpgrades", "wait 1");
        return play;
    }

    static int SavedLevel(string key)
    {
        // Reloading first means a level that was only changed in memory and never saved would fail
        // the check.
        PlayerManager.Instance.LoadPlayerData();
        return Data.LevelForKey(key);
    }

    /// <summary>Boots with these levels set and plays into the first day at venue 0.</summary>
    static Play Day(params (string key, int level)[] levels)
    {
        Play play = new Play();
        play.Run(ToMap);
        foreach (var (key, level) in levels) Data.SetKeyValue(key, level);
        play.Run(ToDay);
        return play;
    }

    static Dispenser RedDispenser()
    {
        // Single throws unless exactly one dispenser has position 0, so the test also fails if
        // that dispenser is missing or appears twice.
        return Object.FindObjectsOfType<Dispenser>().Single(d => d.posIndex == 0);
    }

    [Fact]
    public void BuyingTheRedCapacityFromTheMapSpendsItsPriceAndRaisesTheSavedLevel()
    {
        Play play = Shop(1000);
        string screen = play.Run("look");
        Assert.Contains("frames (top first): ShopFrame (SHOPFRAME), MapFrame (MAPFRAME)", screen);
        Assert.Contains("Title: Red Capacity", screen);
        Assert.Contains("CoinPrice: 150", screen);
        Assert.Contains("Label: Red Capacity 1/3", screen);
        Assert.Contains("Label: Mixing Cups 0/2", screen);
        Assert.Equal("Preview", GameObject.Find("RED_DISP").transform.parent.name);   // from ShopThumbnailList

        // Worked example: 1000 coins minus the 150 price leaves 850; the level goes from 1 to 2
        // and the next level's price of 400 is shown.
        screen = play.Run("press ShopPanel.SelectKey RED_DISP_CAPACITY", "press ShopUpgradePanel.DidPressBuyButton", "look");
        Assert.Contains("Label: Red Capacity 2/3", screen);
        Assert.Contains("CoinPrice: 400", screen);
        Assert.Equal(850, Data.CurrentCoins);
        Assert.Equal(2, SavedLevel("RED_DISP_CAPACITY"));

        // Back on the map the badge counts what 850 coins buy again: the three dispensers' levels, the four
        // furniture levels and venue 0's four upgrades (items still at level 0 are not counted).
        screen = play.Run("press ShopFrame.DidPressBack", "wait 1", "look");
        Assert.Contains("UpgradesCount: 17", screen);
    }

    [Fact]
    public void TheNextDaysDispenserAndMixingCupsFollowTheBoughtLevels()
    {
        // Default levels: the red dispenser holds 3, and there are 2 mixing cups.
        Day();
        Assert.Equal(3, (int)Build.Get(RedDispenser(), "maxFill"));
        Assert.Equal(2, Object.FindObjectsOfType<Cup>().Length);

        // Capacity level 3 raises the fill to 5, from 3 by default, and mixing-cup level 2 gives 4
        // cups, from 2.
        Day(("RED_DISP_CAPACITY", 3), ("RED_DISP_FILLRATE", 2), ("RED_DISP_RESTOCK", 3), ("MIXINGCUP_COUNT", 2));
        Dispenser red = RedDispenser();
        Assert.Equal(5, (int)Build.Get(red, "maxFill"));
        Assert.Equal(0.8f, (float)Build.Get(red, "fillRate"));
        Assert.Equal(1f, (float)Build.Get(red, "restockRate"));
        Assert.Equal(4, Object.FindObjectsOfType<Cup>().Length);
    }

    [Fact]
    public void WithoutThePriceTheBuyOpensThePurchaseModalToTheCoinOrGemStore()
    {
        Play play = Shop(100);
        // With 100 coins against a price of 150, nothing is spent and the level stays at 1.
        string screen = play.Run("press ShopUpgradePanel.DidPressBuyButton", "look");
        Assert.Contains("Title: Not enough coins", screen);
        Assert.Equal(100, Data.CurrentCoins);
        Assert.Equal(1, Data.LevelForKey("RED_DISP_CAPACITY"));
        screen = play.Run("press ShopPurchaseModal.PurchaseMoreCurrency", "wait 1", "look");
        Assert.Contains("frames (top first): InAppFrame (INAPPFRAME)", screen);
        Assert.Contains("Title: Get more coins!", screen);

        // The mixing cups also cost rubies: with the coins but not the rubies the modal offers gems.
        play = Shop(1000);
        screen = play.Run("press ShopPanel.SelectKey MIXINGCUP_COUNT", "look");
        Assert.Contains("RubyPrice: 5", screen);
        screen = play.Run("press ShopUpgradePanel.DidPressBuyButton", "press ShopPurchaseModal.PurchaseMoreCurrency", "wait 1", "look");
        Assert.Contains("Title: Get more gems!", screen);
        Assert.Equal(0, Data.LevelForKey("MIXINGCUP_COUNT"));

        Data.EarnRubyGems(5);
        // Worked example: after the purchase, 1000 coins minus 500 leaves 500, and the 5 rubies
        // fall to 0, so level 1 costs 500 coins and 5 rubies.
        play.Run("press InAppFrame.DidPressBack", "wait 1", "press MapFrame.DidPressUpgrades", "wait 1", "press ShopPanel.SelectKey MIXINGCUP_COUNT", "press ShopUpgradePanel.DidPressBuyButton");
        Assert.Equal(1, SavedLevel("MIXINGCUP_COUNT"));
        Assert.Equal(500, Data.CurrentCoins);
        Assert.Equal(0, Data.CurrentRubies);
    }

    [Fact]
    public void AMaxedItemCannotBeBought()
    {
        Play play = Shop(5000);
        Data.SetKeyValue("RED_DISP_CAPACITY", 3);
        // The level is changed after the panel is open, so another item is selected and then the
        // capacity again, which shows it at its maximum with no price.
        string screen = play.Run("press ShopPanel.SelectKey RED_DISP_FILLRATE", "press ShopPanel.SelectKey RED_DISP_CAPACITY", "look");
        Assert.DoesNotContain("CoinPrice:", screen);
        Assert.False(Object.FindObjectOfType<ShopUpgradePanel>().GetComponentInChildren<UnityEngine.UI.Button>().interactable);

        // Pressing the disabled button anyway changes neither the level nor the coins.
        play.Run("press ShopUpgradePanel.DidPressBuyButton");
        Assert.Equal(3, Data.LevelForKey("RED_DISP_CAPACITY"));
        Assert.Equal(5000, Data.CurrentCoins);
        ShopPanel panel = Object.FindObjectOfType<ShopPanel>();
        Assert.False(panel.CanBuyKey("RED_DISP_CAPACITY", 4));
        Assert.False(panel.CanBuyKey("RED_DISP_FILLRATE", 1));   // not the next level
        // CanBuyKey accepts only the level after the current one: fill rate is at 1, so only 2 can
        // be bought.
        Assert.True(panel.CanBuyKey("RED_DISP_FILLRATE", 2));
    }

    [Fact]
    public void AVenueEntryPricesAndBuysEachOfItsUpgradesByOneLevel()
    {
        Play play = Shop(5000);
        string screen = play.Run("press ShopFrame.DidPressVenues", "wait 1", "look");
        Assert.Contains("Category: Venues", screen);
        Assert.Contains("Title: Starluck", screen);
        Assert.Contains("CoinPrice: 1,000", screen);   // four upgrades at 250

        play.Run("press ShopUpgradePanel.DidPressBuyButton");
        // Worked example: 5000 minus 1000 leaves 4000, and each of venue 0's four upgrades goes
        // from 1 to 2.
        Assert.Equal(4000, Data.CurrentCoins);
        foreach (string key in new[] { "DURATION_VENUE0", "PATIENCE_VENUE0", "TIP_VENUE0", "ARRIVAL_VENUE0" })
            Assert.Equal(2, SavedLevel(key));
    }

    [Fact]
    public void TheBoughtCondimentGarnishSnackAndRuneAppearInTheNextDay()
    {
        Play play = Shop(400);
        foreach (string key in new[] { "CONDIMENT_1_UNLOCK", "GARNISH_1_UNLOCK", "SNACK_1_UNLOCK", "RUNE_1_UNLOCK" })
            play.Run("press ShopPanel.SelectKey " + key, "press ShopUpgradePanel.DidPressBuyButton");
        // The four items together cost exactly the 400 coins.
        Assert.Equal(0, Data.CurrentCoins);
        Assert.Equal(1, SavedLevel("RUNE_1_UNLOCK"));

        play.Run("press ShopFrame.DidPressBack", "wait 1");
        play.Run(ToDay);
        // Two AddOnMakers appear, one for the condiment and one for the garnish.
        Assert.Equal(2, Object.FindObjectsOfType<AddOnMaker>().Length);
        Assert.Single(Object.FindObjectsOfType<SnackMaker>());
        Assert.Single(Object.FindObjectsOfType<RuneSpawner>());
        // The add-on list is a private field, read by name through Build.Get.
        AddOnList addOns = (AddOnList)Build.Get(GameManager.Instance, "addOnList");
        Assert.True(addOns.AreCondimentsAvailable() && addOns.AreGarnishesAvailable());   // the orders can ask for them
    }

    [Fact]
    public void TheRubyBagBoughtInTheShopServesAGemToACustomerInTheNextDay()
    {
        Play play = Shop(100);
        Data.EarnRubyGems(3);
        play.Run("press ShopPanel.SelectKey BOOSTER1_UNLOCK", "press ShopUpgradePanel.DidPressBuyButton", "tap TutorialManager", "press ShopFrame.DidPressBack", "wait 1");
        Assert.Equal(1, SavedLevel("BOOSTER1_UNLOCK"));
        play.Run(ToDay);
        // An orange mix at DropPoint1, then a customer at DropPoint2 whose booster bubble shows.
        play.Run("drag MixingCup0 Dispenser0", "wait 2", "drag WorkSpot0 Dispenser1", "wait 2", "drag WorkSpot0 DropPoint1", "wait 2", "tap Tip(Clone)", "wait 22");
        BoosterMaker bag = Object.FindObjectOfType<BoosterMaker>();
        play.Run("drag Booster0 DropPoint2", "wait 1");
        // The bag's count is read after one booster has been dragged onto the customer.
        Assert.Equal(2, bag.GetQuantity());
        // Serving the mix at that drop point prints an EARNED line, which is matched by its start.
        Assert.Contains("EARNED: (11,", play.Run("drag MixingCup0 Dispenser0", "wait 2", "drag WorkSpot0 Dispenser1", "wait 2", "drag WorkSpot0 DropPoint2", "wait 2", "tap Tip(Clone)", "wait 2"));
        play.Run("wait 100");
        Assert.Equal(2f, Data.CurrentRubies);
    }

    [Fact]
    public void TheCounterTableCleaningAndVenueLevelsChangePatienceTipsAndWashTime()
    {
        Day();
        Customer customer = Object.FindObjectOfType<Customer>();
        float basePatience = customer.customerData.maxPatience;
        // At the default cleaning level, washing takes 2 seconds; level 3 cuts it to 1.
        Assert.Equal(2f, Object.FindObjectOfType<WashBasin>().cleaningTime);

        Play play = Day(("COUNTER_LEVEL", 3), ("TABLE_LEVEL", 3), ("CLEANING_LEVEL", 3), ("PATIENCE_VENUE0", 3), ("TIP_VENUE0", 3));
        customer = Object.FindObjectOfType<Customer>();
        Assert.Equal(basePatience + 4f + 4f, customer.customerData.maxPatience);   // counter and venue patience
        Assert.Equal(1f, Object.FindObjectOfType<WashBasin>().cleaningTime);
        // LeavePay makes the customer pay at once, so the tip is printed without serving an order.
        customer.LeavePay();
        Assert.Contains("ITEM:4 ", play.Output.ToString());   // table and venue tips
    }
}
