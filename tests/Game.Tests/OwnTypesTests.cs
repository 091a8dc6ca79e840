/*
 * Checks the game's own data types through the static game classes and the scripts that use them.
 * It covers wave group ids turned into enemy kinds and prefabs, the hunter slot store read back
 * after each write, a generated hunter level shown on its row and handed on when played, and an
 * info tab marking its grid cell. Each test first sets the static state it reads. The hunter tests
 * boot to the menu before touching stores; the wave and tab tests build their objects without
 * loading a scene.
 */
using UnityEngine;
using Xunit;

// The rules carried by the own types the scripts use (enemy kinds, hunter slot store, hunter row, grid box).
public class OwnTypesTests : EngineTest
{
    /// <summary>
    /// Builds n prefabs named by kind and index, so kind "N" with 15 gives "N0" to "N14". The
    /// picked prefab's name then shows which array slot was chosen.
    /// </summary>
    private static GameObject[] Prefabs(string kind, int n)
    {
        var list = new GameObject[n];
        for (int i = 0; i < n; i++) list[i] = EngineHost.Prefab(kind + i);
        return list;
    }

    /// <summary>
    /// Boots from the first scene; after five frames the game has moved on to level 1, the menu,
    /// where the hunter stores are used.
    /// </summary>
    private static void BootToMenu()
    {
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
        Assert.Equal(1, Application.loadedLevel);
    }

    // As a wave spawns, each group's enemy id becomes a normal, wizard or boss kind and picks its prefab.
    [Fact]
    public void WaveGroupIdsPickTheirEnemyKindAndPrefab()
    {
        // The camera stays inactive while its enemy arrays are set, so its script never runs with
        // them empty.
        GameObject cam = new GameObject("Main Camera");
        cam.SetActive(false);
        TouchManagment touch = cam.AddComponent<TouchManagment>();
        // The array sizes set the valid index ranges: 15 normals, 10 wizards and 7 bosses.
        touch.enemyAttack = new emyAttack { normals = Prefabs("N", 15), wizards = Prefabs("W", 10), bossFights = Prefabs("B", 7) };
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 1;

        int[] ids = { 16, 5, 14, 26, 0 };
        // The challenge list is one entry longer than the five groups asked for; the extra entry
        // holds id 1.
        var challenge = new challengeMode[ids.Length + 1];
        for (int i = 0; i < challenge.Length; i++) challenge[i] = new challengeMode { enemyTypeEx = i < ids.Length ? ids[i] : 1 };
        EnemyTypes[] groups = OS_GameplayClass.Upgrade.EnemyChallenge.GetEnemyGroups(ids.Length, challenge);

        // Worked results: id 16 gives the normal Shark, id 5 the wizard HealingFish with no normal
        // kind, id 14 the boss ShieldFish, and id 26 the normal NormalEnemy13.
        Assert.Equal(enemyNormalType.Shark, groups[0].enemyNormal);
        Assert.Equal(enemyWizardType.HealingFish, groups[1].enemyWizard);
        Assert.Equal(enemyNormalType.None, groups[1].enemyNormal);
        Assert.Equal(enemyBossType.ShieldFish, groups[2].enemyBoss);
        Assert.Equal(enemyNormalType.NormalEnemy13, groups[3].enemyNormal);
        string[] picked = new string[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            // Each group yields a prefab from the array of its kind; group 4 (id 0) yields none,
            // so its name is recorded as null.
            GameObject prefab = touch.SetAlgorithmEnemySpawen_EnemyType(groups, i);
            picked[i] = prefab == null ? null : prefab.name;
        }
        Assert.Equal(new[] { "N7", "W1", "B1", "N12", null }, picked);
    }

