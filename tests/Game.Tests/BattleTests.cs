using UnityEngine;
using Xunit;

// A level played from its challenge text to its end, through TouchManagment, the enemies'
// scripts and the finish screen, and the rules they rest on.
public class BattleTests : EngineTest
{
    private TouchManagment touch;
    private GameObject startPoint;
    private LevelCompleteManager finish;

    // The map's level choice is static: leave the default (normal mode, no hunter level) for other tests.
    public override void Dispose()
    {
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 1;
        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = false;
        base.Dispose();
    }

    // A level text block: header, group count, groups "EEGGUU[PP]" (enemy id, count, timing, path), end line.
    private static string Wave(int n, params string[] groups)
    {
        return "///// Wave 0" + n + "\nGroups Number = [" + groups.Length + "]\n" + string.Join("\n", groups) + "\n\n";
    }

    private static int Health()
    {
        return OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth");
    }

    private static int CurrentWave()
    {
        return OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave");
    }

    private static int Gems()
    {
        return OS_GameplayClass.Upgrade.GemManager.GetRedGems();
    }

    private static PersianTextFixed Text(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<TextMesh>();
        go.AddComponent<Renderer>();
        go.AddComponent<PersianTextFixed>().persianActive = false;
        go.SetActive(true);
        return go.GetComponent<PersianTextFixed>();
    }

    private static GameObject Button(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<CircleCollider2D>().radius = 0.2f;
        return go;
    }

    private static void Boot()
    {
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
    }

    // The map's choice of a level: its mode and numbers, and its level object (GameLevelManager) with the
    // challenge text; then the level scene.
    private void OpenLevel(string challenge, int waves, int level = 1, int subLevel = 1, int mode = 1)
    {
        Boot();
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = mode;
        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = false;
        OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", level.ToString());
        OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", subLevel.ToString());
        GameLevelManager entry = new GameObject("_level_entry").AddComponent<GameLevelManager>();
        entry.challengeText = new TextAsset(challenge);
        entry.wavesCounter = waves;
        EngineHost.RunFrames(3);
        LevelScene(level);
    }

    // The level scene, given before its first frame what its scripts look for: a path, the enemy spawn point, the
    // wave start button, the castle's collider, the sound sources, an enemy prefab and the finish screen.
    private void LevelScene(int level)
    {
        Application.LoadLevel(GameScenes.FirstLevelScene + level - 1);
        EngineHost.RunFrames(1);
        OS_GameplayClass.Upgrade.GameInfo.DispalyGameInfo("Fish_01");
        GameObject castle = GameObject.FindWithTag("player");
        castle.transform.position = new Vector3(3, 0, 0);
        castle.AddComponent<CircleCollider2D>().radius = 0.5f;
        GameObject path = new GameObject("_Path_99_a");
        for (int i = 0; i < 3; i++)
        {
            GameObject point = new GameObject("p" + i);
            point.transform.SetParent(path.transform);
            point.transform.position = new Vector3(-3 + 3 * i, 0, 0);
        }
        new GameObject("_enemy_spawnpoint_01").transform.position = new Vector3(-3, 0, 0);
        startPoint = Button("_Spawnpoint_start", -3, 3);
        new GameObject("spawnpoint_progressbar").AddComponent<Renderer>();
        new GameObject("spawnpoint_around");
        AudioSource sound = Camera.main.gameObject.AddComponent<AudioSource>();
        OS_GameplayClass.SFX_Manager.sfxSource_items = OS_GameplayClass.SFX_Manager.sfxSource_items_b = sound;
        OS_GameplayClass.SFX_Manager.sfxSource_destroy = OS_GameplayClass.SFX_Manager.sfxSource_lose = sound;
        OS_GameplayClass.SFX_Manager.sfxSource_shoting = sound;

        touch = Camera.main.GetComponent<TouchManagment>();
        touch.earnPoints = new[] { new earnP { root = new GameObject("earn"), pointCounter = Text("earnText") } };
        GameObject fish = EngineHost.Prefab("Fish");
        fish.tag = "enemy";
        fish.AddComponent<CircleCollider2D>().radius = 0.3f;
        GameObject body = EngineHost.Prefab("Body");
        body.transform.SetParent(fish.transform);
        body.AddComponent<Renderer>();
        body.AddComponent<ParticleSystem>();
        HealthManager hm = fish.AddComponent<HealthManager>();
        hm.healthSheld = EngineHost.Prefab("shield");
        hm.healthBar = EngineHost.Prefab("bar");
        hm.destroyTrans = EngineHost.Prefab("boom");
        foreach (GameObject g in new[] { hm.healthSheld, hm.healthBar, hm.destroyTrans }) g.transform.SetParent(fish.transform);
        EnemyScript es = fish.AddComponent<EnemyScript>();
        es.healthM = hm;
        es.pathM = fish.AddComponent<PathScript>();
        es.mainBody = body;
        es.mainEnemy = body.transform;
        es.enemyController.moveSrars = 4;
        touch.enemyAttack.normals = new[] { fish };
        finish = FinishScreen();
        EngineHost.RunFrames(2);
    }

