/*
 * Tests linking a save to Facebook and keeping a cloud copy. Connect opens the login frame and
 * connects. The cloud copy is a JSON file under the save folder, in a subfolder named by the
 * stored PLAYFAB_ID, and Cloud reads it as flat strings. WithSharedServer points GAME_SERVER_DIR
 * at a fresh temp folder, so two Play instances act as two devices that share one server; the
 * variable is cleared afterwards. Pause/resume is covered for cloud sync and for asset reloads.
 * Two static helpers are also tested: Balance's table-to-text conversion and StatsTracker's
 * stat-key compression.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests
{
    static string Connect(Play play)
    {
        return play.Run("press MainMenuFrame.DidPressFacebookLogin", "press FacebookFrame.DidPressConnect", "wait 1", "look");
    }

    static string CloudFile(Play play)
    {
        // The cloud file is at <save>/playfab/<PLAYFAB_ID>/userdata.json, so it can only be found
        // after linking has stored an id.
        return Path.Combine(play.SaveFolder, "playfab", PlayerData.Instance.GetStringValueForKey("PLAYFAB_ID"), "userdata.json");
    }

    static Dictionary<string, string> Cloud(string file)
    {
        // Each table is stored as one string value, so a flat string dictionary is enough to read
        // and edit it.
        return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
    }

    /// <summary>Runs the actions with a server folder that several save folders share, as two devices share a server.</summary>
    static void WithSharedServer(Action actions)
    {
        // The "N" format gives 32 hex digits without hyphens, so each test gets its own server
        // folder.
        string server = Path.Combine(Path.GetTempPath(), "game-tests", "server-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SERVER_DIR", server);
        try {
            actions();
        } finally {
            // Cleared in finally so that a failing test cannot leak the shared server into later
            // tests.
            Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
        }
    }

    [Fact]
    public void ConnectingAFreshSaveLinksTheAccountAndCredits1000Coins()
    {
        Play play = new Play();
        play.Run("wait 5");
        Assert.Contains("frames (top first): FacebookFrame, MainMenuFrame", play.Run("press MainMenuFrame.DidPressFacebookLogin", "wait 1", "look"));

        string screen = play.Run("press FacebookFrame.DidPressConnect", "wait 1", "look");
        Assert.Contains("frames (top first): GetSaveFrame, FacebookFrame, MainMenuFrame", screen);
        Assert.Contains("Message: Your café is linked to Facebook and saved in the cloud. Here are 1000 coins!", screen);
        // Linking a fresh save credits 1000 coins on a start of zero.
        Assert.Equal(1000f, PlayerData.Instance.CurrentCoins);
        Assert.Equal("local-user", PlayerData.Instance.GetStringValueForKey("FACEBOOK_ID"));

        Assert.Contains("frames (top first): MainMenuFrame (MAINMENUFRAME)", play.Run("press GetSaveFrame.ButtonConfirm", "wait 1", "look"));
    }

    [Fact]
    public void OnlyALinkedSaveUploadsAndEachSaveUploadsEveryTable()
    {
        Play play = new Play();
        // An unlinked save must not create the cloud folder at all.
        play.Run("wait 5", "press MainMenuFrame.Save");
        Assert.False(Directory.Exists(Path.Combine(play.SaveFolder, "playfab")));

        Connect(play);
        play.Run("press GetSaveFrame.ButtonConfirm", "wait 1", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.Save");
        Dictionary<string, string> cloud = Cloud(CloudFile(play));
        // SortedSet makes the check independent of key order in the JSON, and it requires exactly
        // these eight keys.
        Assert.Equal(new[] { "AchvValues", "CurrentCoins", "GuestValues", "ShopValues", "StatValues", "StringValues", "Timestamp", "Values" },
            new SortedSet<string>(cloud.Keys));
        // Coins are stored as text, like every other cloud value.
        Assert.Equal("1000", cloud["CurrentCoins"]);
        Assert.Contains("VENUE0_DAYS=1", cloud["Values"]);
        Assert.Contains("FACEBOOK_ID=local-user", cloud["StringValues"]);
        Assert.True(File.Exists(Path.Combine(play.SaveFolder, "shopDisplayData.dat")));
    }

    [Fact]
    public void ASecondDeviceWithItsOwnSaveReplacesItOnContinueOrKeepsItOnCancel()
    {
        WithSharedServer(() => {
            Play first = new Play();
            first.Run("wait 5");
            Connect(first);
            // The first device links, plays two days, saves and quits, leaving a cloud save with
            // two finished days and 1000 coins.
            first.Run("press GetSaveFrame.ButtonConfirm", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.Save", "quit");

            // The second device has played a day since, so its save is newer: the player chooses.
            Play second = new Play();
            second.Run("wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.Save");
            string screen = Connect(second);
            Assert.Contains("This Facebook account has a café saved in the cloud.", screen);
            Assert.Contains("ContinueButton: Continue", screen);
            Assert.Contains("CancelButton: Cancel", screen);

            // Cancel returns to the Facebook frame, logs out and keeps the local save's 0 coins.
            Assert.Contains("frames (top first): FacebookFrame, MainMenuFrame", second.Run("press GetSaveFrame.ButtonCancel", "wait 1", "look"));
            Assert.False(FB.IsLoggedIn);
            Assert.Equal(0f, PlayerData.Instance.CurrentCoins);

            second.Run("press FacebookFrame.DidPressConnect");
            // Connecting again and confirming replaces the local save with the cloud's 2 days and
            // 1000 coins.
            screen = second.Run("press GetSaveFrame.ButtonConfirm", "wait 5", "look");
            Assert.Contains("frames (top first): MainMenuFrame (MAINMENUFRAME)", screen);
            Assert.Contains("textUI: Finished Days: 2", screen);
            Assert.Equal(1000f, PlayerData.Instance.CurrentCoins);
            Assert.Equal("local-user", PlayerData.Instance.GetStringValueForKey("FACEBOOK_ID"));
        });
    }

    [Fact]
    public void AFreshSecondDeviceTakesTheCloudSaveAtOnce()
    {
        WithSharedServer(() => {
            Play first = new Play();
            first.Run("wait 5");
            Connect(first);
            first.Run("press GetSaveFrame.ButtonConfirm", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.Save", "quit");

            Play second = new Play();
            second.Run("wait 5");
            string screen = Connect(second);
            // A device with a fresh save is told it is up to date, and confirming loads the
            // cloud's single day.
            Assert.Contains("Message: Your café is up to date.", screen);
            Assert.Contains("textUI: Finished Days: 1", second.Run("press GetSaveFrame.ButtonConfirm", "wait 1", "look"));
        });
    }

    [Fact]
    public void ASaveUploadedOnADeviceWithAnotherDateFormatIsTaken()
    {
        WithSharedServer(() => {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // The first device saves under the German culture, which writes dates with the day
            // first and dots. The second device, back in the previous culture, must still read
            // that timestamp.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try {
                Play first = new Play();
                first.Run("wait 5");
                Connect(first);
                first.Run("press GetSaveFrame.ButtonConfirm", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.Save", "quit");
            } finally {
                // Restored in finally, so later code and tests run in the previous culture.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }

            Play second = new Play();
            second.Run("wait 5");
            Assert.Contains("Message: Your café is up to date.", Connect(second));
            Assert.Contains("textUI: Finished Days: 1", second.Run("press GetSaveFrame.ButtonConfirm", "wait 1", "look"));
        });
    }

    [Fact]
    public void TheCloudSaveIsTakenAfterTheShopWasOpened()
    {
        WithSharedServer(() => {
            Play first = new Play();
            // The first device opens the upgrades shop and leaves it before linking from the map.
            first.Run("wait 5", "press MainMenuFrame.DidPressDayPlus", "press MainMenuFrame.DidPressPlay", "wait 8", "key Escape",
                "press MapFrame.DidPressUpgrades", "wait 2", "tap TutorialManager", "press ShopFrame.DidPressBack", "wait 1",
                "press MapFrame.DidPressFacebook", "wait 1", "press FacebookFrame.DidPressConnect", "wait 1", "press GetSaveFrame.ButtonConfirm", "quit");

            Play second = new Play();
            string screen = second.Run("wait 5") + Connect(second);
            Assert.Contains("Message: Your café is up to date.", screen);
            screen += second.Run("press GetSaveFrame.ButtonConfirm", "wait 1", "look");
            Assert.Contains("textUI: Finished Days: 1", screen);
            Assert.Equal(1000f, PlayerData.Instance.CurrentCoins);
            // Neither the second device's output nor a reload of the first device's save may
            // contain an exception.
            Assert.DoesNotContain("Exception", screen + new Play(first.SaveFolder).Run("wait 5"));
        });
    }

    [Fact]
    public void TheLoginReportsTheProfilesGenderToAnalytics()
    {
        // The test reads the profile's gender from this variable. The analytics line shows it
        // capitalized.
        Environment.SetEnvironmentVariable("GAME_USER_GENDER", "female");
        try {
            Play play = new Play();
            play.Run("wait 5");
            Assert.Contains("Analytics: user gender Female", Connect(play));
        } finally {
            Environment.SetEnvironmentVariable("GAME_USER_GENDER", null);
        }
    }

    [Fact]
    public void AResumeTakesANewerCloudSaveOnly()
    {
        Play play = new Play();
        play.Run("wait 5");
        Connect(play);
        // Right after linking, the cloud save is not newer, so a resume leaves the days at 0.
        play.Run("press GetSaveFrame.ButtonConfirm", "wait 1", "pause", "resume");
        Assert.Equal(0, PlayerData.Instance.LevelForKey("VENUE0_DAYS"));

        // Another device uploads three days later on.
        string file = CloudFile(play);
        Dictionary<string, string> cloud = Cloud(file);
        // Edits the cloud copy to 3 days and stamps it five minutes ahead, making it newer than
        // the local save.
        cloud["Values"] = cloud["Values"].Replace("VENUE0_DAYS=0", "VENUE0_DAYS=3");
        cloud["Timestamp"] = DateTime.Now.AddMinutes(5).ToString();
        File.WriteAllText(file, JsonSerializer.Serialize(cloud));

        play.Run("pause", "resume");
        // The resume takes the newer save, and reloading shows that it was written locally as
        // well.
        Assert.Equal(3, PlayerData.Instance.LevelForKey("VENUE0_DAYS"));
        new Play(play.SaveFolder).Run("wait 5");
        Assert.Equal(3, PlayerData.Instance.LevelForKey("VENUE0_DAYS"));
    }

    [Fact]
    public void DisconnectingInTheOptionsLogsOutOfFacebook()
    {
        Play play = new Play();
        play.Run("wait 5");
        Connect(play);
        play.Run("press GetSaveFrame.ButtonConfirm", "wait 1", "press MainMenuFrame.DidPressOptions", "wait 1",
            "press OptionsPanel.FbDisconnectPressed", "press OptionsPanel.FbDisconnectYesPressed");
        // Disconnecting logs out but keeps the stored FACEBOOK_ID.
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("local-user", PlayerData.Instance.GetStringValueForKey("FACEBOOK_ID"));
    }

    [Fact]
    public void AResumeReloadsTheMainMenuOnlyWhenABundleAssetIsLost()
    {
        Play play = new Play();
        play.Run("wait 5");
        MainMenuFrame menu = UnityEngine.Object.FindObjectOfType<MainMenuFrame>();
        play.Run("pause", "resume", "wait 3");
        // Unity's == treats a destroyed object as null, so this checks that the menu object
        // survived a resume while all assets were valid.
        Assert.True(menu != null);

        // Destroys a sprite that the asset loader holds, leaving it with an invalid asset.
        UnityEngine.Object.DestroyImmediate(Lanretor.AssetLoader.AssetLoader.Instance.ObjectForKey<Sprite>("universal_coin", typeof(Sprite)));
        string screen = play.Run("pause", "resume", "wait 5", "look");
        // This time the old menu was destroyed and a new main menu loaded, with every asset valid
        // again.
        Assert.True(menu == null);
        Assert.Contains("frames (top first): MainMenuFrame (MAINMENUFRAME)", screen);
        Assert.True(Lanretor.AssetLoader.AssetLoader.Instance.AllAssetsValid());
    }

    [Fact]
    public void TablesBecomeKeyValueTextWithFloatsMarkedAndReadBack()
    {
        Hashtable table = new Hashtable { { "COINS", 12 }, { "SPEED", 1.5f } };
        // Pairs are written as KEY=value and joined by '|'. Floats get an "f" suffix, so 1.5f is
        // written as "SPEED=1.5f" and 12 as "COINS=12".
        string text = Balance.ConvertHashtableToString(table);
        Assert.Contains("COINS=12", text);
        Assert.Contains("SPEED=1.5f", text);
        Assert.Equal(2, text.Split('|').Length);

        // With true, an "f" suffix is read back as a float and a bare number as an int.
        Hashtable back = Balance.ConvertStringToHashtable(text, true);
        Assert.Equal(12, back["COINS"]);
        Assert.Equal(1.5f, back["SPEED"]);
        // With false, "5f" stays a string. When NAME appears twice, the first value, "5f", is
        // kept.
        Assert.Equal("5f", Balance.ConvertStringToHashtable("NAME=5f|NAME=6", false)["NAME"]);
        Assert.Equal("", Balance.ConvertHashtableToString(new Hashtable()));
        Assert.Empty(Balance.ConvertStringToHashtable("", true));
        // With true, a value that is not a number throws FormatException.
        Assert.Throws<FormatException>(() => Balance.ConvertStringToHashtable("DAYS=many", true));
    }

    [Fact]
    public void StatKeysCompressAndDecompressBackToTheSameText()
    {
        string stats = "VENUE1_STATS_GOODS_SOLD=4|STATS_CUSTOMERS_SERVED=9|STATS_NO_LOST_CUSTOMERS_STREAK=2|"
            + "STATS_NO_LOST_CUSTOMERS_STREAK_MAX=5|STATS_ORC_SERVED=3|STATS_TOTAL_TIME=1.5f|VENUE7_STATS_GOODS_SOLD=1";
        string compressed = StatsTracker.CompressStatKeys(stats);
        // Known stat names shrink to short codes. The VENUE1_ prefix becomes "1_", VENUE7_ keeps
        // its prefix, and the float keeps its "f".
        Assert.Equal("1_GdS=4|CtS=9|NLCtSk=2|NLCtSkM=5|OrS=3|TTm=1.5f|VENUE7_GdS=1", compressed);
        Assert.Equal(stats, StatsTracker.DecompressStatKeys(compressed));
        // Null decompresses to an empty string.
        Assert.Equal("", StatsTracker.DecompressStatKeys(null));
    }
}
