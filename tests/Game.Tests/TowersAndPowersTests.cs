using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TowersAndPowersTests : EngineTest
{
    private static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, bool tap = false)
    {
        GameObject go = new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tap) go.AddComponent<CircleCollider2D>();
        return go;
    }

    private static PersianTextFixed Text(string name, GameObject parent)
    {
        GameObject go = Go(name, parent);
        go.SetActive(false);
        go.AddComponent<TextMesh>();
        go.AddComponent<Renderer>();
        PersianTextFixed text = go.AddComponent<PersianTextFixed>();
        text.persianActive = false;
        go.SetActive(true);
        return text;
    }

    // The build menu and the tower menu the GameManager hands to OS_ProcessorStatic.AllTowersStation.
    private static void TowerMenus(GameManager gm)
    {
        GameObject build = Go("TowerPointMenu");
        foreach (string n in new[] { "radius", "main_radius", "_towers", "_tower_up" }) Go(n, build);
        Go("_spawn_towers", build).AddComponent<Renderer>();
        Go("_spawn_towers_true", Go("radius_true", build), 0, 0, true).transform.parent.gameObject.SetActive(false);
        string[] kinds = { "tank", "mgun", "cannon", "slow" };
        for (int i = 0; i < 4; i++)
        {
            Go("spawn_" + kinds[i] + "_icon", Go("tower_" + kinds[i], build), -3 + 2 * i, 2, true);
            Go(kinds[i] + "_upgrade_off", build);
            Go(kinds[i] + "_lock", build);
            Text(kinds[i] + "_spawn_ID", build);
        }
        GameObject menu = Go("TowerMenu");
        foreach (string n in new[] { "radius", "main_radius", "_towers", "_tower_up" }) Go(n, menu);
        Go("_upgrade_towers_true", Go("radius_true", menu), 0, 0, true).transform.parent.gameObject.SetActive(false);
        foreach (string ab in new[] { "a", "b" })
        {
            GameObject main = Go("main_up_tower_" + ab, Go("upgrade_body_root_" + ab, menu));
            Go("upgrade_body_" + ab, main, ab == "a" ? -1 : 1, -2, true).AddComponent<Renderer>();
            Go("up" + ab + "_upgrade_off", main);
            Go("up" + ab + "_upgrade_lock", main);
            Text("up" + ab + "_upgrade_count", main);
        }
        GameObject sell = Go("sell_body_root", menu);
        Go("sell_body", sell, 0, -3.5f, true);
        Text("sell_count", sell);
        gm.towerPointSelection = build;
        gm.towerSelection = menu;
        gm.weatherController = new[] { Go("Weather0"), Go("Weather1") };
    }


    // The game starts at scene 0 and reaches the menu, where the test may give the profile what it bought, and the
    // map's choice of level 1 (normal mode, its level object with the coins it starts with, all towers and powers);
    // then level 1 as the host builds it (with its HUD texts and the achievement popup, where an achievement earned
    // earlier shows), with the castle and the tower menus of a level scene.
    private static void LoadLevel(int coins = 200, Action profile = null)
    {
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = "";
        profile?.Invoke();
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 1;
        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = false;
        OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", "1");
        OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", "1");
        GameLevelManager entry = Go("_level_entry").AddComponent<GameLevelManager>();
        entry.coinNumber = coins;
        entry.challengeText = new TextAsset("");
        EngineHost.RunFrames(3);
        var scenes = new (string, Action)[GameScenes.FirstLevelScene + 1];
        for (int i = 0; i < GameScenes.FirstLevelScene; i++) scenes[i] = ("Scene" + i, () => { });
        scenes[GameScenes.FirstLevelScene] = ("Level_1", () =>
        {
            GameScenes.Level();
            Go("Castle", null, -9, 0).tag = "player";
            GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            gm.SFX_Items = gm.SFX_Items_b = gm.SFX_Shooting = gm.SFX_Destroy = gm.SFX_Lose = gm.gameObject.AddComponent<AudioSource>();
            TowerMenus(gm);
        });
        EngineHost.SetScenes(scenes);
        Application.LoadLevel(GameScenes.FirstLevelScene);
        EngineHost.RunFrames(5);
    }

    private static void Tap(GameObject go)
    {
        EngineHost.Tap(go);
        EngineHost.RunFrames(2);
    }

    private static void Tap(string name) => Tap(GameObject.Find(name));

    private static string Shown(string name) => GameObject.Find(name).GetComponent<PersianTextFixed>().text;

    private static int Coins => OS_ListScores.GetGlobalLvlScore();

    // A tank tower prefab: selection on the root, the turret body (its range collider and a
    // bullet under the main body, behind the tower for taps), an upgrade table of four level pairs.
    private static GameObject TankPrefab()
    {
        GameObject tank = EngineHost.Prefab("Tank");
        tank.AddComponent<CircleCollider2D>();
        ForcesSelection fs = tank.AddComponent<ForcesSelection>();
        fs.selectionStatus = OS_GameplayClass.selection.Towers;
        fs.mainRadius = 6;
        HealthManager hm = Health(tank);
        hm.towersSupport = true;
        TowerDefenseScript td = tank.AddComponent<TowerDefenseScript>();
        td.forcesSel = fs;
        td.healthM = hm;
        td.mainBody = Go("mainBody", tank);
        GameObject body = Go("body", td.mainBody);
        body.transform.localPosition = new Vector3(0, 0, 0.5f);
        body.AddComponent<CircleCollider2D>();
        td.targetM = body.AddComponent<ColliderManager>();
        td.targetM.root = tank;
        td.tankManagment.body = body.transform;
        td.tankManagment.rollTrans = Go("roll", tank).transform;
        GameObject bullet = Go("bullet", body);
        bullet.AddComponent<Renderer>();
        td.tankManagment.bullet = bullet.transform;
        td.towerSpawn.startTimer = 0.5f;
        td.towerSpawn.progressRoot = Go("progress", tank);
        td.towerSpawn.progressBar = Go("bar", td.towerSpawn.progressRoot);
        td.towerSpawn.progressBar.AddComponent<Renderer>();
        td.upgradeManage.changeTowerManager.staticBody = Go("static", tank).transform;
        td.upgradeManage.changeTowerManager.dynamicBody = Go("dynamic", tank).transform;
        td.upgradeManage.changeTowerManager.upgradeTrans = new upObject[4];
        for (int i = 0; i < 4; i++) td.upgradeManage.changeTowerManager.upgradeTrans[i] = new upObject { dynamicBodyNew = new Transform[0], extraOption = new eOption[0], userTexture = new Texture[2] };
        return tank;
    }

    // Health, with the parts it switches on and off.
    private static HealthManager Health(GameObject go)
    {
        HealthManager hm = go.AddComponent<HealthManager>();
        hm.healthSheld = Go("shield", go);
        hm.healthBar = Go("bar", go);
        hm.destroyTrans = Go("destroyed", go);
        hm.slowSystem = Go("slow", go);
        hm.scoreTime = Go("score", go);
        hm.scoreTime.AddComponent<ParticleSystem>();
        return hm;
    }

    private static HealthManager Enemy(float x, float y)
    {
        GameObject e = Go("Fish", null, x, y, true);
        e.SetActive(false);
        e.tag = "enemy";
        HealthManager hm = Health(e);
        e.SetActive(true);
        return hm;
    }

    // A build point, with the tank in the camera's spawn list.
    private static ForcesSelection TowerPoint()
    {
        GameObject p = Go("TowerPoint", null, 0, 0, true);
        p.tag = "towerpoints";
        ForcesSelection point = p.AddComponent<ForcesSelection>();
        point.selectionStatus = OS_GameplayClass.selection.Points;
        point.earnPointInSell = Go("earn", p);
        point.earnPointText = Text("earnText", p);
        TouchManagment tm = Camera.main.GetComponent<TouchManagment>();
        tm.forcesSpawn = new[] { TankPrefab() };
        tm.towerTexture = new Texture[4];
        EngineHost.RunFrames(1);
        return point;
    }

    // Tap the point, the tank icon of its menu, then the confirm marker.
    private static GameObject BuildTank(ForcesSelection point)
    {
        Tap(point.gameObject);
        Tap("spawn_tank_icon");
        Tap("_spawn_towers_true");
        return point.spawnTarget;
    }

    // Tap the tower, one of its menu buttons, then the confirm marker.
    private static void TowerAction(GameObject tower, string button)
    {
        Tap(tower);
        Tap(button);
        Tap("_upgrade_towers_true");
    }

    // The rain of fire: a bomb falling from 10 units onto the drop point, and its explosion.
    private static GameObject RainPrefab()
    {
        GameObject rain = EngineHost.Prefab("RainOfFire");
        MortarBomb mb = rain.AddComponent<MortarBomb>();
        mb.radiusTrans = Go("radius", rain);
        GameObject bomb = Go("bomb", rain);
        bomb.transform.eulerAngles = new Vector3(0, 0, 180);
        bomb.SetActive(false);
        GameObject explosion = Go("explosion", rain, 0, 0, true);
        explosion.SetActive(false);
        explosion.AddComponent<ExplosionManager>();
        mb.mortarbombManager = new[] { new mBomb { bomb = bomb, particleSys = bomb.AddComponent<ParticleSystem>(), explosion = explosion, vecUp = new Vector3(0, 10, 0) } };
        return rain;
    }

    private static DragScript PowerButton(OS_GameplayClass.powersN type, GameObject weapon, float x, float y)
    {
        GameObject b = Go(type + "Power", null, x, y, true);
        b.SetActive(false);
        DragScript ds = b.AddComponent<DragScript>();
        ds.powersType = type;
        ds.weapons = weapon;
        ds.dragManager.onlyClick = weapon == null;
        ds.dragManager.power = Text("cost", b);
        ds.dragManager.progress = Go("progress", b);
        ds.dragManager.fullTrans = Go("full", b);
        ds.dragManager.signTrans = Go("sign", b);
        b.SetActive(true);
        return ds;
    }

    // The power meter on the HUD, which TouchManagment refills, and its buy-a-full-meter effect.
    private static PersianTextFixed Meter()
    {
        TouchManagment tm = Camera.main.GetComponent<TouchManagment>();
        tm.addGemIcon = Go("addGem");
        tm.warriorProgressTrans = Go("meterBar");
        tm.warriorProgressTrans.AddComponent<Renderer>();
        tm.addGemSuccessfully = Go("gemBought").AddComponent<ParticleSystem>();
        return tm.warriorProgressCount = Text("meterCount", null);
    }

    // A warrior (meats, helicopter): health, a target finder on its own collider, a gun and its bullet.
    private static WarriorsScript Warrior(string name, OS_GameplayClass.warriorEx type, float range)
    {
        GameObject w = EngineHost.Prefab(name);
        w.AddComponent<CircleCollider2D>().radius = range;
        WarriorsScript ws = w.AddComponent<WarriorsScript>();
        ws.itemsType = type;
        ws.canWarriorsFight = true;
        ws.healthM = Health(w);
        ws.targetM = w.AddComponent<ColliderManager>();
        ws.mainBody = Go("mainBody", w);
        ws.tankManagment.body = Go("gun", ws.mainBody).transform;
        ws.tankManagment.bullet = Go("bullet", ws.mainBody).transform;
        ws.tankManagment.bullet.gameObject.AddComponent<Renderer>();
        return ws;
    }

    // Meats and robots: dragged, they look for the path (tag "path"); once down, for enemies to fight, until their
    // WarriorDestroyTimer ends them.
    private static GameObject MeatPrefab() => PathWarrior("Meat", OS_GameplayClass.warriorEx.Meats, OS_GameplayClass.powersN.Meats);

    private static GameObject PathWarrior(string name, OS_GameplayClass.warriorEx type, OS_GameplayClass.powersN power)
    {
        WarriorsScript ws = Warrior(name, type, 3);
        ws.targetM.tagName = "path";
        ws.targetM.colliderStayUpdate = false;
        ws.targetM.exitColliderSupport = false;
        ws.targetM.displayCollider = false;
        ws.gameObject.AddComponent<WarriorDestroyTimer>().powersType = power;
        return ws.gameObject;
    }

    // A fish as the level spawns it, standing still (no path, no speed) so the test can place it; its bite takes
    // 0.05 health a second from a warrior it fights.
    private static EnemyScript Fish(float x, float y)
    {
        HealthManager hm = Enemy(x, y);
        GameObject e = hm.gameObject;
        e.SetActive(false);
        e.AddComponent<PathScript>();
        EnemyScript es = e.AddComponent<EnemyScript>();
        es.healthM = hm;
        es.pathM = e.GetComponent<PathScript>();
        es.mainEnemy = e.transform;
        es.mainBody = Go("body", e);
        es.mainBody.AddComponent<Renderer>();
        es.mainBody.AddComponent<ParticleSystem>();
        es.iceSystem = Go("ice", e);
        es.enemyController.moveSrars = 0;
        es.enemyController.warriorDamage = 0.05f;
        e.SetActive(true);
        return es;
    }

    // The in-battle tools panel with its tool buttons (ItemsSelectionScript ids 44, 45 and 300).
    private static ToolsManager ToolsPanel(params GameObject[] prefabs)
    {
        GameObject panel = Go("ToolsPanel", null, -6, -4, true);
        panel.SetActive(false);
        ToolsManager tm = panel.AddComponent<ToolsManager>();
        tm.markTrans = Go("mark", panel);
        tm.pauseBg = Go("pauseBg", panel);
        tm.HUDprocess = Go("hud", panel);
        tm.helicopterSelect = Go("helicopterSelect", panel);
        tm.animationItems = new[] { Go("anim0", panel), Go("anim1", panel) };
        tm.progressBar = Go("progressBar", panel);
        tm.progressBar.AddComponent<Renderer>();
        tm.prefabTrans = prefabs;
        panel.SetActive(true);
        return tm;
    }

    private static ItemsSelectionScript Tool(ToolsManager panel, int id, int number, float x)
    {
        GameObject b = Go("Tool" + id + "_" + number, panel.gameObject, x, 3, true);
        b.SetActive(false);
        ItemsSelectionScript it = b.AddComponent<ItemsSelectionScript>();
        it.id = id;
        it.number = number;
        it.target = panel.gameObject;
        it.textMan = Text("count", b);
        b.SetActive(true);
        return it;
    }

    // The helicopter: a warrior that flies to its target and shoots, counting its bullets.
    private static GameObject HelicopterPrefab()
    {
        WarriorsScript ws = Warrior("Helicopter", OS_GameplayClass.warriorEx.Helicopter, 5);
        ws.bulletAmmo = Text("ammo", ws.gameObject);
        return ws.gameObject;
    }

    // A tap on a build point, on the tank icon and on the confirm marker builds a tank for its price in level
    // coins; once built it turns and fires at an enemy in its range and not at one outside it; the tower's menu
    // upgrades it and sells it, the sale paid back at the build point.
    [Fact]
    public void TowerIsBuiltFiresAtAnEnemyInRangeAndIsUpgradedAndSoldForLevelCoins()
    {
        LoadLevel(200);
        ForcesSelection point = TowerPoint();
        GameObject tower = BuildTank(point);
        Assert.Equal("60", Shown("tank_spawn_ID"));
        Assert.Equal(140, Coins);
        Assert.Equal("140", Shown("CoinHUD"));

        HealthManager near = Enemy(-2, 0), far = Enemy(-4, 0);
        EngineHost.RunSeconds(2);
        Assert.True(near.health < near.maxHealth);
        Assert.Equal(far.maxHealth, far.health);

        TowerAction(tower, "upgrade_body_a");
        Assert.Equal(1f, tower.GetComponent<ForcesSelection>().upgrade_body_ID);
        Assert.Equal(90, Coins);
        Assert.Equal("44", Shown("sell_count"));

        TowerAction(tower, "sell_body");
        EngineHost.RunFrames(1);
        Assert.False(tower);
        Assert.Equal(134, Coins);
        Assert.Equal("+44", point.earnPointText.text);
    }

    // Tower prices: the menus show the build and upgrade prices, each upgrade costs the price shown, which rises
    // with the level up to the shop level, and the sale pays floor(base upgrade price x (level + 1) / 2.25). A
    // build or an upgrade that the coins do not cover is refused and costs nothing.
    [Fact]
    public void TowerPricesFollowTheLevelAndSpendingIsRefusedWhenCoinsAreShort()
    {
        LoadLevel(50, () => OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus("Tank0", 3, 7));
        ForcesSelection point = TowerPoint();
        Assert.Null(BuildTank(point));
        Assert.True(OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerOff.activeSelf);
        Assert.Equal(50, Coins);

        OS_ListScores.SetGlobalLvlScore(20);
        GameObject tower = BuildTank(point);
        EngineHost.RunSeconds(1);
        TowerAction(tower, "upgrade_body_a");
        Assert.Equal(0f, tower.GetComponent<ForcesSelection>().upgrade_body_ID);
        Assert.Equal(10, Coins);

        OS_ListScores.SetGlobalLvlScore(300);
        TowerAction(tower, "upgrade_body_a");
        Assert.Equal(260, Coins);
        Assert.Equal("80", Shown("upa_upgrade_count"));
        TowerAction(tower, "upgrade_body_a");
        Assert.Equal(180, Coins);
        Assert.Equal("110", Shown("upa_upgrade_count"));
        Assert.Equal("66", Shown("sell_count"));
        TowerAction(tower, "sell_body");
        Assert.Equal(246, Coins);
    }

    // Repair: a tower whose health runs out stops firing (its range is switched off) until it is tapped twice;
    // it is then back at full health and fires again.
    [Fact]
    public void DestroyedTowerIsOutOfActionUntilTappedTwice()
    {
        LoadLevel(100);
        GameObject tower = BuildTank(TowerPoint());
        EngineHost.RunSeconds(1);
        HealthManager hm = tower.GetComponent<HealthManager>();
        OS_GameplayClass.NpcClass.SetTotalForces(tower, 0, hm.maxHealth);
        HealthManager fish = Enemy(-2, 0);
        EngineHost.RunSeconds(3);
        Assert.Equal(fish.maxHealth, fish.health);

        Tap(tower);
        Tap(tower);
        EngineHost.RunSeconds(3);
        Assert.Equal(hm.maxHealth, hm.health);
        Assert.True(fish.health < fish.maxHealth);
    }
    // Once the first wave runs, the rain of fire button charges (10 s); with the power meter full a tap
    // takes a bomb from it and lets it go above the enemy, the meter pays the power's 120 points, and the bomb
    // falls and its explosion hits the fish.
    [Fact]
    public void RainOfFireFromAChargedButtonHitsTheEnemyAndSpendsThePowerMeter()
    {
        LoadLevel();
        PersianTextFixed meter = Meter();
        DragScript rain = PowerButton(OS_GameplayClass.powersN.RainOfFire, RainPrefab(), 4, -4);
        HealthManager fish = Enemy(4, -1.5f);
        OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "1");
        EngineHost.RunSeconds(10.5f);
        Assert.Equal("120", rain.dragManager.power.text);
        Assert.True(rain.dragManager.fullTrans.activeSelf);
        Assert.Equal("150/150", meter.text);

        Tap(rain.gameObject);
        EngineHost.RunFrames(1);
        Assert.Equal("30/150", meter.text);
        Assert.False(rain.dragManager.fullTrans.activeSelf);
        EngineHost.RunSeconds(2);
        Assert.Equal(fish.maxHealth - 1, fish.health);
    }

    // The ice cube is a tap-only power: with no enemy on the field the tap does nothing and costs nothing; with
    // one it costs 90 meter points and freezes the fish for 4 s (level 0), after which it swims again. The HUD's
    // gem button then fills the meter for 10 red gems, and takes nothing while the meter is full.
    [Fact]
    public void IceCubeCostsItsPointsOnlyWhenEnemiesAreOnTheFieldAndFreezesThemForItsTime()
    {
        LoadLevel();
        PersianTextFixed meter = Meter();
        DragScript ice = PowerButton(OS_GameplayClass.powersN.IceCube, null, 4, -4);
        OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "1");
        EngineHost.RunSeconds(10.5f);
        Tap(ice.gameObject);
        Assert.Equal("150/150", meter.text);
        Assert.False(OS_GameplayClass.Upgrade.Powers.IceCube.iceActive);

        EnemyScript fish = Fish(2, 2);
        Tap(ice.gameObject);
        EngineHost.RunFrames(1);
        Assert.Equal("60/150", meter.text);
        Assert.True(fish.iceActive);
        Assert.True(fish.iceSystem.activeSelf);
        EngineHost.RunSeconds(4.5f);
        Assert.False(OS_GameplayClass.Upgrade.Powers.IceCube.iceActive);
        Assert.False(fish.iceActive);

        int gems = OS_GameplayClass.Upgrade.GemManager.GetRedGems();
        GameObject buy = Go("hud_gemBilling", null, -4, 4, true);
        Tap(buy);
        EngineHost.RunFrames(1);
        Assert.Equal("150/150", meter.text);
        Assert.Equal(gems - 10, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Tap(buy);
        Assert.Equal(gems - 10, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
    }

    // The start's own scenes: from scene 0 the menu's profile button (a profile with the given normal levels done,
    // and what the test gives it) opens the map through the loading page; there the season button shows level 1's
    // tile of the mode, whose tap and the start button open the level through the loading page, and its Continue
    // shows the level. Returns the exceptions logged from the menu on.
    private static List<string> LevelFromTheMap(int mode, int normalLevelsDone = 1, Action profile = null)
    {
        OS_GameplayClass.LanguagesTextAssets.fullLoaded = OS_GameplayClass.LanguagesTextAssets2.fullLoaded = false;
        OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.fullLoaded = false;
        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = false;
        OS_GameplayClass.Upgrade.LevelsStatus.selectSubLevelID = 1;
        List<string> exceptions = new List<string>();
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
        Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); });
        OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = "Player";
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_UnlockLevels", normalLevelsDone);
        profile?.Invoke();
        GameObject pick = Go("Profile");
        pick.SetActive(false);
        pick.AddComponent<ItemsSelectionScript>().id = 1860;
        pick.SetActive(true);
        Tap(pick);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == 2, 5));

        GameObject entry = Go("Level1Entry");
        entry.SetActive(false);
        entry.AddComponent<GameLevelManager>().challengeText = new TextAsset("");
        GameStarsManager stars = Go("_gui_level_1").AddComponent<GameStarsManager>();
        stars.normalMode = new[] { entry };
        stars.endlessMode = entry;
        MenuTests.LevelsMap map = new MenuTests.LevelsMap(mode);
        Tap(map.season.gameObject);
        EngineHost.RunSeconds(2);
        Tap(map.tiles[0].gameObject);
        Tap(Go("gui_startgame", map.details, 4, 4, true));
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevel == GameScenes.FirstLevelScene, 5));
        EngineHost.RunSeconds(1);
        Assert.False(Camera.main);
        Tap("Continue");
        Assert.True(Camera.main);
        return exceptions;
    }

    // The level opened from the map runs the ice cube timer: an ice cube holds a swimming fish for its 4 s, after
    // which the fish swims on, and no script throws on the way.
    [Fact]
    public void LevelOpenedFromTheMapThroughTheLoadingPageRunsTheIceCubeTimer()
    {
        List<string> exceptions = LevelFromTheMap(1);
        Meter();
        DragScript ice = PowerButton(OS_GameplayClass.powersN.IceCube, null, 4, -4);
        OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "1");
        EngineHost.RunSeconds(10.5f);
        EnemyScript fish = Fish(2, 2);
        fish.enemyController.moveSrars = 1;
        Tap(ice.gameObject);
        Vector3 held = fish.transform.position;
        EngineHost.RunSeconds(3.5f);
        Assert.True(fish.iceActive);
        Assert.Equal(held, fish.transform.position);
        EngineHost.RunSeconds(1.5f);
        Assert.False(fish.iceActive);
        Assert.NotEqual(held, fish.transform.position);
        Assert.Empty(exceptions);
    }

    // An endless level, open to a profile with five normal levels done, opened from the map: its highscore root
    // shows the last best and follows the score as fish are shot down; at 40 quick kills the kill level-up banner
    // shows level 2, the next goal (90) and its 2 red gems, which are paid; no script throws on the way.
    [Fact]
    public void EndlessLevelFromTheMapShowsTheHighscoreAndTheKillLevelUp()
    {
        List<string> exceptions = LevelFromTheMap(4, 5, () => OS_GameplayClass.Upgrade.GameInfo.DispalyScoreInfo("_Endless1", 60));
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        Assert.True(gm.highscoreRoot.activeSelf);
        int gems = 0;
        for (int i = 0; i < 40; i++)
        {
            gems = OS_GameplayClass.Upgrade.GemManager.GetRedGems();
            OS_GameplayClass.NpcClass.SetTotalForces(Fish(2, 2).gameObject, 1, 1000);
            EngineHost.RunFrames(2);
            Assert.Equal(i < 39, !gm.highscoreKillLevelUpRoot.activeSelf);
        }
        Assert.Equal("40", gm.highscoreKillHUD.text);
        Assert.Equal(OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_ListScores.HighscoreInTime.GetHighscore()), gm.highscoreHUD.text);
        Assert.True(OS_ListScores.HighscoreInTime.GetHighscore() > 40 * 5);
        Assert.Equal("60", gm.lastHighscoreHUD.text);
        Assert.True(gm.highscoreKillLevelUpRoot.activeSelf);
        Assert.Equal(new[] { "2", "90", "+2" }, new[] { gm.highscoreKillLevelUpHUD.text, gm.highscoreNextKillNumberHUD.text, gm.gemsNumberByKillHUD.text });
        Assert.Equal(gems + 2, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.Empty(exceptions);
    }

    // The tools panel opens with a tap (the game pauses); the extra health tool adds 5 to the castle and
    // uses up the one the profile bought; the helicopter tool calls the helicopter, which closes the panel,
    // flies at the enemy and shoots it, each shot taken from the bought ammunition.
    [Fact]
    public void ToolsPanelGivesExtraHealthAndCallsTheHelicopterWhichShootsTheEnemy()
    {
        LoadLevel(200, () =>
        {
            OS_GameplayClass.Upgrade.GameExtraTools.GetAllExtraTools();
            OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDic("ExtraHealth", "1");
            OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting(100);
            OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
        });
        ToolsManager panel = ToolsPanel(null, null, HelicopterPrefab(), null);
        ItemsSelectionScript health = Tool(panel, 44, 0, -1), heli = Tool(panel, 45, 1, 1);
        EngineHost.RunFrames(1);
        Assert.Equal("1", health.textMan.text);
        Assert.Equal("5", Shown("HealthHUD"));

        Tap(panel.gameObject);
        Assert.True(OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive);
        Assert.Equal(0f, Time.timeScale);
        Tap(health.gameObject);
        EngineHost.RunFrames(1);
        Assert.Equal("10", Shown("HealthHUD"));
        Assert.Equal("0", health.textMan.text);
        Assert.Equal(0, OS_GameplayClass.Upgrade.GameExtraTools.LoadExtraToolsNumber("ExtraHealth", -1));
        Assert.Equal(1f, Time.timeScale);

        Tap(panel.gameObject);
        Tap(heli.gameObject);
        Assert.Equal(1f, Time.timeScale);
        EnemyScript fish = Fish(-3, 0);
        fish.enemyController.moveSrars = 1;
        EngineHost.RunSeconds(15);
        Assert.True(GameObject.Find("Helicopter(Clone)"));
        Assert.True(fish.healthM.health < fish.healthM.maxHealth);
        Assert.True(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent() < 100);
    }

    // Helicopter ammunition is bought with red gems: refused while the ammunition is full and, when the gems do
    // not cover the price, refused with the gem shop opened; otherwise the price is taken and the ammunition
    // filled. A tool the profile has none of does nothing.
    [Fact]
    public void HelicopterAmmoCostsGemsAndIsRefusedWhenFullOrShort()
    {
        LoadLevel(200, () =>
        {
            OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(200);
            OS_GameplayClass.Upgrade.GameExtraTools.GetAllExtraTools();
            OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterTotalAmmo(100);
            OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting(100);
            OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
        });
        OS_ListScores.mainShopGemsTrans = Go("GemShop");
        OS_ListScores.mainShopGemsTrans.SetActive(false);
        ToolsManager panel = ToolsPanel(null, null, null, null);
        ItemsSelectionScript ammo = Tool(panel, 300, 0, -1), rain = Tool(panel, 44, 3, 1);
        int gems = OS_GameplayClass.Upgrade.GemManager.GetRedGems();

        Tap(ammo.gameObject);
        Assert.Equal(gems, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.False(OS_ListScores.mainShopGemsTrans.activeSelf);

        OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting(-60);
        Tap(ammo.gameObject);
        Assert.Equal(gems, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.True(OS_ListScores.mainShopGemsTrans.activeSelf);
        Assert.Equal(40, OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent());

        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(200);
        Tap(ammo.gameObject);
        Assert.Equal(gems + 200 - 450, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.Equal(100, OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent());
        Assert.Equal("100", ammo.textMan.text);

        Tap(rain.gameObject);
        Assert.Null(GameObject.Find("RainOfFire(Clone)"));
        Assert.Equal("0", rain.textMan.text);
    }
    // The poison tool poisons every enemy on the field, 0.0975 health a second for 7 s (the slow tower's poison
    // at level 3), and uses up one of the two poisons a new profile has.
    [Fact]
    public void PoisonToolPoisonsEveryEnemyOnTheFieldForSevenSeconds()
    {
        LoadLevel();
        ToolsManager panel = ToolsPanel(null, null, null, null);
        ItemsSelectionScript poison = Tool(panel, 44, 2, 0);
        HealthManager a = Enemy(2, 2), b = Enemy(-2, 2);
        EngineHost.RunFrames(1);
        Assert.Equal("2", poison.textMan.text);

        Tap(panel.gameObject);
        Tap(poison.gameObject);
        EngineHost.RunSeconds(10);
        Assert.Equal(2 - 0.0975f * 7, a.health, 2);
        Assert.Equal(a.health, b.health);
        Assert.False(a.slowSystemActive);
        Assert.Equal(1, OS_GameplayClass.Upgrade.GameExtraTools.LoadExtraToolsNumber("EnemiesPoison", -1));
    }
    // Meats cost 5 meter points and need no charge: a tap takes one from the button, and let go where it meets
    // the path it stays; it goes after the fish swimming by, which turns to fight it, and the two bite each other.
    [Fact]
    public void MeatsLetGoOnThePathDrawTheEnemyAndBiteIt()
    {
        LoadLevel();
        PersianTextFixed meter = Meter();
        DragScript meats = PowerButton(OS_GameplayClass.powersN.Meats, MeatPrefab(), 4, -4);
        Go("PathPoint", null, 1.5f, -1.5f, true).tag = "path";
        OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "1");
        EngineHost.RunFrames(2);
        Assert.Equal("5", meats.dragManager.power.text);

        Tap(meats.gameObject);
        EngineHost.RunFrames(1);
        GameObject meat = GameObject.Find("Meat");
        Assert.True(meat);
        Assert.Equal("145/150", meter.text);
        EnemyScript fish = Fish(2, 0);
        fish.enemyController.moveSrars = 1;
        EngineHost.RunSeconds(10);
        Assert.Equal(meat.transform, fish.warriorFight);
        Assert.True(fish.healthM.health < fish.healthM.maxHealth);
        Assert.True(meat.GetComponent<HealthManager>().health < meat.GetComponent<HealthManager>().maxHealth);
    }

    // A robot and meats let go on an empty path end once their power's time is up: the robot after 20 s, the
    // meats after 19 s and their upgrade level (3 here).
    [Fact]
    public void PlacedRobotAndMeatsEndAfterTheirPowersTime()
    {
        LoadLevel(200, () => OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus("Meats", 3, 16));
        Meter();
        DragScript robots = PowerButton(OS_GameplayClass.powersN.Robots, PathWarrior("Robot", OS_GameplayClass.warriorEx.Robots, OS_GameplayClass.powersN.Robots), 2, -4);
        DragScript meats = PowerButton(OS_GameplayClass.powersN.Meats, MeatPrefab(), -2, -4);
        Go("PathPoint", null, 0, -1.5f, true).tag = "path";
        OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "1");
        EngineHost.RunSeconds(10.5f);
        Tap(robots.gameObject);
        Tap(meats.gameObject);
        EngineHost.RunSeconds(19.5f);
        Assert.True(GameObject.Find("Robot"));
        EngineHost.RunSeconds(1);
        Assert.False(GameObject.Find("Robot"));
        Assert.True(GameObject.Find("Meat"));
        EngineHost.RunSeconds(2);
        Assert.False(GameObject.Find("Meat"));
    }
}
