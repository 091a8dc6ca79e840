using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Arena = OS_OnlineClass.ArenaMode;
using Energy = OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass;

// The arena through the scripts that call OS_OnlineClass.ArenaMode. The arena window and the
// rank list sit on inactive objects (their OnEnable asks the server); the buttons on them are tapped as in the game.
public class ArenaTests : EngineTest
{
    private readonly GameObject arena;
    private readonly GameObject gemShop;

    public ArenaTests()
    {
        // The Play Games save and load managers that every save goes through, as the start has them.
        new GameObject("GoogleGameSave").AddComponent<GoogleGameSave>();
        new GameObject("GoogleLoadManager").AddComponent<GoogleLoadManager>();
        EngineHost.RunFrames(1);
        arena = Hidden("Arena");
        gemShop = Hidden("GemShop");
        OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = false;
        OS_ProcessorStatic.MessageManager.activeMode = false;
        OS_ListScores.mainShopGemsTrans = gemShop;
        Blanks(arena.AddComponent<ArenaManager>().equipmentsShop);
        Arena.LoadAllArena();
    }

    private static GameObject Hidden(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // Empty panels become hidden blank objects, empty texts blank texts (no Persian table: the text goes as it is).
    private static void Blanks(object holder)
    {
        foreach (FieldInfo f in holder.GetType().GetFields())
        {
            if ((UnityEngine.Object)(f.GetValue(holder) as UnityEngine.Object)) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(holder, Hidden(f.Name));
            if (f.FieldType != typeof(PersianTextFixed)) continue;
            GameObject go = Hidden(f.Name);
            go.AddComponent<TextMesh>();
            PersianTextFixed text = go.AddComponent<PersianTextFixed>();
            text.persianActive = false;
            go.SetActive(true);
            f.SetValue(holder, text);
        }
    }

    private static ItemsSelectionScript Button(int id, GameObject target, string strExtra = "")
    {
        ItemsSelectionScript b = new GameObject("Button_" + id).AddComponent<ItemsSelectionScript>();
        b.id = id;
        b.target = target;
        b.strExtra = strExtra;
        return b;
    }

    private static void Tap(ItemsSelectionScript b)
    {
        EngineHost.Tap(b.gameObject);
        EngineHost.RunFrames(2);
    }

    private static string Saved(string key)
    {
        return OS_GameplayClass.Upgrade.GameInfo.LoadString(key, string.Empty);
    }

    // A shop slot as the shop list saves it ([tool id], [percent power]], [uses]), bought with the buy button
    // that ExtraPowerOption fills (slot|price|gem type 0 = blue).
    private void BuyTool(int slot, int price, string entry)
    {
        OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_ListToolsShop_0" + slot, entry);
        ItemsSelectionScript buy = Button(7300, arena, slot + "|" + price + "|0");
        buy.itemType = 1;
        Tap(buy);
    }

    // The arena challenge's start button (930): the fight costs its energy and the equipped tools go in use;
    // the level object found for the chosen level opens it.
    private static void StartFight()
    {
        GameObject camera = Hidden("Camera");
        camera.AddComponent<TouchManagment>();
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 5;
        OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("SelectLevelID", "1");
        new GameObject("_gui_level_1").AddComponent<GameStarsManager>();
        Tap(Button(930, camera));
    }

    // A new profile has 25 blue gems; a buy spends them and is saved; a buy, or a shop refresh
    // (7 blue gems), that the balance cannot pay is refused and opens the gem shop on its blue tab.
    [Fact]
    public void ToolsShopBuySpendsBlueGemsAndAShortBuyOpensTheGemShop()
    {
        Assert.Equal(25, Arena.GetBlueGems());
        BuyTool(2, 20, "[7]\n[20]]\n[10]");
        Assert.Equal(5, Arena.GetBlueGems());
        Assert.False(gemShop.activeSelf);

        OS_GameplayClass.Upgrade.GemManager.gemsType = 0;
        BuyTool(3, 20, "[5]\n[10]]\n[10]");
        Assert.True(gemShop.activeSelf);
        Assert.Equal(1, OS_GameplayClass.Upgrade.GemManager.gemsType);
        Assert.Equal("[5]\n[10]]\n[10]", Saved("_Arena_ListToolsShop_03"));

        gemShop.SetActive(false);
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_Arena_ListToolsShop_Total", 1);
        Tap(Button(7320, arena));
        Assert.True(gemShop.activeSelf);
        Assert.Equal(1, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_Arena_ListToolsShop_Total", -1));

        Arena.LoadAllArena();
        Assert.Equal(5, Arena.GetBlueGems());
    }

    // A bought tool lands in the inventory, is dragged onto an equipment slot, and once the fight starts
    // the tower it belongs to (tool 7, the tank tower) reads its power: +20% damage; the fight spends one use.
    [Fact]
    public void ABoughtToolEquippedForTheFightRaisesItsTowersDamage()
    {
        Arena.ItemsManager.UseOfTools.ClearTools();
        BuyTool(4, 10, "[7]\n[20]]\n[10]");
        Assert.Equal("[7]\n[20]]\n[10]", Saved("_Arena_ListTools_00"));
        Assert.Equal(string.Empty, Saved("_Arena_ListToolsShop_04"));

        GameObject slots = Hidden("Equipments");
        DragItems drag = slots.AddComponent<DragItems>();
        drag.arenaRoot = arena;
        drag.startSelect = Button(7310, arena).gameObject;
        drag.boxVector = new Vector2(1f, 1f);
        Blanks(drag);
        slots.SetActive(true);
        // The inventory item as ToolsPurchase fills it: slot|uses|gems|tool id|list|percent|gem type|text.
        ItemsSelectionScript item = Button(0, null, "0|10|10|7|0|20|0|20%");
        item.camDraging = new GameObject("DragCamera").AddComponent<Camera>();
        Tap(item);
        Assert.Same(slots.transform, item.transform.parent);
        Assert.Equal(0, item.itemsID);

        float plain = new GameObject("Tower").AddComponent<TowerDefenseScript>().tankManagment.damageAmount;
        StartFight();
        float armed = new GameObject("Tower").AddComponent<TowerDefenseScript>().tankManagment.damageAmount;
        Assert.Equal(plain * 1.2f, armed, 3);
        Assert.Equal("[7]\n[20]]\n[9]", Saved("_Arena_ListTools_00"));
    }

    // With a rival chosen, the fight button opens the start panel when the energy is there; the start
    // costs 2 of the 10; a point comes back each 15 minutes of server time, never past the maximum.
    [Fact]
    public void AFightCostsEnergyWhichComesBackWithTheMinutesUpToItsMaximum()
    {
        DateTime date = new DateTime(2024, 5, 1, 12, 0, 0);
        OS_OnlineClass.ServerUpdate.lastUpdateDateServer = date;
        Energy.UpdateTime();
        Assert.Equal(10, Energy.GetEnergyNumberByMinutes());

        Arena.OtherPlayerFighting.selectThePlayer = true;
        ItemsSelectionScript fight = Button(7100, null);
        fight.selectItem = Hidden("StartPanel");
        Tap(fight);
        Assert.True(fight.selectItem.activeSelf);
        StartFight();
        Assert.Equal(8, Energy.GetEnergyNumberByMinutes());

        OS_OnlineClass.ServerUpdate.lastUpdateDateServer = date.AddMinutes(15);
        Assert.Equal(9, Energy.GetEnergyNumberByMinutes());
        Assert.Equal("15:00", Energy.TimerForAnyEnergy());
        OS_OnlineClass.ServerUpdate.lastUpdateDateServer = date.AddHours(2);
        Assert.Equal(10, Energy.GetEnergyNumberByMinutes());
        Assert.Equal("-:-", Energy.TimerForAnyEnergy());
    }

    // The finish panel of a won arena fight adds its XP; crossing the 1000 XP of level 0 raises the
    // arena level, pays a blue gem for it beside the win's, and the bar counts up to the new level.
    [Fact]
    public void AWonFightsXPRaisesTheArenaLevelAtTheThreshold()
    {
        Arena.SetXpByProgress(900, 0);
        Assert.Equal(0, Arena.levelUpID);
        ItemsSelectionScript challenge = Button(920, Hidden("Challenge"));
        challenge.number = 1;
        challenge.valveNumber = 1;
        Tap(challenge);
        OS_ListScores.HighscoreInTime.StartHighscore();
        for (int i = 0; i < 10; i++) OS_ListScores.HighscoreInTime.SetScoreInTime(1);
        Arena.RevengeManager.revengeStartFight = false;
        OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHPEasyFirstLevelIsDone = false;
        int blueGems = Arena.GetBlueGems();

        GameObject panel = Hidden("LevelComplete");
        LevelCompleteManager finish = panel.AddComponent<LevelCompleteManager>();
        Blanks(finish.finishMode);
        Blanks(finish.arenaHighscore);
        panel.SetActive(true);
        EngineHost.RunSeconds(3f);

        Assert.Equal(1, Arena.levelUpID);
        Assert.True(Arena.GetCurrentXP() > 1000);
        Assert.Equal(Arena.GetCurrentXP() - 1000, Arena.levelUpXP);
        Assert.Equal("+1", finish.arenaHighscore.hud_arena_levelup_addgems.text);
        Assert.Equal(blueGems + 2, Arena.GetBlueGems());
        Assert.Equal("1", finish.arenaHighscore.hud_arena_levelup.text);
    }

    // Mia posts her score in challenge 1 on her device; on another device Rex picks her row and beats it
    // by more than 300, the won fight sending his score and record with her id. Back on her device her list
    // shows his revenge entry; its button costs the 3 energy of a revenge and makes him the rival of her score.
    [Fact]
    public void ABeatenPlayersListShowsTheWinnersRevengeFromTheServer()
    {
        string settings = System.IO.Path.Combine(dataDir, "server.json");
        System.IO.File.WriteAllText(settings, "{}");
        using (GameServer.Server server = GameServer.Server.Start(0, settings))
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            try
            {
                Arena.RevengeManager.SetRevengeDic("RevengeProfileID", "0");
                OpenChallenge("Mia");
                int mia = OS_GameplayClass.Upgrade.ProfileStatus.profileID;
                OS_GameplayClass.Upgrade.GameInfo.SaveNumber("ArenaHelp", 1); // she has fought in the arena before

                Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Path.Combine(dataDir, "rex-device"));
                EngineHost.Reset();
                HighscoreManager ranks = OpenChallenge("Rex");
                int rex = OS_GameplayClass.Upgrade.ProfileStatus.profileID;
                Tap(Array.Find(ranks.hsPlayerRoot.GetComponentsInChildren<ItemsSelectionScript>(), r => r.mode == mia));
                OS_ListScores.HighscoreInTime.StartHighscore();
                for (int i = 0; i < 20; i++) OS_ListScores.HighscoreInTime.SetScoreInTime(1);
                Arena.RevengeManager.revengeStartFight = false;
                ranks.restart = true;
                ranks.gameObject.SetActive(false);
                GameObject panel = Hidden("LevelComplete");
                LevelCompleteManager finish = panel.AddComponent<LevelCompleteManager>();
                finish.highscoreFirends = ranks.gameObject;
                Blanks(finish.finishMode);
                Blanks(finish.arenaHighscore);
                panel.SetActive(true);
                Assert.True(OnlineParts.Wait(() => ranks.hsPlayerRoot.activeSelf));

                Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
                EngineHost.Reset();
                ranks = OpenChallenge("Mia");
                Assert.True(ranks.revengeButton[0].activeSelf);
                Assert.Equal("+1", ranks.revengeButton[1].GetComponent<PersianTextFixed>().text);
                Assert.Equal(rex, Arena.RevengeManager.GetRevengeDicInt("RevengePlayerID"));

                ItemsSelectionScript revenge = ranks.revengeButton[0].GetComponent<ItemsSelectionScript>();
                Tap(revenge);
                Assert.True(revenge.selectItem.activeSelf);
                Assert.Equal(3, Energy.currentReduceEnergy);
                Assert.Equal(rex, Arena.RevengeManager.GetRevengeDicInt("RevengeProfileID"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            }
        }
    }

    // The player opens challenge 1's rank list (a new app start, so no list is cached) and waits for its rows.
    private static HighscoreManager OpenChallenge(string name)
    {
        OnlineParts.Profile(name, 0);
        OS_GameplayClass.Upgrade.HighscoreList.storeHighscore = false;
        OS_OnlineClass.ClearCashs();
        GameObject arenaGo = Hidden("Arena");
        ArenaManager._arenaManager = arenaGo.AddComponent<ArenaManager>();
        ArenaManager._arenaManager.arenaChallenges = new[] { new arenach { levelNumber = 1 } };
        HighscoreManager hs = Hidden("Ranks").AddComponent<HighscoreManager>();
        hs.hsPlayerList = EngineHost.Prefab("Row");
        hs.hsPlayerList.AddComponent<ItemsSelectionScript>().id = 7000;
        foreach (string part in new[] { "_HSRank", "_HSPlayerName", "_Highscore" })
            OnlineParts.Text(hs.hsPlayerList, part);
        hs.hsPlayerRoot = new GameObject("Rows");
        hs.selectMainPlayer = new GameObject("Me");
        hs.playerRank = OnlineParts.Text(null, "MyRank");
        hs.totalRank = OnlineParts.Text(null, "Total");
        hs.targetSupport = arenaGo;
        ItemsSelectionScript revenge = Button(7101, null);
        revenge.selectItem = Hidden("StartPanel");
        hs.revengeButton = new[] { revenge.gameObject, OnlineParts.Text(null, "RevengeCount").gameObject };
        ItemsSelectionScript revengeRow = Button(7400, hs.gameObject);
        revengeRow.selectItem = Hidden("RevengeMark");
        hs.revengeListTrans = new[] { revengeRow.gameObject };
        ItemsSelectionScript challenge = Button(920, hs.gameObject);
        challenge.number = 1;
        challenge.valveNumber = 1;
        Tap(challenge);
        Assert.True(OnlineParts.Wait(() => hs.hsPlayerRoot.activeSelf));
        return hs;
    }
}
