/*
 * Drives scripted game sessions through Play.Run command strings such as "wait", "press", "tap",
 * "drag", "key", "look" and "quit", then asserts on the screen text it returns, on PlayerData keys
 * and on TutorialManager state. Persistence is checked by sending "quit" and starting a second
 * Play on the first one's SaveFolder, then reading keys back through PlayerData.Instance. Some
 * tests raise TutorialConditionEvent or TutorialActionEvent through EventManager.Instance
 * directly, to reach one step or action without a full script. Table builds the key/value lists
 * that those actions and conditions read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Takes a fresh game from the main menu through pressing play and two comic pages into the
    /// first day, and ends with "look" so Run returns the screen at that point.
    /// </summary>
    static readonly string[] ToDayZero = { "wait 5", "press MainMenuFrame.DidPressPlay", "wait 5", "press ComicManager.NextPage", "wait 2",
        "press ComicManager.NextPage", "wait 8", "look" };

    /// <summary>
    /// Arguments alternate key, value: Table("A", "1", "B", "2") adds the pairs (A, 1) and (B, 2);
    /// with an odd count, pairs[i + 1] reads past the end.
    /// </summary>
    static ActionSearchTable Table(params string[] pairs)
    {
        ActionSearchTable table = new ActionSearchTable();
        for (int i = 0; i < pairs.Length; i += 2) table.table.Add(new ActionKeyPair(pairs[i], pairs[i + 1]));
        return table;
    }

    [Fact]
    public void ANewGamesFirstDayFollowsItsTutorialToItsEndAndNotAgain()
    {
        Play play = new Play();
        string screen = play.Run(ToDayZero);
        Assert.Contains("TutorialText: Welcome to your potion café!", screen);
        // While the tutorial is showing, neither Escape nor the pause button may put a frame over
        // the game; the screen must list GameFrame and nothing after it.
        screen = play.Run("key Escape", "press GameFrame.DidPressPause", "look");
        Assert.Contains("frames (top first): GameFrame (GAMEFRAME)\n", screen);
        Assert.Contains("TutorialText: Here comes your first customer.", play.Run("tap TutorialManager", "look"));
        Assert.Contains("HighlightText: She wants a red potion.", play.Run("wait 8", "look"));
        // Dragging the cup onto the dispenser fills it red, which moves the tutorial on to the
        // serve highlight.
        Assert.Contains("HighlightText: Now drag the potion to her.", play.Run("drag MixingCup0 Dispenser0", "wait 4", "look"));
        Assert.Contains("TutorialText: Well done!", play.Run("drag WorkSpot0 Customer(Clone)", "wait 2", "look"));
        // A single tap after "Well done!" ends the tutorial, which is why its start key then reads
        // 1.
        Assert.DoesNotContain("TutorialText", play.Run("tap TutorialManager", "look"));
        Assert.Equal(1, PlayerData.Instance.LevelForKey("TUTORIAL_VENUE0_DAY0_START"));
        // The red-fill and serve cut-outs lie inside the camera's view (viewport 0..1).
        var cutouts = System.Text.RegularExpressions.Regex.Matches(play.Output.ToString(), @"MIN: \(([-\d.]+),([-\d.]+)\) ANCMAX: \(([-\d.]+),([-\d.]+)\)");
        Assert.Equal(2, cutouts.Count);
        Assert.All(cutouts, m => Assert.All(new[] { 1, 2, 3, 4 }, g => Assert.InRange(float.Parse(m.Groups[g].Value, System.Globalization.CultureInfo.InvariantCulture), 0f, 1f)));

        // The day runs on to its end; the first day's end has its own tutorial over the evaluation.
        screen = play.Run("wait 70", "key Escape", "look");
        Assert.Contains("frames (top first): EvalFrame (EVALFRAME)\n", screen);
        Assert.Contains("TutorialText: Your first day is over!", screen);
        play.Run("tap TutorialManager", "press EvalFrame.DidPressNextDay", "wait 10");
        Assert.DoesNotContain("Tutorial", play.Run("look"));
        play.Run("quit");

        // The second Play loads the save written by "quit", so both completion keys must read 1
        // and no day tutorial may be pending.
        Play again = new Play(play.SaveFolder);
        again.Run("wait 5");
        Assert.Equal(1, PlayerData.Instance.LevelForKey("TUTORIAL_VENUE0_DAY0_START"));
        Assert.Equal(1, PlayerData.Instance.LevelForKey("TUTORIAL_VENUE0_DAY1_END"));
        Assert.False(TutorialManager.Instance.HasCurrentDay());
    }

    [Fact]
    public void TheFirstMapVisitRunsTheShopTutorialOnce()
    {
        Play play = new Play();
        // DayPlus before play sends the game to the map, where the shop tutorial starts with its
        // highlight.
        string screen = play.Run("wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressPlay", "wait 8", "key Escape", "look");
        Assert.Contains("frames (top first): MapFrame (MAPFRAME), CoinFrame", screen);
        Assert.Contains("HighlightText: Spend your coins on upgrades", screen);
        Assert.Contains("TutorialText: Better dispensers", play.Run("press MapFrame.DidPressUpgrades", "wait 2", "look"));
        play.Run("tap TutorialManager", "quit");

        Play again = new Play(play.SaveFolder);
        // After the restart the game reaches the map again but shows no tutorial or highlight,
        // since the earlier tap stored the shop tutorial as done.
        screen = again.Run("wait 5", "press MainMenuFrame.DidPressPlay", "wait 8", "look");
        Assert.Contains("== scene MapScene", screen);
        Assert.DoesNotContain("Tutorial", screen);
        Assert.DoesNotContain("Highlight", screen);
    }

    [Fact]
    public void AStepGoesOnOnlyOnItsOwnConditionAndTapsCountOnlyWhenItWaitsForOne()
    {
        Play play = new Play();
        // Pressing LoadCurrentDay starts the day-0 tutorial directly, skipping the comic.
        Assert.Contains("TutorialText: Welcome", play.Run("wait 5", "press TutorialManager.LoadCurrentDay", "look"));
        // The second tap changes nothing, because the customer step waits for a condition, not a
        // tap.
        Assert.Contains("TutorialText: Here comes your first customer.", play.Run("tap TutorialManager", "tap TutorialManager", "look"));
        // CUP_END_FILL is not this step's condition, so the text must not change.
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("CUP_END_FILL"));
        Assert.Contains("TutorialText: Here comes your first customer.", play.Run("look"));
        EventManager.Instance.TriggerEvent(new TutorialConditionEvent("CUSTOMER_ARRIVED"));
        // The short wait lets the next step show; the start key stays 0 because the tutorial has
        // not finished.
        Assert.Contains("HighlightText: She wants a red potion.", play.Run("wait 0.1", "look"));
        Assert.Equal(0, PlayerData.Instance.LevelForKey("TUTORIAL_VENUE0_DAY0_START"));
    }

    [Fact]
    public void ATutorialIsPossibleOnlyForItsDayAndUntilComplete()
    {
        Play play = new Play();
        play.Run("wait 5");
        Assert.True(TutorialManager.Instance.HasCurrentDay());
        play.Run("press MainMenuFrame.DidPressDayPlus");
        // One DayPlus moves off the tutorial's day, so the day tutorial is no longer possible
        // while the shop tutorial is.
        Assert.False(TutorialManager.Instance.HasCurrentDay());
        Assert.True(TutorialManager.Instance.HasShopTutorial());
        PlayerData.Instance.SetKeyValue("TUTORIAL_VENUE0_DAY1_SHOPENTER", 1);
        Assert.False(TutorialManager.Instance.HasShopTutorial());

        // A general tutorial waits for its requirements (empty value: at least 1) and stops once complete.
        TutorialEventCondition general = new TutorialEventCondition { completeKey = "TUTORIAL_GRILL", data = new TutorialData(),
            requirements = Table("GRILL_LEVEL", "", "VENUE0_DAYS", "2") };
        PlayerData.Instance.SetKeyValue("GRILL_LEVEL", 1);
        // GRILL_LEVEL is already 1, so the remaining VENUE0_DAYS requirement of 2 is what fails
        // here; the next DayPlus meets it.
        Assert.False(general.IsPossible());
        play.Run("press MainMenuFrame.DidPressDayPlus");
        Assert.True(general.IsPossible());
        PlayerData.Instance.SetKeyValue("TUTORIAL_GRILL", 1);
        // Setting completeKey makes the tutorial impossible even though every requirement is still
        // met.
        Assert.False(general.IsPossible());
    }

    [Fact]
    public void SaveParameterValueWritesIntKeysAndSaves()
    {
        Play play = new Play();
        play.Run("wait 5");
        // "3" parses as an int and is saved; "x" does not, so BAD still reads 0 after the reload.
        EventManager.Instance.TriggerEvent(new TutorialActionEvent("SaveParameterValue", null, Table("SEEN_GRILL", "3", "BAD", "x")));
        play.Run("quit");
        new Play(play.SaveFolder).Run("wait 5");
        Assert.Equal(3, PlayerData.Instance.LevelForKey("SEEN_GRILL"));
        Assert.Equal(0, PlayerData.Instance.LevelForKey("BAD"));
    }

    [Fact]
    public void ACutoutPlacesItsCornersInTheWorldUnlessUseAnchorIsTrue()
    {
        Play play = new Play();
        play.Run("wait 5");
        GameObject prefab = Resources.Load<GameObject>("Tutorial/Cutout/Serve");
        foreach (string useAnchor in new[] { "false", "true" }) {
            TutorialSquareCutoutAction cutout = Object.Instantiate(prefab).GetComponent<TutorialSquareCutoutAction>();
            // MinPosition "1,2,0" must land on bottomLeft's world position when UseAnchor is false
            // and on its anchoredPosition3D when it is true.
            cutout.LoadTutorialActionData(new TutorialActionData { table = Table("UseAnchor", useAnchor, "MinPosition", "1,2,0") });
            Vector3 placed = useAnchor == "true" ? cutout.bottomLeft.anchoredPosition3D : cutout.bottomLeft.position;
            Assert.Equal(new Vector3(1, 2, 0), placed);
            Assert.Equal(useAnchor == "true", cutout.useAnchor);
        }
    }

    [Fact]
    public void AScrollViewLockedTwiceGetsItsAxesBack()
    {
        Play play = new Play();
        play.Run("wait 5");
        ScrollRect scroll = new GameObject("List").AddComponent<ScrollRect>();
        // Horizontal starts false, so unlocking must restore the saved axes rather than turn both
        // on.
        scroll.horizontal = false;
        Build.Add<TutorialScrollHandler>(new GameObject("Handler"),
            ("pairs", new List<ScrollPair> { new ScrollPair { key = "LIST", obj = scroll } }));
        // Two locks and then one unlock must still give back the original axes: vertical true,
        // horizontal false.
        foreach (string active in new[] { "false", "false", "true" }) {
            EventManager.Instance.TriggerEvent(new TutorialActionEvent("ActivateScrollViews", null, Table("LIST", active)));
        }
        Assert.True(scroll.vertical);
        Assert.False(scroll.horizontal);
    }
}