    // The level's finish screen (GameManager.finishLevel): result packs, texts and three stars.
    private static LevelCompleteManager FinishScreen()
    {
        GameObject screen = new GameObject("FinishLevel");
        screen.SetActive(false);
        LevelCompleteManager lc = screen.AddComponent<LevelCompleteManager>();
        lc.finishMode = new finishM
        {
            pack_scores = new GameObject("scores"), pack_stars = new GameObject("stars"), pack_defeat = new GameObject("defeat"),
            pack_hunter = new GameObject("hunter"), pack_endless = new GameObject("endless")
        };
        lc.hud_towerHealth = Text("health"); lc.hud_gem_towerHealth = Text("healthGems"); lc.hud_waves = Text("waves");
        lc.hud_gem_waves = Text("wavesGems"); lc.hud_gem_victory = Text("victoryGems"); lc.hud_total_gem = Text("totalGems");
        lc.hud_saveme_gem = Text("saveMeGems"); lc.hud_saveme_extraCoins = Text("saveMeCoins");
        lc.hud_saveme_extraCoins_root = new GameObject("saveMeCoinsRoot");
        lc.hud_endless_waves = Text("endlessWaves"); lc.hud_endless_highscore = Text("endlessScore");
        for (int i = 0; i < 3; i++)
        {
            lc.starsList[i] = new starsMan { starRoot = new GameObject("starRoot" + i), starMain = new GameObject("star" + i) };
            lc.starsList[i].starRoot.SetActive(false);
            lc.starsList[i].starMain.SetActive(false);
            lc.starsList[i].starMain.AddComponent<AudioSource>();
        }
        GameManager.gManager.finishLevel = screen;
        return lc;
    }

