/*
 * Builds, saves and reloads randomly generated "hunter" levels, one for each map id, and turns
 * each level into its rewards. GetNewHunter makes the level's values, packs them into a
 * pipe-separated ID string and saves it through SetHunterStore. LoadNewHunter later splits that
 * string in the same field order, so the two methods must stay in step. GetHunterStore and
 * SetHunterStore read and write a second pipe-separated record per id, holding cups, gems, stars
 * and a shield timer. BuildNewHunter scales the level by the player's upgrade progress, taken from
 * getGameLevelUp, to get cup and gem counts. The static dictionary holds the current selection's
 * values, encoded through OS_ListScores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using System;

public class OS_HunterGameMode
{



    /// <summary>
    /// Values are kept in OS_ListScores.GetStrDic form, and GetHunterDicInt decodes them back to
    /// int.
    /// </summary>
    private static IDictionary<string, string> hunterDictionary;
    public static bool lostCupRun;

    static OS_HunterGameMode()
    {

        
        lostCupRun = false;
        // Seeds every known selection key with an encoded zero, so reading one of these keys
        // before it is set gives 0 instead of throwing.
        Dictionary<string, string> hunterDicValue = new Dictionary<string, string>
        {                       // {Key, Function/Value}
                                
                                
                                {"CupNumberSelect", OS_ListScores.GetStrDic("0")},
                                {"LostCupNumberSelect", OS_ListScores.GetStrDic("0")},
                                {"RedGemsSelect", OS_ListScores.GetStrDic("0")},
                                {"BlueGemsSelect", OS_ListScores.GetStrDic("0")},

                                {"LevelIDOffline", OS_ListScores.GetStrDic("0")},
                                {"LevelIDOnline", OS_ListScores.GetStrDic("0")},

        };

        hunterDictionary = hunterDicValue;
    }

    public static void SetHunterDic(string str, string value)
    {
        // The indexer adds the key if it is missing and overwrites it otherwise.
        OS_HunterGameMode.hunterDictionary[str] = OS_ListScores.GetStrDic(value);
    }



    public static int GetHunterDicInt(string str)
    {
        // A key that was never seeded or set throws KeyNotFoundException.
        return OS_ListScores.GetStrDicToInt(OS_HunterGameMode.hunterDictionary[str]);
    }

    /// <summary>
    /// Unlike the static members, these two properties are instance members. They read PlayerPrefs
    /// directly with -10 as the default, not the GameInfo store.
    /// </summary>
    public int setStopLessCupOffline
    {
        get{return PlayerPrefs.GetInt("starsOffline", -10); }
        set { PlayerPrefs.SetInt("starsOffline", value); }
    }

    public int setStopLessCupOnline
    {
        get { return PlayerPrefs.GetInt("starsOnline", -10); }
        set { PlayerPrefs.SetInt("starsOnline", value);}

    }

    public static int totalCups
    {
        get
        {
            // The same total is kept under three keys. The last comparison that holds sets the
            // result, so when all three agree, as the setter writes them, the getter returns that
            // shared value. For example, 12, 12 and 12 reach the final check, where otix >= bikam
            // holds, which gives 12. Negative results are raised to 0.
            int totalCupsCounter = 0;

            int cpxNoNumber = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("cpxNo", 30);
            int bikamNumber = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("bikam", 30);
            int otxNumber = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("otix", 30);

            totalCupsCounter = bikamNumber;

            if (cpxNoNumber >= bikamNumber)
            {
                totalCupsCounter = bikamNumber;
            }

            if (cpxNoNumber >= otxNumber)
            {
                totalCupsCounter = otxNumber;
            }

            if (bikamNumber >= cpxNoNumber)
            {
                totalCupsCounter = cpxNoNumber;
            }

            if (bikamNumber >= otxNumber)
            {
                totalCupsCounter = otxNumber;
            }

            if (otxNumber >= cpxNoNumber)
            {
                totalCupsCounter = cpxNoNumber;
            }

            if (otxNumber >= bikamNumber)
            {
                totalCupsCounter = bikamNumber;
            }

            if (totalCupsCounter <= 0)
            {

                totalCupsCounter = 0;
            }


            return totalCupsCounter;

        }
        set
        {
            // Writes the same clamped value to all three keys so the getter's comparisons agree.
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber("cpxNo", Mathf.Max(0, value));
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber("bikam", Mathf.Max(0, value));
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber("otix", Mathf.Max(0, value));
        }
    }

    public static int totalLostCups
    {
        get
        {
            return Mathf.Max(0, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("cpxNol", 0));

        }
        set { OS_GameplayClass.Upgrade.GameInfo.SaveNumber("cpxNol", Mathf.Max(0, value)); }
    }

    public static int allHunterLevel
    {
        get { return Mathf.Max(0, OS_GameplayClass.Upgrade.GameInfo.LoadNumber("aHunLv", 4)); }
        set { OS_GameplayClass.Upgrade.GameInfo.SaveNumber("aHunLv", Mathf.Max(0, value)); }
    }



    public static hunterPw getGameLevelUp   // standard hunter levelUp "power".
    {
        get
        {
            // Sums current and maximum upgrade ids in parallel with the same weights, so currentUp
            // / allUp gives the overall upgrade progress. Tank, machine gun and cannon ids count
            // half, tank powers count a third, and the other power ids count in full.
            hunterPw hunterEngine = new hunterPw();

            hunterEngine.currentUp += OS_GameplayClass.Upgrade.Tanks.mainUpgradeID / 2;
            hunterEngine.allUp += OS_GameplayClass.Upgrade.Tanks.maxUpgradeID / 2;
            hunterEngine.currentUp += OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID / 3;
            hunterEngine.allUp += OS_GameplayClass.Upgrade.Tanks.Powers.maxUpgradeID / 3;

            hunterEngine.currentUp += OS_GameplayClass.Upgrade.Machinegun.mainUpgradeID / 2;
            hunterEngine.allUp += OS_GameplayClass.Upgrade.Machinegun.maxUpgradeID / 2;
            hunterEngine.currentUp += OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID;
            hunterEngine.allUp += OS_GameplayClass.Upgrade.Machinegun.Powers.maxUpgradeID;

            hunterEngine.currentUp += OS_GameplayClass.Upgrade.Cannon.mainUpgradeID / 2;
            hunterEngine.allUp += OS_GameplayClass.Upgrade.Cannon.maxUpgradeID / 2;
            hunterEngine.currentUp += OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID;
            hunterEngine.allUp += OS_GameplayClass.Upgrade.Cannon.Powers.maxUpgradeID;

            hunterEngine.currentUp += OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(2);
            hunterEngine.allUp += OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_MaxUpgradeID(2);

            return hunterEngine;
        }
        
    }

    public static hunterValue GetNewHunter(newMapHunter newMapHunter)
    {
      
        // If this id already has a saved level, it is returned unchanged. Only an empty ID leads
        // to generating a new one.
        hunterValue hController = LoadNewHunter(newMapHunter.id, false);

        hunterStore store = new hunterStore();
        if (hController.hunterUniID != string.Empty)
        {
            return hController;
        }

        hController.levelMode = OS_ListScores.getRandomRange(1, 2);


        // A positive customizeMap pins the map number, and zero or less picks a random map.
        if (newMapHunter.customizeMap <= 0) // customization for map should be identical for all levels.
        {
            hController.mapNumber = OS_ListScores.getRandomRange(1, 25).ToString();
        }
        else
        {
            hController.mapNumber = newMapHunter.customizeMap.ToString();
        }
        hController.id = newMapHunter.id;  //---setting the actual 'id' variable to the script.


        hController.levelNumber = OS_ListScores.getRandomRange(5, 25).ToString();

        hController.subLevelNumber = OS_ListScores.getRandomRange(1, 3).ToString();



        hController.hunterLevelsCode = GetHunterEnemiesLevel(int.Parse(hController.subLevelNumber));


        hController.rndCoinCollect = Mathf.Max(.9f, UnityEngine.Random.Range(.75f * Mathf.Max(1f, newMapHunter.defficultyLevel / 6f), .9f));

        hController.rndEnemyHP = Mathf.Min(1.5f, Mathf.Max(.85f, UnityEngine.Random.Range(.85f, 6f / newMapHunter.defficultyLevel)));

        hController.rndEnemyHPWave = UnityEngine.Random.Range(2f, 35f / newMapHunter.defficultyLevel);

    
        // These ranges are the ones that end up stored in the level ID and passed to
        // BuildNewHunter.
        hController.rndCoinCollect = UnityEngine.Random.Range(1.25f, 1.45f);

        hController.rndEnemyHP = UnityEngine.Random.Range(.55f, .85f);
        hController.rndEnemyHPWave =  UnityEngine.Random.Range(8f, 14f);

        hController.rndCoinNumber = UnityEngine.Random.Range(400, 500).ToString();   

        hController.maxHunterLevel = 171;

        hController.timerEnabled = false;


        // Field order must match the ReadLine sequence in LoadNewHunter. The enemies code uses "x"
        // as its own separator, so it stays in one pipe field.
        hController.hunterUniID = hController.mapNumber + "|" + hController.levelNumber + "|" + hController.hunterLevelsCode.maxLen
                                     + "|" + hController.hunterLevelsCode.mainEnemiesChallangeServer + "|" + hController.subLevelNumber+ "|" +
                                     hController.rndCoinCollect + "|" + hController.rndEnemyHP + "|" + hController.rndEnemyHPWave +
                                     "|" + hController.rndCoinNumber;
         



        // A new ID gets a fresh record with zero cups and gems and starsNumber -1, so starsCollect
        // becomes "-1".
        if (!GetExistHunterUniID(hController.id, hController.hunterUniID))
        {

              store = SetHunterStore(hController.id, 0, 0, 0, 0, -1, string.Empty, hController.hunterUniID);
              hController.starsCollect = store.starsNumber.ToString();

        }
            

       return hController;
        
    }



    /// <summary>
    /// Returns maxLen entries, and each one is three encoded numbers followed by "x": a level
    /// index, a wave count and a third value. That value is capped at (i+1)*24 and at most 72, so
    /// the first entry allows up to 24, the second up to 48, and the third and later entries up to
    /// 72.
    /// </summary>
    public static enemiesHunter GetHunterEnemiesLevel(int subLvl) // builds the enemies code of a hunter level.
    {
        enemiesHunter enemiesLevel = new enemiesHunter();

        enemiesLevel.maxLen = OS_ListScores.getRandomRange(6, 18);

        for (int i = 0; i < enemiesLevel.maxLen; i++)
        {
            int x = OS_ListScores.getRandomRange(5, 25);
            int wavesL = getWavesInLevel(x, subLvl);

            // For sub-level 3 and above, every entry except the last two gets one wave fewer.
            if (i < enemiesLevel.maxLen - 2 && subLvl >= 3)
            {
                wavesL--;
            }

            // Limits the wave count both to the waves the chosen level has and to (i+1)*3, so the
            // first entry uses at most 3 waves.
            int y = OS_ListScores.getRandomRange(1, Mathf.Min(wavesL, (i + 1) * 3));

            int max = (int)((i + 1) * 2f * 12f);

            string eness = OS_GameplayClass.Upgrade.GetNumberOnString(x) + string.Empty + OS_GameplayClass.Upgrade.GetNumberOnString(y) + string.Empty + OS_GameplayClass.Upgrade.GetNumberOnString(OS_ListScores.getRandomRange(0, Mathf.Min(72, max)));

            enemiesLevel.mainEnemiesChallangeServer += eness + "x";
        }

        return enemiesLevel;

    }

    /// <summary>
    /// Reads the wave count from the scene's "_gui_level_&lt;level&gt;" object. subLevel is 1-based
    /// and indexes normalMode. If the object is absent, the result is 1.
    /// </summary>
    static int getWavesInLevel(int level, int subLevel)
    {
        int wavesL = 1;
        GameObject o = GameObject.Find("_gui_level_" + level);
        if (o)
        {
            GameStarsManager roo = o.GetComponent<GameStarsManager>();
            GameLevelManager scr = roo.normalMode[subLevel - 1].GetComponent<GameLevelManager>();
            wavesL = scr.wavesCounter;
        }

        return wavesL;
    }

    public static hunterValue LoadNewHunter(int id, bool online) // returns all stored information about the hunter values.
    {

        hunterValue hController = new hunterValue();
        hController.hunterUniID = string.Empty;
        string localData = string.Empty;

        hunterStore store = new hunterStore();

        // Online stores live at id + 50, and only the stars count is filled in for them.
        if (online)
        {
            store = GetHunterStore(50 + id, false, false);
            hController.starsCollect = store.starsNumber.ToString();
            return hController;
        }

        store = GetHunterStore(id, false, false);
        hController.starsCollect = store.starsNumber.ToString();

        localData = store.hunterUniID;
        // An empty ID means no level has been saved yet, and newMapEnabled tells the caller to
        // generate one.
        if (localData == string.Empty)
        {
            hController.newMapEnabled = true;
           return hController;
        }

        hController.newMapEnabled = false;

        StringReader file = new StringReader(localData);
        string fileLine = file.ReadLine();
        // Turns the pipe-separated ID into lines so that each ReadLine returns one field in
        // GetNewHunter's order.
        fileLine = fileLine.Replace("|", "\n");
        file = new StringReader(fileLine);
        hController.hunterUniID = localData;
        hController.mapNumber = file.ReadLine().ToString();
        hController.levelNumber = file.ReadLine().ToString();

        hController.hunterLevelsCode.maxLen = int.Parse(file.ReadLine().ToString());

        hController.hunterLevelsCode.mainEnemiesChallangeServer = file.ReadLine().ToString();
        // Puts each "x"-terminated enemy entry on its own line under a "HunterChallange" header
        // line.
        hController.hunterLevelsCode.mainEnemiesChallangeServer = hController.hunterLevelsCode.mainEnemiesChallangeServer.Replace("x", "\n");
        string generateLevelChallange = "HunterChallange\n";
        generateLevelChallange += hController.hunterLevelsCode.mainEnemiesChallangeServer;
        hController.hunterLevelsCode.mainEnemiesChallangeServer = generateLevelChallange;

        hController.subLevelNumber = file.ReadLine().ToString();

        hController.rndCoinCollect = float.Parse(file.ReadLine().ToString());

        hController.rndEnemyHP = float.Parse(file.ReadLine().ToString());
        hController.rndEnemyHPWave = float.Parse(file.ReadLine().ToString());

        hController.rndCoinNumber = file.ReadLine().ToString();
        hController.maxHunterLevel = 171;


        return hController;
    }

    public static hunterValue BuildNewHunter(hunterValue hunterMd)
    {


        OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = true;

        // Truncates to two decimals through the int cast, so 1.337 becomes 1.33.
        string rndctcs = ((int)(hunterMd.rndCoinCollect * 100) / 100f).ToString();
        string rndEnHP = ((int)(hunterMd.rndEnemyHP * 100f * Mathf.Max(float.Parse(rndctcs) / 1.5f, 1)) / 100f).ToString();
        string rndEHPW = ((int)(hunterMd.rndEnemyHPWave * 100f * Mathf.Max(float.Parse(rndctcs), 1)) / 100f).ToString();
        // Worked through with coin rate 1.25, enemy HP 0.75, wave HP 10 and coin number "457".
        // rndEnHP stays 0.75 because 1.25/1.5 is below 1, and rndEHPW becomes 10*1.25, which is
        // 12.5. Coins then total 450, plus int(0.75)*200 which is 0, plus int(12.5*4/1.25/10)*10
        // which is 40, for 490.
        string rndCN = ((int)(float.Parse(hunterMd.rndCoinNumber) / 10f) * 10 + (int)(float.Parse(rndEnHP)) * 200 + (int)(float.Parse(rndEHPW) * 4f / Mathf.Max(float.Parse(rndctcs), 1) / 10f) * 10).ToString();



        OS_GameplayClass.Upgrade.LevelsStatus.selectSubLevelID = int.Parse(hunterMd.subLevelNumber);
        // Overrides the random mode picked in GetNewHunter and publishes the sub-level and mode to
        // LevelsStatus for the level being built.
        hunterMd.levelMode = 2;
        OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = hunterMd.levelMode;

        hunterValue bTitle = hunterMd;
        // Scales difficulty up and the coin rate down by upgrade progress, which is at least 1.
        bTitle.rndEnemyHP = float.Parse(rndEnHP) * getExtraValueInHunter;
        bTitle.rndEnemyHPWave = float.Parse(rndEHPW) * getExtraValueInHunter * 1.1f;
        bTitle.rndCoinCollect = Mathf.Max(.8f, float.Parse(rndctcs) / (getExtraValueInHunter / 1.2f)) + .1f;
        bTitle.rndCoinNumber = rndCN;
        // With the example values this gives 0.75*2*12.5/1.25, which is 15.
        bTitle.hunterlevel = (int)(float.Parse(rndEnHP) * 2 * float.Parse(rndEHPW) / float.Parse(rndctcs));

        int cn = (int)(bTitle.hunterlevel / bTitle.maxHunterLevel * 100f / 6.5f * (5f * (hunterMd.hunterLevelsCode.maxLen * 2 / 4f))) * 3;
        int cn2 = (int)((7f / (bTitle.hunterlevel / bTitle.maxHunterLevel * 100f)) * (5f * (hunterMd.hunterLevelsCode.maxLen * 2 / 13.5f)));

        // cn is kept in 5..200 and cn2 in 8..80 before cn/5 is added, so cn2 ends up between 9 and
        // 120.
        if (cn <= 5)
        {
            cn = 5;
        }
        if (cn > 200)
        {
            cn = 200;
        }

        if (cn2 <= 8)
        {
            cn2 = 8;
        }
        if (cn2 > 80)
        {
            cn2 = 80;
        }

        cn2 += cn / 5;

        bTitle.rndEnemyHPWave += 12;

        bTitle.cupNumber = cn.ToString();
        bTitle.lostCupNumber = cn2.ToString();

        int redGemRate = 1;

        // Levels worth 70 or more cups give three times the red and blue gems.
        if (cn >= 70)  //@ -- cupNumber higher than 70.
        {
            redGemRate = 3;
        }
        bTitle.redGemsNumber = (OS_OnlineClass.ServerUpdate.getRoundInt(Mathf.Max(10f, float.Parse(bTitle.rndCoinNumber) / 3.5f), 10) * redGemRate).ToString();
        // Gives one blue gem per 200 coins, with a minimum of 1. For example, 490 coins give 2.
        bTitle.blueGemsNumber = ((int)Mathf.Max(1f, float.Parse(bTitle.rndCoinNumber) / 200f) * redGemRate).ToString();
     

        return bTitle;
    }

    public static float getExtraValueInHunter
    {
        get
        {
            float extraPow = 0;
            // Gives 0.7 plus the upgrade progress ratio, with a minimum of 1. For example,
            // progress of 30/100 gives 1, and 60/100 gives 1.3.
            extraPow = Mathf.Max(1, 0.7f + (float)getGameLevelUp.currentUp / (float)getGameLevelUp.allUp);
            return extraPow;
        }
    }

    public static hunterStore SetHunterStore(int id, int winCups, int lostCups, int rGems, int bGems, int starsNumber, string shieldTimer, string hunterUniID)
    {
        hunterStore hStore = new hunterStore();
        string localdata = string.Empty;

        hStore.storeName = "HStore2_" + id;

        hStore.enabled = true;


        hStore.winCups = winCups;
        hStore.lostCups = lostCups;
        hStore.rGems = rGems;
        hStore.bGems = bGems;
        hStore.starsNumber = starsNumber;
        hStore.shieldTimer = shieldTimer;
        hStore.hunterUniID = hunterUniID;


        // Field order must match the ReadLine sequence in GetHunterStore. The level ID is saved
        // separately under "HStoreID2_" + id.
        localdata = hStore.winCups + "|" + hStore.lostCups + "|" + hStore.rGems + "|" + hStore.bGems + "|" + hStore.starsNumber + "|" + hStore.shieldTimer;


        OS_GameplayClass.Upgrade.GameInfo.SaveString(hStore.storeName, localdata);
        OS_GameplayClass.Upgrade.GameInfo.SaveString("HStoreID2_" + id, hStore.hunterUniID);


        return hStore;

    }

    public static bool GetExistHunterUniID(int id, string currentUniID)
    {
        bool enabled = false;


        // True only when the saved ID equals the given one, so a changed ID is treated as a new
        // level.
        if (OS_GameplayClass.Upgrade.GameInfo.LoadString("HStoreID2_" + id, string.Empty) == currentUniID)
        {
            enabled = true;
        }

        return enabled;
    }

    public static bool GetExistLostCups(int id)
    {
        bool enabled = false;
        hunterStore hStore = new hunterStore();
        hStore = GetHunterStore(id, false, false);
        Debug.Log("hStore.starsNumber: " + hStore.starsNumber);
        // Requires both lost cups and a positive star count. SetLostCups sets stars to -1, so this
        // stays false after it until stars are saved again.
        if (hStore.lostCups > 0 && hStore.starsNumber > 0)
        {
         enabled =true;

        }
        


        return enabled;

    }

    public static void SetLostCups(int id, int lostCupsNumber)
    {
        hunterStore hStore = new hunterStore();

        hStore = GetHunterStore(id, false, false);

        // Keeps gems and the level ID, replaces the lost cups, clears wins, and adds the lost cups
        // to the running total.
        hStore.lostCups = lostCupsNumber;
        hStore.winCups = 0;
        totalLostCups = totalLostCups + lostCupsNumber;
        hStore.starsNumber = -1;

        int cupNumberSelection = OS_HunterGameMode.GetHunterDicInt("CupNumberSelect");

        // Passes max(300, CupNumberSelect*60) to GetDateByAddMinute. For example, a selection of 8
        // gives 480, and a selection of 3 gives the minimum of 300.
        hStore.shieldTimer = OS_OnlineClass.GetDateByAddMinute( Mathf.Max(300, cupNumberSelection * 60)).ToString();

        SetHunterStore(id, hStore.winCups, hStore.lostCups, hStore.rGems, hStore.bGems, hStore.starsNumber, hStore.shieldTimer, hStore.hunterUniID);

    }


    public static hunterStore GetHunterStore(int id, bool emptyLitStore, bool destroyStore)
    {
        hunterStore hStore = new hunterStore();

        hStore.storeName = "HStore2_" + id;

        string localData;
        localData = OS_GameplayClass.Upgrade.GameInfo.LoadString(hStore.storeName, string.Empty);
        hStore.hunterUniID = OS_GameplayClass.Upgrade.GameInfo.LoadString("HStoreID2_" + id, string.Empty);

        hStore.enabled = false;
        hStore.shieldTimer = string.Empty;

        // Deletes both keys under the selected profile and returns a store with enabled false, an
        // empty ID and default counters.
        if (destroyStore)
        {
            OS_GameplayClass.Upgrade.GameInfo.DeleteKeyFromStore(OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID, hStore.storeName);
            OS_GameplayClass.Upgrade.GameInfo.DeleteKeyFromStore(OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID, "HStoreID2_" + id);
            hStore.hunterUniID = string.Empty;
            return hStore;
        }

        // With no saved record, enabled stays false and the shield timer stays empty.
        if (localData != string.Empty)
        {
            StringReader file;

            file = new StringReader(localData);
            string fileString = file.ReadLine();
            fileString = fileString.Replace("|", "\n");

            file = new StringReader(fileString);
            hStore.winCups = int.Parse(file.ReadLine().ToString());
            hStore.lostCups = int.Parse(file.ReadLine().ToString());
            hStore.rGems = int.Parse(file.ReadLine().ToString());
            hStore.bGems = int.Parse(file.ReadLine().ToString());
            hStore.starsNumber = int.Parse(file.ReadLine().ToString());
            hStore.shieldTimer = file.ReadLine();
            hStore.enabled = true;

            // Clears cups and gems but keeps stars, shield timer and ID, then saves the record
            // back.
            if (emptyLitStore)
            {
                hStore.winCups = 0;
                hStore.lostCups = 0;
                hStore.rGems = 0;
                hStore.bGems = 0;
                SetHunterStore(id, hStore.winCups, hStore.lostCups, hStore.rGems, hStore.bGems, hStore.starsNumber, hStore.shieldTimer, hStore.hunterUniID);
            }
        }

        return hStore;
    }
}
