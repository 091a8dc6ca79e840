/*
 * Runs the in-game gem shop: it starts a store purchase, credits red or blue gems when the store
 * reports back, and reports player and purchase data to a game server. PurchaseCrystal saves the
 * buying profile and a pipe-separated game summary, then hands off to MarketManager. OnPurchase
 * takes the store result. On success it goes through CheckingPackage (special market only) and
 * PurchaseManager to PurchaseGameIsActive and GetMessage, which add the gems, keep running totals
 * and push them through Messages.gemsPurchaseServer. MembersManagers posts forms with WWW, and a
 * coroutine records a status code that Update polls to parse the reply. Most state lives in static
 * fields shared between these classes and saved preferences.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.Serialization;
using System.IO;

[System.Serializable]
public class ggData
{
    public string[] data;
    /// <summary>
    /// The constructor allocates 500 slots, all null until filled.
    /// </summary>
    public ggData()
    {
        data = new string[500];
    }
};

[System.Serializable]
public class plDx
{
    public string name;
    public string data;
};

[System.Serializable]
public class spClass
{
    public bool hp;
}

[System.Serializable]
public class s_shClass
{
    public string cashDiscount;
    public int discountPercent;
}

[System.Serializable]
public class s_mgClass
{
    public string startTime;
    public string endTime;
    public string title;
    public string text;
    public string buttonTitle;
    public string buttonURL;
}

[System.Serializable]
public class s_userClass
{
    public bool enabled;
    public string uid;

    public int redGems;
    public int blueGems;

    public int videoGems;
    public int videoTimerReward;

    /// <summary>
    /// Defaults used until other data replaces them: disabled, 30 for videoGems and 120 for
    /// videoTimerReward.
    /// </summary>
    public s_userClass()
    {
        enabled = false;
        videoGems = 30;
        videoTimerReward = 120;
    }
}

[System.Serializable]
public class mServer
{
    public string currentVersion;

    public bool timerBarEnabled;
    public string timerBarOffers;
    public string redGemsOfferTitle;
    public string blueGemsOfferTitle;
    public string mainOfferText;
    public string shopOfferText;

    //Gems Purchase detail...
    public s_shClass[] redGemsShop;
    public s_shClass[] blueGemsShop;
    public s_userClass payingUsers;

    //Miscellaneous...
    public s_mgClass messageOption;

    /// <summary>
    /// Each shop array holds seven entries, all null references until assigned. The nested user and
    /// message objects are created here so their fields can be read without a null check.
    /// </summary>
    public mServer()
    {
        redGemsShop = new s_shClass[7];
        blueGemsShop = new s_shClass[7];
        payingUsers = new s_userClass();
        messageOption = new s_mgClass();
    }
}

public class OS_Memebers
{
    public static int playerID = -1;
    /// <summary>
    /// Set by MembersManagers.Update when the typed username contains "|". SetDonateMembersPublic
    /// refuses to send unless it still contains "|".
    /// </summary>
    public static string donateMem = string.Empty;
}

public class Messages
{
    public static string massage = "empty!";

    /// <summary>
    /// Optional scene object. When it is non-null, ErrorOK and GetMessage activate it and call its
    /// GemsPurchaseList component. When it is null, both skip that step.
    /// </summary>
    public static GameObject gemsPurchaseServer;

    /// <summary>
    /// Set by PurchaseGameIsActive and GetMessage to the amount just credited and its type (0 red,
    /// 1 blue).
    /// </summary>
    public static int redgems;
    public static int bluegems;
    public static int getGemsCounter;
    public static int gemsType;
}

/***********************************************************/
public class OS_Purchase
{

    public static string message = string.Empty;
    /// <summary>
    /// Filled by MembersManagers.GetTotalLine from a "red|blue" string and reset to 0 in Awake and
    /// CheckPurchaseFromServer.
    /// </summary>
    public static int restoryRgems;
    public static int restoryBgems;
    public static int addToStore;
    public static bool donateGemsActive;
    /// <summary>
    /// Type 0 is red and 1 is blue. gemsNumberCount is held with OS_ListScores.gameIsHackID
    /// subtracted, and PurchaseManager adds it back before crediting.
    /// </summary>
    public static int gemsTypeID;
    public static int gemsNumberCount;

    public static string deviceUniqueID = string.Empty;
    /// <summary>
    /// Readable "RedGems: n" or "BlueGems: n" label rebuilt by PurchaseManager on each purchase.
    /// </summary>
    public static string gemsNumberCountFK = "null";
    public static bool setGemsInError;
    public static bool specialPackAct;
    /// <summary>
    /// Per-purchase event log. PurchaseCrystal clears it and OnPurchase appends the order details.
    /// </summary>
    public static string gemsPurchaseEvents = string.Empty;

