using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuParts;
using LevelsStatus = OS_GameplayClass.Upgrade.LevelsStatus;

// The menu and map jobs (2 profiles, 3 options, 4 level map and loading, 5 help and info, 31 developer screens),
// each started by a tap, typed text, a key or a GUI button on the blank objects the scripts look for.
public class MenuTests : EngineTest
{
    // A profile gets its name from the on-screen keyboard and is picked; what it saves is kept under its
    // name, encoded; deleting a profile removes its values and leaves the other's.
    [Fact]
    public void ProfileIsNamedWithTheKeyboardPickedAndDeletedWithItsOwnEncodedValues()
    {
        Menu();
        OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB = "";
        ProfilePanel p = new ProfilePanel();
        Tap(p.pickB);
        Assert.True(p.panel.activeSelf);
        Assert.Equal(1, Application.loadedLevel);
        Tap(p.name.gameObject);
        EngineHost.TypeText("Omid**");
        EngineHost.RunFrames(2);
        Assert.Equal("Omid", p.name.text);
        Tap(p.pickB);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == 2, 5));
        Assert.Equal("Omid", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
        Assert.True(OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-20));

        Menu(1);
        p = new ProfilePanel();
        p.NameAndPlay(p.pickA, "Sara");
        Assert.Equal(120, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.Equal(100, OS_GameplayClass.Upgrade.GameInfo.LoadNumberProB("_RedGems", 0));
        Assert.NotEqual("100", PlayerPrefs.GetString("Omid_RedGems", "100"));
        Assert.True(OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-50));

        Menu(1);
        p = new ProfilePanel();
        Tap(p.deleteB);
        Tap(GameObject.Find("hud_msg_true"));
        EngineHost.RunFrames(2);
        Assert.Equal(0, OS_GameplayClass.Upgrade.GameInfo.LoadNumberProB("_RedGems", 0));
        Assert.Equal(70, OS_GameplayClass.Upgrade.GameInfo.LoadNumberProA("_RedGems", 0));
        Assert.True(p.panel.activeSelf);
    }

    // Two profiles named and played are back in their slots when the game starts again on the same data
    // folder: picking one opens the map as that profile.
    [Fact]
    public void SavedProfilesAreBackInTheirSlotsAfterARestart()
    {
        foreach (int slot in new[] { 1, 2 })
        {
            Menu(1);
            ProfilePanel p = new ProfilePanel();
            p.NameAndPlay(slot == 1 ? p.pickA : p.pickB, "Player" + slot);
        }

        OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB = "";
        EngineHost.Reset();
        Menu();
        Tap(new ProfilePanel().pickA);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == 2, 5));
        Assert.Equal("Player1", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
        Assert.Equal("Player2", OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB);
    }

    // A deleted profile takes its troop camp with it: the same name made again starts the camp with
    // the start's energy, not the old one's.
    [Fact]
    public void AProfileMadeAgainAfterItsDeleteStartsANewTroopCamp()
    {
        Menu();
        OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB = "";
        for (int made = 0; made < 2; made++)
        {
            ProfilePanel p = new ProfilePanel();
            p.NameAndPlay(p.pickB, "Omid");
            OS_OnlineClass.ServerUpdate.AquariumManager.StartEnergy();
            Assert.Equal(200, OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergy());
            OS_OnlineClass.ServerUpdate.AquariumManager.SetCurrentEnergyReduce(-90);

            Menu(1);
            Tap(new ProfilePanel().deleteB);
            Tap(GameObject.Find("hud_msg_true"));
            EngineHost.RunFrames(2);
        }
    }

    // The option buttons turn music and sound off and on; the music player follows, and a button made
    // later (the next menu) reads the choice back.
    [Fact]
    public void OptionButtonsTurnMusicAndSoundOffAndOnAndKeepTheChoice()
    {
        Menu();
        AudioSource music = GameObject.Find("MusicManager").GetComponent<AudioSource>();
        music.loop = true;
        ItemsSelectionScript musicButton = Option(3331);
        ItemsSelectionScript soundButton = Option(3330);
        EngineHost.RunFrames(2);
        Assert.True(music.isPlaying);

        Tap(musicButton.gameObject);
        Tap(soundButton.gameObject);
        Assert.False(music.isPlaying);
        Assert.False(OS_GameplayClass.SFX_Manager.soundPlaying);
        Assert.True(musicButton.target.activeSelf);

        Menu(1);
        musicButton = Option(3331);
        EngineHost.RunFrames(2);
        Assert.True(musicButton.target.activeSelf);
        Assert.False(OS_GameplayClass.SFX_Manager.musicPlaying);
        Tap(musicButton.gameObject);
        Assert.True(music.isPlaying);
        Assert.False(musicButton.target.activeSelf);
    }

    // The season button opens the map, which shows each level's stars and lock from the saved results;
    // a level and sub-level are chosen and the start button opens the loading screen, which opens that level.
    [Fact]
    public void LevelMapShowsStarsAndLocksAndTheLoadingScreenOpensTheChosenLevel()
    {
        Menu();
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = "";
        for (int sub = 1; sub <= 3; sub++) OS_GameplayClass.Upgrade.GameInfo.SaveString("_11" + sub, "[3+5-5*5]");
        OS_GameplayClass.Upgrade.GameInfo.SaveString("_121", "[2+5-5*5]");
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_UnlockLevels", 1);
        Menu(2);
        LevelsMap map = new LevelsMap(1, 1, 1);
        Tap(map.season.gameObject);
        EngineHost.RunSeconds(2);

        Assert.Equal(new[] { 1, 2, 3 }, Array.ConvertAll(map.tiles, t => t.number));
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(map.tiles, t => t.locked));
        Assert.True(Part(map.tiles[2], "_LevelLock").gameObject.activeSelf);
        Assert.Equal(3, map.StarsShown(0));
        Assert.Equal(0, map.StarsShown(1));
        Assert.Equal(map.tiles[1].transform.position, map.processor.levelModeSelection.transform.position);

        GameObject level2 = new GameObject("_gui_level_2");
        GameStarsManager stars = level2.AddComponent<GameStarsManager>();
        stars.normalMode = new[] { new GameObject("Normal1"), new GameObject("Normal2"), new GameObject("Normal3") };
        Array.ForEach(stars.normalMode, n => n.SetActive(false));
        Tap(map.tiles[2].gameObject);
        Assert.False(map.details.activeSelf);
        Tap(map.tiles[1].gameObject);
        Assert.True(map.details.activeSelf);
        ItemsSelectionScript sub2 = Item(Child("SubLevel2", map.details.transform), 2, 2);
        sub2.gameObject.SetActive(true);
        Tap(sub2.gameObject);
        GameObject start = Child("gui_startgame", map.details.transform);
        start.transform.position = new Vector3(4f, 4f, 0f);
        start.AddComponent<CircleCollider2D>();
        Tap(start);

        Assert.True(stars.normalMode[1].activeSelf);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == 3, 2));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == 5, 5));
        Assert.Equal(2, OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel"));
        Assert.Equal(2, OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel"));
        Assert.True(GameObject.Find("LoadingPage"));
    }

    // Rule: on the map each mode shows its own saved stars (averaged over three sub-levels, or one for missions)
    // and endless levels open without stars; a level's record keeps its best stars and adds up its gems, and the
    // unlocked level only rises, with hard mode opening at 20 normal levels and one endless season per five.
    [Fact]
    public void EachModeShowsItsStarsAndLevelRecordsKeepTheBestWhileUnlocksOnlyRise()
    {
        Menu();
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = "";
        for (int sub = 1; sub <= 3; sub++) OS_GameplayClass.Upgrade.GameInfo.SaveString("_21" + sub, "[3+5-5*5]");
        OS_GameplayClass.Upgrade.GameInfo.SaveString("_311", "[2+5-5*5]");
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_UnlockLevels", 20);
        Menu(2);
        LevelsMap map = new LevelsMap(2, 3, 4);
        Tap(map.season.gameObject);
        EngineHost.RunSeconds(2);
        Assert.Equal(new[] { false, false, false }, Array.ConvertAll(map.tiles, t => t.locked));
        Assert.Equal(3, map.StarsShown(0));
        Assert.Equal(2, map.StarsShown(1));
        Assert.True(Part(map.tiles[2], "Cap"));

        LevelsStatus.levelModeID = 2;
        LevelsStatus.SetLevelDic("CurrentLevel", "3");
        LevelsStatus.SetLevelDic("CurrentSubLevel", "2");
        LevelsStatus.GetStoreLevelStatus(2, 3, 2);
        LevelsStatus.SetStoreLevelStatus(2, 10, 5, 20);
        LevelsStatus.GetStoreLevelStatus(2, 3, 2);
        LevelsStatus.SetStoreLevelStatus(1, 4, 0, 0);
        LevelsStatus.GetStoreLevelStatus(2, 3, 2);
        Assert.Equal(new[] { 2, 14, 5, 20 }, new[] { LevelsStatus.unlockLevelStar, LevelsStatus.levelGemWaves, LevelsStatus.levelGemHealth, LevelsStatus.levelGemVictory });
        LevelsStatus.GetStoreLevelStatus(1, 3, 2);
        Assert.Equal(0, LevelsStatus.unlockLevelStar);

        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_UnlockLevels", 1);
        LevelsStatus.GetMaxUnlockLevels();
        LevelsStatus.SetMaxUnlockLevels(5, 1);
        LevelsStatus.GetMaxUnlockLevels();
        LevelsStatus.SetMaxUnlockLevels(3, 1);
        LevelsStatus.GetMaxUnlockLevels();
        LevelsStatus.CheckUnlockModes();
        Assert.Equal(5, LevelsStatus.GetLevelDicInt("UnlockNormalMode"));
        Assert.Equal(1, LevelsStatus.modeStatusUnlock);
        Assert.Equal(1, LevelsStatus.modeStatusUnlockEndless);
        LevelsStatus.SetMaxUnlockLevels(20, 1);
        LevelsStatus.GetMaxUnlockLevels();
        LevelsStatus.CheckUnlockModes();
        Assert.Equal(4, LevelsStatus.modeStatusUnlock);
        Assert.Equal(4, LevelsStatus.modeStatusUnlockEndless);
    }

    // An unlock help panel shows once its level is reached and is marked seen when closed; the info screen
    // opens on the towers tab, a tower icon shows its text and bars, and the enemies tab swaps the pages.
    [Fact]
    public void HelpPanelShowsOnceAndTheInfoScreenShowsTabsAndTowerInfo()
    {
        Menu();
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = "";
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_UnlockLevels", 5);
        Menu(2);
        HelpManager help = Help();
        EngineHost.RunSeconds(0.3f);
        Assert.True(help.helpLevels[0].activeSelf);
        Assert.False(help.helpLevels[1].activeSelf);
        help.gameObject.SetActive(false);
        help = Help();
        EngineHost.RunSeconds(0.3f);
        Assert.False(help.helpLevels[0].activeSelf);

        InfoScreen info = new InfoScreen();
        ItemsSelectionScript open = Item(new GameObject("InfoButton"), 26);
        open.target = info.window;
        open.gameObject.SetActive(true);
        Tap(open.gameObject);
        Assert.True(info.towersPage.activeSelf);
        Assert.False(info.enemiesPage.activeSelf);
        Tap(info.cannon.gameObject);
        Assert.Equal("Cannon", info.manager.towersInfo.titleText.text);
        Assert.Equal("Fires shells", info.manager.towersInfo.infoText.text);
        Assert.Equal(0.4f, info.manager.towersInfo.progress[0].transform.localScale.x, 3);
        Assert.Equal(0.6f, info.manager.towersInfo.progress[1].transform.localScale.x, 3);
        Tap(info.enemiesTab.gameObject);
        Assert.True(info.enemiesPage.activeSelf);
        Assert.False(info.towersPage.activeSelf);
        Assert.True(info.grid.gridSelection[1].activeSelf);
        Assert.False(info.grid.gridSelection[0].activeSelf);
    }

    // The in-game info frame: a new enemy's frame shows its entry and marks it seen, so the next level's
    // touch manager no longer counts it as new; its more-info button pauses the game on the full info page.
    [Fact]
    public void NewEnemyInfoFrameMarksTheEnemySeenAndItsMoreButtonPausesOnTheFullInfo()
    {
        Menu();
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = "";
        GameObject prefab = EngineHost.Prefab("_NewItemsInfo");
        InGameNewInfoFrame frameScript = prefab.AddComponent<InGameNewInfoFrame>();
        frameScript.infoGame.infoIcon = Child("Icon", prefab.transform);
        frameScript.infoGame.infoIcon.AddComponent<Renderer>();
        frameScript.infoGame.titleText = Label("Title", prefab.transform);
        frameScript.infoGame.infoText = Label("Text", prefab.transform);
        frameScript.infoGame.infoTextAssets = new[] { new TextAsset("Shark\nBites hard\nOrca\nSwims fast") };
        frameScript.infoGame.infoTexture = new[] { new Texture(), new Texture() };
        InfoTabScript tabs = prefab.AddComponent<InfoTabScript>();
        GameObject fullInfo = Child("FullInfo", prefab.transform, false);
        tabs.displayTrans = new[] { fullInfo };
        GameObject more = Child("More", prefab.transform);
        more.AddComponent<ItemsSelectionMode>().id = 5;

        GameObject frame = UnityEngine.Object.Instantiate(prefab);
        frame.GetComponent<InGameNewInfoFrame>().InfoDisplayOnGame("Orca", 1, 0, 2);
        Assert.Equal("Orca", Part(frame.transform, "Title").GetComponent<PersianTextFixed>().text);
        Assert.Equal("Swims fast", Part(frame.transform, "Text").GetComponent<PersianTextFixed>().text);
        Assert.NotEqual("null", OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo("Fish_02"));
        Assert.Equal("null", OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo("Fish_01"));

        Tap(Part(frame.transform, "More").gameObject);
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(frame, OS_GameplayClass.Upgrade.GameInfo.displayInfoGame);
        Assert.True(Part(frame.transform, "FullInfo").gameObject.activeSelf);
    }

    // The developer screens: the connection screen's GUI buttons post to the server, the hack test's
    // button adds test gems, the zoom screen's buttons tune its step, the fps label counts, the cheat items give
    // gems and wipe the save, and the "s" key makes an item catch the log.
    [Fact]
    public void DeveloperScreensAndCheatItemsWork()
    {
        string settings = System.IO.Path.Combine(dataDir, "server.json");
        System.IO.Directory.CreateDirectory(dataDir);
        System.IO.File.WriteAllText(settings, "{}");
        using (GameServer.Server server = GameServer.Server.Start(0, settings))
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            try
            {
                EngineHost.Reset();
                Menu();
                GameObject dev = new GameObject("DevScreens");
                UnityEngine.Object.DontDestroyOnLoad(dev);
                dev.AddComponent<ConnctionScript>();
                EngineHost.RunFrames(3);
                Assert.Equal(2, Application.loadedLevel);
                OS_OnlineClass.ClearCashs();
                EngineHost.PressGuiButton("Save my profile");
                Assert.True(EngineHost.RunUntil(() => OS_OnlineClass.CheckingConnectionStatus() == 1, 10));
                Assert.Equal("success : 1052", OS_OnlineClass.GetMessageFromServer());
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            }
        }

        GameObject tools = new GameObject("DevTools");
        tools.AddComponent<HackTest>();
        GameManagerEX zoom = tools.AddComponent<GameManagerEX>();
        ShowFps fps = tools.AddComponent<ShowFps>();
        fps.gui = Label("Fps");
        EngineHost.RunFrames(1);
        Assert.Equal(100, OS_ListScores.HackTest.GetGems());
        EngineHost.PressGuiButton("GemsNumber: 100");
        EngineHost.RunFrames(1);
        Assert.InRange(OS_ListScores.HackTest.GetGems(), 200, 399);
        EngineHost.PressGuiButton("UP");
        EngineHost.RunFrames(1);
        Assert.Equal(2.05f, zoom.speed, 3);
        EngineHost.RunSeconds(1.2f);
        Assert.EndsWith(" fps", fps.gui.text);

        int red = OS_GameplayClass.Upgrade.GemManager.GetRedGems();
        int blue = OS_OnlineClass.ArenaMode.GetBlueGems();
        ItemsSelectionScript giveGems = Item(new GameObject("CheatGems"), -301, 500);
        giveGems.valveNumber = 7;
        giveGems.gameObject.SetActive(true);
        Tap(giveGems.gameObject);
        Assert.Equal(red + 500, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.Equal(blue + 7, OS_OnlineClass.ArenaMode.GetBlueGems());
        EngineHost.PressKey(KeyCode.S);
        EngineHost.RunFrames(1);
        Debug.Log("caught");
        Assert.Equal("caught", giveGems.output);
        ItemsSelectionScript wipe = Item(new GameObject("CheatWipe"), -100);
        wipe.gameObject.SetActive(true);
        Tap(wipe.gameObject);
        EngineHost.RunFrames(2);
        Assert.False(GameObject.Find("CheatWipe"));
        Assert.Equal(120, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
    }

    // The zoom screen: two fingers moving together zoom the camera out (a larger size), and moving apart
    // zoom it back in; the zoom stops when the fingers are lifted.
    [Fact]
    public void PinchWithTwoTouchesZoomsTheCameraOutAndIn()
    {
        Menu();
        GameManagerEX zoom = new GameObject("Zoom").AddComponent<GameManagerEX>();
        EngineHost.RunFrames(1);
        float size = zoom.selectedCamera.orthographicSize;
        EngineHost.MoveTouches((new Vector2(200, 300), new Vector2(300, 300)), (new Vector2(800, 300), new Vector2(700, 300)));
        EngineHost.RunFrames(3);
        Assert.True(zoom.selectedCamera.orthographicSize > size);
        size = zoom.selectedCamera.orthographicSize;
        EngineHost.MoveTouches((new Vector2(300, 300), new Vector2(200, 300)), (new Vector2(700, 300), new Vector2(800, 300)));
        EngineHost.RunFrames(3);
        Assert.True(zoom.selectedCamera.orthographicSize < size);
        size = zoom.selectedCamera.orthographicSize;
        EngineHost.RunFrames(3);
        Assert.Equal(size, zoom.selectedCamera.orthographicSize);
    }

    private static ItemsSelectionScript Option(int id)
    {
        ItemsSelectionScript item = Item(new GameObject("Option" + id), id);
        item.target = new GameObject("Off" + id);
        item.gameObject.SetActive(true);
        return item;
    }

    private static HelpManager Help()
    {
        GameObject go = new GameObject("UnlockHelp");
        go.SetActive(false);
        HelpManager help = go.AddComponent<HelpManager>();
        help.modeStatus = 3;
        help.unlockLevelName = new[] { "n5", "h1" };
        help.helpLevels = new[] { Child("HelpN5", go.transform, false), Child("HelpH1", go.transform, false) };
        go.SetActive(true);
        return help;
    }

    // The menu's profile panel: the name field (1850), a pick button per slot (1860, numbers 1 and 2), the panel
    // they open while the slot has no name, and the delete button of slot B (1861), with the message box.
    private sealed class ProfilePanel
    {
        public readonly PersianTextFixed name;
        public readonly GameObject pickA, pickB, deleteB, panel;

        public ProfilePanel()
        {
            MessageBox();
            panel = new GameObject("ProfilePanel");
            panel.SetActive(false);
            name = Label("ProfileName", panel.transform);
            Item(name.gameObject, 1850).gameObject.SetActive(true);
            pickA = Pick(1);
            pickB = Pick(2);
            ItemsSelectionScript delete = Item(new GameObject("DeleteB"), 1861, 1);
            delete.target = panel;
            delete.selectItem = panel;
            panel.AddComponent<ProfileScript>();
            delete.gameObject.SetActive(true);
            deleteB = delete.gameObject;
        }

        // A slot with no name picked: the panel opens, the name is typed, and the second pick opens the map.
        public void NameAndPlay(GameObject pick, string typed)
        {
            Tap(pick);
            Tap(name.gameObject);
            EngineHost.TypeText(typed);
            EngineHost.RunFrames(2);
            Tap(pick);
            Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == 2, 5));
        }

        private GameObject Pick(int number)
        {
            ItemsSelectionScript pick = Item(new GameObject("Pick" + number), 1860, number);
            pick.target = panel;
            pick.gameObject.SetActive(true);
            return pick.gameObject;
        }
    }

    // The map window: LevelsMapProcessor over level tiles (id 3) with the parts it looks for, the season button
    // (198) that opens it, and the level details panel a tile opens.
    internal sealed class LevelsMap
    {
        public readonly LevelsMapProcessor processor;
        public readonly ItemsSelectionScript[] tiles;
        public readonly ItemsSelectionScript season;
        public readonly GameObject details;

        public LevelsMap(params int[] modes)
        {
            int count = modes.Length;
            GameObject go = new GameObject("LevelsMap");
            go.SetActive(false);
            processor = go.AddComponent<LevelsMapProcessor>();
            processor.displayDetail = Child("Detail", go.transform);
            processor.levelModeSelection = Child("Marker", go.transform);
            processor.seasonText = Label("Season", go.transform);
            processor.scrollMan = Child("Scroll", go.transform, false).AddComponent<ScrollBarManager>();
            processor.mStarsAv.mainStarsAvarage = EngineHost.Prefab("StarsAverage");
            processor.mStarsAv.capIcon = EngineHost.Prefab("Cap");
            processor.mStarsAv.startsIconPick = new Texture();
            processor.mStarsAv.startsIconEmpty = new Texture();
            details = Child("LevelDetails", null, false);
            tiles = new ItemsSelectionScript[count];
            processor.levelNum = new PersianTextFixed[count];
            for (int i = 0; i < count; i++)
            {
                processor.levelNum[i] = Label("Number" + i, go.transform);
                GameObject tile = Child("Tile" + i, go.transform);
                tile.transform.position = new Vector3(3f * i - 3f, -3f, 0f);
                tiles[i] = Item(tile, 3);
                tiles[i].target = details;
                tiles[i].mode = modes[i];
                foreach (string n in new[] { "_LevelLock", "_LevelStarted", "StarsRoot", "_ComingSoon" }) Child(n, tile.transform);
                Label("_LevelMode", tile.transform);
                for (int s = 1; s <= 3; s++) Child("starsAvarage_" + s, tile.transform).AddComponent<Renderer>();
                tile.SetActive(true);
            }
            season = Item(new GameObject("Season1"), 198, 1);
            season.target = go;
            season.gameObject.SetActive(true);
        }

        public int StarsShown(int tile)
        {
            int n = 0;
            for (int s = 1; s <= 3; s++)
                if (Part(tiles[tile], "starsAvarage_" + s).GetComponent<Renderer>().material.mainTexture == processor.mStarsAv.startsIconPick) n++;
            return n;
        }
    }

    // The info screen: GameInfoManager with the towers and enemies tabs (InfoTabScript pages), the tab marks
    // (GridBox) and one tower icon (TowersInfoScript, id 12) with its text assets and stat bars.
    private sealed class InfoScreen
    {
        public readonly GameObject window, towersPage, enemiesPage;
        public readonly GameInfoManager manager;
        public readonly GridBox grid;
        public readonly ItemsSelectionScript enemiesTab, cannon;

        public InfoScreen()
        {
            window = new GameObject("InfoScreen");
            window.SetActive(false);
            towersPage = Child("TowersPage", window.transform, false);
            enemiesPage = Child("EnemiesPage", window.transform, false);
            grid = Child("TabMarks", window.transform).AddComponent<GridBox>();
            grid.gridSelection = new[] { Child("Mark0", grid.transform), Child("Mark1", grid.transform) };
            InfoTabScript towersTab = Child("zzzz_TowersIcon", window.transform).AddComponent<InfoTabScript>();
            towersTab.displayTrans = new[] { towersPage };
            towersTab.hideTrans = new[] { enemiesPage };
            enemiesTab = Item(Child("zzzz_EnemiesIcon", window.transform), 10, 1);
            InfoTabScript enemies = enemiesTab.gameObject.AddComponent<InfoTabScript>();
            enemies.displayTrans = new[] { enemiesPage };
            enemies.hideTrans = new[] { towersPage };
            enemiesTab.selectItem = grid.gameObject;
            enemiesTab.gameObject.SetActive(true);

            manager = window.AddComponent<GameInfoManager>();
            manager.levelModeSelection = towersTab.gameObject;
            manager.firstStartSelection = grid.gameObject;
            manager.towersInfo = new tInfo
            {
                selectItems = Child("Selected", towersPage.transform, false),
                titleText = Label("Title", towersPage.transform),
                infoText = Label("Text", towersPage.transform),
                progress = new[] { Child("Range", towersPage.transform), Child("Damage", towersPage.transform), Child("Rate", towersPage.transform) },
                infoTextAssets = new TextAsset[5],
            };
            manager.towersInfo.infoTextAssets[3] = new TextAsset("Cannon\nFires shells");
            cannon = Item(Child("_cannonNormalInfo", towersPage.transform), 12);
            cannon.gameObject.AddComponent<Renderer>().material.mainTexture = new Texture();
            TowersInfoScript stats = cannon.gameObject.AddComponent<TowersInfoScript>();
            stats.towerIcon = Child("BigIcon", towersPage.transform);
            stats.towerIcon.AddComponent<Renderer>();
            stats.range = 40f;
            stats.damage = 60f;
            stats.rate = 20f;
            cannon.gameObject.SetActive(true);
        }
    }
}

