/*
 * Serves as the per-scene controller for the game. The mainMenu and mainMap flags pick the scene's
 * role, and a scene with neither flag set is a playable level. Awake and Start reset the static
 * state shared across scenes, load language, profile and upgrade data, and hand this object's
 * fonts, audio sources, HUD texts and prefabs to static managers. Start also starts timed
 * coroutines for banners, the level label and tower points. Update and FixedUpdate then poll
 * static flags every frame to refresh the HUD, open pop-ups, handle keyboard results and queue
 * cloud saves. A background thread fetches server events, and a coroutine waits for that thread
 * before parsing its JSON result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net;
using System.IO;
using Soomla.Store;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the instance whose Awake ran most recently. Other code reaches this scene's
    /// manager through it, for example Update calls gManager.SetAwardCode.
    /// </summary>
    public static GameManager gManager = null;
    /// <summary>
    /// Index into gameFonts, languageText and achievementText. Awake also stores it as the static
    /// font language, so a value outside those arrays makes Awake throw.
    /// </summary>
    public int lanID;
    /// <summary>
    /// mainMenu and mainMap are meant to be exclusive. Many branches test "!mainMap &amp;&amp;
    /// !mainMenu" to detect a gameplay level, and FixedUpdate returns at once when mainMenu is set.
    /// </summary>
    public bool mainMenu;
    public bool mainMap;

    public gFonts[] gameFonts;
    public GameObject rootTools;
    public textBoxMan textBoxManager;
    public PersianTextFixed processor;
    public Camera[] cameras;
    public AudioSource SFX_Items;
    public AudioSource SFX_Items_b;
    public AudioSource SFX_Shooting;
    public AudioSource SFX_Destroy;
    public AudioSource SFX_Lose;
    public int forcesCount;
    public PersianTextFixed gemRequirementHUD;
    public PersianTextFixed gemHUD;
    public PersianTextFixed waveHUD;
    public PersianTextFixed coinScoreHUD;
    public GameObject healthRootHUD;
    public PersianTextFixed playerHealthHUD;
    public PersianTextFixed levelHUD;
    public GameObject highscoreRoot;
    public GameObject highscoreProgress;
    public PersianTextFixed lastHighscoreHUD;
    public PersianTextFixed highscoreHUD;
    public PersianTextFixed highscoreKillHUD;
    public PersianTextFixed highscoreKillLevelUpHUD;
    public PersianTextFixed highscoreNextKillNumberHUD;
    public PersianTextFixed gemsNumberByKillHUD;
    public GameObject highscoreKillLevelUpRoot;
    public GameObject finishLevel;
    public GameObject musicPrefab;
    public Texture lockTexture;
    /// <summary>
    /// Holds the music object for this scene. Start fills it either with an object already in the
    /// scene that has the prefab's name or with a new instance, so two copies of the music are not
    /// created.
    /// </summary>
    private GameObject musicPrefabTrans;
    public GameObject towerPointSelection;
    public GameObject towerSelection;
    public tPointLevels blockTowersPoints;
    public pIcons[] powersIcons;
    public GameObject[] weatherController;

    public TextAsset[] upgradeAssets;
    public TextAsset enemiesAssets;
    public TextAsset[] infosAssets;
    public TextAsset[] languageText;
    public TextAsset[] achievementText;
    public GameObject newTowersInfo;
    public Texture[] achievementTextures;
    public GameObject activeAchievements;
    public GameObject MessageManager;
    public GameObject mainShopPrefab;
    public static bool onBillingSupported = false;
    public GameObject canUpgrade;
    public PersianTextFixed upgradeCounter;
    public soundCon soundManager;

    public GameObject glowOnArena;
    public GameObject[] newUpgrades;
    public iconPackMan[] iconPackManager;
    public GameObject[] newMsgSocial;
    public GameObject gemsPurchaseServer;
    public TextMesh gameTimer;
    public GameObject unlockArena;
    public GameObject unlockGame;
    public GameObject freeGemsCollect;
    public GameObject discountAlarm;
    public PersianTextFixed discountAlarmText;
    public PersianTextFixed allHunterLevel;
    public GameObject gameRate;
    public GameObject gameTelegram;
    public Texture[] gemsTexture;
    public UnityEngine.UI.Text googleConnectText;
    public GameObject StoreEvents;
    public GameObject CoreEvents;
    public xmlc xmlData;
    /// <summary>
    /// Static request flag for a cloud save. Update clears it and starts SaveGameToGoogleSlow, so
    /// many requests in one frame lead to a single delayed save.
    /// </summary>
    public static bool reSaveToGoogle;

    /// <summary>
    /// Latches after the first discount check on the main map, so the discount alarm is set up at
    /// most once per scene.
    /// </summary>
    private bool discountAlarmActive = false;

    /// <summary>
    /// Set on the first FixedUpdate that sees the level completed and cleared again when it is no
    /// longer completed. This keeps LevelIsSuccessfully from starting more than once.
    /// </summary>
    private bool levelIsSuccessfullyWait = false;
    private GameObject activeAchievePrefab;

    /// <summary>
    /// Written by the background ConnectToServer thread and read by ConnectUpdate only after that
    /// thread has ended. It stays null when the request fails.
    /// </summary>
    private string jsonData;
    private System.Threading.Thread threadConnect;
    /// <summary>
    /// Parsed server event data. It is static, so it survives scene changes and can be read through
    /// getStartupClass.
    /// </summary>
    private static mServer startupServerClass;
    /// <summary>
    /// Time taken from the server's HTTP Date header, in UTC. When the request fails, the device's
    /// local time is used instead.
    /// </summary>
    public static DateTime serverDateTime;

    /// <summary>
    /// Makes the main-map social and discount checks in Update run only once after the server
    /// reports new messages.
    /// </summary>
    private bool checkingNewMessage;
    /// <summary>
    /// Makes the players-online panel fill only once, the first time a count above zero arrives.
    /// </summary>
    private bool playersOnlineCheck;
    public GameObject playersOnlineRoot;
    public PersianTextFixed playersOnlineNumber;

    /// <summary>
    /// Ensures the shop-timer animation is switched on only once.
    /// </summary>
    private bool alarmInDiscounts;

    /// <summary>
    /// bannerCheck is true while a BannerManager run is waiting. bannerCheckLoop says whether
    /// FixedUpdate may start another run, and bannerCheckCounter counts finished runs to cap those
    /// restarts.
    /// </summary>
    private bool bannerCheck;
    private bool bannerCheckLoop;
    private int bannerCheckCounter;

    public float timeSpeed = 1f;

    /// <summary>
    /// Toggles cloud sign-in. When not connected it clears the connection flags and starts both
    /// save and load managers. When connected it signs out and clears the cached cloud content.
    /// Both paths reset the "expc" preference to 0.
    /// </summary>
    public void GoogleConnectStart()
    {
        googleConnectText.text = "Connecting...";
        // The label shows "Connecting..." first and is only set back to "Sign In" on the sign-out
        // path, so on sign-in the label is left for other code to update.
        if (GoogleGameSave.connectToGoogleAcount == false)
        {
            //sign in
            PlayerPrefs.SetInt("expc", 0);
            // The flags are cleared before StartUp is called, so the connection begins from a
            // known state even after an earlier failed attempt.
            GoogleGameSave.connectToGoogleAcount = false;
            GoogleGameSave.failedToConnect = false;
            GoogleGameSave.fullLoadData = false;
            GoogleGameSave._mainGoogleGameSave.StartUp();
            GoogleLoadManager._googleManager.StartUp();
        }
        else
        {
            //sign out
            GoogleGameSave._mainGoogleGameSave.Singout();
            googleConnectText.text = "Sign In";

            GoogleGameSave.connectToGoogleAcount = false;
            GoogleGameSave.failedToConnect = false;
            GoogleGameSave.contentLoadInGoogle = null;
            GoogleGameSave.fullLoadData = false;
            PlayerPrefs.SetInt("expc", 0);
        }
    }

    void GetMainServerName()
    {
    }

    /// <summary>
    /// Static, so the resolution change runs only once per application run, even though every
    /// scene's Awake calls StartupGame.
    /// </summary>
    private static bool runOnceOnStartup;
    /// <summary>
    /// Scales the screen down so the width is at most 1280 while keeping the aspect ratio. It tries
    /// divisors 1.0, 1.1 and so on up to 2.9, and uses the first one that brings the width to 1280
    /// or below.
    /// </summary>
    public void StartupGame() {
        if (runOnceOnStartup) return;
        int w = Screen.width, h = Screen.height;
        // Example: 1920x1080 fails the test for ratios 1.0 to 1.4. At 1.5 it gets 1920/1.5 = 1280,
        // so the screen becomes 1280x720. A width above 2.9 × 1280 (about 3712) leaves the loop
        // with no match and keeps the native size.
        for (int i = 0; i < 20; ++i) {
            float ratio = 1.0f + i * 0.1f;
            if (w / ratio <= 1280) {
                w = (int)(w / ratio);
                h = (int)(h / ratio);
                break;
            }
        }
        // Requests fullscreen at the new size, with 50 as the preferred refresh rate.
        Screen.SetResolution(w, h, true, 50);
        runOnceOnStartup = true;
    }

    /// <summary>
    /// Order matters here. The language files are read before LoadAllData, because later steps take
    /// text from them, and the fonts are chosen only after that. The static audio and HUD
    /// references are assigned before Start runs.
    /// </summary>
    void Awake(){

        StartupGame();

        // Registered before any other setup, so code reached from the rest of Awake can already
        // use gManager.
        GameManager.gManager = this;

        OS_GameplayClass.Upgrade.GameInfo.SaveStringStatic("_hkgmtotal", string.Empty);
        OS_GameplayClass.Upgrade.GameInfo.SaveString("_hkgm", string.Empty);


        // Checks the rate prompt half a second after the scene loads.
        Invoke("GameRateShow", 0.5f);
        if (mainMenu)
        {
            if (GoogleGameSave.connectToGoogleAcount)
            {
                //connected to google
                googleConnectText.text = "Sign Out";    
            }
            else
            {
                googleConnectText.text = "Sign In";  
            }            
        }


        OSAndroidPlugin.AndroidClass.appPackageName = "com.evrevio.battlefishtd";
        // Profiles are reloaded only in the main menu. Every other scene instead loads the
        // selected profile a few lines below.
        if (mainMenu) OS_GameplayClass.Upgrade.GameInfo.ReloadProfiles();
       
        OS_OnlineClass.ServerUpdate.playersOnline = 0;
        OS_ProcessorStatic.MessageManager.allowMessageShow = false;
        OS_OnlineClass.ServerUpdate.msgTextUpdateActive = false;

        if (mainMap)
        {
            // Called here with false on the main map. Start calls it again with true.
            OS_GameplayClass.Upgrade.UpgradeNumberRestart(false);
        }
        GetMainServerName();

        if (lockTexture)
        {
            OS_ProcessorStatic.TextureStore.lockTexture = lockTexture;
        }

        //game language
        OS_ProcessorStatic.Fonts.languageID = this.lanID;
        if (mainMenu)
        {
            OS_Purchase.donateGemsActive = false;
            OS_GameplayClass.dailyNotification = false;
        }

        this.lanID = OS_ProcessorStatic.Fonts.languageID;
        // Loads the profile chosen by profileSelectionID, so the level and map scenes work on that
        // profile's saved data.
        if (!mainMenu) OS_GameplayClass.Upgrade.GameInfo.LoadProfile(OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID);
        // The shop instance is stored statically and created only when none exists yet. Its
        // toolsShop flag is true only on the main map, and the main menu forces it to false.
        if (mainShopPrefab && !OS_ListScores.mainShopGemsTrans)
        {
            OS_ListScores.mainShopGemsTrans = (GameObject)Instantiate(mainShopPrefab);
            OS_ListScores.mainShopGemsTrans.GetComponent<ShopController>().toolsShop = mainMap;
            if (mainMenu)
            {
                OS_ListScores.mainShopGemsTrans.GetComponent<ShopController>().toolsShop = false;
            }
            if (mainMap)
            {
                // Finds the "_SceneOptimization_Hide" and "_SceneOptimization_Show" objects under
                // "___GameOptimization", including inactive ones. If a name occurs more than once,
                // the last match in hierarchy order is used.
                GameObject getGameOptimization = GameObject.Find("___GameOptimization");
                if (getGameOptimization)
                {
                    GameObject whenDisableThisComponent_deActive = null;
                    GameObject whenDisableThisComponent_active = null;
                    Transform[] getAllTrans = getGameOptimization.GetComponentsInChildren<Transform>(true);
                    foreach (Transform getTrans in getAllTrans)
                    {
                        if (getTrans.gameObject.name == "_SceneOptimization_Hide")
                        {
                            whenDisableThisComponent_deActive = getTrans.gameObject;
                        }
                        if (getTrans.gameObject.name == "_SceneOptimization_Show")
                        {
                            whenDisableThisComponent_active = getTrans.gameObject;
                        }
                    }
                    // Adds an InfoTabScript to the shop instance. The hide object goes into
                    // displayTrans, the show object into whenDisableThisComponent_active, and
                    // hideTrans gets a one-slot array left empty.
                    OS_ListScores.mainShopGemsTrans.AddComponent<InfoTabScript>();
                    InfoTabScript getScript;
                    getScript = OS_ListScores.mainShopGemsTrans.GetComponent<InfoTabScript>();
                    getScript.canEnable = true;
                    getScript.hideTrans = new GameObject[1];
                    getScript.displayTrans = new GameObject[1];
                    getScript.displayTrans[0] = whenDisableThisComponent_deActive;
                    getScript.whenDisableThisComponent_active = new GameObject[1];
                    getScript.whenDisableThisComponent_active[0] = whenDisableThisComponent_active;
                }
            }
        }

        AudioListener.pause = false;

        //game level in info
        OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", (Application.loadedLevel - 3).ToString());
        // These marker objects are checked in order, so when more than one exists, the highest
        // star number found wins.
        if (GameObject.Find("_StartLevelController_Star_1")) OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", "1");
        if (GameObject.Find("_StartLevelController_Star_2")) OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", "2");
        if (GameObject.Find("_StartLevelController_Star_3")) OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", "3");
        //read language
        ReadAllLanguage();
        //game data load
        LoadAllData();

        OS_ProcessorStatic.Fonts.publicFont = gameFonts[lanID].mainFont;
        OS_ProcessorStatic.Fonts.publicMaterial = gameFonts[lanID].mainMaterial;


        //en font
        int getLanID = lanID;
        if (lanID == 0) 
        {
            getLanID = 1;
        }
        if (lanID == 1)
        {
            getLanID = 0;
        }
        OS_ProcessorStatic.Fonts.publicFont_en = gameFonts[getLanID].mainFont;
        OS_ProcessorStatic.Fonts.publicMaterial_en = gameFonts[getLanID].mainMaterial;

        OS_GameplayClass.SFX_Manager.sfxSource_items = SFX_Items;
        OS_GameplayClass.SFX_Manager.sfxSource_items_b = SFX_Items_b;
        OS_GameplayClass.SFX_Manager.sfxSource_shoting = SFX_Shooting;
        OS_GameplayClass.SFX_Manager.sfxSource_destroy = SFX_Destroy;
        OS_GameplayClass.SFX_Manager.sfxSource_lose = SFX_Lose;
        
        ScreenOption();

        // Needs an object tagged "player" in the scene. Otherwise mainPlayer is set to null.
        OS_GameplayClass.NpcClass.mainPlayer = GameObject.FindWithTag("player");

        if (towerPointSelection || towerSelection)
        {
            // Runs only when at least one of the two tower selection objects is assigned.
            StartCoroutine(OS_ProcessorStatic.AllTowersStation(towerPointSelection, towerSelection));
        } 

        // On the map and in the menu, weather 0 is turned on once UnlockNormalMode reaches 5. Any
        // index used here must exist in weatherController.
        if (mainMap || mainMenu)
        {
            OS_Purchase.donateGemsActive = false;
            if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 5)
            {
                weatherController[0].SetActive(true);
            }
        }

        // Because && binds tighter than ||, this means levels 1 to 5, level 8, or level 22.
        if (
            OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") >= 1 && OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") <= 5
            || (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") == 8 || OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") == 22)
            )
        {
            weatherController[0].SetActive(true);
        }
        // Levels 11 to 16, or level 23 and above, turn on weather 1. No shown level turns on both
        // weather 0 and weather 1.
        if (
            OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") >= 11 && OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") <= 16
             || OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") >= 23
            )
        {
            weatherController[1].SetActive(true);
        }
        // Level modes above 3 show the highscore panel. FixedUpdate fills that panel's texts for
        // the same modes.
        if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID > 3 && highscoreRoot)
        {
            highscoreRoot.SetActive(true);
        }
    }


    /// <summary>
    /// Shows the rate prompt only after more than one normal level is unlocked and when the
    /// "_rateX" counter is at 3 or more. A stored value of -999 turns the prompt off for good.
    /// </summary>
    private void GameRateShow()
    {
        if (gameRate == null)
            return;
        Debug.Log("xxxxxxxxxxxxxxxxxxxxx");
        
        if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") <= 1)
            return;
        if (OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_rateX", 0) == -999)
            return;
        if (OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_rateX", 0) >= 3)
        {
            gameRate.SetActive(true);
            // The integer Random.Range treats the maximum as exclusive, so Range(-1, 0) always
            // stores -1. The counter must climb back to 3 before the prompt can show again.
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_rateX", UnityEngine.Random.Range(-1, 0));
        }
    }
    /// <summary>
    /// Rebuilds the store and core event objects. It destroys any existing copies, waits a quarter
    /// second so those destructions take effect, then makes new instances from the prefabs.
    /// </summary>
    public IEnumerator BuildGameCoreStore()
    {
        GameObject sEvent = GameObject.Find("StoreEvents");
        GameObject cEvent = GameObject.Find("CoreEvents");
        Debug.Log(sEvent + " , " + cEvent);
        if (sEvent)
            Destroy(sEvent);
        if (cEvent)
            Destroy(cEvent);


        // Without this wait, the old objects would still be present in the same frame the new ones
        // are created.
        yield return new WaitForSeconds(0.25f);
        sEvent = null;
        cEvent = null;
        sEvent = Instantiate(StoreEvents, Vector3.zero, default(Quaternion)) as GameObject;
        // Renaming removes Unity's "(Clone)" suffix, so the Find calls at the top can locate these
        // objects on a later call, as long as the prefab names match.
        sEvent.name = StoreEvents.name;
        cEvent = Instantiate(CoreEvents, Vector3.zero, default(Quaternion)) as GameObject;
        cEvent.name = CoreEvents.name;

        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Returns the item's cost. For a virtual-item purchase this is the amount of the other virtual
    /// currency; otherwise it is the store price of the market item.
    /// </summary>
    public double GetPrice(string itemId)
    {
        double price = 0;

        PurchasableVirtualItem e = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
        // The check compares exact runtime types, so only PurchaseWithVirtualItem itself takes
        // this branch. Every other purchase type is cast to PurchaseWithMarket below.
        if (e.PurchaseType.GetType() == typeof(PurchaseWithVirtualItem))
        {
            PurchaseWithVirtualItem pvi = (PurchaseWithVirtualItem)e.PurchaseType;
            price = pvi.Amount;
        }
        else
        {
            PurchaseWithMarket pwm = (PurchaseWithMarket)e.PurchaseType;
            price = pwm.MarketItem.Price;
        }

        return price;
    }

    private void CheckingLockGameHacking()
    {
    }

    /// <summary>
    /// Resets the shared flags for pause, time scale, save-me and the message box that an earlier
    /// scene may have left set. After that, levels and the map load powers, towers and
    /// achievements, while the main menu clears the build flags and reloads highscores.
    /// </summary>
    void LoadAllData(){

        OS_GameplayClass.SFX_Manager.pauseGame = false;
        OS_GameplayClass.Time.timeScale = 1.0f;
        OS_GameplayClass.SaveMeEnableForChallenges = false;
        OS_GameplayClass.SaveMeEnable = false;
        OS_GameplayClass.SaveMeCancel = false;
        OS_GameplayClass.levelIsCompleted = false;
        OS_ProcessorStatic.MessageManager.msgActive = false;
        OS_ProcessorStatic.MessageManager.msgTrue = false;
        OS_ProcessorStatic.MessageManager.activeMode = false;
        OS_ProcessorStatic.MessageManager.shopActive = false;
        OS_ProcessorStatic.MessageManager.windowsOpen = false;
        OS_ProcessorStatic.MessageManager.gemNumber = 0;
        
        // Set before GetRedGems is called, so the gem count is read with entry enabled.
        OS_GameplayClass.Upgrade.GemManager.gemsEntry = true;

        OS_GameplayClass.Upgrade.GemManager.GetRedGems();
        // The message box prefab and its sound go into MessageManager before any later step can
        // show a message.
        OS_ProcessorStatic.MessageManager.BuildMessage(MessageManager, soundManager.audioMassage);

        // This branch covers both the main map and gameplay levels.
        if (!mainMenu)
        {
            //hack for arena
            if (OS_OnlineClass.ArenaMode.arenaFightMode == 1 && healthRootHUD) healthRootHUD.SetActive(false);

            // Registers power slots 0, 1, 2 and 4 with their settings. GetTotalPowers runs
            // afterwards, so it sees all of them.
            OS_GameplayClass.Upgrade.Powers.PowersClass.SetPowersClass(0, false, "MeatPower", 1, 26, 3.0f, -5, 10);
            OS_GameplayClass.Upgrade.Powers.PowersClass.SetPowersClass(1, false, "MeatHP", 0, 26, 2.0f, -10, 10);
            OS_GameplayClass.Upgrade.Powers.PowersClass.SetPowersClass(2, false, "HelicopterPower", 1, 26, 2.0f, 150, 60);
            OS_GameplayClass.Upgrade.Powers.PowersClass.SetPowersClass(4, false, "EquipmentsPower", 0, 26, 2.6f, 50, 15);

            // Must follow the SetPowersClass calls above, because it works on the slots they
            // register.
            OS_GameplayClass.Upgrade.Powers.PowersClass.GetTotalPowers();

            //extra towers
            OS_GameplayClass.Upgrade.GameExtraTools.GetAllExtraTools();
            
            OS_GameplayClass.Upgrade.GemManager.GetStoreGems();

            OS_GameplayClass.Upgrade.LevelsStatus.GetMaxUnlockLevels();
            OS_GameplayClass.Upgrade.LevelsStatus.CheckUnlockModes();

            OS_GameplayClass.Upgrade.TowerHealth.GetTowersInfo();
            OS_GameplayClass.Upgrade.Powers.Meats.GetTowersInfo();
            OS_GameplayClass.DragItems.GetTowersInfo(0);
            OS_GameplayClass.DragItems.GetTowersInfo(1);
            OS_GameplayClass.Upgrade.Powers.IceCube.GetTowersInfo();
            OS_GameplayClass.Upgrade.Powers.RainOfFire.GetTowersInfo();
            OS_GameplayClass.DragItems.GetTowersInfo(0);
            OS_GameplayClass.DragItems.GetTowersInfo(1);
            OS_GameplayClass.Upgrade.Tanks.GetTowersInfo(0);
            OS_GameplayClass.Upgrade.Tanks.GetTowersInfo(1);
            OS_GameplayClass.Upgrade.Machinegun.GetTowersInfo(0);
            OS_GameplayClass.Upgrade.Machinegun.GetTowersInfo(1);
            OS_GameplayClass.Upgrade.Slow.GetTowersInfo(0);
            OS_GameplayClass.Upgrade.Slow.GetTowersInfo(1);
            OS_GameplayClass.Upgrade.Cannon.GetTowersInfo(0);
            OS_GameplayClass.Upgrade.Cannon.GetTowersInfo(1);
            OS_ListScores.HighscoreInTime.StartHighscore();

            // Extra tools unlock once more than four normal levels are unlocked, or when they were
            // purchased. The purchase check comes second, so it can only turn the unlock on.
            if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") > 4) OS_GameplayClass.Upgrade.GameExtraTools.unlockTools = true; else OS_GameplayClass.Upgrade.GameExtraTools.unlockTools = false;
            if (OS_GameplayClass.Upgrade.GameExtraTools.purchaseExtraTools == 1) OS_GameplayClass.Upgrade.GameExtraTools.unlockTools = true;
            if (rootTools)
            {
                rootTools.SetActive(OS_GameplayClass.Upgrade.GameExtraTools.unlockTools);
            }
            // Achievements are built once and the flag is kept. They are built again only after
            // the main menu branch below clears buildAchievements.
            if (!OS_GameplayClass.Upgrade.Achievements.buildAchievements)
            {
                BuildAchievements();
            }

            OS_GameplayClass.Upgrade.Achievements.LevelsAchievementsStore();
            
            if (canUpgrade)
            {
                canUpgrade.SetActive(OS_GameplayClass.Upgrade.canUpgradeByGems);
            }
            if (upgradeCounter)
            {
                // Shows the counter minus one. For example, a counter of 4 shows "+3". Above 10
                // the font is shrunk by 10 points, and the counter is then reset to 0 for the next
                // scene.
                upgradeCounter.text = "+" + (OS_GameplayClass.Upgrade.canUpgradeByGemsCounter - 1);
                if (OS_GameplayClass.Upgrade.canUpgradeByGemsCounter > 10)
                {
                    upgradeCounter.gameObject.GetComponent<TextMesh>().fontSize -= 10;
                }
            }
            OS_GameplayClass.Upgrade.canUpgradeByGemsCounter = 0;
            OS_OnlineClass.ServerUpdate.newMassageIsChecking = false;
            OS_OnlineClass.ServerUpdate.serverFacebookViewID = 0;
            OS_OnlineClass.ServerUpdate.serverVoteViewID = 0;

        }
        else
        {
            // The main menu branch clears buildAchievements so the next map or level rebuilds
            // them. It also resets the arena state through RestartOnLevels before reloading
            // highscores.
            OS_GameplayClass.Upgrade.Achievements.buildAchievements = false;
            OS_OnlineClass.ServerUpdate.newMassageIsChecking = false;
            OS_GameplayClass.Upgrade.HighscoreList.storeHighscore = false;

            RestartOnLevels();

            OS_GameplayClass.Upgrade.HighscoreList.SetHighscores();
            
            OS_OnlineClass.ServerUpdate.serverFacebookViewID = 0;
            OS_OnlineClass.ServerUpdate.serverVoteViewID = 0;
        }

        // The main map also resets arena and tool state. Gameplay levels instead get the delayed
        // arena messages.
        if (mainMap)
        {
            RestartOnLevels();
        }
        if(!mainMap && !mainMenu)
            StartCoroutine(LoadMessagesOnLevels());

        // The helicopter's gem cost is 800 once 20 or more normal levels are unlocked, and 450
        // before that.
        int getTowerLevel = 450;
        if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 20)
        {
            getTowerLevel = 800;
        }
        else
        {
            getTowerLevel = 450;
        }
        OS_GameplayClass.Upgrade.Powers.Helicopter.bulletGemsNeed = getTowerLevel;

        // Marks the helicopter upgrade as new when power slot 2 is below upgrade 2 and at least 10
        // normal levels are unlocked. The checks run left to right, so an empty array or a missing
        // element is skipped before indexing.
        if (newUpgrades.Length > 0 && newUpgrades[0] && OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(2) < 2 && OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 10)
        {
            newUpgrades[0].SetActive(true);
        }


        //highscoreKill
        if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 4)
        {
            OS_ListScores.HighscoreInTime.KillCounter.animRoot = highscoreKillLevelUpRoot;
            OS_ListScores.HighscoreInTime.KillCounter.killLevelUp = highscoreKillLevelUpHUD;
            OS_ListScores.HighscoreInTime.KillCounter.killNextNumber = highscoreNextKillNumberHUD;
            OS_ListScores.HighscoreInTime.KillCounter.collectGemsBykill = gemsNumberByKillHUD;
        }
    }

    /// <summary>
    /// Waits about 1.75 seconds plus a frame so the level is set up, then shows the arena or
    /// coin-rule messages. Arena mode 1 picks one of two messages by IgnoreCollectCoins. Non-arena
    /// levels show a message only when coins are ignored, and arena mode 2 adds its own message.
    /// </summary>
    private IEnumerator LoadMessagesOnLevels()
    {

        yield return new WaitForSeconds(1.75f);
        yield return new WaitForEndOfFrame();
        if (OS_OnlineClass.ArenaMode.arenaFightMode == 1)
        {
            if (OS_GameplayClass.NpcClass.IgnoreCollectCoins)
            {
                OS_ProcessorStatic.MessageManager.ShowMessage(1, 5, 162, 0);
            }
            else
            {
                OS_ProcessorStatic.MessageManager.ShowMessage(1, 5, 163, 0);
            }
        }
        else
        {
            if (OS_GameplayClass.NpcClass.IgnoreCollectCoins)
            {
                OS_ProcessorStatic.MessageManager.ShowMessage(1, 5, 72, 0);
            }
        }
        // This check is separate from the if/else above, so it can add a second message after the
        // first one.
        if (OS_OnlineClass.ArenaMode.arenaFightMode == 2)
        {
            OS_ProcessorStatic.MessageManager.ShowMessage(1, 5, 71, 0);
        }
    }

    /// <summary>
    /// Puts coin collection, arena mode, arena tools and the revenge profile back to their defaults
    /// so that no arena state carries over into normal play.
    /// </summary>
    private void RestartOnLevels()
    {
        OS_GameplayClass.NpcClass.IgnoreCollectCoins = false;
        OS_OnlineClass.ArenaMode.arenaFightMode = 0;
        OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.ClearTools();
        OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeProfileID", "0");
        OS_OnlineClass.ArenaMode.RevengeManager.Restart();
    }



    /// <summary>
    /// Clears the achievement list and registers each entry in a fixed sequence. Some goal and
    /// reward numbers are offset by OS_ListScores.gameIsHackID. After that, it sets the built flags
    /// and stores tower and helicopter progress before checking and saving.
    /// </summary>
    private void BuildAchievements()
    {
        OS_GameplayClass.Upgrade.Achievements.RestartAchievements();
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 30, 1, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(1, 5, 1000 + OS_ListScores.gameIsHackID, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(1, 5, 500, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(1, 5, 500, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(1, 5, 500, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 300, 30, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 700, 30, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 200, 500, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 500, 300, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 1000, 300, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 1200, 10, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 500, 140000 + OS_ListScores.gameIsHackID, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 200, 5, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(4, 5000, 10, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(4, 20000, 20, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(5, 5, 20, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(6, 10, 200, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(4, 4000 + OS_ListScores.gameIsHackID, 6, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(4, 10000 + OS_ListScores.gameIsHackID, 13, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(4, 20000 + OS_ListScores.gameIsHackID, 19, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(4, 2, 10000 + OS_ListScores.gameIsHackID, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(4, 5, 100000 + OS_ListScores.gameIsHackID, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(4, 25, 2000000 + OS_ListScores.gameIsHackID, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(7, 5, 1000, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(2, 2, 400, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(3, 25, 400, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 100, 1, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 150, 1, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 400, 1, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 400, 1, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 1500, 35, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 1500, 35, false);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 50, 1000 - OS_ListScores.gameIsHackID, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 100, 7000 - OS_ListScores.gameIsHackID, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 200, 20000 - OS_ListScores.gameIsHackID, true);
        OS_GameplayClass.Upgrade.Achievements.SetAchievements(0, 850, 100000 - OS_ListScores.gameIsHackID, true);

        // This flag stops LoadAllData from running the build again until the main menu clears it.
        OS_GameplayClass.Upgrade.Achievements.buildAchievements = true;
        OS_GameplayClass.Upgrade.Achievements.canSwichAchievements = true;

        OS_GameplayClass.Upgrade.Achievements.TowersAchievementsStore();
        OS_GameplayClass.Upgrade.Achievements.PowerHelicopterAchievementsStore();
        OS_GameplayClass.Upgrade.Achievements.CheckingAchievements();
        OS_GameplayClass.Upgrade.HighscoreList.SetHighscores();
    }


    /// <summary>
    /// Each language table is read once per run, guarded by its own fullLoaded flag. The second
    /// table comes from languageText[lanID + 2], which must be within the array's bounds; the null
    /// check only skips an unassigned asset.
    /// </summary>
    private void ReadAllLanguage()
    {
        if (!OS_GameplayClass.LanguagesTextAssets.fullLoaded)
        {
            OS_GameplayClass.LanguagesTextAssets.ReadAll(languageText[lanID]);
        }

        if (!OS_GameplayClass.LanguagesTextAssets2.fullLoaded && languageText[lanID + 2])
        {
            OS_GameplayClass.LanguagesTextAssets2.ReadAll(languageText[lanID + 2]);
        }

        if (!OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.fullLoaded)
        {
            OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.ReadAll(achievementText[lanID]);
        }
    }


    /// <summary>
    /// True keeps the screen on. False returns control to the system's sleep setting.
    /// </summary>
    private void SleepLightScreen(bool act)
    {
        if (act)
        {
            Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = (int)SleepTimeout.SystemSetting;
        }
    }

    /// <summary>
    /// Runs after every Awake. Levels keep the screen awake while the map and menu do not. Start
    /// then sets up the store, music and level counters, and the map also gets server messages,
    /// purchases and cup accounting. The method ends by triggering a cloud save.
    /// </summary>
    void Start() {

        if(mainMap || mainMenu)
        {
            SleepLightScreen(false);
        }
        else
        {
            SleepLightScreen(true);
        }

        // Shows the free gems button when any of the three counters is zero or below, or when a
        // reward video is available.
        if (freeGemsCollect)
        {
            if (
                OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalza", 0) <= 0 ||
                OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalzb", 0) <= 0 ||
                OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalzc", 0) <= 0 ||
                MarketManager.checkingVideoIsAvailable
                )
            {
                freeGemsCollect.SetActive(true);
            }
        }

        //Build Store
        MarketManager.OnShopInitialize();

        //music             

        if (!musicPrefabTrans)
        {
            // Reuses a music object already in the scene when it has the prefab's name, so a copy
            // is made only when none is found.
            GameObject musicPrefabTrans2 = GameObject.Find(musicPrefab.name);
            if (!musicPrefabTrans2)
            {
                musicPrefabTrans = (GameObject)Instantiate(musicPrefab);
                musicPrefabTrans.name = musicPrefab.name;
            }
            else
            {
                musicPrefabTrans = musicPrefabTrans2;
            }
        }


        StartCoroutine(TowerpointsManager());
        BlockPowersInLevel();

        // Resets the engine time scale, which an earlier pause or speed-up may have left changed.
        Time.timeScale = 1;
        StartCoroutine(StartOnTime());
        OS_GameplayClass.NpcClass.DestroyCurrentEnemys = 0;
        OS_GameplayClass.DragItems.WarriorProgressReset();
        // Resets the wave counter, castle health and meat power, so each level starts from wave 0.
        OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "0");
        OS_GameplayClass.Upgrade.TowerHealth.RestartPower();
        OS_GameplayClass.Upgrade.Powers.Meats.RestartPower();

        OS_GameplayClass.levelIsCompleted = false;
        OS_GameplayClass.finishTrans = finishLevel;

        
        OS_ListScores.StaticGlobalLvlScore(0, 1);

        NewTowersInfoDisplay();
        
        // In gameplay levels, starts the music clip and turns fast play off.
        if (musicPrefabTrans && !mainMap && !mainMenu)
        {
            OS_GameplayClass.SFX_Manager.musicClipRun = true;
            OS_GameplayClass.Upgrade.LevelsStatus.fastGaming = false;
        }

        // Starts the server message fetch only when no check is already running. Otherwise it just
        // raises newMassageIsTrue, so Update handles the pending messages.
        if (mainMap)
        {
            OS_GameplayClass.Upgrade.GemManager.startHackingCheck = true;
            if (!OS_OnlineClass.ServerUpdate.newMassageIsChecking)
            {
                StopCoroutine("GetMessageFromServer");
                StartCoroutine(GetMessageFromServer());
            }
            else
            {
                OS_OnlineClass.ServerUpdate.newMassageIsTrue = true;
            }
            // The map calls this with true, while Awake called it with false.
            OS_GameplayClass.Upgrade.UpgradeNumberRestart(true);
            OS_Purchase.GameDetailServerStore();
            OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = false;
        }
        OS_GameplayClass.Upgrade.GemManager.CheckingGameHack();
        if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 2 && glowOnArena)
        {
            glowOnArena.SetActive(true);
        }
        OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.CheckingMaxEnergy();
        OS_OnlineClass.ArenaMode.LoadAllArena();

        // The static reference keeps the last assigned object. Switching it off and on again on
        // the map reruns its enable logic before the server purchase check.
        if (gemsPurchaseServer)
        {
            Messages.gemsPurchaseServer = gemsPurchaseServer;
        }
        if (Messages.gemsPurchaseServer && mainMap)
        {
            Messages.gemsPurchaseServer.SetActive(false);
            Messages.gemsPurchaseServer.SetActive(true);
            Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().CheckPurchaseFromServer();
        }

        // The menu asks for banner mode 1 to show after the delay. Levels ask for it to be hidden.
        // The map starts no banner coroutine here.
        if (mainMenu)
        {
            StartCoroutine(BannerManager(true, 1, false));
        }
        else if(!mainMap)
        {
            StartCoroutine(BannerManager(false, 0, false));
        }

        // Shows the unlock button only in test builds, with language 1 and profile 1 selected.
        if(OS_GameplayClass.gameTest && OS_ProcessorStatic.Fonts.languageID == 1 && OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 1)
        {
            if (unlockGame)
            {
                unlockGame.SetActive(true);
            }
        }
        

        // Outside the menu, loads the saved "SmeCoins" value as the daily save-me counter.
        if (!mainMenu)
            OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("SmeCoins", 0);

    

        if (mainMap)
        {
            if(unlockArena)
            {
                Debug.Log("UnlockNormalMode: " + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode"));
                // Below 2 unlocked normal levels, the arena button is given item ID 2200 and its
                // selection marker is shown.
                if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") < 2)
                {
                    unlockArena.GetComponent<ItemsSelectionScript>().id = 2200;
                    unlockArena.GetComponent<ItemsSelectionScript>().selectItem.SetActive(true);
                }
            }

            // Lost cups that are still pending are taken from the total once. The chosen hunter
            // level then has its stars set to 0 and is written back, keeping its other stored
            // values.
            if (OS_HunterGameMode.totalLostCups > 0)
            {
                OS_HunterGameMode.totalCups -= OS_HunterGameMode.totalLostCups;
                OS_HunterGameMode.totalLostCups = 0;

                hunterStore getHunterStore_reEnter = new hunterStore();
                // The online level ID is preferred. The offline ID is used when the online one is
                // 0 or less.
                int getSelectID = OS_HunterGameMode.GetHunterDicInt("LevelIDOnline");
                if (getSelectID <= 0)
                {
                    getSelectID = OS_HunterGameMode.GetHunterDicInt("LevelIDOffline");
                }
                Debug.Log("LostCupNumberSelect: " + OS_HunterGameMode.GetHunterDicInt("LostCupNumberSelect"));
                getHunterStore_reEnter = OS_HunterGameMode.GetHunterStore(getSelectID, false, false);
                getHunterStore_reEnter.starsNumber = 0;
                getHunterStore_reEnter = OS_HunterGameMode.SetHunterStore(getSelectID, getHunterStore_reEnter.winCups, getHunterStore_reEnter.lostCups,
                            getHunterStore_reEnter.rGems, getHunterStore_reEnter.bGems, getHunterStore_reEnter.starsNumber, getHunterStore_reEnter.shieldTimer, getHunterStore_reEnter.hunterUniID);
            }
            // Must come after the block above, because it sets to 0 the LevelIDOnline and
            // LevelIDOffline keys that the block reads.
            RestartLevelsHunter();
            allHunterLevel.text = "+" + OS_HunterGameMode.allHunterLevel;
        }
        OS_HunterGameMode.lostCupRun = false;

        // Test builds skip ads. Levels hide the banner. The map hides it until the "_MenuHelp12"
        // info has been recorded, and shows the big banner after that. The menu shows both the
        // banner and the big banner.
        if (!OS_GameplayClass.gameTest)
        {
            if (!mainMap && !mainMenu)
            {
                MarketManager.BannerSupport(false, 0);
            }
            if (!OS_GameplayClass.gameTest && mainMap && !mainMenu)
            {
                if (OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo("_MenuHelp12") == "null")
                {
                    MarketManager.BannerSupport(false, 0);
                }
                else
                {
                    MarketManager.BigBannerSupport();
                }
            }
            if (!OS_GameplayClass.gameTest && !mainMap && mainMenu)
            {
                MarketManager.BannerSupport(true, 0);
                MarketManager.BigBannerSupport();
            }
        }
        // Every scene start writes a fresh save snapshot.
        SaveGameToGoogle();
    }


    /// <summary>
    /// Waits half a second before saving, so several requests raised in a short time are combined.
    /// Update starts it when reSaveToGoogle is set.
    /// </summary>
    static IEnumerator SaveGameToGoogleSlow()
    {
        yield return new WaitForSeconds(0.5f);
        SaveGameToGoogle();
    }

    /// <summary>
    /// Copies every key/value pair in OS_GameplayClass.totalStore into a dicC, turns it into JSON,
    /// keeps that JSON as the cloud content, writes a local copy to data.dat and starts the cloud
    /// write. The addStatus "step" strings record how far it got.
    /// </summary>
    public static void SaveGameToGoogle()
    {
        try
        {
            OS_GameplayClass.saveGameGoogle = new dicC ();
            GoogleGameSave._mainGoogleGameSave.addStatus = "step 00" + "\n";
            int maxCounter = OS_GameplayClass.totalStore.Count;
            // The array has one more slot than there are entries, so its last element is never
            // filled.
            OS_GameplayClass.saveGameGoogle.data = new dicCx[maxCounter + 1];
            GoogleGameSave._mainGoogleGameSave.addStatus = "step 01" + "\n";
            int cc = -1;
            // cc starts at -1 and is increased before each write, so the entries go into slots 0
            // to Count-1 in the dictionary's order.
            foreach (KeyValuePair<string, string> myVar in OS_GameplayClass.totalStore)
            {
                cc++;
                OS_GameplayClass.saveGameGoogle.data[cc] = new dicCx();
                OS_GameplayClass.saveGameGoogle.data[cc].key = myVar.Key;
                OS_GameplayClass.saveGameGoogle.data[cc].value = myVar.Value;
            }
            GoogleGameSave._mainGoogleGameSave.addStatus = "step 02" + "\n";
            GoogleGameSave.contentLoadInGoogle = JsonUtility.ToJson(OS_GameplayClass.saveGameGoogle);

            // A failed local file write is ignored, so the cloud write still runs.
            try
            {
                File.WriteAllText(Application.persistentDataPath + "/data.dat", GoogleGameSave.contentLoadInGoogle);
            }
            catch
            {

            }
            GoogleGameSave._mainGoogleGameSave.ShowWriteSavedGame();
        }
        catch (System.Exception e)
        {
            GoogleGameSave._mainGoogleGameSave.addStatus = e.Message + " xx error!!" + "\n";
        }
    }

    /// <summary>
    /// Sets the selected cups, gems and level IDs of the hunter mode back to "0".
    /// </summary>
    public void RestartLevelsHunter()
    {
        OS_HunterGameMode.SetHunterDic("CupNumberSelect", "0");
        OS_HunterGameMode.SetHunterDic("LostCupNumberSelect", "0");
        OS_HunterGameMode.SetHunterDic("RedGemsSelect", "0");
        OS_HunterGameMode.SetHunterDic("BlueGemsSelect", "0");
        OS_HunterGameMode.SetHunterDic("LevelIDOffline", "0");
        OS_HunterGameMode.SetHunterDic("LevelIDOnline", "0");
    }

    private void StartUpCheckingHack()
    {
        Debug.Log("checking hack...");
    }
    /// <summary>
    /// Builds a message from text entries 166, 198 + mode and 167, with the number in between and
    /// the " ** " and " ^^ " markers. The title is text entry 73.
    /// </summary>
    private void GetMessage(int mode, int number)
    {
        OS_ProcessorStatic.MessageManager.ShowMessage(1,
            OS_GameplayClass.LanguagesTextAssets.GetText(73),
            OS_GameplayClass.LanguagesTextAssets.GetText(166) + " ** " + number + " " + OS_GameplayClass.LanguagesTextAssets.GetText(198 + mode) + " ^^ " + OS_GameplayClass.LanguagesTextAssets.GetText(167),
               0);
    }

    /// <summary>
    /// Sets texture quality, waits two frames and then fills the level label.
    /// </summary>
    private IEnumerator StartOnTime()
    {
        OS_GameOptimization.TextureQualityLevelAuto();
        yield return new WaitForEndOfFrame();
        // Yielding an object that is not a yield instruction makes Unity wait one frame, so this
        // just adds a frame of delay.
        yield return OS_GameplayClass.Upgrade.LevelsStatus.levelType;
        yield return new WaitForEndOfFrame();
        if (levelHUD)
        {
            // Modes below 3 show "type level-sublevel"; for example, level 4 with sublevel 2 gives
            // "type 4-2". Generated challenges leave out the sublevel. Modes 3 and 4 show the
            // level, and modes 5 and up show the arena level number.
            if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID < 3)
            {
                string txtLvl = OS_GameplayClass.Upgrade.LevelsStatus.levelType + " " + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") + "-" + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel");
                if (OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge)
                {
                    txtLvl = OS_GameplayClass.Upgrade.LevelsStatus.levelType + " " + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel");
                }
                levelHUD.text = txtLvl;
            }
            else
            {
                Debug.Log(OS_OnlineClass.ArenaMode.arenaLevelNumber + " , " + OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID);
                if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID < 5)
                {
                    levelHUD.text = OS_GameplayClass.Upgrade.LevelsStatus.levelType + " " + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel");
                }
                else
                {
                    levelHUD.text = OS_GameplayClass.Upgrade.LevelsStatus.levelType + " " + OS_OnlineClass.ArenaMode.arenaLevelNumber;
                }
            }

            // The text change must be applied through UpdateText.
            levelHUD.UpdateText();

        }
    }

    /// <summary>
    /// The last active tower in check order wins: Tanks 0, Slow 1, Machinegun 2, Cannon 3. Its info
    /// frame opens only when no display info was recorded for its name. Any earlier info frames are
    /// destroyed first.
    /// </summary>
    private void NewTowersInfoDisplay()
    {
        string towerName = "null";
        int towerID = 0;

        if (OS_GameplayClass.Upgrade.Tanks.towerActive)
        {
            towerName = OS_GameplayClass.Upgrade.Tanks.towerName;
            towerID = 0;
        }
        if (OS_GameplayClass.Upgrade.Slow.towerActive)
        {
            towerName = OS_GameplayClass.Upgrade.Slow.towerName;
            towerID = 1;
        }
        if (OS_GameplayClass.Upgrade.Machinegun.towerActive)
        {
            towerName = OS_GameplayClass.Upgrade.Machinegun.towerName;
            towerID = 2;
        }
        if (OS_GameplayClass.Upgrade.Cannon.towerActive)
        {
            towerName = OS_GameplayClass.Upgrade.Cannon.towerName;
            towerID = 3;
        }
        if (OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo(towerName) == "null" && newTowersInfo)
        {
            if (GameObject.Find("_NewItemsInfo"))
            {
                Destroy(GameObject.Find("_NewItemsInfo"));
            }
            if (GameObject.Find("_NewItemsInfo_2"))
            {
                Destroy(GameObject.Find("_NewItemsInfo_2"));
            }
            GameObject newInfoGame = Instantiate(newTowersInfo);
            newInfoGame.name = newTowersInfo.name;
            newInfoGame.GetComponent<InGameNewInfoFrame>().InfoDisplayOnGame(towerName, towerID, towerID, 1);
        }
    }

    /// <summary>
    /// Counts only non-null points, starting from 1. Points numbered below id stay as they are, and
    /// every point from id onwards is switched off. Example: with id 4, points 1 to 3 stay and 4
    /// onwards are hidden; with id 0 or less, all are hidden.
    /// </summary>
    private void BlockPointsInLevel(int id)
    {
        int pointCounter = 0;
        foreach (GameObject blockPoint in blockTowersPoints.blockPoints)
        {
            if (blockPoint)
            {
                pointCounter++;
                if (id > pointCounter)
                {
                    continue;
                }
                blockPoint.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only icons 0, 1 and 2 are linked to the robot, ice cube and rain of fire powers. Each shows
    /// its main icon when unlocked and its lock icon otherwise. Any later icons are left unchanged.
    /// </summary>
    private void BlockPowersInLevel()
    {
        bool unlocked = false;
        for (int i = 0; i < powersIcons.Length; i++)
        {
            if (i == 0)
            {
                unlocked = OS_GameplayClass.Upgrade.Powers.Robots.unlockPower;
                powersIcons[i].mainIcon.SetActive(unlocked);
                powersIcons[i].lockIcon.SetActive(!unlocked);
            }
            if (i == 1)
            {
                unlocked = OS_GameplayClass.Upgrade.Powers.IceCube.unlockPower;
                powersIcons[i].mainIcon.SetActive(unlocked);
                powersIcons[i].lockIcon.SetActive(!unlocked);
            }
            if (i == 2)
            {
                unlocked = OS_GameplayClass.Upgrade.Powers.RainOfFire.unlockPower;
                powersIcons[i].mainIcon.SetActive(unlocked);
                powersIcons[i].lockIcon.SetActive(!unlocked);
            }
        }
    }

    /// <summary>
    /// Collects the tower points under "_SpecialTowerpointsGroup", when that group exists, into
    /// blockTowersPoints. It then works out how many points this level mode keeps open and blocks
    /// the rest.
    /// </summary>
    private IEnumerator TowerpointsManager()
    {
        GameObject towerspointGroup = GameObject.Find("_SpecialTowerpointsGroup");
        yield return new WaitForEndOfFrame();
        int cc = -1;
        if (towerspointGroup)
        {
            Transform[] allPaths = towerspointGroup.GetComponentsInChildren<Transform>();
            // GetComponentsInChildren includes the group itself, so the array size assumes exactly
            // half of the remaining transforms are tagged points. Example: a group with 4 points
            // that each have one child gives 9 transforms and (9 - 1) / 2 = 4 slots.
            GameObject[] allTowerPoints = new GameObject[(allPaths.Length - 1) / 2];
            foreach (Transform gt in allPaths)
            {
                if (gt.tag == "towerpoints")
                {
                    cc++;
                    allTowerPoints[cc] = gt.gameObject;
                    // Waits one frame after each point found, so collection spreads over several
                    // frames. BlockPointsInLevel runs only after all points are collected.
                    yield return new WaitForEndOfFrame();
                }
            }
            // Without the group, the point array set in the inspector is used.
            blockTowersPoints.blockPoints = allTowerPoints;
        }
        int getMode = OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID;
        int getCal = 0;
        // Modes below 3 use sublevel + 6 × mode - 6. Example: mode 2, sublevel 3 gives 9, so
        // points 1 to 8 stay open. Modes 3, 4 and 5 use fixed values. Any other mode keeps 0,
        // which blocks every point.
        if (getMode < 3)
        {
            getCal = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel") + (6 * getMode - 6);
        }
        if (getMode == 3)
        {
            getCal = 4;
        }
        if (getMode == 4)
        {
            getCal = 10;
        }
        if (getMode == 5)
        {
            getCal = 8;
        }
        BlockPointsInLevel(getCal);
    }

    /// <summary>
    /// Forces every assigned camera to a 1.6 aspect (16:10), whatever the screen shape. Null slots
    /// are skipped.
    /// </summary>
    private void ScreenOption()
    {
        float aspectRatio = 1.6f;
        foreach (Camera cam in cameras)
        {
            if (cam)
            {
                cam.aspect = aspectRatio;
            }
        }
    }

    /// <summary>
    /// Started once per completion from FixedUpdate, and shows the finish panel 0.75 seconds later.
    /// </summary>
    IEnumerator LevelIsSuccessfully()
    {
        yield return new WaitForSeconds(0.75f);
        if (finishLevel)
        {
            finishLevel.SetActive(true);
        }
    }

    /// <summary>
    /// Waits for the request. On success it stores the body as the update message and raises
    /// newMassageIsTrue. On error it clears the text and lowers the flag.
    /// </summary>
    public IEnumerator ConnectingToServerProcessor(WWW WWWUrl)
    {
        yield return WWWUrl;
        if (WWWUrl.error == null)
        {
            Debug.Log(string.Empty + WWWUrl.text);
            OS_OnlineClass.ServerUpdate.newUpdateMassageText = WWWUrl.text;
            OS_OnlineClass.ServerUpdate.newMassageIsTrue = true;
        }
        else
        {
            Debug.LogWarning("Error: " + WWWUrl.error);
            OS_OnlineClass.ServerUpdate.newUpdateMassageText = string.Empty;
            OS_OnlineClass.ServerUpdate.newMassageIsTrue = false;
        }
    }

    public static mServer getStartupClass { get { return startupServerClass; } }

    /// <summary>
    /// Waits a frame, starts ConnectToServer on a background thread so the blocking request does
    /// not stall the game, and starts ConnectUpdate to wait for the result.
    /// </summary>
    private IEnumerator GetMessageFromServer()
    { 
        yield return new WaitForEndOfFrame();

        threadConnect = new System.Threading.Thread(ConnectToServer);
        // A background thread does not keep the process alive when the application quits.
        threadConnect.IsBackground = true;
        threadConnect.Start();

        StartCoroutine(ConnectUpdate());
    }

    /// <summary>
    /// Runs on the worker thread. It fetches the events JSON into jsonData and takes the time from
    /// the response Date header. Any exception sets the time from the local clock; jsonData stays
    /// null only when the failure comes before it is read.
    /// </summary>
    private void ConnectToServer()
    {
        try
        {
            StreamReader _reader;
            string _url = "http://gamecenter.example/GameCenter/GameEvents.json";
            WebRequest _request = WebRequest.Create(_url);
            WebResponse _response = _request.GetResponse();
            _reader = new StreamReader(_response.GetResponseStream()); 
            jsonData = _reader.ReadToEnd();
            string _utcDateTime = _response.Headers["date"];
            // The header uses the RFC 1123 form, for example "Tue, 05 Mar 2024 14:00:00 GMT". It
            // is parsed with the invariant culture and kept as UTC.
            DateTime _realDateTime = DateTime.ParseExact(_utcDateTime, "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
            System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat,
            System.Globalization.DateTimeStyles.AdjustToUniversal);

            serverDateTime = _realDateTime;
            Debug.Log(jsonData);
        }
        catch
        {

            Debug.Log("Error reading data in server...!");
            serverDateTime = System.DateTime.Now;
        }
        Debug.Log(serverDateTime);
    }

    /// <summary>
    /// Polls once per frame until the worker thread ends, then parses jsonData into
    /// startupServerClass and clears it. It stops early when no data arrived.
    /// </summary>
    private IEnumerator ConnectUpdate()
    {
        yield return new WaitForSeconds(0.25f);
        // Reading jsonData only after IsAlive turns false means the main thread reads it once the
        // worker has finished writing.
        while (threadConnect.IsAlive)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        if (jsonData == null)
        {
            yield break;
        }
        startupServerClass = JsonUtility.FromJson<mServer>(jsonData);
        jsonData = null;
        OS_OnlineClass.ServerUpdate.newMassageIsTrue = true;
        RunNewDataFromServerJSON();
        Debug.Log("Get Date From Server...");
    }

    private void RunNewDataFromServerJSON()
    {
    }

    /// <summary>
    /// Runs every frame. It handles the Windows-only test keys, shows achievement and message
    /// pop-ups, applies keyboard input, handles the map's server messages, the shop timer and
    /// purchase retries, and the cloud save requests.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown("-"))
        {
            Debug.Log("Delete!");
        }

        // Fills the panel from text entry 205 the first time a count above zero arrives.
        if (!playersOnlineCheck && OS_OnlineClass.ServerUpdate.playersOnline > 0 && playersOnlineRoot)
        {
            playersOnlineCheck = true;
            playersOnlineRoot.SetActive(true);
            playersOnlineNumber.text = "(( " + OS_OnlineClass.ServerUpdate.playersOnline + ")) " + OS_GameplayClass.LanguagesTextAssets.GetText(205);
        }

        // The test keys here and below work only in the Windows player or editor.
        if (Input.GetKey("e"))
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                Debug.Log(OS_OnlineClass.GetDateByAddSecond(100));
                if (Input.GetKeyDown("5"))
                {
                    OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(1000);
                }
            }
        }

        if (Input.GetKeyDown("l"))
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                GetMessage(1, 81155);
            }
        }

        if (Input.GetKeyDown("x"))
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                OS_GameplayClass.Upgrade.Achievements.activeAchievementsID = UnityEngine.Random.Range(0, OS_GameplayClass.Upgrade.Achievements.achieveCounter);
                Debug.Log(OS_GameplayClass.Upgrade.Achievements.activeAchievementsID + " , " + OS_GameplayClass.Upgrade.Achievements.achieveCounter);
            }
        }

        // Any achievement ID of 0 or more opens the reused pop-up for that ID. Switching it off
        // and on again restarts it, and the ID is then set back to -1, so each award is shown
        // once.
        if (OS_GameplayClass.Upgrade.Achievements.activeAchievementsID >= 0)
        {
            if (!activeAchievePrefab)
            {
                activeAchievePrefab = Instantiate(activeAchievements);
            }
            if (activeAchievePrefab)
            {
                activeAchievePrefab.SetActive(false);
                activeAchievePrefab.SetActive(true);
                activeAchievePrefab.GetComponent<AchievementManager>().receivedItemsID = OS_GameplayClass.Upgrade.Achievements.activeAchievementsID;
            }
            OS_GameplayClass.Upgrade.Achievements.activeAchievementsID = -1;
        }

        // The game clock stops advancing once the level is completed.
        if (!OS_GameplayClass.levelIsCompleted)
        {
            OS_GameplayClass.Time.UpdateTime();
        }

        // Sets health to full and the wave to the last one, then marks the level completed.
        if (Input.GetKeyDown("k"))
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("TotalCastleHealth").ToString());
                OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves").ToString());
                OS_GameplayClass.levelIsCompleted = true;
            }
        }

        // While J is held, 0, 1 and 2 end the level at wave 4 with castle health 0, 1 or half of
        // the total.
        if (Input.GetKey("j"))
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (Input.GetKeyDown("0"))
                {
                    OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", "0");
                    OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "4");
                    OS_GameplayClass.levelIsCompleted = true;
                }
                if (Input.GetKeyDown("1"))
                {
                    OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", "1");
                    OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "4");
                    OS_GameplayClass.levelIsCompleted = true;
                }
                if (Input.GetKeyDown("2"))
                {
                    OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", (OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("TotalCastleHealth") / 2).ToString());
                    OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "4");
                    OS_GameplayClass.levelIsCompleted = true;
                }
            }
        }

        // Waits until the on-screen keyboard has closed with Done and was not cancelled. Then the
        // text is filtered and stored as the username (type 0, up to 15) or the email (up to 35)
        // of profile 0 or 1.
        if (OS_GameplayClass.Upgrade.ProfileStatus.editProfile)
        {
            if (
                !OS_GameplayClass.TextBoxField.keyboard.active
                && OS_GameplayClass.TextBoxField.keyboard.done
                && !OS_GameplayClass.TextBoxField.keyboard.wasCanceled)
            {
                string profileName = OS_GameplayClass.TextBoxField.keyboard.text;

                if (OS_GameplayClass.Upgrade.ProfileStatus.editProfileType == 0)
                {
                    profileName = OS_GameplayClass.TextBoxField.FilterUsernameForRegestery(0, profileName, 15);
                }
                else
                {
                    profileName = OS_GameplayClass.TextBoxField.FilterUsernameForRegestery(1, profileName, 35);
                }

                OS_GameplayClass.TextBoxField.TextFieldMesh.text = profileName;
                OS_GameplayClass.TextBoxField.TextFieldMesh.StartCheckingUN();
                if (OS_GameplayClass.Upgrade.ProfileStatus.editProfileType == 0)
                {
                    if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 0) OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = profileName;
                    if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 1) OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB = profileName;
                }
                else
                {
                    if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 0) OS_GameplayClass.Upgrade.ProfileStatus.profileEmailA = profileName;
                    if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 1) OS_GameplayClass.Upgrade.ProfileStatus.profileEmailB = profileName;
                }

                OS_GameplayClass.Upgrade.ProfileStatus.editProfile = false;
            }
        }

        // Once the keyboard is confirmed, the typed gift code goes to SetAwardCode and the request
        // flag is cleared.
        if (OS_GameplayClass.Upgrade.ProfileStatus.editCodeAward == true)
        {
            if (
                !OS_GameplayClass.TextBoxField.keyboard.active
                && OS_GameplayClass.TextBoxField.keyboard.done
                && !OS_GameplayClass.TextBoxField.keyboard.wasCanceled)
            {
                string profileName = OS_GameplayClass.TextBoxField.keyboard.text;
                gManager.SetAwardCode(profileName);
                OS_GameplayClass.Upgrade.ProfileStatus.editCodeAward = false;
            }
        }

        // When newMsgSocial is not empty it must hold at least 10 entries, and entries 3, 4, 5 and
        // 9 must carry a PersianTextFixed.
        if (newMsgSocial.Length > 0)
        {
            OS_OnlineClass.ServerUpdate.LoadNewMassageFromServer(iconPackManager, newMsgSocial[0], newMsgSocial[1], newMsgSocial[2], newMsgSocial[3].GetComponent<PersianTextFixed>(), newMsgSocial[4].GetComponent<PersianTextFixed>(), newMsgSocial[5].GetComponent<PersianTextFixed>(),
               newMsgSocial[6], newMsgSocial[7], newMsgSocial[8], newMsgSocial[9].GetComponent<PersianTextFixed>());
        }
        // Runs once per map scene after the server check starts. The discount alarm prefers the
        // percentage of service 5 over that of service 4.
        if (OS_OnlineClass.ServerUpdate.newMassageIsChecking
            && !checkingNewMessage && mainMap)
        {
            if (!discountAlarmActive)
            {
                if (OS_Purchase.GetOffRedService(5).discountPercent > 0) 
                {
                    discountAlarm.SetActive(true);
                    discountAlarmText.text = "%" + OS_Purchase.GetOffRedService(5).discountPercent.ToString();
                } else if (OS_Purchase.GetOffRedService(4).discountPercent > 0)
                {
                    discountAlarm.SetActive(true);
                    discountAlarmText.text = "%" + OS_Purchase.GetOffRedService(4).discountPercent.ToString();
                }
                discountAlarmActive = true;
            }
            // A vote count of 4 or more shows the store link message and returns, so the rest of
            // Update is skipped for this frame. checkingNewMessage stops it from repeating.
            if (OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("_VoteOfGame", 0) >= 4)
            {
                OS_ProcessorStatic.MessageManager.ShowMessageLink(2, 190, 153, MarketManager.getMarketAdress, 120);
                checkingNewMessage = true;
                return;
            }
            // The page link depends on the language. Storing 2 means the message is shown only
            // once.
            if (OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("_FbOfGame", 0) == 1)
            {
                string messageAd = string.Empty;
                if (OS_ProcessorStatic.Fonts.languageID == 1)
                {
                    messageAd = "https://www.facebook.com/examplegame";
                }
                else
                {
                    messageAd = "https://www.facebook.com/examplegame.intl";
                }
                OS_ProcessorStatic.MessageManager.ShowMessageLink(2, 190, 172, messageAd, 121);
                OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_FbOfGame", 2);
            }

            checkingNewMessage = true;
        }


        // When the discount timer has not loaded, it hides entry 8 and sets gameTimer to null,
        // which turns this block off. Otherwise it shows the timer and starts the animation once
        // when remainingHour drops below 15000.
        if (gameTimer && OS_OnlineClass.ServerUpdate.shopTimer != string.Empty)
        {
            timerValue getTimeValue = OS_OnlineClass.getDiscountInShop;
            if (getTimeValue.loaded == false)
            {
                newMsgSocial[8].SetActive(false);
                gameTimer = null;
            }
            else
            {
                if (getTimeValue.remainingHour < 15000 && !alarmInDiscounts)
                {
                    alarmInDiscounts = true;
                    gameTimer.gameObject.GetComponent<Animator>().enabled = true;
                }
                gameTimer.text = getTimeValue.timer;
            }
        }

        // A purchase marked as failed shows the loading bar, clears the flag and retries after 1.5
        // seconds.
        if (OS_Purchase.setGemsInError)
        {
            OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
            OS_Purchase.setGemsInError = false;
            StartCoroutine(PurchaseGameIsActive(1.5f));
        }

        // When the update message is confirmed on the map, it opens the store page and closes the
        // message box.
        if (mainMap && OS_OnlineClass.ServerUpdate.msgTextUpdateActive && OS_ProcessorStatic.MessageManager.msgTrue)
        {
            Application.OpenURL(MarketManager.getMarketAdress);
            OS_OnlineClass.ServerUpdate.msgTextUpdateActive = false;
            OS_ProcessorStatic.MessageManager.msgRoot.SetActive(false);
        }

        if (reSaveToGoogle)
        {
            reSaveToGoogle = false;
            StopCoroutine("SaveGameToGoogleSlow");
            StartCoroutine(SaveGameToGoogleSlow());
        }
    }

    
    /// <summary>
    /// Waits a frame and then tmx seconds, submits the stored gem type and count (offset by
    /// gameIsHackID), and clears them both in memory and in the stored "geguNum" and "geguTy"
    /// values.
    /// </summary>
    IEnumerator PurchaseGameIsActive(float tmx)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(tmx);
        OS_Purchase.PurchaseGameIsActive(OS_Purchase.gemsTypeID, OS_Purchase.gemsNumberCount + OS_ListScores.gameIsHackID);
        OS_Purchase.gemsNumberCount = 0;
        OS_Purchase.gemsTypeID = 0;
        OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguNum", 0);
        OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguTy", 0);
    }

    /// <summary>
    /// Waits about 8.5 seconds, then shows or hides the banner in the given mode unless it is a
    /// test build. bannerCheck is true while it waits. Each finished run increases
    /// bannerCheckCounter.
    /// </summary>
    IEnumerator BannerManager(bool act, int mode, bool loop)
    {
        bannerCheck = true;
        bannerCheckLoop = loop;
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(8.5f);
        yield return new WaitForEndOfFrame();
        if (!OS_GameplayClass.gameTest)
            MarketManager.BannerSupport(act, mode);
        bannerCheck = false;
        bannerCheckCounter++;
    }

    /// <summary>
    /// Runs on the fixed time step. It does nothing in the menu, starts the finish panel once per
    /// completion, and otherwise refreshes the gem, wave, health, score and highscore HUD.
    /// </summary>
    void FixedUpdate()
    {
        if (mainMenu)
        {
            return;
        }

        if (OS_GameplayClass.levelIsCompleted)
        {
            if (!levelIsSuccessfullyWait)
            {                                                
                levelIsSuccessfullyWait = true;
                StopCoroutine("BannerManager");
                StartCoroutine("LevelIsSuccessfully");
            }
        }
        else
        {
            if (levelIsSuccessfullyWait)
            {
                levelIsSuccessfullyWait = false;
            }

            gemHUD.text = "" + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GemManager.GetRedGems());
            // Starts another banner run only when none is waiting, looping was requested, this is
            // a level and no more than 4 runs have finished.
            if (!bannerCheck && bannerCheckLoop && !mainMenu && !mainMap && bannerCheckCounter <= 4)
            {
                StartCoroutine(BannerManager(false, 0, true));
            }
        }

        // playerHealthHUD stands in for the whole level HUD. The other HUD references below have
        // no checks of their own, so any scene that assigns it must assign them too.
        if (playerHealthHUD)
        {
            gemRequirementHUD.text = OS_GameplayClass.Upgrade.GemManager.GetGemsDicInt("RedGemRequirementInProgress").ToString();
            // The wave text refreshes only when reportWaves is set, and the flag is then cleared.
            // Modes below 4 and mode 5 show "current/total", and mode 4 shows only the current
            // wave.
            if (OS_GameplayClass.Upgrade.Waves.reportWaves)
            {
                if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID < 4)
                {
                    waveHUD.text = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") + "/" + OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves");
                }
                else
                {
                    if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 4)
                    {
                        waveHUD.text = "" + OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave");
                    }
                    if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 5)
                    {
                        waveHUD.text = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") + "/" + OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves");
                    }
                }
                OS_GameplayClass.Upgrade.Waves.reportWaves = false;
            }

            playerHealthHUD.text = OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth").ToString();
            if (OS_ListScores.receiveReport)
            {
                coinScoreHUD.text = "" + OS_ListScores.GetGlobalLvlScore();
            }

            if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID > 3)
            {
                // Moves the progress texture left by the time earned, so the bar fills by texture
                // offset instead of by scaling.
                highscoreProgress.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(-OS_ListScores.HighscoreInTime.GetEarnTimer(), 1);
                highscoreKillHUD.text = "" + OS_ListScores.HighscoreInTime.GetHighscoreNumber();

                lastHighscoreHUD.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_ListScores.HighscoreInTime.GetLastEndlessHighscore());
                highscoreHUD.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_ListScores.HighscoreInTime.GetHighscore());
                if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 4)
                {
                    OS_ListScores.HighscoreInTime.KillCounter.UpdateKillCounter(soundManager.audioLevelupByKill);
                }
            }

            if (OS_GameplayClass.Upgrade.Powers.IceCube.iceActive)
            {
                OS_GameplayClass.Upgrade.Powers.IceCube.IceCubeUpdate();
            }

            if (OS_GameplayClass.Upgrade.Powers.IceCube.enemiesPoisonActive)
            {
                OS_GameplayClass.Upgrade.Powers.IceCube.PoisonUpdate();
            }
        }
    }
    /// <summary>
    /// Refuses codes that are empty, contain a space or have 3 characters or fewer. A valid code is
    /// sent as JSON in a "giftClass" form field, together with the last code redeemed and the game
    /// version, and ConnectingToServer_Wait handles the reply.
    /// </summary>
    public void SetAwardCode(string awardCodeStr)
    {
        if (awardCodeStr == string.Empty || awardCodeStr.Contains(" ") || awardCodeStr.Length <= 3)
        {
            return;
        }
        Debug.Log(awardCodeStr);
        string URLConnect = "http://gamecenter.example/GameCenter/GiftCode.php";
        gCode gCdc = new gCode();
        int listCode = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1);
        WWWForm form = new WWWForm();
        gCdc.hash = OS_OnlineClass.serverSecretKey;
        gCdc.reciveCode = awardCodeStr;
        // The last code redeemed is sent so the server can compare it. GetAwardByCode also checks
        // it on this side.
        string getLastCode = OS_GameplayClass.Upgrade.GameInfo.LoadString("gcodx", string.Empty);
        gCdc.lastCode = getLastCode;
        gCdc.versionGame = OS_ProcessorStatic.GameVersion;
        form.AddField("giftClass", JsonUtility.ToJson(gCdc));

        WWW hs_post = new WWW(URLConnect, form);
        // A reply is handled only by the coroutine started just below.
        StopCoroutine("ConnectingToServer_Wait");
        StartCoroutine(ConnectingToServer_Wait(hs_post));
    }

    /// <summary>
    /// Passes the reply text or an "Error: " text to GetAwardByCode.
    /// </summary>
    private IEnumerator ConnectingToServer_Wait(WWW WWWUrl)
    {
        string messageText = "Error";
        Debug.Log("Start Enter Code");
        yield return WWWUrl;
        if (WWWUrl.error == null)
        {
            messageText = WWWUrl.text;
            Debug.Log(string.Empty + messageText);
            GetAwardByCode(messageText);
        }
        else
        {
            messageText = "Error: " + WWWUrl.error;
            GetAwardByCode(messageText);
        }
    }

    /// <summary>
    /// Reads the reply. The error markers "ERORR", "UpdatedGame" and "InvalidCode" each show their
    /// own message. Any other reply is parsed as a gCode and granted once.
    /// </summary>
    void GetAwardByCode(string returnAwardCode)
    {
        
        if (returnAwardCode.Contains("ERORR"))
        {
            OS_ProcessorStatic.MessageManager.ShowMessage(1, OS_GameplayClass.LanguagesTextAssets2.GetText(53), OS_GameplayClass.LanguagesTextAssets2.GetText(65), 0);
            return;
        }
        if (returnAwardCode == "UpdatedGame")
        {
            OS_ProcessorStatic.MessageManager.ShowMessage(1, OS_GameplayClass.LanguagesTextAssets2.GetText(66), OS_GameplayClass.LanguagesTextAssets2.GetText(67), 0);
            return;
        }
        if (returnAwardCode == "InvalidCode")
        {
            OS_ProcessorStatic.MessageManager.ShowMessage(1, OS_GameplayClass.LanguagesTextAssets2.GetText(52), OS_GameplayClass.LanguagesTextAssets2.GetText(68), 0);
            return;
        }


        gCode getAwardClass = new gCode();
        getAwardClass = JsonUtility.FromJson<gCode>(returnAwardCode);
        
        string getLastCode = OS_GameplayClass.Upgrade.GameInfo.LoadString("gcodx", string.Empty);

        // A code equal to the last one saved is refused, so the same reply cannot grant twice.
        // Granting adds red and blue gems when above zero and saves the code as "gcodx".
        if (getAwardClass.reciveCode != getLastCode)
        {
            if (getAwardClass.RedGems > 0)
            {
                OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(getAwardClass.RedGems);
            }
            if (getAwardClass.BlueGems > 0)
            {
                OS_OnlineClass.ArenaMode.BlueGemsEntry(getAwardClass.BlueGems);
            }
            OS_GameplayClass.Upgrade.GameInfo.SaveString("gcodx", getAwardClass.reciveCode);

            // Example: 50 red and 0 blue gives "+50" and "0". A red amount of zero still shows as
            // "+0".
            string[] awardCodeTexts = new string[2];
            awardCodeTexts[0] = "+" + getAwardClass.RedGems;
            if (getAwardClass.BlueGems > 0)
            {
                awardCodeTexts[1] = "+" + getAwardClass.BlueGems;
            }
            else
            {
                awardCodeTexts[1] = "0";
            }

            OS_ProcessorStatic.MessageManager.ShowMessage(1, OS_GameplayClass.LanguagesTextAssets.GetText(141), OS_GameplayClass.LanguagesTextAssets2.GetText(69), gemsTexture, awardCodeTexts, 0);
        }
        else
        {
            OS_ProcessorStatic.MessageManager.ShowMessage(1, OS_GameplayClass.LanguagesTextAssets2.GetText(52), OS_GameplayClass.LanguagesTextAssets2.GetText(70), 0);
        }
    }
}
