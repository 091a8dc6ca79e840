using System.Linq;
using UnityEngine;
using Xunit;
using static MenuParts;

// The shop jobs on the levels map (12 upgrade shop, 13 tool shop, 18 achievements) and the rules under them:
// upgrade price and cap, gem spending refused when short, achievement progress and reward, the daily bonus box.
public class EconomyTests : EngineTest
{
    // The first tap selects an upgrade tile, a second tap while its buy button shows buys a level with red
    // gems; the level is saved and every tile reloads its buy button on the new balance.
    [Fact]
    public void UpgradeShopBuysTheSelectedTileWithRedGems()
    {
        PersianTextFixed gems = MapWithGemCounter();
        GameUpgradeInfoSystem tank = UpgradeTile(OS_GameplayClass.itemsUp.Tanks, 0);
        GameUpgradeInfoSystem castle = UpgradeTile(OS_GameplayClass.itemsUp.MaxHealth, 0);
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-60);
        EngineHost.RunFrames(2);
        Assert.True(tank.itemsUpgradeAccess.gameObject.activeSelf);
        Assert.True(castle.itemsUpgradeAccess.gameObject.activeSelf);

        Tap(tank.gameObject);
        Assert.Equal("60", gems.text);
        Tap(tank.gameObject);
        EngineHost.RunFrames(5);
        Assert.Equal("10", gems.text);
        Assert.Equal("1/6", tank.itemsUpgradeCount.text);
        Assert.Equal(2, OS_GameplayClass.Upgrade.TowersScore.GetStoreTowersStatus("Tank0", -1));
        Assert.False(tank.itemsUpgradeAccess.gameObject.activeSelf);
        Assert.False(castle.itemsUpgradeAccess.gameObject.activeSelf);
    }

    // After a buy every tile reloads on the new balance, and then the reload ends.
    [Fact]
    public void UpgradeTilesReloadOnceAfterABuy()
    {
        MapWithGemCounter();
        GameUpgradeInfoSystem tank = UpgradeTile(OS_GameplayClass.itemsUp.Tanks, 0);
        GameUpgradeInfoSystem castle = UpgradeTile(OS_GameplayClass.itemsUp.MaxHealth, 0);
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-60);
        Tap(tank.gameObject);
        Tap(tank.gameObject);
        EngineHost.RunFrames(5);
        Assert.False(castle.itemsUpgradeAccess.gameObject.activeSelf);
        Assert.False(OS_GameplayClass.Upgrade.itemsUpgradeNow);
    }

    // The tool shop lists its prices and locks tools above the player's level; a tap buys one tool with
    // gems, the count is shown and saved; closing the shop puts its list scroll back.
    [Fact]
    public void ToolShopSellsToolsForGemsAndLocksThoseAboveTheLevel()
    {
        PersianTextFixed gems = MapWithGemCounter();
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(380);
        ToolShop shop = new ToolShop(new[] { 2, 5 }, new[] { 80, 450 }, new[] { 0, 5 });
        Assert.Equal("80", Part(shop.items[0], "_GemsPrice").GetComponent<PersianTextFixed>().text);
        Assert.Equal("450", Part(shop.items[1], "_GemsPrice").GetComponent<PersianTextFixed>().text);
        Assert.True(shop.items[1].locked);
        Assert.True(Part(shop.items[1], "_LockTools").gameObject.activeSelf);
        Assert.Equal("2", shop.items[0].textMan.text);

        Tap(shop.items[0].gameObject);
        Tap(shop.items[1].gameObject);
        Assert.Equal("420", gems.text);
        Assert.Equal("3", shop.items[0].textMan.text);
        Assert.Equal(3, OS_GameplayClass.Upgrade.GameExtraTools.LoadExtraToolsNumber("EnemiesPoison", 0));
        Assert.Equal(0, OS_GameplayClass.Upgrade.GameExtraTools.LoadExtraToolsNumber("GlobalBomb", 0));

        shop.scroll.dargVectorMain = 4f;
        shop.root.SetActive(false);
        Assert.Equal(15f, shop.scroll.dargVectorMain);
    }

    // Spending gems completes the spend achievement, which pays its gems once and pops up its reward;
    // the achievements window lists every achievement with its progress and the count completed.
    [Fact]
    public void SpendingCompletesAnAchievementWhoseRewardPopsUpAndTheWindowShowsProgress()
    {
        PersianTextFixed gems = MapWithGemCounter();
        OS_GameplayClass.Upgrade.Achievements.activeAchievementsID = -1;
        OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.ReadAll(new TextAsset(string.Join("\n", Enumerable.Range(0, 120).Select(i => "Ach" + i))));
        GameManager.gManager.activeAchievements = EngineHost.Prefab("AchievementPopup");
        AchievementManager popupPrefab = Achievements(GameManager.gManager.activeAchievements, true);
        AchievementRow(popupPrefab.gameObject);
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(980);
        ToolShop shop = new ToolShop(new[] { 0 }, new[] { 350 }, new[] { 0 });
        for (int i = 0; i < 3; i++) Tap(shop.items[0].gameObject);
        EngineHost.RunFrames(5);

        Assert.Equal("100", gems.text);
        AchievementManager popup = GameObject.Find("AchievementPopup(Clone)").GetComponent<AchievementManager>();
        Assert.Equal(32, popup.receivedItemsID);
        Assert.Equal("+50", Part(popup, "_EarnpointNumber").GetComponent<PersianTextFixed>().text);
        Assert.Equal("Ach98", Part(popup, "_TitleAchieve").GetComponent<PersianTextFixed>().text);

        GameObject windowGo = new GameObject("AchievementsWindow");
        windowGo.SetActive(false);
        AchievementManager window = Achievements(windowGo, false);
        window.achievePrefab = EngineHost.Prefab("Row");
        AchievementRow(window.achievePrefab);
        ItemsSelectionScript open = Item(new GameObject("AchievementsButton"), 26);
        open.target = windowGo;
        open.gameObject.SetActive(true);
        Tap(open.gameObject);
        EngineHost.RunFrames(120);

        ItemsSelectionScript[] rows = window.achieveRoot.GetComponentsInChildren<ItemsSelectionScript>(true);
        Assert.Equal(36, rows.Length);
        Assert.True(Part(rows[32], "main_star_a").gameObject.activeSelf);
        Assert.Equal("991/991", Part(rows[32], "_AchieveCounter").GetComponent<PersianTextFixed>().text);
        Assert.False(Part(rows[33], "main_star_a").gameObject.activeSelf);
        Assert.Equal("1050/99991", Part(rows[35], "_AchieveCounter").GetComponent<PersianTextFixed>().text);
        Assert.Equal("Ach96", Part(rows[32], "_TextTitle").GetComponent<PersianTextFixed>().text);
        Assert.Equal("1/36", window.achievePickText.text);
    }

    // Rule: the upgrade price grows with the level (start + rate x (tier + 1) x level) and the buy button hides
    // past half the levels until 20 normal levels are open, and at the top level.
    [Fact]
    public void UpgradePriceFollowsTheLevelAndTheBuyButtonStopsAtTheCap()
    {
        MapWithGemCounter();
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(5000);
        int[] prices = new int[8];
        bool[] buy = new bool[8];
        foreach (int level in new[] { 1, 3, 4, 5, 7 })
        {
            OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus("Tank0", level, 7);
            GameUpgradeInfoSystem tile = UpgradeTile(OS_GameplayClass.itemsUp.Tanks, 0);
            prices[level] = tile.needUpgradeOnGem - OS_ListScores.gameIsHackID;
            buy[level] = tile.itemsUpgradeAccess.gameObject.activeSelf;
        }
        Assert.Equal(new[] { 50, 290, 410, 830 }, new[] { prices[1], prices[3], prices[4], prices[5] });
        Assert.Equal(new[] { true, true, false, false }, new[] { buy[1], buy[3], buy[4], buy[7] });

        OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("UnlockNormalMode", "20");
        OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus("Tank0", 4, 7);
        Assert.True(UpgradeTile(OS_GameplayClass.itemsUp.Tanks, 0).itemsUpgradeAccess.gameObject.activeSelf);
        OS_GameplayClass.Upgrade.TowersScore.SetStoreTowersStatus("HealthPower", 3, 21);
        GameUpgradeInfoSystem castle = UpgradeTile(OS_GameplayClass.itemsUp.MaxHealth, 0);
        Assert.Equal(120, castle.needUpgradeOnGem - OS_ListScores.gameIsHackID);
        Assert.Equal("2/20", castle.itemsUpgradeCount.text);
    }

    // Rule: a spend larger than the balance is refused: the tool count and the gems stay, and a refused gem entry
    // opens the gem shop; a tool at its cap of 999 is refused even with gems.
    [Fact]
    public void GemSpendingIsRefusedWhenShort()
    {
        PersianTextFixed gems = MapWithGemCounter();
        ToolShop shop = new ToolShop(new[] { 0, 1 }, new[] { 350, 150 }, new[] { 0, 0 });
        Tap(shop.items[0].gameObject);
        Assert.Equal("120", gems.text);
        Assert.Equal("0", shop.items[0].textMan.text);
        Assert.False(shop.items[0].target.activeSelf);

        OS_ListScores.mainShopGemsTrans = new GameObject("GemShop");
        OS_ListScores.mainShopGemsTrans.SetActive(false);
        Assert.False(OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-121));
        Assert.True(OS_ListScores.mainShopGemsTrans.activeSelf);
        Assert.Equal(120, OS_GameplayClass.Upgrade.GemManager.GetRedGems());

        OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDic("GlobalMeats", "999");
        Tap(shop.items[1].gameObject);
        Assert.Equal(120, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.Equal("999", shop.items[1].textMan.text);
    }

    // Rule: achievement progress is saved and survives a new session; the reward is paid once, on completion,
    // and not again when a later session checks the completed achievements.
    [Fact]
    public void AchievementProgressIsKeptAndItsRewardPaidOnce()
    {
        MapWithGemCounter();
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(1000);
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-500);
        Assert.Equal(500, OS_GameplayClass.Upgrade.Achievements.GetStatus_ElapsePoint(32));
        Menu(1);
        Menu(2);
        Assert.Equal(500, OS_GameplayClass.Upgrade.Achievements.GetStatus_ElapsePoint(32));
        Assert.False(OS_GameplayClass.Upgrade.Achievements.GetStatus_ReceivedPoint(32));

        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-500);
        Assert.Equal(170, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.True(OS_GameplayClass.Upgrade.Achievements.GetStatus_ReceivedPoint(32));
        OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-10);
        Menu(1);
        Menu(2);
        Assert.Equal(160, OS_GameplayClass.Upgrade.GemManager.GetRedGems());
        Assert.Equal(991, OS_GameplayClass.Upgrade.Achievements.GetStatus_ElapsePoint(32));
        Assert.Equal(1010, OS_GameplayClass.Upgrade.Achievements.GetStatus_ElapsePoint(33));
    }

    // Lead: a daily bonus box that gives a tool asks that tool's shop counter to refresh. The first box gives
    // extra health, so the health counter must show the new count.
    [Fact]
    public void DailyBonusToolBoxRefreshesTheShopCounterOfTheToolItGave()
    {
        MapWithGemCounter();
        ToolShop shop = new ToolShop(new[] { 0, 2 }, new[] { 350, 80 }, new[] { 0, 0 });
        GameObject bonusGo = new GameObject("DailyBonus");
        bonusGo.SetActive(false);
        DailyBonus bonus = bonusGo.AddComponent<DailyBonus>();
        bonus.daysCounter = 3;
        bonus.dailyBonus = new[] { new dBonus(), new dBonus(), new dBonus() };
        bonus.dailyBonusBoxTexture = new[] { new dBonusTex { bonusCollect = new Vector2(1f, 1f) } };
        bonus.earnpointTrans = new GameObject("BoxPrize");
        bonus.earnpointTrans.AddComponent<Renderer>();
        bonus.collectText = Label("Collect");
        bonus.collectRoot = new GameObject("CollectRoot");
        bonus.rootBonus = new GameObject("Boxes");
        ItemsSelectionScript box = Item(new GameObject("Box0"), 1011, 0);
        box.target = bonusGo;
        box.gameObject.SetActive(true);
        Tap(box.gameObject);

        Assert.Equal(1, OS_GameplayClass.Upgrade.GameExtraTools.LoadExtraToolsNumber("ExtraHealth", 0));
        Assert.Equal("1", shop.items[0].textMan.text);
        Assert.Equal(0, OS_OnlineClass.ArenaMode.collectGemsNumber);
    }

    // The levels map with the gem counter its GameManager writes the red gems to.
    private static PersianTextFixed MapWithGemCounter()
    {
        Menu();
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = "";
        Menu(2);
        GameManager.gManager.gemHUD = Label("GemsCounter");
        EngineHost.RunFrames(2);
        return GameManager.gManager.gemHUD;
    }

    // One upgrade tile with its frame, lock icon, level counter and buy button.
    private static GameUpgradeInfoSystem UpgradeTile(OS_GameplayClass.itemsUp type, int upIDB)
    {
        GameObject go = new GameObject("UpgradeTile");
        go.SetActive(false);
        GameUpgradeInfoSystem tile = go.AddComponent<GameUpgradeInfoSystem>();
        tile.itemsType = type;
        tile.upIDB = upIDB;
        tile.itemsUpgradeFrame = Child("_Frame", go.transform).transform;
        tile.itemsUpgradeLockIcon = Child("_Lock", go.transform).transform;
        tile.itemsUpgradeCount = Label("_Count", go.transform);
        tile.itemsUpgradeAccess = Child("_Buy", go.transform).transform;
        go.SetActive(true);
        return tile;
    }

    private static AchievementManager Achievements(GameObject go, bool received)
    {
        AchievementManager a = go.AddComponent<AchievementManager>();
        a.receivedItems = received;
        a.achievementTextures = Enumerable.Range(0, 8).Select(i => new Texture()).ToArray();
        if (!received)
        {
            a.achieveRoot = Child("Rows", go.transform);
            a.achievePickText = Label("Picked", go.transform);
        }
        return a;
    }

    // One achievement row with the parts AchievementManager fills by name.
    private static void AchievementRow(GameObject parent)
    {
        GameObject row = Child("AchievementRow", parent.transform);
        row.AddComponent<ItemsSelectionScript>().id = -1;
        Child("_EarnpointIcon", row.transform).AddComponent<Renderer>();
        foreach (string n in new[] { "main_star_a", "progressBar", "elapsePoint" }) Child(n, row.transform);
        foreach (string n in new[] { "_TextTitle", "_AchieveCounter", "_EarnpointNumber", "_AchieveText", "_TitleAchieve" }) Label(n, row.transform);
    }

    // The tool shop: ShopManager over tool items (id 600) with their price, lock and gem parts, the buy effect,
    // and a list item (id 502) on the shop's scroll bar.
    private sealed class ToolShop
    {
        public readonly GameObject root;
        public readonly ItemsSelectionScript[] items;
        public readonly ScrollBarManager scroll;

        public ToolShop(int[] tools, int[] prices, int[] unlockOnLevel)
        {
            root = new GameObject("ToolShop");
            root.SetActive(false);
            GameObject effect = Child("BuyEffect", root.transform, false);
            effect.AddComponent<ParticleSystem>();
            items = new ItemsSelectionScript[tools.Length];
            ShopManager shop = Child("Tools", root.transform).AddComponent<ShopManager>();
            shop.shopController = new shopMan[tools.Length];
            for (int i = 0; i < tools.Length; i++)
            {
                shop.shopController[i] = new shopMan { gemsPrice = prices[i], unlockOnLevel = unlockOnLevel[i] };
                items[i] = Item(Child("Tool" + tools[i], shop.transform), 600, tools[i]);
                items[i].target = effect;
                items[i].textMan = Label("_Count", items[i].transform);
                Label("_GemsPrice", items[i].transform);
                Child("_LockTools", items[i].transform);
                Child("_GemsID", items[i].transform);
            }
            scroll = Child("Scroll", root.transform, false).AddComponent<ScrollBarManager>();
            GameObject list = new GameObject("List");
            list.transform.SetParent(root.transform);
            Item(list, 502).target = scroll.gameObject;
            list.SetActive(true);
            root.SetActive(true);
            EngineHost.RunFrames(tools.Length + 3);
        }
    }
}
