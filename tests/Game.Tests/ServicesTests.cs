using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Soomla.Store;
using Soomla.Store.Example;
using Xunit;

// The gem shop with the store, cloud save, ads, rate the app, Persian text, analytics.
// The store, Play Games and the ad network are stand-ins with static state: each test sets the game's own flags it
// relies on and measures from what it finds, never from a count another test may have left.
public class ServicesTests : EngineTest
{
    private const string Package = "com.evrevio.battlefishtd";
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter consoleOut = Console.Out;

    public ServicesTests()
    {
        Console.SetOut(log);
    }

    public override void Dispose()
    {
        Console.SetOut(consoleOut);
        MarketManager.gameMarketID = 0;
        base.Dispose();
    }

    // The menu with the store, the Play Games managers and the ad plugin, nobody signed in to Play Games yet.
    private static void StartMenu()
    {
        OS_GameplayClass.gameTest = false;
        MarketManager.gameMarketID = 0;
        GoogleGameSave.connectToGoogleAcount = false;
        GoogleGameSave.failedToConnect = false;
        GoogleGameSave.fullLoadData = false;
        GoogleGameSave.contentLoadInGoogle = string.Empty;
        EngineHost.LoadFirstScene();
        EngineHost.RunFrames(5);
        Assert.Equal(1, Application.loadedLevel);
    }

    private static ItemsSelectionScript Button(int id, int mode, int number)
    {
        ItemsSelectionScript button = new GameObject("Button" + id).AddComponent<ItemsSelectionScript>();
        button.id = id;
        button.mode = mode;
        button.number = number;
        button.target = new GameObject("Panel" + id);
        EngineHost.RunFrames(1);
        return button;
    }

    private static void Tap(Component button)
    {
        EngineHost.Tap(button.gameObject);
        EngineHost.RunFrames(2);
    }

    private static int RedGems()
    {
        return OS_GameplayClass.Upgrade.GemManager.GetRedGems();
    }

    private string LastOpenedUrl()
    {
        return log.ToString().Split('\n').Last(l => l.StartsWith("[OpenURL] ")).Substring(10).TrimEnd('\r');
    }

    // A pack bought from the shop ends unpaid and grants nothing; the store's paid report is
    // granted, with its order id and token where the server report reads them; a forged payload is refused.
    // Each step sends its shop event to analytics.
    [Fact]
    public void GemPackEndsUnpaidUntilThePurchaseIsPaidAndAForgedPayloadIsRefused()
    {
        StartMenu();
        int red = RedGems();
        int hits = Analytics.gua.sentHits.Count;

        Tap(Button(500, 1, 1));
        Assert.Equal(red, RedGems());

        StoreInventory.CompletePurchaseForTest(MuffinRushAssets.GEMS_A_PACK.ItemId, "osb_pur_en", "GPA.0001", "token-0001");
        Assert.Equal(red + 1500, RedGems());
        Assert.StartsWith("OrderId: GPA.0001 \nPurchaseToken: token-0001 \n", OS_Purchase.gemsPurchaseEvents);

        StoreInventory.CompletePurchaseForTest(MuffinRushAssets.GEMS_B_PACK.ItemId, "forged", "GPA.0002", "token-0002");
        Assert.Equal(red + 1500, RedGems());

        Assert.Equal(new[] { "PurchaseStarted", "PurchaseCancelled", "a_redgems", "PaymentSuccessful", "PaymentFailed" },
            Analytics.gua.sentHits.Skip(hits).Where(h => h.category == "Shop").Select(h => h.action));
    }

    // After signing in from the menu, a save writes data.dat and the Play Games saved game; on a device with
    // cleared preferences, signing in brings the saved values back.
    [Fact]
    public void CloudSaveWritesTheSavedGameAndBringsItBackOnClearedPreferences()
    {
        StartMenu();
        GameManager.gManager.GoogleConnectStart();
        Assert.True(EngineHost.RunUntil(() => GameManager.gManager && GameManager.gManager.googleConnectText.text == "Sign Out", 5));
        EngineHost.RunFrames(5);

        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("CloudTest", 4321);
        GameManager.SaveGameToGoogle();
        EngineHost.RunFrames(5);
        string local = File.ReadAllText(Path.Combine(dataDir, "data.dat"));
        Assert.Contains("CloudTest", local);
        Assert.Equal(local, File.ReadAllText(Path.Combine(dataDir, "SavedGames", "lantelin_autosave_test2.dat")));

        File.Delete(Path.Combine(dataDir, "data.dat"));
        PlayerPrefs.DeleteAll();
        EngineHost.Reset();
        StartMenu();
        Assert.Equal(0, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("CloudTest", 0));

        GameManager.gManager.GoogleConnectStart();
        Assert.True(EngineHost.RunUntil(() => GameManager.gManager && GameManager.gManager.googleConnectText.text == "Sign Out", 5));
        EngineHost.RunFrames(5);
        Assert.Equal(4321, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("CloudTest", 0));
    }