    // A hunter slot is written and read back per field; clearing rewards, a lost run and destroying it.
    [Fact]
    public void HunterSlotStoreIsWrittenAndReadBack()
    {
        BootToMenu();
        // An empty profile selection with id 0 fixes the store name the slot gets ("HStore2_4" for
        // slot 4).
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = "";
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID = 0;
        // With its third argument true the call empties slot 4, so earlier runs leave nothing in
        // it.
        OS_HunterGameMode.GetHunterStore(4, false, true);

        // Arguments in order: win cups 30, lost cups 10, red gems 50, blue gems 2, stars 3, an
        // empty shield timer and the unique id.
        OS_HunterGameMode.SetHunterStore(4, 30, 10, 50, 2, 3, string.Empty, "uni4");
        hunterStore s = OS_HunterGameMode.GetHunterStore(4, false, false);
        Assert.True(s.enabled);
        Assert.Equal("HStore2_4", s.storeName);
        Assert.Equal((30, 10, 50, 2, 3, "uni4"), (s.winCups, s.lostCups, s.rGems, s.bGems, s.starsNumber, s.hunterUniID));
        Assert.True(string.IsNullOrEmpty(s.shieldTimer));
        Assert.True(OS_HunterGameMode.GetExistHunterUniID(4, "uni4"));
        Assert.True(OS_HunterGameMode.GetExistLostCups(4));

        // With its second argument true the call zeroes the cups and gems but keeps the stars (3)
        // and the unique id.
        OS_HunterGameMode.GetHunterStore(4, true, false);
        s = OS_HunterGameMode.GetHunterStore(4, false, false);
        Assert.Equal((0, 0, 0, 0, 3, "uni4"), (s.winCups, s.lostCups, s.rGems, s.bGems, s.starsNumber, s.hunterUniID));

        int lostBefore = OS_HunterGameMode.totalLostCups;
        // The selected cup number (5) is set before the lost run is recorded.
        OS_HunterGameMode.SetHunterDic("CupNumberSelect", "5");
        OS_HunterGameMode.SetLostCups(4, 12);
        s = OS_HunterGameMode.GetHunterStore(4, false, false);
        // A lost run stores the lost cups, sets stars to -1, starts a shield timer and adds the 12
        // to the static lost total.
        Assert.Equal((12, -1), (s.lostCups, s.starsNumber));
        Assert.False(string.IsNullOrEmpty(s.shieldTimer));
        Assert.Equal(lostBefore + 12, OS_HunterGameMode.totalLostCups);
        Assert.False(OS_HunterGameMode.GetExistLostCups(4));

        // Emptying the slot disables it and clears its unique id.
        OS_HunterGameMode.GetHunterStore(4, false, true);
        s = OS_HunterGameMode.GetHunterStore(4, false, false);
        Assert.False(s.enabled);
        Assert.Equal(string.Empty, s.hunterUniID);
    }

    // A generated hunter level fills its row; tapping play hands the row's level to the level it opens.
    [Fact]
    public void HunterRowShowsItsLevelAndHandsItOnWhenPlayed()
    {
        BootToMenu();
        OS_GameplayClass.Upgrade.LevelsStatus.GetMaxUnlockLevels();
        // Slot 1 is emptied so the generated level starts from a blank store.
        OS_HunterGameMode.GetHunterStore(1, false, true);
        newMapHunter map = default(newMapHunter);
        map.id = 1;
        map.defficultyLevel = 4f;
        map.customizeMap = 3;
        // The level is generated from map 3 at difficulty 4 and then built into the value the row
        // shows.
        hunterValue level = OS_HunterGameMode.BuildNewHunter(OS_HunterGameMode.GetNewHunter(map));

        GameObject row = new GameObject("MyHunterLevel_1");
        HunterModeItems items = row.AddComponent<HunterModeItems>();
        // The text is created inactive so its TextMesh exists before PersianTextFixed starts when
        // the object is activated.
        PersianTextFixed Text(string name)
        {
            GameObject t = new GameObject(name);
            t.SetActive(false);
            t.AddComponent<TextMesh>();
            PersianTextFixed f = t.AddComponent<PersianTextFixed>();
            f.persianActive = false;
            t.SetActive(true);
            return f;
        }
        items.hunterItems.mapText = Text("Map");
        items.hunterItems.winCups = Text("Win");
        items.hunterItems.levelWaves = Text("Waves");
        items.hunterItems.lockHunter = new GameObject("Lock");
        items.hunterItems.finishedRoot = new GameObject("Finished");
        items.ShowLevelHunter(level);

        // The row shows the map number, the cups as "+" plus the count, and the wave count from
        // the level code's length; the lock is shown and the finished mark hidden.
        Assert.Equal("3", items.hunterItems.mapText.text);
        Assert.Equal("+" + level.cupNumber, items.hunterItems.winCups.text);
        Assert.Equal(level.hunterLevelsCode.maxLen.ToString(), items.hunterItems.levelWaves.text);
        Assert.True(items.hunterItems.lockHunter.activeSelf);
        Assert.False(items.hunterItems.finishedRoot.activeSelf);

        // The name carries 3, the same number the map text and CurrentLevel show. Its three
        // hard-mode slots start inactive so the test can see which one opens.
        GameStarsManager stars = new GameObject("_gui_level_3").AddComponent<GameStarsManager>();
        stars.hardMode = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            stars.hardMode[i] = new GameObject("Hard" + i);
            stars.hardMode[i].SetActive(false);
            stars.hardMode[i].AddComponent<GameLevelManager>();
        }
        // Play button 2999 takes the level from the selected row; its target is the scene's main
        // camera.
        ItemsSelectionScript play = new GameObject("Play").AddComponent<ItemsSelectionScript>();
        play.id = 2999;
        play.selectItem = row;
        play.target = Camera.main.gameObject;
        EngineHost.Tap(play.gameObject);
        EngineHost.RunFrames(3);