    // The challenge text gives two waves; a tap on the start button starts wave 1, whose enemy follows the
    // path into the castle, which loses health; the next wave called early pays coins.
    [Fact]
    public void LevelPlaysItsChallengeWavesAlongThePathIntoTheCastle()
    {
        OpenLevel(Wave(1, "010000") + Wave(2, "010000"), 2);
        Assert.Equal(2, OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves"));
        int health = Health();

        EngineHost.Tap(startPoint);
        EngineHost.RunFrames(5);
        Assert.Equal(1, CurrentWave());
        Assert.False(startPoint.activeSelf);
        GameObject enemy = GameObject.Find("Fish_1");
        Assert.True(enemy);
        Assert.True(EngineHost.RunUntil(() => enemy.GetComponent<PathScript>().currentPath == 1, 10));
        Assert.True(EngineHost.RunUntil(() => Health() < health, 10));
        Assert.Equal(health - 1, Health());

        Assert.True(EngineHost.RunUntil(() => startPoint.activeSelf, 20));
        int coins = OS_ListScores.GetGlobalLvlScore();
        EngineHost.Tap(startPoint);
        EngineHost.RunFrames(5);
        Assert.Equal(2, CurrentWave());
        Assert.True(OS_ListScores.GetGlobalLvlScore() > coins);
    }

    // Taps on the speed, pause and continue buttons (pause freezes the enemy and keeps the speed, x2 moves
    // it twice as far as x1), then restart and back to the menu.
    [Fact]
    public void PauseSpeedRestartAndBackToMenu()
    {
        OpenLevel(Wave(1, "010000"), 1);
        touch.menuStatus = new GameObject("PauseMenu");
        touch.menuStatus.SetActive(false);
        touch.doubleTimeTrans = Button("hud_doubleTime", -4, -3);
        touch.doubleTimeTrans.AddComponent<Renderer>();
        GameObject pause = Button("hud_pause", -3, -3), resume = Button("hud_pause_continue", -2, -3);
        EngineHost.Tap(startPoint);
        EngineHost.RunSeconds(1);
        Transform enemy = GameObject.Find("Fish_1").transform;

        EngineHost.Tap(touch.doubleTimeTrans);
        EngineHost.RunFrames(2);
        Assert.Equal(2f, OS_GameplayClass.Time.timeScale);
        EngineHost.Tap(pause);
        EngineHost.RunFrames(2);
        Assert.True(touch.menuStatus.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Vector3 at = enemy.position;
        EngineHost.RunSeconds(1);
        Assert.Equal(at, enemy.position);
        EngineHost.Tap(resume);
        EngineHost.RunFrames(2);
        Assert.False(touch.menuStatus.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2f, OS_GameplayClass.Time.timeScale);
        at = enemy.position;
        EngineHost.RunSeconds(0.5f);
        float fast = enemy.position.x - at.x;
        EngineHost.Tap(touch.doubleTimeTrans);
        EngineHost.RunFrames(2);
        Assert.Equal(3f, OS_GameplayClass.Time.timeScale);
        EngineHost.Tap(touch.doubleTimeTrans);
        EngineHost.RunFrames(2);
        Assert.Equal(1f, OS_GameplayClass.Time.timeScale);
        at = enemy.position;
        EngineHost.RunSeconds(0.5f);
        Assert.InRange(fast / (enemy.position.x - at.x), 1.8f, 2.2f);

        EngineHost.Tap(Button("hud_restart", -1, -3));
        EngineHost.RunFrames(3);
        Assert.Equal(GameScenes.FirstLevelScene, Application.loadedLevel);
        Assert.False(touch);
        Assert.False(GameObject.Find("Fish_1"));
        Assert.Equal(0, CurrentWave());

        EngineHost.Tap(Button("hud_pause_menu", 0, -3));
        EngineHost.RunFrames(3);
        Assert.Equal("LoadingMenu", Application.loadedLevelName);
        Assert.Equal(-1, OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel"));
    }

    // The last wave's enemy hits the castle (4 of 5 left): the finish screen shows 2 stars and pays its
    // gems, the sub-level's stars are stored, the next level unlocks and the win counts toward the rate prompt
    // (read by the map with LoadNumberStatic); a player who turned the rate prompt off keeps it off.
    [Fact]
    public void LevelEndGivesStarsGemsAndUnlocksTheNextLevel()
    {
        OpenLevel(Wave(1, "010000"), 1, level: 2, subLevel: 3);
        int gems = Gems();
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_rateX", -999);
        EngineHost.Tap(startPoint);

        Assert.True(EngineHost.RunUntil(() => finish.gameObject.activeSelf, 30));
        EngineHost.RunSeconds(2);
        Assert.Equal(4, Health());
        Assert.True(finish.starsList[1].starMain.activeSelf);
        Assert.False(finish.starsList[2].starRoot.activeSelf);
        Assert.Equal("4/5", finish.hud_towerHealth.text);
        Assert.Equal(gems + int.Parse(finish.hud_total_gem.text), Gems());
        OS_GameplayClass.Upgrade.LevelsStatus.GetStoreLevelStatus(1, 2, 3);
        Assert.Equal(2, OS_GameplayClass.Upgrade.LevelsStatus.unlockLevelStar);
        Assert.Equal(2, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_UnlockLevels", 1));
        Assert.Equal(1, OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("_VoteOfGame", 0));
        Assert.Equal(-999, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_rateX", 0));
    }

    // Wave parsing and spawn timing: each wave reads its own block of the text; a group's enemies (count + 1)
    // go out the group delay apart, the last two together; a two-path group (11) is halved on a one-path level.
    [Fact]
    public void WavesReadTheirOwnBlockAndSpawnOnTheGroupTiming()
    {
        OpenLevel(Wave(1, "010305") + Wave(2, "01060511"), 2);
        EngineHost.Tap(startPoint);
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("Fish_1"), 2));
        float first = Time.time;
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("Fish_2"), 2));
        Assert.InRange(Time.time - first, 0.45f, 0.55f);
        Assert.True(EngineHost.RunUntil(() => GameObject.Find("Fish_3"), 2));
        Assert.True(GameObject.Find("Fish_4"));
        EngineHost.RunSeconds(1);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("enemy").Length);

        Assert.True(EngineHost.RunUntil(() => startPoint.activeSelf, 30));
        EngineHost.Tap(startPoint);
        EngineHost.RunSeconds(2);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("enemy").Length);
    }

    // A hunter level: the hunter row's play tap hands the hunter code (group 7, waves 1 and 2) to the map's level
    // object, which builds the level's waves from its challenge groups; the level then plays them.
    [Fact]
    public void HunterRowGivesItsLevelTheHunterWaves()
    {
        Boot();
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 2;
        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = true;
        GameObject level = new GameObject("hardMode_1");
        level.SetActive(false);
        GameObject groups = new GameObject("ChallengeGroups");
        groups.SetActive(false);
        ChallengeBuilder builder = groups.AddComponent<ChallengeBuilder>();
        builder.challengeGroups = new lvlSubs[7];
        string[] wave1 = new string[8], wave2 = new string[8];
        for (int i = 0; i < 8; i++) { wave1[i] = "010000"; wave2[i] = "010100"; }
        builder.challengeGroups[6] = new lvlSubs { subLevel = new[] { new TextAsset(Wave(1, wave1) + Wave(2, wave2)) } };
        level.AddComponent<GameLevelManager>().specialChallengeStore = groups;
        GameStarsManager map = new GameObject("_gui_level_7").AddComponent<GameStarsManager>();
        map.hardMode = new[] { level };
        hunterValue hunter = new hunterValue();
        hunter.mapNumber = "7"; hunter.subLevelNumber = "1"; hunter.levelNumber = "7"; hunter.rndCoinNumber = "300";
        hunter.cupNumber = "10"; hunter.lostCupNumber = "5"; hunter.redGemsNumber = "10"; hunter.blueGemsNumber = "1"; hunter.starsCollect = "0";
        hunter.hunterLevelsCode.maxLen = 2;
        hunter.hunterLevelsCode.mainEnemiesChallangeServer = "HunterChallange\n070100\n070200";
        HunterModeItems row = new GameObject("HunterRow").AddComponent<HunterModeItems>();
        row.ShowLevelHunter(hunter);
        ItemsSelectionScript play = Button("HunterPlay", 2, 2).AddComponent<ItemsSelectionScript>();
        play.id = 2999;
        play.selectItem = row.gameObject;
        play.target = Camera.main.gameObject;
        EngineHost.Tap(play.gameObject);
        EngineHost.RunFrames(10);
        Assert.Equal(2, OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves"));

        LevelScene(7);
        EngineHost.Tap(startPoint);
        EngineHost.RunSeconds(3);
        Assert.Equal(1, CurrentWave());
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("enemy").Length);
    }

    // Level stars and unlocks: stars follow the castle's health once the waves are done (none before); the best
    // stars of a sub-level are kept; only a starred last sub-level (3) unlocks the next level.
    [Fact]
    public void StarsFollowCastleHealthAndOnlyAStarredLastSubLevelUnlocks()
    {
        Boot();
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = OS_GameplayClass.Upgrade.LevelsStatus.levelModeID = 1;
        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = false;
        OS_GameplayClass.SaveMeEnable = false;
        System.Func<int, int, int, int> stars = (sub, health, wave) =>
        {
            OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", "3");
            OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", sub.ToString());
            OS_GameplayClass.Upgrade.Waves.SetWaveDic("TotalWaves", "4");
            OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", wave.ToString());
            OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("TotalCastleHealth", "5");
            OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", health.ToString());
            LevelCompleteManager lc = FinishScreen();
            lc.gameObject.SetActive(true);
            return System.Array.FindAll(lc.starsList, x => x.starRoot.activeSelf).Length;
        };
        Assert.Equal(3, stars(1, 5, 4));
        Assert.Equal(2, stars(2, 3, 4));
        Assert.Equal(1, stars(2, 2, 4));
        OS_GameplayClass.Upgrade.LevelsStatus.GetStoreLevelStatus(1, 3, 2);
        Assert.Equal(2, OS_GameplayClass.Upgrade.LevelsStatus.unlockLevelStar);
        Assert.Equal(0, stars(3, 5, 2));
        Assert.Equal(1, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_UnlockLevels", 1));
        Assert.Equal(1, stars(3, 1, 4));
        Assert.Equal(3, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_UnlockLevels", 1));
    }

    // The revive price: a defeat after wave 1 offers a revive at the level's price; short of gems it is refused;
    // paid, it charges the price, gives the castle 5 health and replays the wave; a second defeat offers none.
    [Fact]
    public void ReviveChargesTheLevelPriceOnceAndIsRefusedWhenShort()
    {
        OpenLevel(Wave(1, "010000") + Wave(2, "010505"), 2);
        EngineHost.Tap(startPoint);
        EngineHost.RunFrames(2);
        Assert.True(EngineHost.RunUntil(() => startPoint.activeSelf, 30));
        EngineHost.Tap(startPoint);
        Assert.True(EngineHost.RunUntil(() => finish.gameObject.activeSelf, 30));
        Assert.True(finish.finishMode.pack_defeat.activeSelf);
        int price = int.Parse(finish.hud_saveme_gem.text);
        Assert.Equal(OS_GameplayClass.Upgrade.GemManager.GetGemsDicInt("RedGemRequirementInSaveMe"), price);
        Assert.True(price > 0);

        GameObject saveMe = Button("hud_saveMe", 4, -3);
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(price - 1 - Gems());
        EngineHost.Tap(saveMe);
        EngineHost.RunFrames(3);
        Assert.Equal(0, Health());
        Assert.Equal(price - 1, Gems());
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(1);
        EngineHost.Tap(saveMe);
        EngineHost.RunFrames(3);
        Assert.Equal(5, Health());
        Assert.Equal(0, Gems());
        Assert.Equal(1, CurrentWave());
        Assert.False(finish.gameObject.activeSelf);
        Assert.True(startPoint.activeSelf);

        EngineHost.Tap(startPoint);
        Assert.True(EngineHost.RunUntil(() => finish.gameObject.activeSelf, 30));
        Assert.Equal(0, Health());
        Assert.False(finish.finishMode.pack_defeat.activeSelf);
        Assert.True(finish.finishMode.pack_scores.activeSelf);
    }

    // Endless score: each enemy shot down (as a tower's shot does) adds to the highscore, more for quick kills; at
    // the end the endless screen shows it and, above the last best (60), it is saved as the level's best.
    [Fact]
    public void EndlessScoreCountsKillsAndSavesANewBest()
    {
        Boot();
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = string.Empty;
        OS_GameplayClass.Upgrade.GameInfo.DispalyScoreInfo("_Endless1", 60);
        OpenLevel(Wave(1, "010505"), 1, mode: 4);
        EngineHost.Tap(startPoint);
        for (int i = 1; i <= 6; i++)
        {
            Assert.True(EngineHost.RunUntil(() => GameObject.Find("Fish_" + i), 2));
            OS_GameplayClass.NpcClass.SetTotalForces(GameObject.Find("Fish_" + i), 1, 1000);
        }
        Assert.True(EngineHost.RunUntil(() => finish.gameObject.activeSelf, 10));
        int score = OS_ListScores.HighscoreInTime.GetHighscore();
        Assert.True(score > 60);
        Assert.True(finish.finishMode.pack_endless.activeSelf);
        Assert.Equal(OS_GameplayClass.Upgrade.GetNumberOnStringDollar(score), finish.hud_endless_highscore.text);
        Assert.Equal(score, OS_GameplayClass.Upgrade.GameInfo.GetDispalyScoreInfo("_Endless1", 0));
    }
}