    // The menu's ad plugin creates the banner and, every few calls, shows an interstitial; once enough
    // gems were bought the banner is turned off and no interstitial is shown any more.
    [Fact]
    public void AdsShowUntilEnoughGemsWereBought()
    {
        StartMenu();
        ir.adad.client.AdadUnityPlugin ads = ir.adad.client.AdadUnityPlugin.getInstance();
        Assert.Contains("Banner ad loaded", log.ToString());
        int shown = ads.InterstitialsShown;
        for (int i = 0; i < 15; i++)
        {
            MarketManager.BigBannerSupport();
            EngineHost.RunFrames(1);
        }
        Assert.Equal(shown + 1, ads.InterstitialsShown);

        StoreInventory.CompletePurchaseForTest(MuffinRushAssets.GEMS_A_PACK.ItemId, "osb_pur_en", "GPA.0003", "token-0003");
        MarketManager.BannerSupport(true, 0);
        Assert.False(ads.BannerVisible);
        for (int i = 0; i < 30; i++)
        {
            MarketManager.BigBannerSupport();
            EngineHost.RunFrames(1);
        }
        Assert.Equal(shown + 1, ads.InterstitialsShown);
    }

    // After the start the banner is shown, and a later request to show it shows it again.
    [Fact]
    public void BannerShowsAfterTheStart()
    {
        StartMenu();
        ir.adad.client.AdadUnityPlugin ads = ir.adad.client.AdadUnityPlugin.getInstance();
        Assert.True(ads.BannerVisible);
        MarketManager.BannerSupport(false, 0);
        MarketManager.BannerSupport(true, 0);
        Assert.True(ads.BannerVisible);
    }

    // The rate button opens the chosen market's app page, and once rated that market's comment page.
    [Fact]
    public void RateButtonOpensEachMarketsAppPageThenItsCommentPage()
    {
        StartMenu();
        ItemsSelectionScript rate = Button(512, 0, 0);
        string[][] pages =
        {
            new[] { "market://details?id=" + Package, "market://details?id=" + Package },
            new[] { "myket://details?id=" + Package, "myket://comment?id=" + Package },
            new[] { "iranapps://app/" + Package, "iranapps://app/" + Package + "?a=comment&r=5" },
        };
        for (int market = 0; market < pages.Length; market++)
        {
            MarketManager.gameMarketID = market;
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_rateX", 0);
            Tap(rate);
            Assert.Equal(pages[market][0], LastOpenedUrl());
            Tap(rate);
            Assert.Equal(pages[market][1], LastOpenedUrl());
        }
        Assert.False(rate.target.activeSelf);
    }

    // In the Persian game a Persian line is shown in joined letter forms (lam-alef as one), right to left,
    // with Persian digits; an English line beside it stays as written.
    [Fact]
    public void PersianLineIsShapedInDisplayOrderAndAnEnglishLineIsUnchanged()
    {
        OS_ProcessorStatic.Fonts.languageID = 0;
        GameObject label = new GameObject("Label");
        label.SetActive(false);
        TextMesh mesh = label.AddComponent<TextMesh>();
        PersianTextFixed persian = label.AddComponent<PersianTextFixed>();
        persian.persianFixed = new TextAsset("#1\n#1\n#2\n#2\n#3\n#3");
        persian.usePersianNumbers = true;
        persian.text = "\u0633\u0644\u0627\u0645 12|||Level 12";
        label.SetActive(true);
        EngineHost.RunFrames(2);

        Assert.Equal("\u06F1\u06F2 \uFEE1\uFEFC\uFEB3\nLevel 12", mesh.text);
    }
}