    /// <summary>
    /// Set to true by GetFreeGems for the matching mode. This class sets only the PartA flags.
    /// </summary>
    public static bool getGemsInRate_PartA;
    public static bool getGemsInRate_PartB;

    public static bool getGemsInInst_PartA;
    public static bool getGemsInInst_PartB;

    public static bool getGemsInTel_PartA;
    public static bool getGemsInTel_PartB;

    public static float getGemsTimer;
    public static bool gemsByVideoAdRefresh;
    public static bool pickupGemsByAd;

    //Store game detail...
    public static void GameDetailServerStore()
    {
        int t = 0;
        // Only when the loaded scene index is above 1 does the achievement value become the
        // fallback for the saved kill count. Otherwise the fallback is 0.
        if (Application.loadedLevel > 1)
        {
			t = OS_GameplayClass.Upgrade.Achievements.GetStatus_ElapsePoint(11);
        }
        OS_GameplayClass.Upgrade.EnemyChallenge.killTotalEnemies = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("KillTotalEny",t);

        // Builds eight pipe-separated fields: level-up ID, achievements, normal, hard and mission
        // unlocks, kills, red gems, blue gems. For example "3|12|5|0|0|240|1500|50".
        // GetRestoryPurchase reads the server's copy back in this same order.
        OS_OnlineClass.ArenaMode.gameDetailStore =
			OS_OnlineClass.ArenaMode.levelUpID + "|" +
			OS_GameplayClass.Upgrade.Achievements.collectCounter + "|" +
			OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_UnlockLevels", 1) + "|" +
			OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_UnlockHardLevels", 0) + "|" +
			OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_UnlockMissionLevels", 0) + "|" +
			OS_GameplayClass.Upgrade.EnemyChallenge.killTotalEnemies + "|" +
			OS_GameplayClass.Upgrade.GemManager.GetRedGems() + "|" +
			OS_OnlineClass.ArenaMode.GetBlueGems();

        Debug.Log(OS_OnlineClass.ArenaMode.gameDetailStore);
    }

    //*** Get Of value from server... RedGems shop... ***//
    public static s_shClass GetOffRedService(int id)
    {
        // The id is used directly as an array index. A value outside the array's bounds throws
        // IndexOutOfRangeException, and an unfilled slot returns null.
        return GameManager.getStartupClass.redGemsShop[id];
    }

    //*** Get Of value from server... BlueGems shop... ***//
    public static s_shClass GetOffBlueService(int id)
    {
        return GameManager.getStartupClass.blueGemsShop[id];
    }

    public static void GetFreeGems(int mode) //mode == 1, Rate; mode == 2, Instagram; mode == 4, Telegram
    {
        // Without network reachability an error message is shown and no flag is set.
        if (OS_OnlineClass.GetNetworkReachability_Detail() == "NoReach!")
        {
            OS_ProcessorStatic.MessageManager.ShowMessage(1, "Error", "Network error!", 0);
            return;
        }

        // Only modes 1, 2 and 4 do anything. Any other value passes the network check and then
        // returns silently.
        if (mode == 1)
        {
            getGemsInRate_PartA = true;
            MarketManager.RunMarketComment();
        }

        if (mode == 2)
        {
            getGemsInInst_PartA = true;
            Application.OpenURL("instagram://user?username=examplegame");
        }

        if (mode == 4)
        {
            getGemsInTel_PartA = true;
            Application.OpenURL("https://telegram.me/examplechannel");
        }
    }

    /// <summary>
    /// Maps a pack id from 1 to 6 to its gem amount. For example, mode 0 with id 3 gives 22000, and
    /// mode 1 with id 3 gives 700. Any id outside 1 to 6 leaves the result at 0 in either mode.
    /// </summary>
    public static int GetPriceByID(int mode, int id) //mode == 0, RedGems; mode == 1 or another value, BlueGems...
    {
        int RedGemsPath = 0;

        if (mode == 0)
        {
            if (id == 1)
            {
                RedGemsPath = 1500;
            }
            if (id == 2)
            {
                RedGemsPath = 9500;
            }
            if (id == 3)
            {
                RedGemsPath = 22000;
            }
            if (id == 4)
            {
                RedGemsPath = 50000;
            }
            if (id == 5)
            {
                RedGemsPath = 130000;
            }
            if (id == 6)
            {
                RedGemsPath = 300000;
            }
        }
        else
        {
            if (id == 1)
            {
                RedGemsPath = 50;
            }
            if (id == 2)
            {
                RedGemsPath = 300;
            }
            if (id == 3)
            {
                RedGemsPath = 700;
            }
            if (id == 4)
            {
                RedGemsPath = 1600;
            }
            if (id == 5)
            {
                RedGemsPath = 4100;
            }
            if (id == 6)
            {
                RedGemsPath = 9000;
            }
        }

        return RedGemsPath;
    }

