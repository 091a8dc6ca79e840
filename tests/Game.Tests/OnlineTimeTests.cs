using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The troop camp, the shared request status and the server-date countdowns, through the scripts that use them.
public class OnlineTimeTests : EngineTest
{
    private readonly string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
        base.Dispose();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    // A text as the scenes have it: a TextMesh with the script that fills it (plain, not shaped).
    private static PersianTextFixed Text(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<TextMesh>();
        PersianTextFixed text = go.AddComponent<PersianTextFixed>();
        text.persianActive = false;
        return text;
    }

    private static ItemsSelectionScript Button(GameObject go, int id, GameObject target)
    {
        ItemsSelectionScript button = go.GetComponent<ItemsSelectionScript>() ?? go.AddComponent<ItemsSelectionScript>();
        button.id = id;
        button.target = target;
        return button;
    }

    private static void Tap(GameObject go, float seconds)
    {
        EngineHost.Tap(go);
        EngineHost.RunSeconds(seconds);
    }

    // Energy collected, troops added until the camp is full, an upgrade timer that raises the troop.
    [Fact]
    public void TroopCampCollectsEnergyFillsTheCampAndLevelsUpATroopWhenItsTimerEnds()
    {
        // The date requests find no server, so the server's date is the one set here, as its replies would set it.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1");
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
        OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = false;
        DateTime t0 = new DateTime(2024, 3, 1, 12, 0, 0);
        OS_OnlineClass.ServerUpdate.lastUpdateDateServer = t0;

        // The arena root answers the camp's date requests; its own panel logic stays off here.
        GameObject arenaRoot = new GameObject("ArenaRoot");
        arenaRoot.SetActive(false);
        arenaRoot.AddComponent<ArenaManager>().enabled = false;
        arenaRoot.SetActive(true);

        GameObject camp = new GameObject("TroopCamp");
        camp.SetActive(false);
        OnlineEnergyManager manager = camp.AddComponent<OnlineEnergyManager>();
        manager.ArenaRoot = arenaRoot;
        manager.totalEnergy = Text(camp, "TotalEnergy");
        manager.collectNumber = Text(camp, "CollectNumber");
        manager.campCapacityNumber = Text(camp, "CampCapacity");
        manager.collectCoins = Child(camp, "CollectCoins").AddComponent<ParticleSystem>();
        manager.collectCoins.gameObject.SetActive(false);
        manager.collectAnimation = Child(camp, "CollectAnimation").AddComponent<Animator>();
        GameObject scroll = Child(camp, "Scroll");
        scroll.SetActive(false);
        manager.mainScrollMan = scroll.AddComponent<ScrollBarManager>();
        manager.infoTextAssets = new[] { new TextAsset("Troop\nA troop"), new TextAsset("Troop\nA troop") };

        GameObject troop = EngineHost.Prefab("Troop");
        troop.AddComponent<HealthManager>();
        troop.AddComponent<EnemyScript>().enemyController.campSpace = 10;
        aquariumCon item = new aquariumCon { troopsPrefab = troop, monstersUnlock = true, upgradeEnergyNumber = new Vector3(5, 10, 30) };
        manager.aquariumItems = new[] { item };
        manager.toroopsList = new[] { new troopsLI { aquariumItems = new[] { item } } };
        GameObject frame = Child(camp, "Frame");
        Child(frame, "Frame_1");
        manager.monstersFrame = new[] { frame };
        GameObject gridItem = EngineHost.Prefab("MonstersItem");
        gridItem.AddComponent<Renderer>();
        Button(gridItem, 5020, camp);
        foreach (string name in new[] { "_LowPriceLock", "_MonsterNumberRoot", "_PriceBuildRoot", "_UpgradeNumberRoot", "_UpgradeTroopsTimingRoot", "_TroopsUnlockRoot" })
            Child(gridItem, name);
        foreach (string name in new[] { "_MonsterNumber", "_PriceBuildNumber", "_UpgradeNumber", "_UnlockEnergyNumber" })
            Text(gridItem, name);
        manager.monstersPrefab = gridItem;

        troopsMan panel = manager.toroopsManager;
        foreach (FieldInfo f in typeof(troopsMan).GetFields())
        {
            if (f.FieldType == typeof(PersianTextFixed)) f.SetValue(panel, Text(camp, f.Name));
            else if (f.FieldType == typeof(GameObject)) f.SetValue(panel, Child(camp, f.Name));
            else f.SetValue(panel, Child(camp, f.Name).AddComponent(f.FieldType));
        }
        panel.troopsIcon.AddComponent<Renderer>();
        Button(panel.troopsUpgradeRoot, 5031, camp);
        Button(panel.troopsFinishUpgradeRoot, 5033, camp);
        Button(panel.addTroopsButton.gameObject, 5032, camp).number = 1;
        GameObject collect = Child(camp, "CollectButton");
        Button(collect, 5010, camp);

        camp.SetActive(true);
        EngineHost.RunFrames(3);
        Assert.Equal("200", manager.totalEnergy.text);
        Assert.Equal("0/30", manager.campCapacityNumber.text);

        // An hour of server time fills the collector with 2 a minute; the tap picks it up.
        OS_OnlineClass.ServerUpdate.lastUpdateDateServer = t0.AddHours(1);
        Tap(collect, 2f);
        Assert.Equal("+120", manager.collectNumber.text);
        Assert.Equal("320", manager.totalEnergy.text);

        // Each troop costs 30 energy and takes 10 of the camp's 30; the fourth does not fit.
        Tap(item.monstersObject, 0.1f);
        for (int i = 0; i < 4; i++)
            Tap(panel.addTroopsButton.gameObject, 0.1f);
        Assert.Equal("30/30", manager.campCapacityNumber.text);
        Assert.Equal("3", panel.addTroopsNumber.text);
        Assert.Equal("230", manager.totalEnergy.text);

        // The upgrade sends the troops back (energy returned) and counts down 56 minutes of server time.
        Tap(panel.troopsUpgradeRoot, 3f);
        Assert.Equal("0/30", manager.campCapacityNumber.text);
        Assert.Equal("320", manager.totalEnergy.text);
        Assert.StartsWith("00:5", panel.troopsRemainingUpgrade.text);
        Assert.True(panel.troopsFinishUpgradeRoot.activeSelf);
        Assert.Equal("1", panel.troopsLevelUp.text);

        // Once the server's date is past the end the timer gives "EndTime" and the troop goes up a level.
        OS_OnlineClass.ServerUpdate.lastUpdateDateServer = t0.AddHours(3);
        EngineHost.RunSeconds(4f);
        Assert.Equal("2", panel.troopsLevelUp.text);
        Assert.Equal("2", Array.Find(item.monstersObject.GetComponentsInChildren<PersianTextFixed>(true), t => t.name == "_UpgradeNumber").text);
        Assert.True(panel.troopsUpgradeRoot.activeSelf);
        Assert.False(panel.troopsFinishUpgradeRoot.activeSelf);
    }

