using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static OnlineParts;

// The rewards the game gives outside a level's own gems (free gems, donations, the arena's
// daily blue gems by rank, the hunter leagues' awards and a hunter level's cups), through the scripts that give them.
public class RewardsTests : EngineTest
{
    private readonly GameServer.Server server;
    private GameObject messageBox;

    public RewardsTests()
    {
        // The events file: the gem shop reads its discounts (none here) from it.
        string settings = Path.Combine(dataDir, "server.json");
        Directory.CreateDirectory(dataDir);
        File.WriteAllText(settings, "{ \"events\": { \"redGemsShop\": [ {}, {} ], \"blueGemsShop\": [ {}, {} ] } }");
        server = GameServer.Server.Start(0, settings);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        EngineHost.Reset();
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
        messageBox = MessageBox();
        OS_OnlineClass.ClearCashs();
        OS_GameplayClass.gameTest = false;
        OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = false;
        OS_GameplayClass.LanguagesTextAssets.ReadAll(new TextAsset(string.Join("\n", Enumerable.Range(0, 250).Select(i => "A" + i))));
    }

    public override void Dispose()
    {
        server.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        OS_GameplayClass.LanguagesTextAssets.ReadAll(new TextAsset(""));
        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = false;
        base.Dispose();
    }

    // Telegram's prompt opens the shop on its third tab; there and from the shop's own buttons each free-gems
    // button opens its page, and coming back to the game grants its gems once (Telegram 150, rate and Instagram 100);
    // a second tap on a used button opens the page again but grants nothing.
    [Fact]
    public void FreeGemsAreGrantedOnceEachAfterComingBackToTheGame()
    {
        Profile("Ava", 0);
        typeof(GameManager).GetField("startupServerClass", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Map();
        Assert.True(Wait(() => GameManager.getStartupClass != null));
        ShopController shop = Shop();
        OS_ListScores.mainShopGemsTrans = shop.gameObject;
        int red = Red();

        foreach ((int id, int number, int slot, int gems) in new[] { (513, 4, 3, 150), (511, 1, 0, 100), (511, 2, 1, 100), (511, 1, 0, 0) })
        {
            ItemsSelectionScript button = new GameObject("FreeGems").AddComponent<ItemsSelectionScript>();
            button.id = id;
            button.number = number;
            button.target = new GameObject("Panel");
            EngineHost.Tap(button.gameObject);
            EngineHost.RunFrames(2);
            Assert.True(shop.gameObject.activeSelf);
            LeaveAndComeBack();
            EngineHost.RunSeconds(0.5f);
            red += gems;
            Assert.Equal(red, Red());
            Assert.True(shop.freeGems[slot].activeSelf);
        }
        Assert.True(shop.toolsSupport[8].GetComponent<ItemsSelectionScript>().target.activeSelf);
        Assert.False(shop.toolsSupport[6].GetComponent<ItemsSelectionScript>().target.activeSelf);
        foreach (string key in new[] { "jamalza", "jamalzb", "jamalzc" })
            Assert.InRange(OS_GameplayClass.Upgrade.GameInfo.LoadNumber(key, 0), 11, 30);
    }

    // A new player's first map start finds no member for its device and registers one; the members view
    // reads a member by the number the shop shows (22222 + id) and sends the donation written in its field
    // ("red|blue"); it reaches the player at their next map start, once, and the view then shows it delivered.
    [Fact]
    public void ADonationToAMemberReachesThePlayerOnce()
    {
        Profile("Ava", 0);
        int red = Red(), blue = Blue();
        MapWithPurchaseSync();
        Assert.Equal(2, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsPurchaseRun", 1));

        // The members view: a button (ItemsSelectionMode) reads the text field beside it and asks the view's manager.
        Func<int, string, string> tap = (id, typed) =>
        {
            MembersManagers members = new GameObject("Members").AddComponent<MembersManagers>();
            members.dispalyMessage = new GameObject("Detail").AddComponent<TextMesh>();
            members.persianFixed = new TextAsset("-\n-\n-\n-");
            ItemsSelectionMode button = new GameObject("Member" + id).AddComponent<ItemsSelectionMode>();
            button.id = id;
            button.target = members.gameObject;
            PersianTextFixed text = Text(null, "Typed");
            text.text = typed;
            button.target2 = text.gameObject;
            EngineHost.Tap(button.gameObject);
            Wait(() => id != 1001 || members.dispalyMessage.text != string.Empty);
            return members.dispalyMessage.text;
        };
        string detail = tap(1001, "22223");
        Assert.StartsWith("Player ID: 1\nPlayer Name: Ava\n", detail);
        Assert.Contains("RedGems Donate: 0\nBlueGems Donate: 0\n", detail);
        tap(1002, "500|30");
        Assert.True(Wait(() => tap(1001, "22223").Contains("RedGems Donate: 500\nBlueGems Donate: 30\n")));

        MapWithPurchaseSync();
        Assert.Equal(red + 500, Red());
        Assert.Equal(blue + 30, Blue());
        Assert.Equal("A200", Shown("_msgDescription"));
        MapWithPurchaseSync();
        Assert.Equal(red + 500, Red());
        Assert.Contains("RedGems Donate: True\n", tap(1001, "22223"));
    }

    // The map with its purchase sync window, which GameManager's start opens; done when the window closes itself.
    private void MapWithPurchaseSync()
    {
        GameManager map = Map();
        map.gemsPurchaseServer = new GameObject("GemsPurchaseServer");
        map.gemsPurchaseServer.AddComponent<GemsPurchaseList>();
        EngineHost.RunFrames(1);
        Assert.True(Wait(() => !map.gemsPurchaseServer.activeSelf));
    }

    // Opening the arena ranks the player; the day's first opening pays the blue gems of the player's rank
    // (rank 1: 20, rank 2: 15) with a message, then shows the amount collected; a second opening that day pays nothing.
    [Fact]
    public void TheArenaPaysTheDailyBlueGemsOfThePlayersRankOncePerDay()
    {
        OS_OnlineClass.ServerUpdate.forceUpdateID = 0;
        OS_GameplayClass.Upgrade.LevelsStatus.GetMaxUnlockLevels();
        foreach ((string name, int id, int score, int rank, int gems) in new[] { ("Rex", 1, 900, 1, 20), ("Ava", 0, 300, 2, 15), ("Ava", 0, 300, 2, 0) })
        {
            Profile(name, id);
            OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(score);
            int blue = Blue();
            ArenaManager arena = Arena();
            Assert.True(Wait(() => arena.playerRank.text == rank.ToString()));
            EngineHost.RunFrames(3);
            Assert.Equal(blue + gems, Blue());
            Assert.Equal(gems > 0, OS_ProcessorStatic.MessageManager.msgActive);
            if (gems > 0) Assert.Equal(rank.ToString(), Shown("_MSGIconAText"));
            ItemsSelectionScript ok = new GameObject("OK").AddComponent<ItemsSelectionScript>();
            ok.id = 204;
            ok.target = new GameObject("Message");
            EngineHost.Tap(ok.gameObject);
            EngineHost.RunFrames(3);
            Assert.Equal(gems > 0, arena.dailyBonusRoot.activeSelf);
            Assert.Equal(gems > 0 ? "+" + gems : string.Empty, arena.dailyBonusCollect.text);
            UnityEngine.Object.Destroy(arena.gameObject);
            EngineHost.RunFrames(1);
        }
    }

    // The arena window with what its opening, rank list and daily bonus touch: the tools inventory (saved empty),
    // the fight rows, the rank icons, the level bar and the daily bonus panel.
    private static ArenaManager Arena()
    {
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_Arena_ListTools_Total", 1);
        for (int i = 0; i < 10; i++)
            OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_ListTools_0" + i, string.Empty);
        GameObject go = Hidden("Arena");
        ArenaManager arena = go.AddComponent<ArenaManager>();
        foreach (string name in new[] { "newItemsOnShop", "optionSelect", "selectToShop", "toolsRoot" })
            typeof(eShop).GetField(name).SetValue(arena.equipmentsShop, Hidden(name));
        arena.startFight.playerTransRow = new[] { Hidden("Row0"), Hidden("Row1"), Text(null, "Row2").gameObject, Text(null, "Row3").gameObject, Hidden("Row4") };
        arena.arenaRanksSelection = Enumerable.Range(0, 8).Select(i => Hidden("RankIcon" + i)).ToArray();
        foreach (string name in new[] { "displayDitails", "scrollChallenge", "parentTrans", "selectMainPlayer", "dailyBonusRoot" })
            typeof(ArenaManager).GetField(name).SetValue(arena, Hidden(name));
        foreach (string name in new[] { "playerRank", "totalRank", "playerOnline", "arenaRedGems", "arenaBlueGems", "arenaLevelID", "arenaLevelXP", "dailyBonusCollect" })
            typeof(ArenaManager).GetField(name).SetValue(arena, Text(null, name));
        arena.arenaLevelProgress = new GameObject("LevelBar");
        arena.arenaLevelProgress.AddComponent<Renderer>();
        arena.achievePrefab = EngineHost.Prefab("Challenge");
        arena.equipmentsShop.totalTools = new eShopNum[15];
        arena.arenaHs = Hidden("Ranks").AddComponent<HighscoreManager>();
        arena.arenaHs.ranksList = Enumerable.Range(0, 8).Select(i => new Texture()).ToArray();
        go.SetActive(true);
        return arena;
    }

    // The hunter levels reply's league lines give the awards (daily 300|200|150|100|50, weekly
    // 1500|1000|600|400|200) and HunterBonus the player's places in the leagues that ended: 2nd daily and 1st weekly
    // pay 200 + 1500 red gems and a sixtieth of that in blue, with the message. The daily league's board that follows
    // (from the server stand-in) shows its awards on the medals and pays nothing again.
    // (The server stand-in's leagues end with the real day, so the ended league's reply is made here.)
    [Fact]
    public void HunterLeagueAwardsArePaidOnceByThePlayersPlaces()
    {
        Profile("Ava", 0);
        int red = Red(), blue = Blue();
        DateTime day = DateTime.Today;
        Func<DateTime, string> date = d => d.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Answer("UpdateLeauge: 300|200|150|100|50|" + date(day.AddDays(1))
            + "\nUpdateLeauge: 1500|1000|600|400|200|" + date(day.AddDays(7)) + "\nHunterBonus: 2|1\n" + date(DateTime.Now) + "\nNew Hunter: Total: 0\n"));
        GameManager.gManager.gemsTexture = new[] { new Texture(), new Texture() };
        HunterModeManager hunter = Hunter();
        hunter.gameObject.SetActive(true);
        Assert.True(Wait(() => hunter.totalCups.text != string.Empty));
        Assert.Equal(red + 1700, Red());
        Assert.Equal(blue + 28, Blue());
        Assert.Equal("\u0644\u06CC\u06AF \u0647\u0641\u062A\u06AF\u06CC", Shown("_titleDescription"));
        Assert.Equal("+1700", Shown("_MSGIconAText"));
        Assert.Equal("+28", Shown("_MSGIconBText"));

        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        hunter.LuanchHunterMode(2);
        Assert.True(Wait(() => hunter.leaderboadrRoot.activeSelf));
        leaderC2[] medals = hunter.leaderboadrRoot.GetComponentsInChildren<LeaderClass>().Where(l => l.playersMedals.redGems).Select(l => l.playersMedals).ToArray();
        Assert.Equal(new[] { "+300", "+200" }, medals.Select(m => m.redGems.text));
        Assert.Equal(new[] { "+5", "+3" }, medals.Select(m => m.blueGems.text));
        Assert.Equal(red + 1700, Red());
    }

    // A won online hunter level adds the level's cups by the stars it beats (the best stars are kept): one
    // star of 40 cups gives 8, then three stars (two new) 17, then three again nothing.
    [Fact]
    public void AHunterLevelAddsCupsOnlyForNewStars()
    {
        Profile("Ava", 0);
        OS_HunterGameMode.totalCups = 100;
        OS_HunterGameMode.totalLostCups = 0;
        HunterLevelPlayed(1, "20", "2");

        foreach ((int health, int cups, string shown) in new[] { (2, 108, "+8"), (5, 125, "+17"), (5, 125, "0") })
        {
            OS_GameplayClass.Upgrade.Waves.SetWaveDic("TotalWaves", "4");
            OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "5");
            OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("TotalCastleHealth", "5");
            OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", health.ToString());
            LevelCompleteManager finish = Finish();
            finish.gameObject.SetActive(true);
            EngineHost.RunFrames(2);
            Assert.Equal(cups, OS_HunterGameMode.totalCups);
            Assert.Equal(shown, finish.hud_hunter_addcups.text);
            Assert.True(finish.finishMode.pack_hunter.activeSelf);
        }
        Assert.Equal(3, OS_HunterGameMode.GetHunterStore(51, false, false).starsNumber);
    }

