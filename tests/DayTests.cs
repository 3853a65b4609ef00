/*
 * Runs business days in the game scene. StartDay boots a fresh save, applies the keys passed in
 * and taps through the comic. Commands drag, tap and press scene objects by name. Results come
 * from the "look" screen text, from the "EARNED: (bill,tip)" output line, and from live Unity
 * objects found with FindObjectsOfType. The Customer helper stops random walk-ins and spawns one
 * scripted customer through TutorialActionEvent. Its parameters come from an ActionSearchTable
 * built by Table, which lets tests check condiments, snacks and boosters in isolation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A business day from a fresh save: Play → the comic → day 0 of venue 0. The day-0 tutorial is marked done
/// through PlayerData, so the day runs on its own; the seed is fixed, so the customers and their orders are the
/// same each run (an orange mix at DropPoint0 first, then a red potion at DropPoint2, then a yellow one).
/// </summary>
public class DayTests
{
    /// <summary>
    /// Each key is set after boot, once PlayerData exists, and before Play is pressed. Unlocks and
    /// quantities are therefore in place when the day's scene loads.
    /// </summary>
    static Play StartDay(params (string key, int level)[] keys)
    {
        // A new boot destroys the last test's scene without OnDisable, so its CupArea would stay subscribed to
        // the static cup-return events; they are cleared as a scene unload would.
        foreach (string e in new[] { "OnCupReturn", "OnChangeSymbolColor" }) {
            // GetField looks for static non-public fields with exactly these names. If either is
            // renamed it returns null, and SetValue throws.
            typeof(CupArea).GetField(e, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        }
        Play play = new Play();
        play.Run("wait 5");
        PlayerData.Instance.SetKeyValue("TUTORIAL_VENUE0_DAY0_START", 1);
        foreach (var (key, level) in keys) PlayerData.Instance.SetKeyValue(key, level);
        // Three taps advance the comic panels; the final wait lets the game scene load.
        play.Run("press MainMenuFrame.DidPressPlay", "wait 6", "press ComicManager.DidTap", "wait 4",
            "press ComicManager.DidTap", "wait 3", "press ComicManager.DidTap", "wait 6");
        return play;
    }

    static string ServeOrange(Play play)
    {
        // Fills the mixing cup from Dispenser0 and then Dispenser1 to make the orange mix, serves
        // it at DropPoint0 and taps the tip to collect it.
        return play.Run("wait 6", "drag MixingCup0 Dispenser0", "wait 2", "drag WorkSpot0 Dispenser1", "wait 2",
            "drag WorkSpot0 DropPoint0", "wait 2", "tap Tip(Clone)", "wait 2", "look");
    }

    [Fact]
    public void TheComicsEndLoadsTheGameSceneWithTheDaysHud()
    {
        string screen = StartDay().Run("look");
        Assert.Contains("== scene Game", screen);
        Assert.Contains("frames (top first): GameFrame (GAMEFRAME)", screen);
    }

    [Fact]
    public void AServedCustomerPaysItsBillAndTip()
    {
        string screen = ServeOrange(StartDay());
        // The bill is 10 and the tip is 4, so the price shown is 10 + 4 = 14.
        Assert.Contains("EARNED: (10,4)", screen);
        Assert.Contains("priceText: 14", screen);
        Assert.Contains("customerText: 1", screen);
    }

    [Fact]
    public void APouredStreamReachesDownToTheServingCup()
    {
        // Pours straight into the serving cup and looks half a wait later, while the stream is
        // still drawn.
        StartDay().Run("wait 6", "drag MixingCup0 Dispenser0", "wait 2", "drag WorkSpot0 DropPoint0", "wait 0.5");
        // Only the cup that is pouring has a targetCup, so Single finds exactly that one.
        Cup cup = Object.FindObjectsOfType<Cup>().Single(c => c.targetCup != null);
        Mesh stream = cup.GetComponentInChildren<LineFillRenderer>().GetComponent<MeshFilter>().sharedMesh;
        // The stream's lowest vertex sits at -0.9 times the target cup's fill height, compared to
        // three decimal places.
        Assert.Equal(-0.9f * cup.targetCup.fillHeight, stream.vertices.Min(v => v.y), 3);
    }

    [Fact]
    public void TheDayEndsWithTheEvaluationCreditsItsTotalAndStartsTheNextDay()
    {
        Play play = StartDay();
        ServeOrange(play);
        // The wait outlasts the day, which ends on the evaluation frame.
        string screen = play.Run("wait 80", "look");
        // The other customers are left to go angry: 1 of 3 happy, who paid 10 and tipped 4; no emblem.
        Assert.Contains("frames (top first): EvalFrame (EVALFRAME)", screen);
        Assert.Contains("customersText: 1 / 3", screen);
        // Total = bill 10 + tip 4 + emblems 0 = 14, which is also the new balance from a start of
        // zero coins.
        Assert.Equal(10 + 4 + 0, Number(screen, "totalText"));
        Assert.Equal(0, Number(screen, "emblemsText"));
        Assert.Equal(14, Number(screen, "balanceText"));
        Assert.Equal(14f, PlayerData.Instance.CurrentCoins);
        Assert.Equal(1, PlayerData.Instance.GetDaysForCurrentVenue());

        Assert.Contains("frames (top first): GameFrame (GAMEFRAME)", play.Run("press EvalFrame.DidPressNextDay", "wait 4", "look"));
        // Reloading the save confirms that the 14 coins were stored.
        new Play(play.SaveFolder).Run("wait 5");
        Assert.Equal(14f, PlayerData.Instance.CurrentCoins);
    }

    static int Number(string screen, string name)
    {
        // Takes the last matching line. The Substring skips two spaces, the name, a colon and a
        // space: for "  totalText: 14", 9 + 4 = 13 characters are skipped, leaving "14". A value
        // that is not an integer makes int.Parse throw.
        string line = screen.Split('\n').Last(l => l.StartsWith("  " + name + ": "));
        return int.Parse(line.Substring(name.Length + 4));
    }

    [Fact]
    public void PauseStopsTheDaysClockAndTheExitLeavesForTheMap()
    {
        Play play = StartDay();
        // The 90 waits are longer than the 80 that end a day, yet the game frame is still under
        // the pause frame, so the day's clock stopped.
        Assert.Contains("frames (top first): PauseFrame, GameFrame (GAMEFRAME)", play.Run("key Escape", "wait 90", "look"));
        Assert.Contains("frames (top first): GameFrame (GAMEFRAME)", play.Run("key Escape", "wait 2", "look"));
        Assert.Contains("== scene MapScene", play.Run("press GameFrame.DidPressPause", "press PauseFrame.DidPressExit", "wait 8", "look"));
    }

    [Fact]
    public void OrdersKeepToTwoDrinksWhileSnacksAreLockedAndCupsMatchByFillAndSize()
    {
        StartDay().Run("wait 6");
        GameManager game = GameManager.Instance;
        // Sets venue 0's order-count sequence to "3" before generating. The list must still hold
        // only one or two orders, all of them cups.
        game.GetVenueForIndex(0).orderCount.UpgradeSequence = "3";
        var orders = game.GenerateOrderList(new PreferenceString("6/1/0/0/0"));
        Assert.InRange(orders.Count, 1, 2);
        Assert.All(orders, o => Assert.Equal(OrderType.Cup, o.Type));

        Customer customer = Object.FindObjectOfType<Customer>();
        // Cup(game, 1) is the red fill and Cup(game, 3) the orange one, each in a small cup.
        CupData red = Cup(game, 1), orange = Cup(game, 3), empty = new CupData(CupSize.Small);
        // CompareCups returns 0 for an exact match and 1 for an empty cup. A wrong fill, a
        // different size or an extra layer each give 100.
        Assert.Equal(0, customer.CompareCups(red, Cup(game, 1)));
        Assert.Equal(1, customer.CompareCups(red, empty));
        Assert.Equal(100, customer.CompareCups(red, orange));
        Assert.Equal(100, customer.CompareCups(red, new CupData(CupSize.Medium)));
        CupData twoLayers = Cup(game, 1);
        twoLayers.AddFill(game.FillForKey(1));
        Assert.Equal(100, customer.CompareCups(red, twoLayers));
    }

    [Fact]
    public void ThreeCustomersServedInADayMeetTheFirstVenueGoalShownDoneOnTheVenueFrame()
    {
        Play play = StartDay();
        ServeOrange(play);
        // Two more orange mixes, served at DropPoint1 and DropPoint0, make three customers served
        // in the day.
        foreach (string point in new[] { "DropPoint1", "DropPoint0" }) {
            play.Run("drag MixingCup0 Dispenser0", "wait 2", "drag WorkSpot0 Dispenser1", "wait 2", "drag WorkSpot0 " + point, "wait 2", "tap Tip(Clone)");
        }
        play.Run("wait 80", "press EvalFrame.DidPressMap", "wait 8", "tap Venue0", "wait 1");
        Assert.Equal(1, PlayerData.Instance.GetStatInt("VENUE0_GOAL1"));
        Assert.Equal(1, PlayerData.Instance.GetStatInt("VENUE0_STATS_GOALS_DONE"));
        // The first goal's bar is full; the second goal's bar is not.
        Assert.Equal(1f, GameObject.Find("Goal1Fill").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.True(GameObject.Find("Goal2Fill").GetComponent<UnityEngine.UI.Image>().fillAmount < 1f);
    }

    static CupData Cup(GameManager game, short fill)
    {
        // Builds a small cup holding a single layer of the fill with the given key.
        CupData cup = new CupData(CupSize.Small);
        cup.AddFill(game.FillForKey(fill));
        return cup;
    }

    /// <summary>With the random customers held back, a customer walks in to DropPoint1 with these orders.</summary>
    static Play Customer(string orders, params (string key, int level)[] keys)
    {
        Play play = StartDay(keys);
        // Stops random customers from walking in, so only the spawned customer is at the counter.
        EventManager.Instance.TriggerEvent(new TutorialActionEvent("PauseCustomerWalkin", null, Table("IsPaused", "true")));
        // Index 1 places the customer at DropPoint1. Orders is passed through unchanged as the
        // order string.
        EventManager.Instance.TriggerEvent(new TutorialActionEvent("SpawnCustomer", null, Table("Index", "1", "RaceKey", "HUMAN",
            "PresetKey", "human1", "SkinKey", "default", "Orders", orders, "InstantBooster", "true")));
        // Gives the spawned customer time to walk in.
        play.Run("wait 4");
        return play;
    }

    [Fact]
    public void ACondimentAGarnishAndARuneFromTheirMakersCompleteTheOrderOnlyWithAll()
    {
        Play play = Customer("0|1|2|CONDIMENT_1,GARNISH_1|RUNE_1", ("CONDIMENT_1_UNLOCK", 1), ("GARNISH_1_UNLOCK", 1), ("RUNE_1_UNLOCK", 1));
        string screen = play.Run("drag MixingCup0 Dispenser1", "wait 2", "drag WorkSpot0 DropPoint1", "wait 2",
            "drag Condiment0 DropPoint1", "wait 1", "drag Garnish0 DropPoint1", "wait 1", "look");
        // With the rune not yet given, no tip is paid, because the order is still incomplete.
        Assert.DoesNotContain("TIPS", screen);
        // The yellow potion (5), condiment (2), garnish (2) and rune (3).
        Assert.Contains("EARNED: (12,", play.Run("drag Rune0 DropPoint1", "wait 2", "tap Tip(Clone)", "wait 2"));
    }

    [Fact]
    public void ASnackFromTheGrillIsServedOnceCooked()
    {
        Play play = Customer("1|0", ("SNACK_1_UNLOCK", 1));
        // A snack dragged as soon as it is put on the grill is not accepted. After three more
        // waits it is cooked, and the same drag serves it.
        Assert.DoesNotContain("TIPS", play.Run("tap SnackButton0", "drag SnackSpot0 DropPoint1", "wait 1"));
        Assert.Contains("EARNED: (4,", play.Run("wait 3", "drag SnackSpot0 DropPoint1", "wait 2", "tap Tip(Clone)", "wait 2"));
    }

    [Fact]
    public void AGemBoosterGoesOnlyToACustomerWithABoosterBubble()
    {
        Play play = Customer("0|1|1||;2|BOOSTER1", ("BOOSTER1_UNLOCK", 1), ("BOOSTER1_QUANTITY", 3));
        BoosterMaker bag = Object.FindObjectOfType<BoosterMaker>();
        // The customer at DropPoint0 has no booster bubble, so the quantity stays at 3. Serving
        // DropPoint1 then uses one, leaving 2.
        play.Run("drag Booster0 DropPoint0", "wait 1");
        Assert.Equal(3, bag.GetQuantity());
        play.Run("drag Booster0 DropPoint1", "wait 1");
        Assert.Equal(2, bag.GetQuantity());
        Assert.Contains("EARNED: (6,", play.Run("drag MixingCup0 Dispenser0", "wait 2", "drag WorkSpot0 DropPoint1", "wait 2", "tap Tip(Clone)", "wait 2"));
    }

    [Fact]
    public void AMixingCupWashedInTheBasinComesBackEmpty()
    {
        Play play = StartDay();
        play.Run("wait 6", "drag MixingCup0 Dispenser0", "wait 2");
        Assert.Contains(Object.FindObjectsOfType<Cup>(), c => c.FillData != null);
        int cups = Object.FindObjectsOfType<Cup>().Length;
        // Washing empties the filled cup, leaves the number of cups unchanged and returns the cup
        // to MixingCup0's position.
        play.Run("drag WorkSpot0 WashBasin", "wait 2");
        Assert.DoesNotContain(Object.FindObjectsOfType<Cup>(), c => c.FillData != null);
        Assert.Equal(cups, Object.FindObjectsOfType<Cup>().Length);
        Assert.Contains(Object.FindObjectsOfType<Cup>(), c => c.transform.position == GameObject.Find("MixingCup0").transform.position);
    }

    [Fact]
    public void AnEmptyDispenserRefillsFromItsBadge()
    {
        // With this key set to 3, the first pour gives no fill. Tapping Refill0 shows "-3" on its
        // badge, and after the refill the pour fills the cup.
        Play play = StartDay(("VENUE0_RED_DISPENSER", 3));
        play.Run("wait 6", "drag MixingCup0 Dispenser0", "wait 2");
        Assert.DoesNotContain(Object.FindObjectsOfType<Cup>(), c => c.FillData != null);
        Assert.Contains("Text: -3", play.Run("tap Refill0", "wait 1", "look"));
        play.Run("wait 5", "drag MixingCup0 Dispenser0", "wait 2");
        Assert.Contains(Object.FindObjectsOfType<Cup>(), c => c.FillData != null);
    }

    static ActionSearchTable Table(params string[] pairs)
    {
        ActionSearchTable table = new ActionSearchTable();
        // Reads the arguments as key, value pairs. An odd count makes pairs[i + 1] throw
        // IndexOutOfRangeException.
        for (int i = 0; i < pairs.Length; i += 2) table.table.Add(new ActionKeyPair(pairs[i], pairs[i + 1]));
        return table;
    }
}
