using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

//This file work from inside Unity.

/// <summary>
/// The game's online and time logic: requests to the game's server and their replies, the server's
/// date and the countdowns reckoned from it, the events file's offers and news, and the troop camp.
/// Like OS_GameplayClass, every nested class keeps its values in static fields; values that must
/// last go through OS_GameplayClass.Upgrade.GameInfo.
/// </summary>
public static partial class OS_OnlineClass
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
}
