/*
 * Runs the game's online features against a local HTTP server that the constructor starts from a
 * settings file written just before it. The constructor points the game at the server through
 * GAME_SERVER_URL, loads the first scene and fills both language tables with numbered texts.
 * Because of those texts, a dialog that shows "A201" or "B69" reveals which table entry the game
 * chose. Each test builds the scene objects a script needs, often while they are inactive, then
 * pumps frames until the reply arrives and checks what the script stored or showed. OnlineParts
 * holds the helpers the tests share.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static OnlineParts;

// The online jobs through the game's own scripts, with real HTTP to the server stand-in started here on a free port.
public class ServerTests : EngineTest
{
    /// <summary>
    /// Started by the constructor and stopped in Dispose. The message test reads its Messages list.
    /// </summary>
    private readonly GameServer.Server server;
    /// <summary>
    /// Fetched again by Map, because loading the map scene brings a new GameManager.gManager whose
    /// dialog replaces this one.
    /// </summary>
    private GameObject messageBox;

    public ServerTests()
    {
        string settings = Path.Combine(dataDir, "server.json");
        // The folder is created first so that WriteAllText does not fail when it is missing.
        Directory.CreateDirectory(dataDir);
        // Red pack entries are indexed from 0, so the 20% entry with the 3600 cash discount is
        // pack 5, at index 4. That is the pack the gem shop test checks. The gift code grants 50
        // red gems.
        File.WriteAllText(settings, "{ \"giftCodes\": [ { \"code\": \"WELCOME50\", \"redGems\": 50 } ], \"events\": {"
            + " \"currentVersion\": \"1.7.02\", \"redGemsOfferTitle\": \"Red offer\", \"mainOfferText\": \"Big pack -20%\","
            + " \"redGemsShop\": [ { \"cashDiscount\": \"\" }, {}, {}, {}, { \"cashDiscount\": \"3600\", \"discountPercent\": 20 }, {}, {} ],"
            + " \"messageOption\": { \"startTime\": \"2024-01-01 00:00:00\", \"endTime\": \"2099-12-31 00:00:00\", \"title\": \"News\", \"text\": \"Leagues open\" } } }");
        // Port 0 lets the server pick a free port. Url carries the chosen port, so it can only be
        // read after Start.
        server = GameServer.Server.Start(0, settings);
        // Set before Reset and LoadFirstScene so the scripts that start in that scene already see
        // this server.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        EngineHost.Reset();
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
        messageBox = MessageBox();
        OS_OnlineClass.ClearCashs();
        // The texts the messages show: line n of each table reads "An" and "Bn".
        OS_GameplayClass.LanguagesTextAssets.ReadAll(new TextAsset(string.Join("\n", Enumerable.Range(0, 250).Select(i => "A" + i))));
        // Enumerable.Range(0, 100) yields 0 to 99, so entry 69 reads "B69". The first table works
        // the same way with 250 entries.
        OS_GameplayClass.LanguagesTextAssets2.ReadAll(new TextAsset(string.Join("\n", Enumerable.Range(0, 100).Select(i => "B" + i))));
    }

    public override void Dispose()
    {
        // The variable is cleared after the server stops, so nothing started later is pointed at a
        // closed port.
        server.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        // Both tables are emptied so the numbered texts do not leak into other tests.
        OS_GameplayClass.LanguagesTextAssets.ReadAll(new TextAsset(""));
        OS_GameplayClass.LanguagesTextAssets2.ReadAll(new TextAsset(""));
        base.Dispose();
    }

    // Each new player registers (its id is saved), then the rank list shows it at the rank its score gives.
    [Fact]
    public void HighscoreManagerRegistersThePlayerAndRanksItByScore()
    {
        // The arena screen beside the list: only its challenges are read here, so it stays closed.
        GameObject arenaGo = new GameObject("Arena");
        // The object is inactive so that ArenaManager does not wake before its fields are set. The
        // static instance is therefore assigned by hand.
        arenaGo.SetActive(false);
        ArenaManager._arenaManager = arenaGo.AddComponent<ArenaManager>();
        ArenaManager._arenaManager.arenaChallenges = new[] { new arenach { levelNumber = 1 } };
        OS_OnlineClass.ArenaMode.arenaLevelNumber = 1;
        // Names the saved key that holds the player's id; the loop reads it and the final asserts
        // check it.
        OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable = "arenamode_list";

        GameObject go = new GameObject("Highscores");
        // Kept inactive so the manager runs only when the loop activates it.
        go.SetActive(false);
        HighscoreManager hs = go.AddComponent<HighscoreManager>();
        // The row prefab carries the three named texts. Rows later finds each cloned row's texts
        // by these names.
        hs.hsPlayerList = EngineHost.Prefab("Row");
        hs.hsPlayerList.AddComponent<ItemsSelectionScript>();
        foreach (string name in new[] { "_HSRank", "_HSPlayerName", "_Highscore" })
            Text(hs.hsPlayerList, name);
        hs.hsPlayerRoot = new GameObject("Rows");
        hs.selectMainPlayer = new GameObject("Me");
        hs.playerRank = Text(null, "MyRank");
        hs.totalRank = Text(null, "Total");

        foreach ((string name, int score) in new[] { ("Rex", 5000), ("Mia", 900), ("Ava", 2000) })
        {
            // The profile slot is the same each time; only the name changes.
            Profile(name, 0);
            // Reads -1 when no id is saved yet. After the three passes the key holds 3, as
            // asserted below.
            OS_GameplayClass.Upgrade.ProfileStatus.profileID = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1);
            OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(score);
            // Activating an object that is already active does nothing, so each pass turns it off
            // first to get a fresh start.
            go.SetActive(false);
            go.SetActive(true);
            Assert.True(EngineHost.RunUntil(() => hs.hsPlayerRoot.activeSelf, 5));
        }

        Assert.Equal(3, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1));
        // Scores 5000, 2000 and 900 sort the last profile (2000) second among three, giving "2"
        // and "3".
        Assert.Equal("2", hs.playerRank.text);
        Assert.Equal("3", hs.totalRank.text);
        Assert.True(hs.selectMainPlayer.activeSelf);
        Assert.Equal(new[] { "Rex", "Ava", "Mia" }, Rows(hs.hsPlayerRoot, "_HSPlayerName"));
        Assert.Equal(new[] { "1", "2", "3" }, Rows(hs.hsPlayerRoot, "_HSRank"));
        // 2000 is the score stored on the last pass.
        Assert.Equal(2000, OS_GameplayClass.Upgrade.GameInfo.GetDispalyScoreInfo("_ArenaPro1", 0));
    }

    // A gift code typed after a tap on the code button grants its gems once; the same code again and an
    // unknown code give nothing.
    [Fact]
    public void GiftCodeGrantsItsGemsOnlyOnce()
    {
        Profile("Ava", 0);
        int red = Red();
        ItemsSelectionScript button = new GameObject("GiftCode").AddComponent<ItemsSelectionScript>();
        button.id = 511;
        // Both values are the ones this button kind is tapped with here.
        button.number = 99;
        // Line 69: the gems are given; 70: the code was used already; 68: no such code.
        foreach ((string code, string shown) in new[] { ("WELCOME50", "B69"), ("WELCOME50", "B70"), ("NOPE1234", "B68") })
        {
            EngineHost.Tap(button.gameObject);
            // Two frames open the code input before typing; three frames after typing let the
            // reply arrive.
            EngineHost.RunFrames(2);
            EngineHost.TypeText(code);
            EngineHost.RunFrames(3);
            // Holds on every pass: only the first pass adds 50, and the repeated and unknown codes
            // leave the total at red + 50.
            Assert.Equal(red + 50, Red());
            Assert.Equal(shown, Shown("_msgDescription"));
        }
        // The unknown code does not replace the saved accepted code.
        Assert.Equal("WELCOME50", OS_GameplayClass.Upgrade.GameInfo.LoadString("gcodx", ""));
    }

    // The map's GameManager reads the events file through the framework's WebRequest and shows its offers,
    // discount, news and the newer version, and keeps the server's date.
    [Fact]
    public void GameManagerReadsTheEventsFile()
    {
        // These statics outlive earlier tests, so they are set before Map loads the scene whose
        // GameManager reads them.
        OS_OnlineClass.ServerUpdate.newMassageIsChecking = false;
        // DateTime.Now has Kind Local, so the wait further down can tell when the server's date
        // has replaced this value.
        GameManager.serverDateTime = DateTime.Now;
        OS_OnlineClass.ServerUpdate.lastUpdateDateServer = DateTime.Now; // the map's DailyBonus has the server date
        GameManager gm = Map();
        // The slots are assigned right after Map returns, before the next frame in which
        // GameManager starts. Slots 3, 4, 5 and 9 get texts; the others are plain objects whose
        // active state is checked.
        gm.newMsgSocial = new GameObject[10];
        foreach (int i in new[] { 0, 1, 2, 6, 7, 8 })
            gm.newMsgSocial[i] = new GameObject("Social" + i);
        foreach (int i in new[] { 3, 4, 5, 9 })
            gm.newMsgSocial[i] = Text(null, "Social" + i).gameObject;
        gm.discountAlarm = new GameObject("Discount");
        gm.discountAlarm.SetActive(false);
        gm.discountAlarmText = Text(null, "DiscountText");

        Assert.True(Wait(() => gm.discountAlarm.activeSelf));
        // Built from the events file's discountPercent of 20.
        Assert.Equal("%20", gm.discountAlarmText.text);
        Assert.Equal("Red offer", gm.newMsgSocial[3].GetComponent<PersianTextFixed>().text);
        Assert.Equal("Big pack -20%", gm.newMsgSocial[5].GetComponent<PersianTextFixed>().text);
        Assert.True(gm.newMsgSocial[0].activeSelf);
        Assert.False(gm.newMsgSocial[1].activeSelf);
        Assert.True(gm.newMsgSocial[6].activeSelf);
        Assert.True(gm.newMsgSocial[7].activeSelf);
        Assert.Equal(1, OS_OnlineClass.ServerUpdate.forceUpdateID);
        // The reply's Date, in whole seconds, not the device's clock.
        Assert.True(Wait(() => GameManager.serverDateTime.Kind != DateTimeKind.Local));
        // A Date header carries whole seconds only, so a parsed server date has no milliseconds.
        Assert.Equal(0, GameManager.serverDateTime.Millisecond);
    }

    // With the events file's 20% off red pack 5 (and no cash discount on pack 1), the gem shop shows that
    // pack's badge and its discounted price with the unit of its store price.
    [Fact]
    public void GemShopShowsTheServersDiscountedPrice()
    {
        Map();
        // The null checks cover the time before the events file is read, when the startup class or
        // the pack list is still missing.
        Assert.True(Wait(() => GameManager.getStartupClass?.redGemsShop.ElementAtOrDefault(4)?.discountPercent == 20));
        // Kept hidden so ShopManager starts only after its packs are built.
        GameObject root = Hidden("GemShop");
        ShopManager shop = root.AddComponent<ShopManager>();
        shop.gemsPurchase = true;
        shop.shopController = Enumerable.Range(0, 5).Select(i => new shopMan()).ToArray();
        PersianTextFixed price = null, priceOff = null;
        GameObject badge = null;
        // Each pass overwrites price, priceOff and badge, so after the loop they belong to Pack4,
        // the fifth pack.
        for (int i = 0; i < 5; i++)
        {
            GameObject pack = Child(root, "Pack" + i);
            pack.AddComponent<ItemsSelectionScript>().id = 500;
            price = Text(pack, "_GemsPrice");
            priceOff = Text(pack, "_GemsPriceOff");
            Text(pack, "_OffNumber");
            badge = Child(pack, "OFF_Check");
        }
        root.SetActive(true);
        EngineHost.RunFrames(8);

        // The last pack is pack 5.
        Assert.True(badge.activeSelf);
        string storePrice = ShopManager.shopAPrices[4];
        Assert.Equal(storePrice, price.text);
        // The cash discount 3600 is followed by the last character of the store price. For
        // example, a store price ending in "T" gives "3600 T".
        Assert.Equal("3600 " + storePrice.Substring(storePrice.Length - 1), priceOff.text);
    }

    // The purchase totals are uploaded after each purchase; the restore button (id 599), tapped twice on the
    // same device, adds nothing; the map's start on a new device (another data folder, so another device id) restores
    // them to the same player.
    [Fact]
    public void PurchaseTotalsAreUploadedAndRestoredOnANewDevice()
    {
        Profile("Ava", 0);
        GameObject sync = new GameObject("GemsPurchaseServer");
        sync.AddComponent<GemsPurchaseList>();
        // Purchases are reported through this object, and it turns itself off when the upload is
        // done, which is what each wait checks.
        Messages.gemsPurchaseServer = sync;
        OS_Purchase.GetMessage(0, 1200);
        Assert.True(Wait(() => !sync.activeSelf));
        OS_Purchase.GetMessage(1, 40);
        Assert.True(Wait(() => !sync.activeSelf));
        int red = Red(), blue = Blue();
        // Both taps must leave the gem counts as they were, so a repeated restore adds nothing on
        // the same device.
        for (int tap = 0; tap < 2; tap++)
        {
            ItemsSelectionScript restore = new GameObject("Restore").AddComponent<ItemsSelectionScript>();
            restore.id = 599;
            EngineHost.Tap(restore.gameObject);
            EngineHost.RunFrames(2);
            Assert.True(Wait(() => !sync.activeSelf));
        }
        Assert.Equal(red, Red());
        Assert.Equal(blue, Blue());

        // Set before Reset so the reloaded game uses the new folder and, with it, another device
        // id.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(dataDir, "new-device"));
        EngineHost.Reset();
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
        Profile("Ava", 0);
        red = Red();
        blue = Blue();
        GameManager map = Map();
        map.gemsPurchaseServer = new GameObject("GemsPurchaseServer");
        map.gemsPurchaseServer.AddComponent<GemsPurchaseList>();
        // The saved run number, 1 when unsaved, reaches 2 when the restore has finished.
        Assert.True(Wait(() => OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsPurchaseRun", 1) == 2));

        // The gems from both purchases come back: 1200 red and 40 blue. The totals per code are
        // saved as well.
        Assert.Equal(red + 1200, Red());
        Assert.Equal(blue + 40, Blue());
        Assert.Equal(1200, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_0", 0));
        Assert.Equal(40, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_1", 0));
        // Id 1, the same player that registered on the first device.
        Assert.Equal(1, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1));
        // Entry 201 of the first table is the restore message.
        Assert.Equal("A201", Shown("_msgDescription"));
    }

    // Opening the hunter mode loads the day's online levels beside the own one; the leaderboard ranks the
    // hunters by cups and marks the player's row.
    [Fact]
    public void HunterModeManagerLoadsTheLevelsAndTheLeaderboard()
    {
        // Built inactive, so it starts only when activated after the profile is set.
        HunterModeManager hunter = Hunter();

        Profile("Rex", 1);
        OS_GameplayClass.Upgrade.LevelsStatus.GetMaxUnlockLevels();
        OS_HunterGameMode.totalCups = 300;
        hunter.gameObject.SetActive(true);
        // The cup count appears once the manager has run, so it serves as the signal that loading
        // finished.
        Assert.True(EngineHost.RunUntil(() => hunter.totalCups.text == "300", 5));
        string[] levels = hunter.menuRoot.GetComponentsInChildren<HunterModeItems>().Select(h => h.gameObject.name).ToArray();
        // The three online levels come first, then the player's own level with index 03, which
        // makes four in total, as "+4" shows.
        Assert.Equal(new[] { "OnlineHunterLevel_00", "OnlineHunterLevel_01", "OnlineHunterLevel_02", "MyHunterLevel_03" }, levels);
        Assert.Equal("+4", hunter.allHunterLevel.text);
        Assert.InRange((DateTime.Now - OS_OnlineClass.ServerUpdate.lastUpdateDateServer).TotalMinutes, -1, 1);
        foreach (HunterModeItems level in hunter.menuRoot.GetComponentsInChildren<HunterModeItems>().Take(3))
        {
            // Each online level shows a map number from 1 to 25 and has its timer on.
            Assert.InRange(int.Parse(level.hunterItems.mapText.text), 1, 25);
            Assert.True(level.hunterItems.timerRoot.activeSelf);
        }

        Profile("Ava", 0);
        OS_HunterGameMode.totalCups = 120;
        hunter.LuanchHunterMode(0);
        Assert.True(EngineHost.RunUntil(() => hunter.leaderboadrRoot.activeSelf, 5));
        // Only player rows have a rank text. Medals carry a LeaderClass without one, and a missing
        // Unity object tests false.
        LeaderClass[] rows = hunter.leaderboadrRoot.GetComponentsInChildren<LeaderClass>().Where(l => l.playerClass.rank).ToArray();
        Assert.Equal(new[] { "Rex", "Ava" }, rows.Select(l => l.playerClass.name.text));
        Assert.Equal(new[] { "300", "120" }, rows.Select(l => l.playerClass.score.text));
        // The select mark is on the row of the current profile, which is the second row with 120
        // cups.
        Assert.Equal(new[] { false, true }, rows.Select(l => l.playerClass.select.activeSelf));
    }

    // The server's date comes to DailyBonus through getDateServer.php; the first day's box is opened.
    [Fact]
    public void DailyBonusTakesTheServerDateAndGivesTheFirstDay()
    {
        Profile("Ava", 0);
        OS_GameplayClass.Upgrade.GameInfo.DispalyGameInfo("_MenuHelp12");
        int red = Red();
        GameObject go = new GameObject("DailyBonus");
        go.SetActive(false);
        DailyBonus daily = go.AddComponent<DailyBonus>();
        daily.rootBonus = new GameObject("Root");
        daily.collectRoot = new GameObject("Collect");
        daily.collectText = Text(null, "CollectText");
        // The six days grant 10, 20, … 60 gems, so opening box 0 gives +10.
        daily.dailyBonus = Enumerable.Range(1, 6).Select(i => new dBonus { root = new GameObject("Day"), checkBonus = new GameObject("Check"), bonusTitle = Text(null, "Title"), gemsNumber = 10 * i }).ToArray();
        go.SetActive(true);

        Assert.True(EngineHost.RunUntil(() => OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_DailyBonus_Campaign_DaysActive", 0) == 1, 5));
        DateTime date = OS_OnlineClass.GetConvertDateStringToDateTime(OS_GameplayClass.Upgrade.GameInfo.LoadString("_DailyBonus_Campaign_Date", ""));
        Assert.InRange((DateTime.Now - date).TotalMinutes, -1, 1);
        // The stored date is the server's own string, not one formatted from the device clock.
        Assert.Equal(OS_OnlineClass.ServerUpdate.lastUpdateDateServerStr, OS_GameplayClass.Upgrade.GameInfo.LoadString("_DailyBonus_Campaign_Date", ""));
        Assert.True(daily.rootBonus.activeSelf);
        Assert.True(daily.dailyBonus[0].checkBonus.activeSelf);
        Assert.False(daily.dailyBonus[1].checkBonus.activeSelf);

        daily.DailyBonusBoxRun(0);
        Assert.Equal(red + 10, Red());
        Assert.Equal("+10", daily.collectText.text);
    }

    // The message SendMassageToServer sends is kept by the server under the player's arena id.
    [Fact]
    public void SendMassageToServerStoresTheMessage()
    {
        Profile("Ava", 0);
        // The stored message must carry this id.
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("arenamode_list", 7);
        GameObject go = new GameObject("Send");
        go.SetActive(false);
        // Set while the object is inactive so the text is in place when the script starts.
        go.AddComponent<SendMassageToServer>().messageText = "Hello from the reef";
        go.SetActive(true);
        // The return value is not checked. Assert.Single then requires that exactly one message
        // reached the server.
        EngineHost.RunUntil(() => OS_OnlineClass.CheckingConnectionStatus() == 1, 5);

        GameServer.StoredMessage message = Assert.Single(server.Messages);
        Assert.Equal("Hello from the reef", message.Text);
        Assert.Equal(7, message.PlayerID);
    }

    // The levels map, loaded: its GameManager is awake and starts with the next frame.
    private GameManager Map()
    {
        Application.LoadLevel(2);
        // One frame lets the loaded scene's GameManager wake and set gManager.
        EngineHost.RunFrames(1);
        messageBox = MessageBox();
        return GameManager.gManager;
    }

    private string Shown(string part)
    {
        // Passing true includes inactive parts of the dialog. First throws when no part has this
        // name.
        return messageBox.GetComponentsInChildren<PersianTextFixed>(true).First(t => t.gameObject.name == part).text;
    }

    private static string[] Rows(GameObject root, string part)
    {
        // Without true only active texts are found, in hierarchy order, which is the order the
        // rows are shown in.
        return root.GetComponentsInChildren<PersianTextFixed>().Where(t => t.gameObject.name == part).Select(t => t.text).ToArray();
    }
}

// What the online tests share: profiles, gem counts, waiting for replies, blank objects and the message dialog.
internal static class OnlineParts
{
    public static void Profile(string name, int id)
    {
        // The name is written before LoadProfile, so loading the same slot under another name
        // gives a different player.
        PlayerPrefs.SetString("BattlefishTD_uname", name);
        OS_GameplayClass.Upgrade.GameInfo.LoadProfile(id);
    }

    // Frames until done, for at most ten seconds of real time (replies come from another thread).
    public static bool Wait(Func<bool> done)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        // The limit is real time rather than a frame count, because replies arrive on another
        // thread while frames run.
        while (!done() && watch.Elapsed.TotalSeconds < 10)
            EngineHost.RunFrames(1);
        // Checked once more so that a result reached on the last frame still counts.
        return done();
    }

    public static int Red()
    {
        // Loads the stored count before reading it. Blue does the same for blue gems.
        OS_GameplayClass.Upgrade.GemManager.GetStoreGems();
        return OS_GameplayClass.Upgrade.GemManager.GetRedGems();
    }

    public static int Blue()
    {
        OS_OnlineClass.ArenaMode.GetStoreGems();
        return OS_OnlineClass.ArenaMode.GetBlueGems();
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root.
        if (parent) go.transform.SetParent(parent.transform);
        return go;
    }

    public static PersianTextFixed Text(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        // The components are added while inactive, so PersianTextFixed starts only with its
        // six-line table already set.
        go.SetActive(false);
        go.AddComponent<TextMesh>();
        go.AddComponent<Renderer>();
        PersianTextFixed text = go.AddComponent<PersianTextFixed>();
        text.persianFixed = new TextAsset("-\n-\n-\n-\n-\n-");
        go.SetActive(true);
        return text;
    }

    // The game's message dialog: the host's, under GameManager's message root, its parts found by name.
    public static GameObject MessageBox()
    {
        // Belongs to the current gManager, so it goes stale when a scene loads; Map fetches it
        // again.
        return GameManager.gManager.MessageManager;
    }

    // The hunter window (inactive): levels list, leaderboard rows and league medals as their prefabs have them.
    public static HunterModeManager Hunter()
    {
        GameObject go = Hidden("HunterMode");
        HunterModeManager hunter = go.AddComponent<HunterModeManager>();
        hunter.hunterRoot = go;
        foreach (string name in new[] { "menuRoot", "leaderboadrRoot", "leaugeInfoRoot", "warningTimer" })
            typeof(HunterModeManager).GetField(name).SetValue(hunter, new GameObject(name));
        hunter.allHunterLevel = Text(null, "AllLevels");
        hunter.totalCups = new GameObject("Cups").AddComponent<TextMesh>();
        hunter.leaugeInfoTimer = new GameObject("LeagueTimer").AddComponent<TextMesh>();
        hunter.leaugeInfoTimer.gameObject.AddComponent<Animator>();
        hunter.scrollOfLen = Hidden("Scroll").AddComponent<ScrollBarManager>();
        hunter.hunterItem = EngineHost.Prefab("HunterItem");
        HunterModeItems item = hunter.hunterItem.AddComponent<HunterModeItems>();
        item.hunterItems.mapText = Text(hunter.hunterItem, "Map");
        item.hunterItems.timerRoot = Child(hunter.hunterItem, "Timer");
        hunter.playerClass = EngineHost.Prefab("HunterRow");
        leaderC row = hunter.playerClass.AddComponent<LeaderClass>().playerClass;
        row.rank = Child(hunter.playerClass, "Rank").AddComponent<TextMesh>();
        row.name = Text(hunter.playerClass, "Name");
        row.score = Child(hunter.playerClass, "Score").AddComponent<TextMesh>();
        row.select = Child(hunter.playerClass, "Select");
        row.select.SetActive(false);
        hunter.playerMedals = EngineHost.Prefab("Medal");
        leaderC2 medal = hunter.playerMedals.AddComponent<LeaderClass>().playersMedals;
        medal.mainCuxpSprite = Child(hunter.playerMedals, "Cup");
        medal.mainCuxpSprite.AddComponent<Renderer>();
        medal.cupsNamesRoot = Text(hunter.playerMedals, "CupName");
        medal.cupsTypesRoot = Text(hunter.playerMedals, "CupType");
        // One five-entry array serves both names and types, matching the five trophy slots below.
        medal.cupNames = medal.cupTypes = new[] { "Gold", "Silver", "Bronze", "Cup", "Cup" };
        medal.gemsRoot = Child(hunter.playerMedals, "Gems");
        medal.goldenLeauge = Child(hunter.playerMedals, "Golden");
        medal.redGems = Child(hunter.playerMedals, "Red").AddComponent<TextMesh>();
        medal.blueGems = Child(hunter.playerMedals, "Blue").AddComponent<TextMesh>();
        hunter.playerTrophy = new Texture[5];
        return hunter;
    }

    public static GameObject Hidden(string name)
    {
        GameObject go = new GameObject(name);
        // Leaves the object inactive so its components can be set up before any of them starts.
        go.SetActive(false);
        return go;
    }
}