    /// <summary>
    /// Turns a store product string into a gem type and amount. If the string matches none of the
    /// twelve names, gemsTypeID and gemsNumberCount keep their previous values.
    /// </summary>
    private static void CheckingPackage(string collectGems)
    {
        if (collectGems == "a_redgems")
        {
            gemsTypeID = 0;
            // Example: "a_redgems" gives 1500 minus the offset, and PurchaseManager later adds
            // that offset back to credit 1500.
            gemsNumberCount = GetPriceByID(0, 1) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "b_redgems")
        {
            gemsTypeID = 0;
            gemsNumberCount = GetPriceByID(0, 2) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "c_redgems")
        {
            gemsTypeID = 0;
            gemsNumberCount = GetPriceByID(0, 3) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "d_redgems")
        {
            gemsTypeID = 0;
            gemsNumberCount = GetPriceByID(0, 4) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "e_redgems")
        {
            gemsTypeID = 0;
            gemsNumberCount = GetPriceByID(0, 5) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "f_redgems")
        {
            gemsTypeID = 0;
            gemsNumberCount = GetPriceByID(0, 6) - OS_ListScores.gameIsHackID;
        }

        if (collectGems == "a_bluegems")
        {
            gemsTypeID = 1;
            gemsNumberCount = GetPriceByID(1, 1) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "b_bluegems")
        {
            gemsTypeID = 1;
            gemsNumberCount = GetPriceByID(1, 2) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "c_bluegems")
        {
            gemsTypeID = 1;
            gemsNumberCount = GetPriceByID(1, 3) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "d_bluegems")
        {
            gemsTypeID = 1;
            gemsNumberCount = GetPriceByID(1, 4) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "e_bluegems")
        {
            gemsTypeID = 1;
            gemsNumberCount = GetPriceByID(1, 5) - OS_ListScores.gameIsHackID;
        }
        if (collectGems == "f_bluegems")
        {
            gemsTypeID = 1;
            gemsNumberCount = GetPriceByID(1, 6) - OS_ListScores.gameIsHackID;
        }

        // Only a positive amount is saved, so PurchaseManager can restore the pack from
        // preferences if the static fields are 0 when the result arrives.
        if (gemsNumberCount > 0)
        {
            OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguNum", gemsNumberCount);
            OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguTy", gemsTypeID);
        }
    }

    //Purchase processor gems...
    public static void OnPurchase(string payload, string purchaseToken, string orderId, string otherStr)
    {
        if (gemsPurchaseEvents != string.Empty)
        {
            gemsPurchaseEvents = "\n";
        }

        // Records the order and token before checking the result, so both successful and failed
        // purchases are logged.
        gemsPurchaseEvents +=
            "OrderId: " + orderId + " \n" +
            "PurchaseToken: " + purchaseToken + " \n";

        gemsPurchaseEvents += otherStr + "\n"; // mo + id...
        gemsPurchaseEvents += "OnMarketPurchase: " + payload;

        // Only this exact payload counts as success. Every other payload takes the failure path.
        if (payload == "osb_pur_en") // PurchaseSuccessful...
        {
            // The product string is decoded only for the special market. Otherwise the amount and
            // type already in the static fields, or saved in preferences, are used.
            if (MarketManager.specialMarket)
            {
                CheckingPackage(otherStr);
            }

            PurchaseManager();

            OS_GameplayClass.OnFastSendEvent("Shop", otherStr);
            OS_GameplayClass.OnFastSendEvent("Shop", "PaymentSuccessful");
        }
        else // PurchaseFailed...
        {
            // Passes "Null", so GHStartZero runs here only if the purchase token and order id
            // differ.
            ErrorOK(purchaseToken, orderId, "Null"); //Or Maybe user had Cancel...
            OS_GameplayClass.OnFastSendEvent("Shop", "PaymentFailed");
        }
    }

    private static void ErrorOK(string at, string oi, string forceB)
    {
        // Calls GHStartZero("isHacking") when the two strings differ or the caller forces it with
        // "ForceBlock".
        if (at != oi || forceB == "ForceBlock")
        {
            OS_GameplayClass.Upgrade.GemManager.GHStartZero("isHacking");
        }

        // The error report is sent only when the server object exists. The forceB value is passed
        // along unchanged.
        if (Messages.gemsPurchaseServer) //onForce...
        {
            Messages.gemsPurchaseServer.SetActive(true);
            Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().StroeAndUpdatePlayersDetail_public_error(forceB);
        }
    }