    // A won online hunter level pays the red and blue gems its finish screen shows.
    [Fact]
    public void AWonHunterLevelPaysTheGemsItShows()
    {
        Profile("Ava", 0);
        HunterLevelPlayed(2, "450", "6");
        OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "5");
        OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("TotalCastleHealth", "5");
        OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", "5");
        int red = Red(), blue = Blue();

        LevelCompleteManager finish = Finish();
        finish.gameObject.SetActive(true);
        EngineHost.RunFrames(2);
        Assert.Equal("+450", finish.hud_hunter_redgems.text);
        Assert.Equal("+6", finish.hud_hunter_bluegems.text);
        Assert.Equal(red + 450, Red());
        Assert.Equal(blue + 6, Blue());
    }

    // An online hunter level of 40 cups (its store slot 50 + id emptied) shown on its row and played.
    private static void HunterLevelPlayed(int id, string redGems, string blueGems)
    {
        OS_HunterGameMode.GetHunterStore(50 + id, false, true);
        hunterValue level = new hunterValue();
        level.id = id; level.timerEnabled = true; level.mapNumber = "3"; level.subLevelNumber = "1"; level.rndCoinNumber = "300";
        level.cupNumber = "40"; level.lostCupNumber = "10"; level.redGemsNumber = redGems; level.blueGemsNumber = blueGems; level.starsCollect = "0";
        HunterModeItems row = new GameObject("HunterRow").AddComponent<HunterModeItems>();
        row.ShowLevelHunter(level);
        row.setNewHunterOnLevels();
        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = true;
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 2;
        OS_GameplayClass.SaveMeEnable = false;
    }

    // The level's finish screen (GameManager.finishLevel): result packs, texts and three stars.
    private static LevelCompleteManager Finish()
    {
        GameObject go = Hidden("FinishLevel");
        LevelCompleteManager finish = go.AddComponent<LevelCompleteManager>();
        foreach (string name in new[] { "pack_scores", "pack_stars", "pack_defeat", "pack_hunter", "pack_endless" })
            typeof(finishM).GetField(name).SetValue(finish.finishMode, Hidden(name));
        foreach (FieldInfo f in typeof(LevelCompleteManager).GetFields())
        {
            if (f.FieldType == typeof(PersianTextFixed)) f.SetValue(finish, Text(null, f.Name));
            if (f.FieldType == typeof(TextMesh)) f.SetValue(finish, new GameObject(f.Name).AddComponent<TextMesh>());
        }
        finish.hud_saveme_extraCoins_root = Hidden("saveMeCoinsRoot");
        finish.starsList = Enumerable.Range(0, 3).Select(i => new starsMan { starRoot = Hidden("Star" + i), starMain = Hidden("StarMain" + i) }).ToArray();
        foreach (starsMan star in finish.starsList)
            star.starMain.AddComponent<AudioSource>();
        return finish;
    }

    // A one-request server on this machine that answers with the given text.
    private static string Answer(string reply)
    {
        System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        free.Start();
        string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        System.Net.HttpListener http = new System.Net.HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        http.GetContextAsync().ContinueWith(t =>
        {
            byte[] body = System.Text.Encoding.UTF8.GetBytes(reply);
            t.Result.Response.OutputStream.Write(body, 0, body.Length);
            t.Result.Response.Close();
            http.Stop();
        });
        return url.TrimEnd('/');
    }

    // Unity pauses the game while another app (the market, Instagram, Telegram) is in front, and resumes it after.
    private static void LeaveAndComeBack()
    {
        EngineHost.PauseApp(true);
        EngineHost.RunFrames(1);
        EngineHost.PauseApp(false);
    }

    // The gem shop as the map's shop prefab has it: free-gem marks, tool supports (4 and 5 animated discount banners,
    // 6 to 8 the purchase tabs), the player's id and the gem counters.
    private static ShopController Shop()
    {
        GameObject go = new GameObject("Shop");
        go.SetActive(false);
        ShopController shop = go.AddComponent<ShopController>();
        shop.freeGems = Enumerable.Range(0, 4).Select(i => Hidden("FreeGems" + i)).ToArray();
        shop.toolsSupport = Enumerable.Range(0, 9).Select(i => i == 3 ? null : Hidden("Support" + i)).ToArray();
        shop.toolsSupport[4].AddComponent<Animator>();
        shop.toolsSupport[5].AddComponent<Animator>();
        for (int i = 6; i < 9; i++)
            shop.toolsSupport[i].AddComponent<ItemsSelectionScript>().target = Hidden("Tab" + i);
        GameObject scroll = Hidden("Scroll");
        shop.scrollMan = scroll.AddComponent<ScrollBarManager>();
        shop.playerUID = new GameObject("UID").AddComponent<TextMesh>();
        shop.shopTimerRoot = Hidden("ShopTimer");
        shop.shopTimerNumber = new GameObject("ShopTimerText").AddComponent<TextMesh>();
        shop.redgemHUD = Text(null, "RedHUD");
        shop.bluegemHUD = Text(null, "BlueHUD");
        return shop;
    }

    // The levels map, loaded: its GameManager is awake, starts with the next frame and reads the events file.
    private GameManager Map()
    {
        OS_OnlineClass.ServerUpdate.newMassageIsChecking = false;
        Application.LoadLevel(2);
        EngineHost.RunFrames(1);
        messageBox = MessageBox();
        return GameManager.gManager;
    }

    private static PersianTextFixed Text(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.SetActive(false);
        go.AddComponent<TextMesh>();
        go.AddComponent<Renderer>();
        go.AddComponent<PersianTextFixed>().persianActive = false;
        go.SetActive(true);
        return go.GetComponent<PersianTextFixed>();
    }

    private string Shown(string part)
    {
        return messageBox.GetComponentsInChildren<PersianTextFixed>(true).First(t => t.gameObject.name == part).text;
    }
}