        // The slot opened is the level's sub-level number minus one, and it receives the level's
        // coins and wave count.
        GameLevelManager opened = stars.hardMode[int.Parse(level.subLevelNumber) - 1].GetComponent<GameLevelManager>();
        Assert.True(opened.gameObject.activeSelf);
        Assert.Equal(int.Parse(level.rndCoinNumber), opened.coinNumber);
        Assert.Equal(level.hunterLevelsCode.maxLen, opened.wavesCounter);
        Assert.Equal(3, OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel"));
        // The level is recorded as offline id 1, with online id 0.
        Assert.Equal(1, OS_HunterGameMode.GetHunterDicInt("LevelIDOffline"));
        Assert.Equal(0, OS_HunterGameMode.GetHunterDicInt("LevelIDOnline"));
        Assert.Equal(int.Parse(level.cupNumber), OS_HunterGameMode.GetHunterDicInt("CupNumberSelect"));
        Assert.Equal(int.Parse(level.redGemsNumber), OS_HunterGameMode.GetHunterDicInt("RedGemsSelect"));
    }

    // Tapping an info tab marks its cell in the tab row and hands the tab to the info screen; a locked tab does nothing.
    [Fact]
    public void InfoTabTapMarksItsGridCell()
    {
        GridBox grid = new GameObject("Tabs").AddComponent<GridBox>();
        grid.gridSelection = new[] { new GameObject("Mark0"), new GameObject("Mark1"), new GameObject("Mark2") };
        // Each tab is id 10 with its number and lock flag, and points at the grid it marks.
        ItemsSelectionScript Tab(int number, bool locked)
        {
            ItemsSelectionScript tab = new GameObject("Tab" + number).AddComponent<ItemsSelectionScript>();
            tab.id = 10;
            tab.number = number;
            tab.locked = locked;
            tab.selectItem = grid.gameObject;
            return tab;
        }
        ItemsSelectionScript open = Tab(1, false), shut = Tab(2, true);
        // The scroll bar is turned off and the info screen's tab cleared, so the first tap sets it
        // from null.
        OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = false;
        OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans = null;
        EngineHost.RunFrames(1);

        EngineHost.Tap(open.gameObject);
        EngineHost.RunFrames(3);
        // Tab 1 marks cell 1 only, so the cell index is the tab number.
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(grid.gridSelection, m => m.activeSelf));
        Assert.Same(open.gameObject, OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans);

        // The locked tab changes neither the marks nor the tab handed to the info screen.
        EngineHost.Tap(shut.gameObject);
        EngineHost.RunFrames(3);
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(grid.gridSelection, m => m.activeSelf));
        Assert.Same(open.gameObject, OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans);
    }
}