    //*** All purchaseing section is start... ***//
    public static void PurchaseCrystal(string gemType, int packNumber)
    {
        // A purchase cannot start without network reachability. Nothing is saved in that case.
        if (OS_OnlineClass.GetNetworkReachability_Detail() == "NoReach!")
        {
            OS_ProcessorStatic.MessageManager.ShowMessage(1, "Error", "Network error!", 0);
            return;
        }

        // Clears per-purchase state so the event log holds only this purchase.
        specialPackAct = false;
        gemsPurchaseEvents = string.Empty;

        // Saves the active profile index and its username (A for index 0, B otherwise).
        // PurchaseGameIsActive reloads both so the gems go to the profile that started the
        // purchase.
        OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("profileGemNumber", OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID);
        if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 0)
        {
            OS_GameplayClass.Upgrade.GameInfo.SaveStringStatic("profileGemName", OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA);
        }
        else
        {
            OS_GameplayClass.Upgrade.GameInfo.SaveStringStatic("profileGemName", OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB);
        }

        // Refreshes gameDetailStore before the store flow begins.
        GameDetailServerStore();

        // Passes whatever gemsNumberCount and gemsTypeID hold at this moment.
        MarketManager.MarketPurchaseLauncher(gemType, packNumber, gemsNumberCount, gemsTypeID);
    }

    private static void SetPurchaseGems(int redGems, int blueGems)
    {
        OS_ProcessorStatic.MessageManager.ShowMessage(1, 189, 166, 0);
    }

    private static void SetPurchaseTools()
    {
        OS_GameplayClass.Upgrade.GameExtraTools.GetAllExtraTools();
        OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting(10000);
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber("PurchaseExtraTools", 1);
        OS_GameplayClass.Upgrade.GameExtraTools.purchaseExtraTools = 1;
        OS_GameplayClass.Upgrade.GameExtraTools.unlockTools = true;
        OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
        OS_ProcessorStatic.MessageManager.ShowMessage(1, 189, 166, 0);
    }

    //*** After "OnPurchase", There is run by game ***//
    public static void PurchaseManager()
    {
        // Reset at the start of each purchase. It gates both the crediting below and the
        // loading-bar close in PurchaseGameIsActive.
        setGemsInError = false;

        // Hides the main shop object if it exists, before the purchase is credited.
        if (OS_ListScores.mainShopGemsTrans)
        {
            OS_ListScores.mainShopGemsTrans.SetActive(false);
        }

        int gt = 0;
        int gn = 0;
        // A positive in-memory count is used directly. A count of 0 or less triggers a reload of
        // the profile name, count and type saved by PurchaseCrystal and CheckingPackage.
        if (gemsNumberCount > 0)
        {
            gn = gemsNumberCount + OS_ListScores.gameIsHackID;
            gt = gemsTypeID;
        }
        else
        {
            OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = OS_GameplayClass.Upgrade.GameInfo.LoadStringStatic("profileGemName", string.Empty);
            gemsNumberCount = OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("geguNum", 0);
            gemsTypeID = OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("geguTy", 0);

            gt = gemsTypeID;
            gn = gemsNumberCount + OS_ListScores.gameIsHackID;
        }

        // Builds the label from the full amount with the offset added back.
        if (gemsTypeID == 0)
        {
            gemsNumberCountFK = "RedGems: " + (gemsNumberCount + OS_ListScores.gameIsHackID);
        }
        else
        {
            gemsNumberCountFK = "BlueGems: " + (gemsNumberCount + OS_ListScores.gameIsHackID);
        }

        if (!setGemsInError)
        {
            //*** System will store gems one time only... ***//
            if (gn > 0)
            {
                PurchaseGameIsActive(gt, gn);
            }
            else
            {
                PurchaseGameIsActive(gemsTypeID, gemsNumberCount + OS_ListScores.gameIsHackID);
            }
            // Clears the amount in memory and in preferences after crediting, so a second call
            // finds 0 saved and credits only that.
            gemsNumberCount = 0;
            gemsTypeID = 0;
            OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguNum", 0);
            OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguTy", 0);
        }
    }

    public static void PurchaseGameIsActive(int gemsType, int gemsNum)
    {
        //*** Revaluation the Profile purchase is correct? and reload it ***//
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID = OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("profileGemNumber", 0);
        // Reloads the profile index and name saved at purchase time. The gems are added to that
        // profile rather than whichever one is active now.
        OS_GameplayClass.Upgrade.GameInfo.LoadProfile(OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID);
        OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = OS_GameplayClass.Upgrade.GameInfo.LoadStringStatic("profileGemName", string.Empty);

        //*** Add Red/BlueGems to profile is select... ***//
        if (gemsType == 0)
        {
            // The entry flag is set and the current total read before RedGemsEntry is called. The
            // blue branch below does the same with ArenaMode.
            OS_GameplayClass.Upgrade.GemManager.gemsEntry = true;
            OS_GameplayClass.Upgrade.GemManager.GetRedGems();

            // The server totals are updated only when the entry call returns true. On false,
            // nothing is recorded or sent.
            if (OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(gemsNum))
            {
                //*** Server Need ***//
                Messages.redgems = gemsNum;

                GetMessage(gemsType, gemsNum);
            }
        }
        else
        {
            OS_OnlineClass.ArenaMode.blueGemsEntry = true;
            OS_OnlineClass.ArenaMode.GetBlueGems();

            if (OS_OnlineClass.ArenaMode.BlueGemsEntry(gemsNum))
            {
                //*** Server Need ***//
                Messages.bluegems = gemsNum;

                GetMessage(gemsType, gemsNum);
            }
        }

        // The loading bar is closed only while no error has been flagged.
        if (!setGemsInError)
        {
            OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
        }
    }

    public static void GetMessage(int mode, int number)
    {
        // Keeps a lifetime total per type under "_GemsCode_0" or "_GemsCode_1". Example: 1500
        // saved plus 9500 new saves 11000.
        int totalCount = number;
        string GC = "_GemsCode_" + mode;

        totalCount += OS_GameplayClass.Upgrade.GameInfo.LoadNumber(GC, 0);
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber(GC, totalCount);
        Messages.getGemsCounter = number;
        Messages.gemsType = mode;

        // Sends both lifetime totals, not just this purchase, and then triggers the component's
        // upload.
        if (Messages.gemsPurchaseServer)
        {
            int _r = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_0", 0);
            int _b = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_1", 0);

            Messages.gemsPurchaseServer.SetActive(true);
            Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().redGems = _r;
            Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().blueGems = _b;
            Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().firstRunCode = false;
            Messages.gemsPurchaseServer.GetComponent<GemsPurchaseList>().StroeAndUpdatePlayersDetail_public();
        }
    }
}