// Blank scene parts the menu scripts look for by name, and taps, shared by the menu and economy tests.
internal static class MenuParts
{
    // A tap is pressed in one frame and let go in the next.
    public static void Tap(GameObject go)
    {
        EngineHost.Tap(go);
        EngineHost.RunFrames(3);
    }

    // Scene 0 moves on to the menu (or loads the scene given from the menu). No achievement popup is pending from
    // an earlier run: the host's GameManager has no popup prefab, and a pending one stops its Update.
    public static void Menu(int scene = 1)
    {
        OS_GameplayClass.Upgrade.Achievements.activeAchievementsID = -1;
        if (scene == 1 && Application.loadedLevel < 0) EngineHost.LoadFirstScene();
        else Application.LoadLevel(scene);
        EngineHost.RunFrames(5);
    }

    // A blank text label as scenes carry them: a TextMesh with the word-fix asset PersianTextFixed reads.
    public static PersianTextFixed Label(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<TextMesh>();
        PersianTextFixed t = go.AddComponent<PersianTextFixed>();
        t.persianFixed = new TextAsset("-\n-\n-\n-\n-\n-");
        go.transform.SetParent(parent);
        go.SetActive(true);
        return t;
    }

    // An ItemsSelectionScript on an object left inactive, so its fields are set before it starts.
    public static ItemsSelectionScript Item(GameObject go, int id, int number = 1)
    {
        go.SetActive(false);
        ItemsSelectionScript item = go.AddComponent<ItemsSelectionScript>();
        item.id = id;
        item.number = number;
        return item;
    }

    public static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static Transform Part(Component c, string name)
    {
        foreach (Transform t in c.gameObject.GetComponentsInChildren<Transform>(true))
            if (t.name == name) return t;
        return null;
    }

    // The message box is the host's, under GameManager's message root; "hud_msg_true" (id 410) is the yes button.
    // Messages show lines of the language table, here "T0" to "T249".
    public static void MessageBox()
    {
        OS_GameplayClass.LanguagesTextAssets.ReadAll(new TextAsset(string.Join("\n", System.Linq.Enumerable.Range(0, 250).Select(i => "T" + i))));
    }
}