    // The shared request status as HighscoreManager polls it: 0 while its request runs, 2 once it fails.
    [Fact]
    public void HighscoreRequestStatusRunsThenFailsAndTheListOffersTheWayBack()
    {
        // A server that takes the connection and never answers, then goes away. (A closed port fails inside
        // StartCoroutine, as WWW waits for the reply on first access, so no one could see it running.)
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        bool seenRunning = false;
        Task server = Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                seenRunning = SpinWait.SpinUntil(() => OS_OnlineClass.CheckingConnectionStatus() == 0, 5000);
                listener.Stop();
            }
        });
        OS_OnlineClass.ClearCashs();
        OS_ProcessorStatic.MessageManager.msgActive = false;
        OS_ProcessorStatic.MessageManager.msgTrue = false;
        OS_ProcessorStatic.MessageManager.msgLoadingActive = false;
        OS_GameplayClass.Upgrade.ProfileStatus.profileID = 7;
        OS_GameplayClass.Upgrade.HighscoreList.SetHighscores();
        OS_GameplayClass.Upgrade.HighscoreList.SetHSListActive(0, false);

        GameObject board = new GameObject("Highscores");
        board.SetActive(false);
        HighscoreManager highscores = board.AddComponent<HighscoreManager>();
        highscores.playerListID = 0;
        highscores.backMenu = new GameObject("BackMenu");
        highscores.backMenu.SetActive(false);
        board.SetActive(true);
        Assert.True(server.Wait(10000));
        EngineHost.RunFrames(2);

        Assert.True(seenRunning);
        Assert.Equal(2, OS_OnlineClass.CheckingConnectionStatus());
        Assert.StartsWith("Error: ", OS_OnlineClass.GetMessageFromServer());
        Assert.True(highscores.backMenu.activeSelf);
    }

    // The daily bonus on the server's date: not yet due, due after a day, and the streak lost after two.
    [Fact]
    public void DailyBonusFollowsTheServerDateOnTheDayEdges()
    {
        using (GameServer.Server server = GameServer.Server.Start(0))
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            EngineHost.LoadFirstScene();
            EngineHost.RunFrames(5);
            OS_GameplayClass.Upgrade.GameInfo.DispalyGameInfo("_MenuHelp12");

            DailyBonus notDue = RunDailyBonus(2, 2);
            Assert.False(notDue.gameObject.activeSelf);
            Assert.False(notDue.rootBonus.activeSelf);
            Assert.False(notDue.arenaDailyBonusAlarm.activeSelf);
            Assert.Equal(3, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_DailyBonus_Campaign_Days", 0));

            DailyBonus due = RunDailyBonus(30, 25);
            Assert.True(due.rootBonus.activeSelf);
            Assert.True(due.arenaDailyBonusAlarm.activeSelf);
            Assert.Equal(4, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_DailyBonus_Campaign_Days", 0));

            DailyBonus lost = RunDailyBonus(50, 2);
            Assert.True(lost.rootBonus.activeSelf);
            Assert.Equal(1, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_DailyBonus_Campaign_Days", 0));
        }
    }

    // Saves a bonus taken hoursAgo (on day 3 of the streak) and an arena bonus taken arenaHoursAgo, as the
    // server's dates, then lets a new DailyBonus ask the server for today.
    private static DailyBonus RunDailyBonus(int hoursAgo, int arenaHoursAgo)
    {
        Func<int, string> serverDate = h => DateTime.Now.AddHours(-h).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        OS_GameplayClass.Upgrade.GameInfo.SaveString("_DailyBonus_Campaign_Date", serverDate(hoursAgo));
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_DailyBonus_Campaign_Days", 3);
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_DailyBonus_Campaign_DaysActive", 1);
        OS_GameplayClass.Upgrade.GameInfo.SaveString("_DailyBonus_Arena_Date", serverDate(arenaHoursAgo));

        DailyBonus bonus = new GameObject("DailyBonus").AddComponent<DailyBonus>();
        bonus.rootBonus = new GameObject("RootBonus");
        bonus.arenaDailyBonusAlarm = new GameObject("ArenaAlarm");
        bonus.arenaDailyBonusAlarm.SetActive(false);
        EngineHost.RunSeconds(2f);
        return bonus;
    }
}