/*************** Members Manager *****************/
public class MembersManagers : MonoBehaviour
{
    /// <summary>
    /// Gem totals sent as "red|blue" in extraDetail. Negative values are sent as 0.
    /// </summary>
    public int redGems;
    public int blueGems;

    public TextMesh dispalyMessage;
    /// <summary>
    /// Only the latest request is kept. Each send method replaces it.
    /// </summary>
    private WWW WWWUrl;
    /// <summary>
    /// Set after a request is started. Update polls while it is true and clears it once the status
    /// reaches 1.
    /// </summary>
    private bool isDone;
    public bool firstRunCode;
    public TextAsset persianFixed;

    /// <summary>
    /// Picks how Update handles a reply: 0 means parse with GetRestoryPurchase, and any other value
    /// means only log it. GetMembersDetailsFromServer sets it to 0 and SetDonateMembersPublic sets
    /// it to 1. The other send methods keep the current value, which is 0 by default.
    /// </summary>
    private int modeRunX;
    /// <summary>
    /// 0 means pending, 1 success, and 2 a transport error or the "Error : 1000" reply. 3 is set
    /// for the "error : 1102" reply.
    /// </summary>
    private int checkingConnectionFineshed;

    //Server variable...
    public string purchaseTable = "GemsPurchase";
    /// <summary>
    /// Rebuilt in OnEnable from the device type and game version, then sent as gameDetail.
    /// </summary>
    public string gameDetails = string.Empty;
    private string hostName = string.Empty;
    private string getPurchaseMessage = string.Empty;
    private string messageText = string.Empty;

    private void Awake()
    {
        // The table name set here feeds both the form field and the MD5 hash in the member detail
        // and donate requests.
        OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable = "arenamode_list";

        OS_Purchase.restoryRgems = 0;
        OS_Purchase.restoryBgems = 0;
        hostName = "http://game-server.example";
    }

    private void OnEnable()
    {
        messageText = string.Empty;

        // Falls back to a fixed version string when none is set, so gameDetails never carries an
        // empty version.
        if (OS_ProcessorStatic.GameVersion == string.Empty)
        {
            OS_ProcessorStatic.GameVersion = "v1.61"; //Fixed For Ban string...
        }

        gameDetails = SystemInfo.deviceType.ToString() + "GameVersion: " + OS_ProcessorStatic.GameVersion;

        // Re-enabling the object drops any pending poll, so a reply from before it was disabled is
        // not handled.
        isDone = false;
        hostName = "http://game-server.example";
    }

