using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.IO;

//This file work from inside Unity.

/// <summary>
/// The game's online and time logic: requests to the game's server and their replies, the server's
/// date and the countdowns reckoned from it, the events file's offers and news, and the troop camp.
/// Like OS_GameplayClass, every nested class keeps its values in static fields; values that must
/// last go through OS_GameplayClass.Upgrade.GameInfo.
/// </summary>
public static class OS_OnlineClass
{
    private static string messageText = string.Empty;
    // -1 no request kept, 0 a request runs, 1 done, 2 error (also "Error : 1000"), 3 "error : 1102".
    private static int checkingConnectionFineshed = -1;
    /// <summary>
    /// The request that ConnectingToServerProcessor waits on, so a caller can yield on it too.
    /// </summary>
    public static WWW WWWUrlx;

    /// <summary>
    /// The game's server secret, hashed into its requests: the GAME_SECRET_KEY setting, or a plain
    /// default when it is not set. The server reads the same setting.
    /// </summary>
    public static string serverSecretKey
    {
        get
        {
            string key = Environment.GetEnvironmentVariable("GAME_SECRET_KEY");
            if (key == null || key == string.Empty)
            {
                key = "game-secret-key";
            }
            return key;
        }
    }

    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 text.
    /// </summary>
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] bytes = new UTF8Encoding().GetBytes(strToEncrypt);
        byte[] hashBytes = MD5.HashData(bytes);
        StringBuilder hashString = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString.Append(hashBytes[i].ToString("x2"));
        }
        return hashString.ToString();
    }

    /// <summary>
    /// The request that registers this device's player (the name saved as "playerName") on the
    /// main server at hostName.
    /// </summary>
    public static WWW RegisterForConnection(string hostName)
    {
        string url = hostName + "/glonline/members/register.php";
        WWWForm form = new WWWForm();
        form.AddField("uname", PlayerPrefs.GetString("playerName", string.Empty));
        form.AddField("udevice", OS_ProcessorStatic.getDeviceUniHash);
        return new WWW(url, form);
    }
    /// <summary>
    /// Waits for the main server's reply and keeps it as ConnectingToServerProcessor does.
    /// </summary>
    public static IEnumerator ConnectingToMainServer(WWW WWWUrl)
    {
        return ConnectingToServerProcessor(WWWUrl);
    }
    /// <summary>
    /// Waits for the reply, then keeps its text and a status for CheckingConnectionStatus: 0 while
    /// it runs, 1 done, 2 on a failed request or "Error : 1000", 3 on "error : 1102". A failed
    /// request keeps "Error: " and the error as its text.
    /// </summary>
    public static IEnumerator ConnectingToServerProcessor(WWW WWWUrl)
    {
        WWWUrlx = WWWUrl;
        checkingConnectionFineshed = 0;
        yield return WWWUrl;
        // check for errors
        if (WWWUrl.error == null)
        {
            messageText = WWWUrl.text;
            OS_ListScores.byteDL += WWWUrl.bytesDownloaded;
            Debug.Log(string.Empty + messageText);

            checkingConnectionFineshed = 1;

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
            messageText = "Error: " + WWWUrl.error;
            Debug.LogWarning(messageText);
            checkingConnectionFineshed = 2;
        }
    }
    public static int CheckingConnectionStatus()
    {
        return checkingConnectionFineshed;
    }
    public static string GetMessageFromServer()
    {
        return messageText;
    }
    /// <summary>
    /// Forgets the kept reply and its status (-1), so a used reply is not read again.
    /// </summary>
    public static void ClearCashs()
    {
        messageText = string.Empty;
        checkingConnectionFineshed = -1;
    }
    /// <summary>
    /// Forgets the kept reply text only.
    /// </summary>
    public static void NullMessageFromServer()
    {
        messageText = string.Empty;
    }
    /// <summary>
    /// Reads the command line the server sends with a player record. A moderation command
    /// ("kick=1", "block=1", "blockf=10", ...) is kept for GemManager.GHStartZero: "blockf=20" and
    /// "blocking" for every profile, the others for this profile. Any other line is no command.
    /// </summary>
    public static void MessageCheck(string msg)
    {
        if (msg == null)
        {
            return;
        }
        if (msg == "blockf=20" || msg == "blocking")
        {
            OS_GameplayClass.Upgrade.GameInfo.SaveStringStatic("_hkgmtotal", msg);
        }
        else if (msg.StartsWith("kick") || msg.StartsWith("block"))
        {
            OS_GameplayClass.Upgrade.GameInfo.SaveString("_hkgm", msg);
        }
    }

    /// <summary>
    /// True when the device can reach the internet by any network.
    /// </summary>
    public static bool getNetworkReachability
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }
    /// <summary>
    /// "NoReach!" without a network, otherwise the kind of network reached.
    /// </summary>
    public static string GetNetworkReachability_Detail()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return "Carrier!";
        }
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return "LocalArea!";
        }
        return "NoReach!";
    }

    //Dates: the server sends its date as "yyyy-MM-dd HH:mm:ss"; dates the game keeps are either that
    //or a DateTime's own ToString().

    /// <summary>
    /// The device's date and time as a stamp fit for a file name.
    /// </summary>
    public static string GetSystemDateNowForFile()
    {
        return DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Reads a date string (the server's form or a DateTime's ToString) and moves it on by addDay
    /// days. A string that is no date (empty, "Error") gives DateTime.MinValue, a date long past.
    /// </summary>
    public static DateTime GetConvertDateStringToDateTime(string dateStr, int addDay = 0)
    {
        DateTime date;
        if (!DateTime.TryParseExact(dateStr, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)
            && !DateTime.TryParse(dateStr, out date))
        {
            return DateTime.MinValue;
        }
        return date.AddDays(addDay);
    }
    /// <summary>
    /// The server's date now: the last date it sent, moved on by the game time since it came.
    /// </summary>
    private static DateTime GetServerDateNow()
    {
        return ServerUpdate.lastUpdateDateServer.AddSeconds(Mathf.Max(0f, Time.time - ServerUpdate.lastTimeSec));
    }
    public static DateTime GetDateByAddMinute(int minute)
    {
        return GetServerDateNow().AddMinutes(minute);
    }
    public static DateTime GetDateByAddSecond(int second)
    {
        return GetServerDateNow().AddSeconds(second);
    }
    /// <summary>
    /// Hours from dateLast to dateNow.
    /// </summary>
    public static float GetTotalHour(DateTime dateNow, DateTime dateLast)
    {
        return (float)(dateNow - dateLast).TotalHours;
    }
    /// <summary>
    /// The time left until endTime as "hh:mm:ss" (hours may pass 24), reckoned on the server's date
    /// now. Once due: "EndTime" when endTimeSupport, otherwise "-".
    /// </summary>
    public static string GetTotalServerTimerForUpgrades(DateTime endTime, bool endTimeSupport)
    {
        double seconds = Math.Ceiling((endTime - GetServerDateNow()).TotalSeconds);
        if (seconds <= 0)
        {
            if (endTimeSupport)
            {
                return "EndTime";
            }
            return "-";
        }
        long total = (long)seconds;
        return (total / 3600).ToString("00") + ":" + (total % 3600 / 60).ToString("00") + ":" + (total % 60).ToString("00");
    }
    /// <summary>
    /// The countdown to endTime with its state: the text as GetTotalServerTimerForUpgrades gives
    /// it, loaded while time is left, and the seconds left in remainingHour.
    /// </summary>
    public static timerValue GetTotalServerTimerForUpgradesAlarm(DateTime endTime, bool endTimeSupport)
    {
        timerValue tValue = new timerValue();
        double seconds = Math.Ceiling((endTime - GetServerDateNow()).TotalSeconds);
        tValue.timer = GetTotalServerTimerForUpgrades(endTime, endTimeSupport);
        tValue.loaded = seconds > 0;
        tValue.remainingHour = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, seconds));
        return tValue;
    }
    /// <summary>
    /// The countdown text to endTime moved on by addDay days; "-" once due.
    /// </summary>
    public static string GetTotalServerTimer(DateTime endTime, int addDay)
    {
        return GetTotalServerTimerForUpgrades(endTime.AddDays(addDay), false);
    }
    /// <summary>
    /// The countdown of the shop's offers (ServerUpdate.shopTimer, from the events file).
    /// </summary>
    public static timerValue getDiscountInShop
    {
        get { return GetTotalServerTimerForUpgradesAlarm(GetConvertDateStringToDateTime(ServerUpdate.shopTimer), false); }
    }
    /// <summary>
    /// The server's date now in seconds since 1970-01-01.
    /// </summary>
    public static double GetTotalSecondsNowFake()
    {
        return (GetServerDateNow() - new DateTime(1970, 1, 1)).TotalSeconds;
    }
    /// <summary>
    /// Seconds from the last date the server sent to the stored date, 0 once it is reached.
    /// </summary>
    public static double GetTotalSecondsStoreCompare(string dateStr)
    {
        return Math.Max(0, (GetConvertDateStringToDateTime(dateStr) - ServerUpdate.lastUpdateDateServer).TotalSeconds);
    }
    /// <summary>
    /// Seconds from the server's date now (moved on by the game time) to the stored date, 0 once
    /// it is reached.
    /// </summary>
    public static double GetTotalSecondsStoreCompareFake(string dateStr)
    {
        return Math.Max(0, (GetConvertDateStringToDateTime(dateStr) - GetServerDateNow()).TotalSeconds);
    }
    /// <summary>
    /// The blue gems that buy off this much time: one per started 300, none for none.
    /// </summary>
    public static int GetValueInTime(int timeValue)
    {
        if (timeValue <= 0)
        {
            return 0;
        }
        return Mathf.CeilToInt(timeValue / 300f);
    }
    /// <summary>
    /// The end of the arena tools shop's period, as ItemsManager saves it.
    /// </summary>
    private static DateTime GetRefreshShopTime()
    {
        return GetConvertDateStringToDateTime(OS_GameplayClass.Upgrade.GameInfo.LoadString("Arena_RefreshShopTime", string.Empty));
    }
    /// <summary>
    /// True once the last date the server sent has reached the end of the tools shop's period.
    /// </summary>
    public static bool GetFullMinutesFinished()
    {
        return GetRefreshShopTime() <= ServerUpdate.lastUpdateDateServer;
    }
    /// <summary>
    /// The time left in the tools shop's period, counted on by the game time; "-" once due.
    /// </summary>
    public static string GetFullMinutes()
    {
        return GetTotalServerTimerForUpgrades(GetRefreshShopTime(), false);
    }

    /// <summary>
    /// What the server keeps the game up to date with: its date (asked from getDateServer, whose
    /// reply is the date alone), the players online, and the events file's offers and news.
    /// </summary>
    public static class ServerUpdate
    {
        // Raised when the date is asked for; GetUpdateDateFromServer asks only while it is down.
        public static bool startServerUpdate;
        public static WWW WWWUrlx;
        // Raised once the asked date has come back (or failed).
        public static bool checkingTime;
        // -1 nothing asked, 0 the date request runs, 1 done, 2 error.
        private static int dateStatus = -1;
        private static DateTime lastDateServer;
        /// <summary>
        /// The last date the server sent; setting it also stamps lastTimeSec with the game time.
        /// </summary>
        public static DateTime lastUpdateDateServer
        {
            get { return lastDateServer; }
            set
            {
                lastDateServer = value;
                lastTimeSec = Time.time;
            }
        }
        // The server's date as sent, "Error" when the last date request failed.
        public static string lastUpdateDateServerStr = string.Empty;
        // Time.time when lastUpdateDateServer was set.
        public static float lastTimeSec;

        public static int playersOnline;
        public static int totalSeverPlayers;
        // 0 up to date, 1 a newer patch of the game is out, 2 a newer version (the arena closes).
        public static int forceUpdateID;
        public static int serverFacebookViewID;
        public static int serverVoteViewID;
        // The end date of the shop's offers, string.Empty when there is none.
        public static string shopTimer = string.Empty;
        // The update message is showing; its yes opens the market.
        public static bool msgTextUpdateActive;
        // The events file has been applied.
        public static bool newMassageIsChecking;
        // The events file is waiting to be applied.
        public static bool newMassageIsTrue;
        public static string newUpdateMassageText = string.Empty;

        /// <summary>
        /// Waits for the date reply. A date keeps lastUpdateDateServerStr and lastUpdateDateServer;
        /// a failed request or a reply that is no date keeps "Error".
        /// </summary>
        public static IEnumerator ConnectingToServerProcessor(WWW WWWUrl)
        {
            WWWUrlx = WWWUrl;
            dateStatus = 0;
            yield return WWWUrl;
            DateTime dateServer = DateTime.MinValue;
            if (WWWUrl.error == null)
            {
                dateServer = GetConvertDateStringToDateTime(WWWUrl.text);
            }
            if (dateServer != DateTime.MinValue)
            {
                Debug.Log(string.Empty + WWWUrl.text);
                lastUpdateDateServerStr = WWWUrl.text;
                lastUpdateDateServer = dateServer;
                dateStatus = 1;
            }
            else
            {
                Debug.LogWarning("Error: " + (WWWUrl.error == null ? WWWUrl.text : WWWUrl.error));
                lastUpdateDateServerStr = "Error";
                dateStatus = 2;
            }
            checkingTime = true;
        }
        /// <summary>
        /// Waits until the asked date has come back; with restartUpdate the date may then be asked
        /// again (startServerUpdate goes down).
        /// </summary>
        public static IEnumerator ChackingDateUpdate(bool restartUpdate)
        {
            while (!checkingTime)
            {
                yield return null;
            }
            if (restartUpdate)
            {
                startServerUpdate = false;
            }
        }
        /// <summary>
        /// The date request's status: -1 nothing asked, 0 running, 1 done, 2 error.
        /// </summary>
        public static int GetStatusDateTimeFromServer()
        {
            return dateStatus;
        }
        /// <summary>
        /// value rounded to the nearest multiple of roundNumber.
        /// </summary>
        public static int getRoundInt(float value, int roundNumber)
        {
            return Mathf.RoundToInt(value / roundNumber) * roundNumber;
        }

        /// <summary>
        /// Applies the events file (GameManager.getStartupClass) once it has come: the red, blue
        /// and main offer titles on their roots, the news root while its message is on, the update
        /// root and the update message when a newer game is out, and the offers' timer bar with the
        /// shop offer text. The news message itself shows in the big message box, with the icon
        /// named as its title.
        /// </summary>
        public static void LoadNewMassageFromServer(iconPackMan[] iconPack,
            GameObject redOfferRoot, GameObject blueOfferRoot, GameObject mainOfferRoot,
            PersianTextFixed redOfferTitle, PersianTextFixed blueOfferTitle, PersianTextFixed mainOfferText,
            GameObject newsRoot, GameObject updateRoot, GameObject timerBarRoot, PersianTextFixed shopOfferText)
        {
            if (!newMassageIsTrue)
            {
                return;
            }
            newMassageIsTrue = false;
            mServer events = GameManager.getStartupClass;
            if (events == null)
            {
                return;
            }

            SetOfferText(redOfferRoot, redOfferTitle, events.redGemsOfferTitle);
            SetOfferText(blueOfferRoot, blueOfferTitle, events.blueGemsOfferTitle);
            SetOfferText(mainOfferRoot, mainOfferText, events.mainOfferText);

            shopTimer = string.Empty;
            if (events.timerBarEnabled && events.timerBarOffers != null)
            {
                shopTimer = events.timerBarOffers;
            }
            SetOfferText(null, shopOfferText, events.shopOfferText);
            if (timerBarRoot)
            {
                timerBarRoot.SetActive(shopTimer != string.Empty);
            }

            forceUpdateID = GetUpdateID(events.currentVersion, OS_ProcessorStatic.GameVersion);
            if (updateRoot)
            {
                updateRoot.SetActive(forceUpdateID > 0);
            }

            s_mgClass news = events.messageOption;
            bool newsOn = news != null && news.text != null && news.text != string.Empty
                && GetServerDateNow() >= GetConvertDateStringToDateTime(news.startTime)
                && GetServerDateNow() < GetConvertDateStringToDateTime(news.endTime);
            if (newsRoot)
            {
                newsRoot.SetActive(newsOn);
            }
            newMassageIsChecking = true;

            if (forceUpdateID > 0)
            {
                msgTextUpdateActive = true;
                OS_ProcessorStatic.MessageManager.ShowMessage(2, 190, 156, 0);
            }
            else if (newsOn)
            {
                Texture icon = null;
                float iconSize = 1;
                if (iconPack != null)
                {
                    foreach (iconPackMan ip in iconPack)
                    {
                        if (ip != null && ip.name == news.title)
                        {
                            icon = ip.iconTexture;
                            iconSize = ip.size;
                        }
                    }
                }
                OS_ProcessorStatic.MessageManager.ShowMessage(news.title, news.text, news.buttonURL == null ? string.Empty : news.buttonURL, icon, iconSize);
            }
        }
        private static void SetOfferText(GameObject root, PersianTextFixed textFixed, string str)
        {
            if (str == null)
            {
                str = string.Empty;
            }
            if (root)
            {
                root.SetActive(str != string.Empty);
            }
            if (textFixed)
            {
                textFixed.text = str;
                textFixed.UpdateText();
            }
        }
        /// <summary>
        /// Compares "major.minor.patch" versions: 0 when the game's is not older, 1 when only the
        /// patch is newer on the server, 2 when the major or minor is.
        /// </summary>
        private static int GetUpdateID(string serverVersion, string gameVersion)
        {
            if (serverVersion == null || serverVersion == string.Empty || gameVersion == null)
            {
                return 0;
            }
            string[] sv = serverVersion.Split('.');
            string[] gv = gameVersion.Split('.');
            for (int i = 0; i < sv.Length; i++)
            {
                int s = 0;
                int g = 0;
                int.TryParse(sv[i], out s);
                if (i < gv.Length)
                {
                    int.TryParse(gv[i], out g);
                }
                if (s > g)
                {
                    return i < 2 ? 2 : 1;
                }
                if (s < g)
                {
                    return 0;
                }
            }
            return 0;
        }

        /// <summary>
        /// The troop camp: energy the collector gathers with the minutes of server time (up to
        /// what it holds), picked up into the energy that trains troops, and the camp's space the
        /// troops take. The energy and the collector's start are kept per profile; the troops (and
        /// so the space they take) start anew with the camp's scene.
        /// </summary>
        public static class AquariumManager
        {
            public static bool startPickupEnergy;
            // The energy a new camp starts with.
            public static int startEnergyNumber = 200;
            // What the collector gathers each minute, and the most it holds.
            public static int energyPerMinute = 2;
            public static int maxCollectEnergy = 600;
            // The camp's space.
            public static int totalCampNumber = 30;

            private const string energyKey = "Arena_TroopsEnergy";
            private const string collectTimeKey = "Arena_TroopsEnergyTime";
            private static int currentEnergy;
            private static DateTime collectStartTime = DateTime.MinValue;
            private static int energyPickup;
            private static int currentCampNumber;

            /// <summary>
            /// The camp's scene starts with no troops, so none of its space is taken.
            /// </summary>
            public static void StartupCamp()
            {
                currentCampNumber = 0;
            }
            public static int GetCurrentCampNumber()
            {
                return currentCampNumber;
            }
            public static int GetTotalCampNumber()
            {
                return totalCampNumber;
            }
            /// <summary>
            /// Adds the space troops take (negative frees it).
            /// </summary>
            public static void SetCurrentCampNumber(int campSpace)
            {
                currentCampNumber += campSpace;
            }

            /// <summary>
            /// Loads the profile's energy and the collector's start; a new camp gets
            /// startEnergyNumber and starts collecting now. No pickup is running.
            /// </summary>
            public static void StartEnergy()
            {
                startPickupEnergy = false;
                string collectTime = OS_GameplayClass.Upgrade.GameInfo.LoadString(collectTimeKey, string.Empty);
                if (collectTime == string.Empty)
                {
                    currentEnergy = startEnergyNumber;
                    collectStartTime = GetServerDateNow();
                    StoreEnergy();
                    return;
                }
                currentEnergy = OS_GameplayClass.Upgrade.GameInfo.LoadNumber(energyKey, startEnergyNumber);
                collectStartTime = GetConvertDateStringToDateTime(collectTime);
            }
            public static int GetCurrentEnergy()
            {
                return currentEnergy;
            }
            /// <summary>
            /// The most energy the collector holds.
            /// </summary>
            public static int GetTotalEnergy()
            {
                return maxCollectEnergy;
            }
            /// <summary>
            /// Picks up collected energy: adds it to the energy, and restarts the collector so that
            /// remainCollect energy is left in it (0 after a full pickup).
            /// </summary>
            public static void SetCurrentEnergy(int remainCollect, int collectEnergy)
            {
                currentEnergy += collectEnergy;
                energyPickup = collectEnergy;
                collectStartTime = lastUpdateDateServer.AddMinutes(-remainCollect / (double)energyPerMinute);
                StoreEnergy();
            }
            /// <summary>
            /// Adds energy (negative spends it on troops, positive gives it back).
            /// </summary>
            public static void SetCurrentEnergyReduce(int energy)
            {
                currentEnergy += energy;
                StoreEnergy();
            }
            /// <summary>
            /// The energy the collector holds at the last date the server sent.
            /// </summary>
            public static int GetCurrentCollectEnergy()
            {
                return Mathf.Min(maxCollectEnergy, GetCurrentCollectEnergyFull());
            }
            /// <summary>
            /// The energy gathered since the collector's start at the last date the server sent,
            /// not held to what the collector holds.
            /// </summary>
            public static int GetCurrentCollectEnergyFull()
            {
                return GetCollectEnergy(lastUpdateDateServer);
            }
            /// <summary>
            /// The energy the collector holds at the server's date now (counted on by the game
            /// time), to check before the date is asked.
            /// </summary>
            public static int GetCurrentCollectEnergyOnlyCheck()
            {
                return Mathf.Min(maxCollectEnergy, GetCollectEnergy(GetServerDateNow()));
            }
            /// <summary>
            /// The energy of the last pickup.
            /// </summary>
            public static int GetCurrentEnergyPickup()
            {
                return energyPickup;
            }
            private static int GetCollectEnergy(DateTime dateNow)
            {
                double energy = (dateNow - collectStartTime).TotalMinutes * energyPerMinute;
                return (int)Math.Max(0, Math.Min(int.MaxValue, energy));
            }
            private static void StoreEnergy()
            {
                OS_GameplayClass.Upgrade.GameInfo.SaveNumber(energyKey, currentEnergy);
                OS_GameplayClass.Upgrade.GameInfo.SaveString(collectTimeKey, collectStartTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>
    /// The online arena: blue gems, arena XP and level, the arena tools (inventory, shop refresh
    /// and the tools used in a fight), fight energy and revenge fights. Values that must last are
    /// kept per profile through OS_GameplayClass.Upgrade.GameInfo; the rest are static state
    /// shared across scenes.
    /// </summary>
    public static class ArenaMode
    {
        //blue gems
        private static IDictionary<string, string> gemsDictionary = new Dictionary<string, string>()
        {
            {"StaticBlueGemsNumber",OS_ListScores.GetStrDic("25")},
            {"BlueGemsNumber",OS_ListScores.GetStrDic("0")}
        };
        // Raised so the next GetBlueGems reloads the balance from storage.
        public static bool blueGemsEntry = true;

        //arena state
        public static int arenaDayNumber;
        public static int dayNumber;
        public static int arenaFightMode;
        public static int arenaLevelNumber = 1;
        public static int collectGemsNumber;
        public static string gameDetailStore = string.Empty;
        public static string myRevengeSys = string.Empty;
        public static bool revengeSysActive;
        public static int revID;
        public static int selectMainRank;
        public static bool startForceFight;
        public static bool purchaseEnegy;

        //arena level: levelUpXP is the XP inside the level, the next level needs (levelUpID + 1) * 1000.
        public static int levelUpID;
        public static int levelUpXP;
        private const string xpKey = "_ArenaMainLvlXp";

        /// <summary>
        /// A negative value spends and a positive value grants blue gems. An unaffordable spend
        /// opens the gem shop on the blue tab and returns false; zero returns false without saving.
        /// </summary>
        public static bool BlueGemsEntry(int gem)
        {
            blueGemsEntry = true;
            // The balance is refreshed from storage first, so the check uses the saved value.
            GetBlueGems();
            int bgemp = OS_ListScores.GetStrDicToInt(gemsDictionary["BlueGemsNumber"]);
            if (bgemp < Mathf.Abs(gem) && gem < 0)
            {
                OS_GameplayClass.Upgrade.GemManager.gemsType = 1;
                if (OS_ListScores.mainShopGemsTrans)
                {
                    OS_ListScores.mainShopGemsTrans.SetActive(true);
                }
                return false;
            }

            if (gem == 0)
            {
                return false;
            }
            else
            {
                blueGemsEntry = true;
                bgemp += gem;
                bgemp = Mathf.Clamp(bgemp, 0, 99999999);
                gemsDictionary["BlueGemsNumber"] = OS_ListScores.GetStrDic(bgemp.ToString());
                SetStoreGems();
                GetStoreGems();
                return true;
            }
        }
        /// <summary>
        /// Reloads from storage only after a gem change was flagged. Otherwise it returns the
        /// cached value.
        /// </summary>
        public static int GetBlueGems()
        {
            if (blueGemsEntry)
            {
                GetStoreGems();
                blueGemsEntry = false;
            }
            return OS_ListScores.GetStrDicToInt(gemsDictionary["BlueGemsNumber"]);
        }
        private static void SetStoreGems()
        {
            int bG = OS_ListScores.GetStrDicToInt(gemsDictionary["BlueGemsNumber"]);
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_BlueGems", bG);
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber("xmfb", bG);
            GameManager.reSaveToGoogle = true;
        }
        /// <summary>
        /// The balance is saved twice and the lower copy is used. A missing second copy is seeded
        /// from the first; a missing balance gives the starting blue gems.
        /// </summary>
        public static void GetStoreGems()
        {
            int bGem = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_BlueGems", -1);
            int bGem2 = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("xmfb", -163891);
            if (bGem2 <= -163891)
            {
                OS_GameplayClass.Upgrade.GameInfo.SaveNumber("xmfb", bGem);
                bGem2 = bGem;
            }
            int bLG = Mathf.Min(bGem, bGem2);
            if (bLG < 0)
            {
                gemsDictionary["BlueGemsNumber"] = OS_ListScores.GetStrDic(gemsDictionary["StaticBlueGemsNumber"]);
                return;
            }
            gemsDictionary["BlueGemsNumber"] = OS_ListScores.GetStrDic(bLG.ToString());
        }
        /// <summary>
        /// The cheat penalty: the blue gem balance becomes 0 and is saved.
        /// </summary>
        public static void Zgm()
        {
            blueGemsEntry = true;
            gemsDictionary["BlueGemsNumber"] = OS_ListScores.GetStrDic("0");
            SetStoreGems();
            GetBlueGems();
        }

        /// <summary>
        /// Loads the arena values of the current profile: the blue gems, and the level and the XP
        /// inside it from the saved total XP.
        /// </summary>
        public static void LoadAllArena()
        {
            blueGemsEntry = true;
            GetBlueGems();
            SetLevelByXP(GetCurrentXP());
        }
        /// <summary>
        /// The total arena XP saved for the current profile.
        /// </summary>
        public static int GetCurrentXP()
        {
            return OS_GameplayClass.Upgrade.GameInfo.LoadNumber(xpKey, 0);
        }
        /// <summary>
        /// Mode 1 adds xp to the saved total, any other mode replaces it. The level and the XP
        /// inside it follow the new total: each level needs (level + 1) * 1000 XP, so 1000 XP
        /// from 0 gives level 1 with 0 XP, and 3000 gives level 2.
        /// </summary>
        public static void SetXpByProgress(int xp, int mode)
        {
            int totalXP = xp;
            if (mode == 1)
            {
                totalXP += GetCurrentXP();
            }
            totalXP = Mathf.Clamp(totalXP, 0, 999999999);
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber(xpKey, totalXP);
            SetLevelByXP(totalXP);
        }
        private static void SetLevelByXP(int totalXP)
        {
            int lvl = 0;
            while (totalXP >= (lvl + 1) * 1000)
            {
                totalXP -= (lvl + 1) * 1000;
                lvl++;
            }
            levelUpID = lvl;
            levelUpXP = totalXP;
        }
        /// <summary>
        /// Counts addXP into the arena bar, a damped step each frame, from the level and XP held
        /// when it is called: the XP text shows "xp/need", the level text the level, the added
        /// text what is still to come, and the effect plays at each level up. It only shows;
        /// SetXpByProgress saves.
        /// </summary>
        public static IEnumerator StartLevelUpDamping(GameObject progressBar, GameObject addXPText, GameObject xpText, GameObject levelText, ParticleSystem levelUpEffect, int addXP)
        {
            // The start values are taken now, since the caller may save the new XP before the
            // first step runs.
            return LevelUpDamping(progressBar, addXPText, xpText, levelText, levelUpEffect, addXP, levelUpID, levelUpXP);
        }
        private static IEnumerator LevelUpDamping(GameObject progressBar, GameObject addXPText, GameObject xpText, GameObject levelText, ParticleSystem levelUpEffect, int addXP, int lvl, int xp)
        {
            int remainXP = Mathf.Max(0, addXP);
            SetLevelUpTexts(progressBar, xpText, levelText, lvl, xp);
            while (remainXP > 0)
            {
                yield return new WaitForEndOfFrame();
                int step = Mathf.Clamp((int)(remainXP * 0.08f), 1, remainXP);
                remainXP -= step;
                xp += step;
                while (xp >= (lvl + 1) * 1000)
                {
                    xp -= (lvl + 1) * 1000;
                    lvl++;
                    if (levelUpEffect)
                    {
                        levelUpEffect.Play();
                    }
                }
                SetLevelUpTexts(progressBar, xpText, levelText, lvl, xp);
                SetText(addXPText, "+" + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(remainXP));
            }
            SetText(addXPText, "+" + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(addXP));
        }
        private static void SetLevelUpTexts(GameObject progressBar, GameObject xpText, GameObject levelText, int lvl, int xp)
        {
            int needXP = (lvl + 1) * 1000;
            SetText(xpText, xp + "/" + needXP);
            SetText(levelText, string.Empty + lvl);
            if (progressBar && progressBar.GetComponent<Renderer>())
            {
                float progressCheck = xp / (float)needXP;
                progressBar.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(-(progressCheck - 0.04f), 0);
            }
        }
        private static void SetText(GameObject textRoot, string str)
        {
            if (!textRoot)
            {
                return;
            }
            PersianTextFixed textFixed = textRoot.GetComponent<PersianTextFixed>();
            if (textFixed)
            {
                textFixed.text = str;
                textFixed.UpdateText();
            }
        }

        private static string DateToString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The saved date under name, DateTime.MinValue when none is saved.
        /// </summary>
        private static DateTime LoadDate(string name)
        {
            return GetConvertDateStringToDateTime(OS_GameplayClass.Upgrade.GameInfo.LoadString(name, string.Empty));
        }

        public static class OSSetting
        {
            /// <summary>
            /// The blue gem balance.
            /// </summary>
            public static int GemNumber
            {
                get { return GetBlueGems(); }
            }
        }

        public static class ItemsManager
        {
            /// <summary>
            /// The arena item last chosen in the inventory or the shop, held encoded via GetStrDic.
            /// </summary>
            private static IDictionary<string, string> itemsDictionary = new Dictionary<string, string>()
            {
                {"MainItemID",OS_ListScores.GetStrDic("0")},
                {"ItemUserNumber",OS_ListScores.GetStrDic("0")},
                {"GemsNumber",OS_ListScores.GetStrDic("0")},
                {"PowerID",OS_ListScores.GetStrDic("0")},
                {"ItemType",OS_ListScores.GetStrDic("0")},
                {"PercentNumber",OS_ListScores.GetStrDic("0")},
                {"GemsType",OS_ListScores.GetStrDic("0")}
            };
            public static string percentType = string.Empty;
            // 0 the inventory tab, 1 the shop tab.
            public static int shopTabNumber;

            // The tools shop gets new items every refreshShopMinutes minutes of server time.
            private const int refreshShopMinutes = 120;
            private const string refreshShopKey = "Arena_RefreshShopTime";
            private static DateTime refreshShopTime = DateTime.MinValue;

            public static void SetItemsDic(string str, string value)
            {
                itemsDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetItemsDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(itemsDictionary[str]);
            }
            /// <summary>
            /// Seconds of server time left until the tools shop refreshes, 0 once it is due.
            /// </summary>
            public static int remainingRefreshShop
            {
                get
                {
                    double seconds = (refreshShopTime - GetServerDateNow()).TotalSeconds;
                    if (seconds <= 0)
                    {
                        return 0;
                    }
                    return (int)Math.Min(seconds, int.MaxValue);
                }
            }
            /// <summary>
            /// Loads the saved end of the current shop period. None saved means the refresh is due.
            /// </summary>
            public static void LoadRefreshToolsShop()
            {
                refreshShopTime = LoadDate(refreshShopKey);
            }
            /// <summary>
            /// Starts a new shop period of refreshShopMinutes from now. It is stamped at once, and
            /// again once the server date asked for beside it has come back.
            /// </summary>
            public static IEnumerator RestartRefreshToolsShop()
            {
                SetRefreshShopTime();
                yield return new WaitForEndOfFrame();
                yield return new WaitForSeconds(0.6f);
                yield return OS_OnlineClass.ServerUpdate.WWWUrlx;
                yield return new WaitForEndOfFrame();
                SetRefreshShopTime();
            }
            private static void SetRefreshShopTime()
            {
                refreshShopTime = GetServerDateNow().AddMinutes(refreshShopMinutes);
                OS_GameplayClass.Upgrade.GameInfo.SaveString(refreshShopKey, DateToString(refreshShopTime));
            }

            /// <summary>
            /// The tools of the inventory equipped for the next fight, by inventory slot
            /// ("_Arena_ListTools_0" + slot), and the tools in use in the current fight.
            /// </summary>
            public static class UseOfTools
            {
                private const int maxTools = 10;
                private static int[] createToolsID = new int[maxTools] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
                private static int[] createPercentPower = new int[maxTools];
                private static int[] usingToolsID = new int[maxTools] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
                private static int[] usingPercentPower = new int[maxTools];

                /// <summary>
                /// Equips the tool of inventory slot id: its tool id, its remaining uses and its
                /// percent power. A tool id of -1 takes the slot's tool off.
                /// </summary>
                public static void StartCreateTools(int id, int toolsID, int maxNumber, int percentPower)
                {
                    if (id < 0 || id >= maxTools)
                    {
                        return;
                    }
                    // The remaining uses stay in the inventory slot; StartUsingTools counts them there.
                    createToolsID[id] = toolsID;
                    createPercentPower[id] = (toolsID < 0) ? 0 : percentPower;
                }
                /// <summary>
                /// The fight starts with the equipped tools: they become the tools in use, and each
                /// one spends a use from its inventory slot, which is emptied at the last use.
                /// </summary>
                public static void StartUsingTools()
                {
                    for (int i = 0; i < maxTools; i++)
                    {
                        usingToolsID[i] = createToolsID[i];
                        usingPercentPower[i] = createPercentPower[i];
                        if (createToolsID[i] < 0)
                        {
                            continue;
                        }
                        string toolsKey = "_Arena_ListTools_0" + i;
                        StringReader strReader = new StringReader(OS_GameplayClass.Upgrade.GameInfo.LoadString(toolsKey, string.Empty));
                        string lineTools = strReader.ReadLine();
                        string linePercent = strReader.ReadLine();
                        string lineMax = strReader.ReadLine();
                        strReader.Close();
                        if (lineTools == null || linePercent == null || lineMax == null || GetLineInt(lineTools) != createToolsID[i])
                        {
                            continue;
                        }
                        int percentN = GetLineInt(linePercent);
                        int maxCollect = GetLineInt(lineMax) - 1;
                        if (maxCollect <= 0)
                        {
                            OS_GameplayClass.Upgrade.GameInfo.SaveString(toolsKey, string.Empty);
                        }
                        else
                        {
                            // Same three bracketed lines as the arena shop writes.
                            OS_GameplayClass.Upgrade.GameInfo.SaveString(toolsKey, "[" + createToolsID[i] + "]" + "\n"
                                                                         + "[" + percentN + "]" + "]\n"
                                                                         + "[" + maxCollect + "]");
                        }
                    }
                }
                /// <summary>
                /// Takes off every equipped tool and every tool in use.
                /// </summary>
                public static void ClearTools()
                {
                    for (int i = 0; i < maxTools; i++)
                    {
                        createToolsID[i] = -1;
                        createPercentPower[i] = 0;
                        usingToolsID[i] = -1;
                        usingPercentPower[i] = 0;
                    }
                }
                /// <summary>
                /// The percent power of the tools in use with this tool id (added up when more than
                /// one is in use), 0 when none.
                /// </summary>
                public static int GetPowerByToolsID(int id)
                {
                    int power = 0;
                    for (int i = 0; i < maxTools; i++)
                    {
                        if (usingToolsID[i] == id)
                        {
                            power += usingPercentPower[i];
                        }
                    }
                    return power;
                }
                /// <summary>
                /// The tools in use as two-digit pairs (tool id, percent power), padded with
                /// "0000" to ten pairs: the items chart of a revenge record.
                /// </summary>
                internal static string GetToolsChart()
                {
                    string chart = string.Empty;
                    int pairs = 0;
                    for (int i = 0; i < maxTools; i++)
                    {
                        if (usingToolsID[i] < 0)
                        {
                            continue;
                        }
                        chart += Mathf.Clamp(usingToolsID[i], 0, 99).ToString("00") + Mathf.Clamp(usingPercentPower[i], 0, 99).ToString("00");
                        pairs++;
                    }
                    for (; pairs < maxTools; pairs++)
                    {
                        chart += "0000";
                    }
                    return chart;
                }
                /// <summary>
                /// "[14]" gives 14.
                /// </summary>
                private static int GetLineInt(string lnStr)
                {
                    lnStr = lnStr.Replace("[", string.Empty);
                    int firstTag = lnStr.IndexOf("]", 0);
                    return int.Parse(lnStr.Substring(0, firstTag));
                }
            }
        }

        public static class OtherPlayerFighting
        {
            // The name of the rival of the current fight.
            public static string playerFight = string.Empty;
            public static bool selectThePlayer;

            /// <summary>
            /// Fills the fight energy up to its maximum.
            /// </summary>
            public static void AddEnergyForFight()
            {
                EnergyClass.SetEnergyNow(EnergyClass.maxEnergySupport);
            }

            /// <summary>
            /// Fight energy: one point comes back every minutesForAnyEnergy minutes of server
            /// time up to maxEnergySupport; a fight costs energyForAnyFightSupport and a revenge
            /// energyForAnyRevengeSupport. The count is saved with the server date it was counted
            /// at ("Arena_EnergyStore", "Arena_EnergyFighting_Time"); no count saved means full.
            /// </summary>
            public static class EnergyClass
            {
                public static int maxEnergySupport = 10;
                public static int energyForAnyFightSupport = 2;
                public static int energyForAnyRevengeSupport = 3;
                // The cost of the fight about to start.
                public static int currentReduceEnergy = energyForAnyFightSupport;
                private const int minutesForAnyEnergy = 15;
                private const string energyKey = "Arena_EnergyStore";
                private const string energyTimeKey = "Arena_EnergyFighting_Time";
                // Raised once the server date has come, so minutes can be counted.
                private static bool timeIsReady;

                /// <summary>
                /// The server date has come: a count saved without a date starts counting now.
                /// </summary>
                public static void UpdateTime()
                {
                    timeIsReady = true;
                    if (LoadDate(energyTimeKey) == DateTime.MinValue)
                    {
                        OS_GameplayClass.Upgrade.GameInfo.SaveString(energyTimeKey, DateToString(GetServerDateNow()));
                    }
                    CheckUpdateTime();
                }
                /// <summary>
                /// Adds to the saved count the points the minutes since its date have brought back.
                /// </summary>
                public static void CheckUpdateTime()
                {
                    GetEnergyNumberByMinutes();
                }
                /// <summary>
                /// The energy now. Each full minutesForAnyEnergy minutes since the saved date give
                /// a point; the date moves on by the minutes used, so a started point keeps its
                /// minutes, and at the maximum the time stops counting.
                /// </summary>
                public static int GetEnergyNumberByMinutes()
                {
                    int energy = LoadEnergy();
                    DateTime energyTime = LoadDate(energyTimeKey);
                    if (!timeIsReady || energy >= maxEnergySupport || energyTime == DateTime.MinValue)
                    {
                        return energy;
                    }
                    DateTime dateNow = GetServerDateNow();
                    int addEnergy = (int)((dateNow - energyTime).TotalMinutes / minutesForAnyEnergy);
                    if (addEnergy > 0)
                    {
                        energy = Mathf.Min(maxEnergySupport, energy + addEnergy);
                        if (energy >= maxEnergySupport)
                        {
                            energyTime = dateNow;
                        }
                        else
                        {
                            energyTime = energyTime.AddMinutes(addEnergy * minutesForAnyEnergy);
                        }
                        SaveEnergy(energy, energyTime);
                    }
                    return energy;
                }
                /// <summary>
                /// "mm:ss" until the next point comes back; "-:-" at the maximum or before the
                /// server date has come.
                /// </summary>
                public static string TimerForAnyEnergy()
                {
                    int energy = GetEnergyNumberByMinutes();
                    DateTime energyTime = LoadDate(energyTimeKey);
                    if (!timeIsReady || energy >= maxEnergySupport || energyTime == DateTime.MinValue)
                    {
                        return "-:-";
                    }
                    int seconds = Mathf.Max(0, (int)(energyTime.AddMinutes(minutesForAnyEnergy) - GetServerDateNow()).TotalSeconds);
                    return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
                }
                /// <summary>
                /// The energy still missing for the fight about to start, also its price in blue
                /// gems; 0 when there is enough.
                /// </summary>
                public static int NeedEnergyNumber()
                {
                    return Mathf.Max(0, currentReduceEnergy - GetEnergyNumberByMinutes());
                }
                public static bool CheckingFoundEnergy(int energy)
                {
                    return GetEnergyNumberByMinutes() >= energy;
                }
                /// <summary>
                /// Keeps a saved count within the maximum.
                /// </summary>
                public static void CheckingMaxEnergy()
                {
                    if (LoadEnergy() > maxEnergySupport)
                    {
                        SetEnergyNow(maxEnergySupport);
                    }
                }
                /// <summary>
                /// Adds the bought energy: what the fight about to start is missing, at least one
                /// point, up to the maximum.
                /// </summary>
                public static void AddEnergy()
                {
                    int energy = GetEnergyNumberByMinutes();
                    SetEnergyNow(Mathf.Min(maxEnergySupport, energy + Mathf.Max(1, NeedEnergyNumber())));
                }
                /// <summary>
                /// Takes the cost of the fight about to start. Leaving the maximum starts the
                /// minutes of the next point now.
                /// </summary>
                public static void ReduceEnergy()
                {
                    int energy = GetEnergyNumberByMinutes();
                    int newEnergy = Mathf.Max(0, energy - currentReduceEnergy);
                    if (energy >= maxEnergySupport)
                    {
                        SetEnergyNow(newEnergy);
                    }
                    else
                    {
                        OS_GameplayClass.Upgrade.GameInfo.SaveString(energyKey, newEnergy.ToString());
                    }
                }
                /// <summary>
                /// Saves the count, dated now once the server date has come.
                /// </summary>
                internal static void SetEnergyNow(int energy)
                {
                    OS_GameplayClass.Upgrade.GameInfo.SaveString(energyKey, energy.ToString());
                    if (timeIsReady)
                    {
                        OS_GameplayClass.Upgrade.GameInfo.SaveString(energyTimeKey, DateToString(GetServerDateNow()));
                    }
                }
                private static void SaveEnergy(int energy, DateTime energyTime)
                {
                    OS_GameplayClass.Upgrade.GameInfo.SaveString(energyKey, energy.ToString());
                    OS_GameplayClass.Upgrade.GameInfo.SaveString(energyTimeKey, DateToString(energyTime));
                }
                private static int LoadEnergy()
                {
                    int energy;
                    if (!int.TryParse(OS_GameplayClass.Upgrade.GameInfo.LoadString(energyKey, string.Empty), out energy))
                    {
                        return maxEnergySupport;
                    }
                    return Mathf.Max(0, energy);
                }
            }
        }

        public static class RevengeManager
        {
            /// <summary>
            /// The revenge rival (rank, id, highscore, level) and what beating them pays, held
            /// encoded via GetStrDic. RevengeProfileID is the rival of the fight about to start.
            /// </summary>
            private static IDictionary<string, string> revengeDictionary = new Dictionary<string, string>()
            {
                {"RevengeProfileID",OS_ListScores.GetStrDic("0")},
                {"RevengePlayerID",OS_ListScores.GetStrDic("0")},
                {"RevengePlayerRank",OS_ListScores.GetStrDic("0")},
                {"RevengeHighscore",OS_ListScores.GetStrDic("0")},
                {"RevengePlayerLevelUpID",OS_ListScores.GetStrDic("0")},
                {"RevengeCollectBlueGems",OS_ListScores.GetStrDic("0")},
                {"RevengeCollectXP",OS_ListScores.GetStrDic("0")}
            };
            public static bool revengeActive;
            public static bool revengeIgnore;
            public static bool revengeStartFight;
            public static string revengePlayerName = string.Empty;
            public static string revengeItemsPlayer = string.Empty;
            public static int revengeMainPlayerID;

            public static void SetRevengeDic(string str, string value)
            {
                revengeDictionary[str] = OS_ListScores.GetStrDic(value);
            }
            public static int GetRevengeDicInt(string str)
            {
                return OS_ListScores.GetStrDicToInt(revengeDictionary[str]);
            }
            /// <summary>
            /// Clears the revenge flags and the revenge rival. RevengeProfileID and revengeIgnore
            /// are left to the callers.
            /// </summary>
            public static void Restart()
            {
                revengeActive = false;
                revengeStartFight = false;
                revengePlayerName = string.Empty;
                revengeItemsPlayer = string.Empty;
                revengeMainPlayerID = 0;
                SetRevengeDic("RevengePlayerID", "0");
                SetRevengeDic("RevengePlayerRank", "0");
                SetRevengeDic("RevengeHighscore", "0");
                SetRevengeDic("RevengePlayerLevelUpID", "0");
                SetRevengeDic("RevengeCollectBlueGems", "0");
                SetRevengeDic("RevengeCollectXP", "0");
            }
            /// <summary>
            /// Builds this player's revenge record, sent with the score: rank, id, name, highscore,
            /// arena level, items chart and main arena id, joined by "[*S*]" as
            /// HighscoreManager.RevengeList reads it.
            /// </summary>
            public static void UpdateRevenge()
            {
                myRevengeSys = selectMainRank + "[*S*]" +
                    OS_GameplayClass.Upgrade.ProfileStatus.profileID + "[*S*]" +
                    OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + "[*S*]" +
                    OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore() + "[*S*]" +
                    levelUpID + "[*S*]" +
                    ItemsManager.UseOfTools.GetToolsChart() + "[*S*]" +
                    OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1);
            }
        }
    }
}