    public void CheckPurchaseFromServer()
    {
        messageText = string.Empty;

        Debug.Log("_GemsPurchaseRun: " + OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsPurchaseRun", 1));

        OS_Purchase.restoryRgems = 0;
        OS_Purchase.restoryBgems = 0;
        firstRunCode = false;

        // The saved "_GemsPurchaseRun" value picks the action; it defaults to 1 when missing. With
        // 1 the device registration request is sent. With 0 a detail update with zero totals is
        // sent through the purchase server object.
        if (OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsPurchaseRun", 1) == 1)
        {
            firstRunCode = false;
            GetDeviceIDFromServer();
        }
        else if (OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsPurchaseRun", 1) == 0)
        {
            if (Messages.gemsPurchaseServer)
            {
                Messages.gemsPurchaseServer.SetActive(true);

                redGems = 0;
                blueGems = 0;
                firstRunCode = false;

                StroeAndUpdatePlayersDetail_public();
            }
        }
        //Store donate gems, you can use Donate for the first time of game...
        else if (!OS_Purchase.donateGemsActive)
        {
            // For any other saved value this runs once per session, because the static flag stays
            // set. Later calls fall through and deactivate the object.
            OS_Purchase.donateGemsActive = true;
            firstRunCode = false;

            GetDeviceIDFromServer();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        //*** Store Username for Registry Members ***//
        if (OS_GameplayClass.Upgrade.ProfileStatus.editProfile && !OS_GameplayClass.TextBoxField.keyboard.active && OS_GameplayClass.TextBoxField.keyboard.done && !OS_GameplayClass.TextBoxField.keyboard.wasCanceled)
        {

            // Runs once when the on-screen keyboard closes with a confirmed entry. The filtered
            // text replaces the username, and editProfile is cleared so it does not repeat.
            string str = OS_GameplayClass.TextBoxField.keyboard.text;
            str = OS_GameplayClass.TextBoxField.FilterUsernameForRegestery(0, str, 15);
            OS_GameplayClass.TextBoxField.TextFieldMesh.text = str;
            OS_GameplayClass.TextBoxField.TextFieldMesh.StartCheckingUN();
            OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = str;

            // A "|" in the username marks it as a donate entry and enables SetDonateMembersPublic.
            if (str.Contains("|"))
            {
                OS_Memebers.donateMem = str; //He was donate...
            }

            OS_GameplayClass.Upgrade.ProfileStatus.editProfile = false;
        }

        //*** Revision every methode if web-client connection is true or false...else is wait for response of server... ***//
        if (isDone)
        {
            if (modeRunX == 0)
            {
                // Only status 1 ends the poll. With status 2 or 3, isDone stays true and the reply
                // is never parsed.
                if (CheckingConnectionStatus() == 1) //Success
                {
                    isDone = false;

                    // The reply is copied to getPurchaseMessage first, because GetRestoryPurchase
                    // reads that field rather than messageText.
                    getPurchaseMessage = GetMessageFromServer();

                    GetRestoryPurchase();
                }
            }
            else
            {
                if (CheckingConnectionStatus() == 1) //Success
                {
                    isDone = false;

                    Debug.Log(GetMessageFromServer());
                }
            }
        }
    }

    private void GetRestoryPurchase()
    {
        // Will send to Display here, because the last message not erroring! (item auto abooted by system)...
        string tempText = string.Empty;
        string rowString = string.Empty;
        // Expects a reply whose first line is "success", followed by a fixed sequence of lines.
        // Any other first line shows an empty text.
        StringReader rowText = new StringReader(getPurchaseMessage);

        rowString = rowText.ReadLine();
        if (rowString == "success")
        {
            rowString = rowText.ReadLine();
            tempText += "Player ID: " + rowString + "\n";

            rowString = rowText.ReadLine();
            tempText += "Player Name: " + ArabicSupport.ArabicFixer.Fix(OS_ProcessorStatic.ConvToPersian(persianFixed,rowString)) + "\n";

            rowString = rowText.ReadLine();
            tempText += "Highscore: " + rowString + "\n";

            // This line holds the eight fields built by GameDetailServerStore. Pipes are turned
            // into newlines so each field can be read by index.
            rowString = rowText.ReadLine();
            string filterString = string.Empty;
            filterString = rowString.ToString();
            filterString = filterString.Replace("|", "\n");

            StringReader twitterData = new StringReader(filterString);
            // Exactly eight lines are read. A shorter field list makes ReadLine return null and
            // the ToString call throw.
            for (int i = 0; i < 8; i++)
            {
                string row = twitterData.ReadLine().ToString();
                if (i == 0)
                {
                    tempText += "LevelUP ID: " + row + "\n";
                }
                if (i == 1)
                {
                    tempText += "Achievements: " + row + "/36 \n" ;
                }
                if (i == 2)
                {
                    tempText += "Normal Mode: " + row + "/20 \n";
                }
                if (i == 3)
                {
                    tempText += "Special Mode: " + row + "/20 \n";
                }
                if (i == 4)
                {
                    tempText += "Opersion Mode: " + row + "/20 \n";
                }
                if (i == 5)
                {
                    tempText += "Total Kill Enemies: " + row + "\n";
                }
                if (i == 6)
                {
                    tempText += "Total RedGems: " + row + "\n";
                }
                if (i == 7)
                {
                    tempText += "Total BlueGems: " + row + "\n";
                }
            }
            twitterData.Close();

            rowString = rowText.ReadLine();
            tempText += "Device Unique ID: " + rowString + "\n";

            // The purchase line has the same "red|blue" form as the extraDetail field sent by
            // StroeAndUpdatePlayersDetail_public.
            rowString = rowText.ReadLine();
            filterString = rowString.ToString();
            filterString = filterString.Replace("|", "\n");

            twitterData = new StringReader(filterString);
            for (int i = 0; i < 2; i++)
            {
                string row = twitterData.ReadLine().ToString();
                if (i == 0)
                {
                    tempText += "RedGems Purchase: " + row + "\n";
                }
                if (i == 1)
                {
                    tempText += "BlueGems Purchase: " + row + "\n";
                }
            }
            twitterData.Close();

            rowString = rowText.ReadLine();
            tempText += "Device Type: " + rowString + "\n";
            
            //Ignore First Debug...
            rowString = rowText.ReadLine();

            // The donate line has three outcomes: a "red|blue" pair, an empty string shown as 0
            // and 0, or "True" shown as True for both.
            rowString = rowText.ReadLine();
            filterString = rowString.ToString();
            filterString = filterString.Replace("|", "\n");
            if (filterString != string.Empty && filterString != "True")
            {
                twitterData = new StringReader(filterString);
                for (int i = 0; i < 2; i++)
                {
                    string row = twitterData.ReadLine().ToString();
                    if (i == 0)
                    {
                        tempText += "RedGems Donate: " + row + "\n";
                    }
                    if (i == 1)
                    {
                        tempText += "BlueGems Donate: " + row + "\n";
                    }
                }
                twitterData.Close();
            }
            else if (filterString == string.Empty)
            {
                tempText += "RedGems Donate: 0\n";
                tempText += "BlueGems Donate: 0\n";
            }
            else
            {
                tempText += "RedGems Donate: True\n";
                tempText += "BlueGems Donate: True\n";
            }

            //Ignore Undone Items the Store system not Undone...
            rowString = rowText.ReadLine();

            // The last line read is the update date. Lines after it are ignored.
            rowString = rowText.ReadLine();
            tempText += "Last Date Update: " + rowString;
        }
        rowText.Close();
        Debug.Log(tempText);
        // The built text is both logged and shown on the TextMesh.
        dispalyMessage.text = tempText;
    }

    /// <summary>
    /// Splits "red|blue" into the two restore totals. Both parts must be integers or Int32.Parse
    /// throws FormatException.
    /// </summary>
    private void GetTotalLine(string textLine)
    {
        textLine = textLine.Replace("|", "\n");

        StringReader rowText = new StringReader(textLine);
        Debug.Log(textLine);

        string rowString = string.Empty;
        rowString = rowText.ReadLine();
        OS_Purchase.restoryRgems = Int32.Parse(rowString);

        rowString = rowText.ReadLine();
        OS_Purchase.restoryBgems = Int32.Parse(rowString);

        rowText.Close();
    }

    public void StroeAndUpdatePlayersDetail_public()
    {
        // Hides the main shop object before the upload unless firstRunCode is set.
        if (OS_ListScores.mainShopGemsTrans && !firstRunCode)
        {
            OS_ListScores.mainShopGemsTrans.SetActive(false);
        }

        string uploadUrl = hostName + "/battlefishtd/highscores/members/mbv2/registerMembers2.php";
        WWWForm updatePurchase = new WWWForm();

        // Uses -1 as the player ID when no ID has been saved.
        int Id = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1);

        updatePurchase.AddField("tableName", purchaseTable);
        updatePurchase.AddField("udevice", OS_ProcessorStatic.getDeviceUniHash);
        updatePurchase.AddField("plyname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
        updatePurchase.AddField("playerID", Id);
        updatePurchase.AddField("extraDetail", Mathf.Max(0, redGems) + "|" + Mathf.Max(0, blueGems));

        // Refreshes gameDetailStore so revengeSys carries current stats.
        OS_Purchase.GameDetailServerStore();
        updatePurchase.AddField("revengeSys", OS_OnlineClass.ArenaMode.gameDetailStore);

        updatePurchase.AddField("gameDetail", gameDetails);
        updatePurchase.AddField("emailmb", GoogleGameSave._mainGoogleGameSave.GetEmail());

        // The coroutine starts right away and resets the status to 0 before isDone is set. This
        // keeps Update from acting on the previous request's status.
        WWWUrl = new WWW(uploadUrl, updatePurchase);

        StopCoroutine("ConnectingToServerProcessor");
        StartCoroutine(ConnectingToServerProcessor(WWWUrl));

        isDone = true;
    }

    public void GetDeviceIDFromServer()
    {
        if (OS_ListScores.mainShopGemsTrans && !firstRunCode)
        {
            OS_ListScores.mainShopGemsTrans.SetActive(false);
        }

        // Registration request: sends the device hash and server hash instead of the player ID and
        // gem totals.
        string uploadUrl = hostName + "/battlefishtd/highscores/members/mbv2/_battlefishServer.php";
        WWWForm addPurchase = new WWWForm();

        addPurchase.AddField("tableName", purchaseTable);
        addPurchase.AddField("plyname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
        addPurchase.AddField("udevice", OS_ProcessorStatic.getDeviceUniHash);
        addPurchase.AddField("hash", OS_ProcessorStatic.getHashServer);

        OS_Purchase.GameDetailServerStore();
        addPurchase.AddField("revengeSys", OS_OnlineClass.ArenaMode.gameDetailStore);
        addPurchase.AddField("emailmb", GoogleGameSave._mainGoogleGameSave.GetEmail());

        WWWUrl = new WWW(uploadUrl, addPurchase);

        StopCoroutine("ConnectingToServerProcessor");
        StartCoroutine(ConnectingToServerProcessor(WWWUrl));

        isDone = true;
    }

    /// <summary>
    /// Requests a player's details. The reply is parsed by GetRestoryPurchase once Update sees
    /// status 1.
    /// </summary>
    public void GetMembersDetailsFromServer(int profileID)
    {
        isDone = true;
        modeRunX = 0;

        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");

        string uploadUrl = hostName + "/battlefishtd/highscores/members/mbv2/getMemebersDetail.php";

        WWWForm purchaseDetail = new WWWForm();
        purchaseDetail.AddField("tableName", OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable);
        purchaseDetail.AddField("playerID", profileID);

        // The hash is the MD5 of the table name joined with the server key. The donate request
        // builds it the same way.
        string getKey = OS_OnlineClass.Md5Sum(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable + OS_OnlineClass.serverSecretKey);
        purchaseDetail.AddField("hash", getKey);

        WWWUrl = new WWW(uploadUrl, purchaseDetail);

        StopCoroutine("ConnectingToServerProcessor");
        StartCoroutine(ConnectingToServerProcessor(WWWUrl));
    }

    public void SetDonateMembersPublic(int profileID, string donateGM)
    {
        // Sends nothing unless the stored username contains "|".
        if (!OS_Memebers.donateMem.Contains("|"))
        {
            Debug.Log("Error in donate!");
            return;
        }

        isDone = true;
        // Mode 1 makes Update only log the reply.
        modeRunX = 1;

        Debug.Log("Donate!");

        string uploadUrl = hostName + "/battlefishtd/highscores/members/mbv2/donateAnythings.php";

        WWWForm donateToServer = new WWWForm();
        donateToServer.AddField("tableName", OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable);
        donateToServer.AddField("playerID", profileID);

        string getKey = OS_OnlineClass.Md5Sum(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable + OS_OnlineClass.serverSecretKey);
        donateToServer.AddField("hash", getKey);
        donateToServer.AddField("donate", donateGM);

        WWWUrl = new WWW(uploadUrl, donateToServer);

        StopCoroutine("ConnectingToServerProcessor");
        StartCoroutine(ConnectingToServerProcessor(WWWUrl));
    }

    /// <summary>
    /// Waits for the request, then stores the reply text and a status for Update to poll.
    /// Successful downloads add their byte count to OS_ListScores.byteDL.
    /// </summary>
    private IEnumerator ConnectingToServerProcessor(WWW WWWUrl)
    {
        checkingConnectionFineshed = 0;
        yield return WWWUrl;

        if (WWWUrl.error == null)
        {
            messageText = WWWUrl.text;
            OS_ListScores.byteDL += WWWUrl.bytesDownloaded;
            Debug.Log(string.Empty + messageText);

            checkingConnectionFineshed = 1;
            // These two exact reply texts override the success status even though the transfer
            // itself succeeded.
            if (messageText == "Error : 1000")
            {
                checkingConnectionFineshed = 2;
            }
            if (messageText == "error : 1102")
            {
                checkingConnectionFineshed = 3;
            }
        }
        else
        {
            // On a transport error, messageText holds the error text instead of a reply.
            messageText = "Error: " + WWWUrl.error;
            Debug.LogWarning(messageText);

            checkingConnectionFineshed = 2;
        }
    }

    private int CheckingConnectionStatus()
    {
        return checkingConnectionFineshed;
    }

    private string GetMessageFromServer()
    {
        return messageText;
    }
}
