/*
 * Runs a troop and energy panel. It builds monster slots under frame holders, shows each slot's
 * locked, unlocked, cost and upgrade state, and adds or removes troops within camp capacity and
 * energy. It also runs timed upgrades and unlocks and animates energy collection. Start builds
 * frame 0 through GetTotalMontersItems, which binds each slot object and calls CheckingChildItems
 * to draw it. SelectTroops fills the detail panel for one slot. StartUpgradeByEnergy and
 * FinishUpgradeByBlueGems first refresh server time and then change the slot's endUpgradeTime.
 * FixedUpdate relaunches UpdateTroopsTime whenever checkingAnyUpdate is false, and that pass
 * applies finished timers recorded in the three-entry vecTime array. Energy and camp counts live
 * in OS_OnlineClass.ServerUpdate.AquariumManager, while per-slot stats are read and written
 * through the aquariumItems dictionaries, keyed by slot index alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using ArabicSupport;

/// <summary>
/// Expects every slot object to carry children with fixed names such as "_MonsterNumber" or
/// "_PriceBuildRoot", which the methods below find by scanning the hierarchy.
/// </summary>
public class OnlineEnergyManager : MonoBehaviour
{
    public GameObject ArenaRoot;
    public PersianTextFixed totalEnergy;
    public ParticleSystem collectCoins;
    public PersianTextFixed collectNumber;
    public Animator collectAnimation;
    public PersianTextFixed campCapacityNumber;

    /// <summary>
    /// Per-slot stat dictionaries. GetMonsterDicInt and SetMonsterDic index this array by the slot
    /// counter only, never by the frame id used with toroopsList.
    /// </summary>
    public aquariumCon[] aquariumItems;
    /// <summary>
    /// Indexed first by frame id and then by slot counter; each entry holds the slot object, icon,
    /// prefab, unlock flag, costs and endUpgradeTime.
    /// </summary>
    public troopsLI[] toroopsList;
    public GameObject[] monstersFrame;
    public GameObject monstersPrefab;
    public GameObject troopsSellectionInfo;
    public GameObject troopsSellectionRoot;
    public troopsSlc[] troopsSelection;

    public troopsMan toroopsManager;

    public ScrollBarManager mainScrollMan;
    /// <summary>
    /// Shared label reference, overwritten by CheckingChildItems and AddTroopsToCamps with the
    /// "_MonsterNumber" text of whichever slot they last scanned.
    /// </summary>
    private PersianTextFixed monsterNumber;

    public TextAsset[] infoTextAssets;

    /// <summary>
    /// Slot counter shown in the detail panel, or -1 before any selection; UpdateTroopsTime
    /// compares timer entries against it to decide which panel texts to tick.
    /// </summary>
    private int selectItemsID = -1;

    /// <summary>
    /// True while an UpdateTroopsTime pass is running or was just started; FixedUpdate launches a
    /// new pass only when it is false.
    /// </summary>
    private bool checkingAnyUpdate;
    /// <summary>
    /// Cleared at the start of every FinishUpgradeByBlueGems call and set again only when the gem
    /// payment is accepted.
    /// </summary>
    private bool finishByBlueGems;
    private Coroutine updateTroopsRoutine;

    /// <summary>
    /// Timer slots: x is the frame id, y the slot counter, z equal to 10 marks an active timer, and
    /// w is the entry index plus 1, so a w of 0 means the entry is free. An entry is reset to all
    /// zeros once its timer is applied.
    /// </summary>
    private Vector4[] vecTime = new Vector4[3];

    private string hostName = string.Empty;
    private string messageText = string.Empty;

    /// <summary>
    /// Request started by UpdateAquariumOnline; its outcome lands in messageText and
    /// checkingConnectionFineshed.
    /// </summary>
    private WWW WWWUrl;
    private bool isDone;
    /// <summary>
    /// 0 while a request is pending, 1 on a normal reply, 2 on a transport error or the "Error :
    /// 1000" reply, and 3 on the "error : 1102" reply.
    /// </summary>
    private int checkingConnectionFineshed;

    void Start()
    {
        // Stops any coroutine left from a previous run, then builds frame 0 only, cloning the
        // prefab into each holder.
        StopAllCoroutines();
        StartCoroutine(GetTotalMontersItems(0, true));

        // The camp must be started before its current and total numbers are read for the label.
        OS_OnlineClass.ServerUpdate.AquariumManager.StartupCamp();
        // Shown as "current/total", for example "12/40"; AddTroopsToCamps rewrites it the same way
        // after each change.
        campCapacityNumber.text = OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCampNumber() + "/" + OS_OnlineClass.ServerUpdate.AquariumManager.GetTotalCampNumber();
    }

    void OnEnable()
    {
        // Energy is started before GetTotalEnergy reads the current value into the label.
        OS_OnlineClass.ServerUpdate.AquariumManager.StartEnergy();
        GetTotalEnergy();
        // Scrolling is unlocked on enable; FixedUpdate locks it again while the troops panel is
        // open.
        mainScrollMan.stopScrolBar = false;
    }

    //GetTotalMontersItems
    public IEnumerator GetTotalMontersItems(int id, bool cloneObject)
    {
        // Waits until the end of the frame so the frame hierarchy is fully present before it is
        // scanned.
        yield return new WaitForEndOfFrame();

        // Includes inactive children and the frame itself, in the hierarchy order Unity returns.
        Transform[] GAll = monstersFrame[id].GetComponentsInChildren<Transform>(true);

        int counter = -1;
        bool nextUnlock = false;

        string nameObj = monstersFrame[id].name;
        GameObject monstersPrefabClone = null;
        foreach (Transform gChild in GAll)
        {
            // The expected name advances with each match: starting at counter -1, the first match
            // must be "<frame>_1", then "<frame>_2", and so on. A holder is therefore bound only
            // if it comes after its predecessor in the scan order.
            nameObj = monstersFrame[id].name + "_" + (counter + 2);
            if (!cloneObject) {
                // Without cloning, every child named "_MonstersItems" is taken as a slot object,
                // in scan order.
                nameObj = "_MonstersItems";
            }

            if (gChild.gameObject.name == nameObj)
            {
                counter++;

                if (cloneObject) {
                    // A fresh copy of the prefab is parented under the holder and set slightly
                    // forward (local z -0.1). Its name is reset so it matches the prefab name
                    // rather than Unity's "(Clone)" suffix.
                    monstersPrefabClone = Instantiate(monstersPrefab) as GameObject;
                    monstersPrefabClone.name = monstersPrefab.name;
                    monstersPrefabClone.SetActive(true);
                    monstersPrefabClone.transform.parent = gChild;
                    monstersPrefabClone.transform.localPosition = new Vector3(0, 0, -0.1f);
                }
                else
                {
                    monstersPrefabClone = gChild.gameObject;
                }

                // Holders beyond the slot array still receive a clone but are not bound to any
                // slot.
                if (counter < toroopsList[id].aquariumItems.Length)
                {
                    toroopsList[id].aquariumItems[counter].monstersObject = monstersPrefabClone;
                    // nextUnlock is threaded through the calls so that, in one pass, only the
                    // first locked slot shows the unlock offer.
                    nextUnlock = CheckingChildItems(id, counter, nextUnlock,false);
                }

            }
        }
    }

    /// <summary>
    /// Redraws one slot and returns whether an unlock offer has now been shown in this pass. With
    /// unlockNextItem it first marks the slot unlocked and exposes the next slot's unlock widgets.
    /// An out-of-range counter returns false and touches nothing.
    /// </summary>
    public bool CheckingChildItems(int id,int counter,bool nextUnlock, bool unlockNextItem)
    {
        if (counter >= toroopsList[id].aquariumItems.Length) {
            return false;
        }

        GameObject gameObj= toroopsList[id].aquariumItems[counter].monstersObject;

        if (unlockNextItem)
        {
            toroopsList[id].aquariumItems[counter].monstersUnlock = true;

            if (counter+1 < toroopsList[id].aquariumItems.Length)
            {
                // The next slot's selection mode is its own index plus 99; for example, counter 2
                // gives the next slot mode 102.
                toroopsList[id].aquariumItems[counter + 1].monstersObject.GetComponent<ItemsSelectionScript>().mode = counter + 1 + 99;

                Transform[] GAll = toroopsList[id].aquariumItems[counter + 1].monstersObject.GetComponentsInChildren<Transform>(true);
                foreach (Transform gChild in GAll)
                {
                    if (gChild.gameObject.name == "_TroopsUnlockRoot")
                    {
                        gChild.gameObject.SetActive(true);
                    }
                    if (gChild.gameObject.name == "_UnlockEnergyNumber")
                    {
                        // Shows the next slot's unlock energy cost, taken from upgradeInfo.x.
                        gChild.gameObject.GetComponent<PersianTextFixed>().text = toroopsList[id].aquariumItems[counter + 1].upgradeInfo.x.ToString();
                    }
                }
            }
        }

        // Collects the named parts of this slot in one scan; if a name repeats, the last child
        // found wins.
        Transform[] Gchild = gameObj.GetComponentsInChildren<Transform>(true);

        GameObject LowEnergyMonster = null;
        GameObject MonsterRootNumber = null;
        GameObject PriceBuildRoot = null;
        PersianTextFixed PriceBuildNumber = null;
        GameObject UpgradeNumberRoot = null;
        PersianTextFixed UpgradeNumber = null;
        GameObject UpgradeTimingRoot = null;
        GameObject TroopsUnlockRoot = null;
        PersianTextFixed UnlockEnergyNumber = null;

        foreach (Transform gChild in Gchild)
        {
            if (gChild.gameObject.name == "_LowPriceLock")
            {
                LowEnergyMonster = gChild.gameObject;
            }
            if (gChild.gameObject.name == "_MonsterNumberRoot")
            {
                MonsterRootNumber = gChild.gameObject;
            }
            if (gChild.gameObject.name == "_MonsterNumber")
            {
                // Writes the shared field rather than a local, so later code that uses
                // monsterNumber targets this slot's label.
                monsterNumber = gChild.gameObject.GetComponent<PersianTextFixed>();
            }
            if (gChild.gameObject.name == "_PriceBuildRoot")
            {
                PriceBuildRoot = gChild.gameObject;
            }
            if (gChild.gameObject.name == "_PriceBuildNumber")
            {
                PriceBuildNumber = gChild.gameObject.GetComponent<PersianTextFixed>();
            }
            if (gChild.gameObject.name == "_UpgradeNumberRoot")
            {
                UpgradeNumberRoot = gChild.gameObject;
            }
            if (gChild.gameObject.name == "_UpgradeNumber")
            {
                UpgradeNumber = gChild.gameObject.GetComponent<PersianTextFixed>();
            }
            if (gChild.gameObject.name == "_UpgradeTroopsTimingRoot")
            {
                UpgradeTimingRoot = gChild.gameObject;
            }
            if (gChild.gameObject.name == "_TroopsUnlockRoot")
            {
                TroopsUnlockRoot = gChild.gameObject;
            }
            if (gChild.gameObject.name == "_UnlockEnergyNumber")
            {
                UnlockEnergyNumber = gChild.gameObject.GetComponent<PersianTextFixed>();
            }
        }

        if (toroopsList[id].aquariumItems[counter].monstersUnlock)
        {
            // Unlocked slots get their icon texture, become selectable, and receive mode counter +
            // 99.
            gameObj.GetComponent<Renderer>().material.mainTexture = toroopsList[id].aquariumItems[counter].monstersIcon;
            gameObj.GetComponent<ItemsSelectionScript>().locked = false;
            gameObj.GetComponent<ItemsSelectionScript>().mode = counter + 99;

            int gbuild = GetBuildPoint(id, counter);

            MonsterRootNumber.SetActive(true);
            PriceBuildRoot.SetActive(true);
            UpgradeNumberRoot.SetActive(true);
            TroopsUnlockRoot.SetActive(false);

            // The low-energy overlay appears when current energy is below the build cost; for
            // example, 20 energy against a cost of 30 shows it.
            if (OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergy() < gbuild)
            {
                LowEnergyMonster.SetActive(true);
            }
            else
            {
                LowEnergyMonster.SetActive(false);
            }

            PriceBuildNumber.text = gbuild.ToString();
            // Level and troop count come from the stat dictionary for this counter.
            UpgradeNumber.text = GetMonsterDicInt(counter, "UpgradeID").ToString();
            monsterNumber.text = GetMonsterDicInt(counter, "MontersNumber").ToString();



            // The timing root is optional on a slot. When present, it is visible only while an
            // upgrade end time is recorded.
            if (UpgradeTimingRoot) {
                
                if (toroopsList[id].aquariumItems[counter].endUpgradeTime == string.Empty)
                {
                    UpgradeTimingRoot.SetActive(false);
                }
                else
                {
                    UpgradeTimingRoot.SetActive(true);
                }
            }
        }
        else
        {
            // A locked slot hides its number, price and upgrade widgets and cannot be selected.
            TroopsUnlockRoot.SetActive(false);
            MonsterRootNumber.SetActive(false);
            PriceBuildRoot.SetActive(false);
            UpgradeNumberRoot.SetActive(false);
            gameObj.GetComponent<ItemsSelectionScript>().locked = true;

            // Only the first locked slot reached with nextUnlock false shows its unlock cost and
            // gets a mode; slots after it stay bare.
            if (!nextUnlock)
            {
                nextUnlock = true;
                TroopsUnlockRoot.SetActive(true);
                UnlockEnergyNumber.text = toroopsList[id].aquariumItems[counter].upgradeInfo.x.ToString();
                // UpdateText is called after the assignment so the new text is redrawn.
                UnlockEnergyNumber.UpdateText();

                gameObj.GetComponent<ItemsSelectionScript>().mode = counter + 99;
            }
        }
        return nextUnlock;
    }

    /// <summary>
    /// The build cost passes the upgrade level and the slot's energy vector to GetGemsInUpgrades as
    /// (x*2, y, z/3). The cast binds before the division, so z 10.7 gives (int)10 / 3 = 3.
    /// </summary>
    int GetBuildPoint(int id,int counter)
    {
        Vector3 gInfo = toroopsList[id].aquariumItems[counter].upgradeEnergyNumber;
        int GAll = OS_GameplayClass.Upgrade.GetGemsInUpgrades(GetMonsterDicInt(counter, "UpgradeID"), gInfo.x * 2, (int)gInfo.y, (int)gInfo.z/3);
        return GAll;
    }

    /// <summary>
    /// The upgrade cost uses (x, y*10, z*10+30); for example, y 1.5 and z 2 pass 15 and 50.
    /// </summary>
    int GetUpgradePoint(int id, int counter)
    {
        Vector3 gInfo = toroopsList[id].aquariumItems[counter].upgradeEnergyNumber;
        int GAll = OS_GameplayClass.Upgrade.GetGemsInUpgrades(GetMonsterDicInt(counter, "UpgradeID"), gInfo.x, (int)(gInfo.y*10), (int)(gInfo.z*10+30));
        Debug.Log(GAll);
        return GAll;
    }

    /// <summary>
    /// Upgrade duration in minutes. nextTime looks one level ahead, and the y term is lowered by
    /// 15, or by 14 when the level is below 2. For example, with y 20, level 1 passes 6 and level 3
    /// passes 5.
    /// </summary>
    int GetUpgradePointTime(int id, int counter,bool nextTime)
    {
        Vector3 gInfo = toroopsList[id].aquariumItems[counter].upgradeEnergyNumber;
        int ggg = 0;
        if (nextTime) {
            ggg=1;
        }
        int monsterLevel = GetMonsterDicInt(counter, "UpgradeID") + ggg;
        int monLevel = -15;
        if (monsterLevel < 2) {
            monLevel = -14;
        }

        int GAll = OS_GameplayClass.Upgrade.GetGemsInUpgrades(monsterLevel, 1, (int)gInfo.y + monLevel, (int)gInfo.z);
        Debug.Log(GAll + " , " + gInfo);
        return GAll;
    }

    /// <summary>
    /// Fills the detail panel for one slot. It first resets every panel section to hidden except
    /// troopsRoot, then fills the stats view when typeID is 0 and the unlock view when selectID is
    /// 1; both can apply in one call.
    /// </summary>
    public void SelectTroops(int id,int typeID,int counter, int selectID)
    {
        toroopsManager.troopsLock.SetActive(false);
        toroopsManager.troopsRoot.SetActive(true);
        toroopsManager.addTroopsFX.SetActive(false);
        toroopsManager.troopsFinishUpgradeRoot.SetActive(false);
        toroopsManager.troopsUpgradeRoot.SetActive(false);
        toroopsManager.troopsUpgradeFX.SetActive(false);

        toroopsManager.troopsIcon.GetComponent<Renderer>().material.mainTexture = toroopsList[id].aquariumItems[counter].monstersIcon;

        // Only the counter is stored, so UpdateTroopsTime matches timers by slot counter
        // regardless of frame id.
        selectItemsID = counter;

        if (typeID == 0)
        {
            toroopsManager.addTroopsButton.mode = counter + 99;
            toroopsManager.removeTroopsButton.mode = counter + 99;

            // The add and remove buttons carry counter + 99, and the labels show the current count
            // and the per-unit build cost.
            toroopsManager.addTroopsNumber.text = GetMonsterDicInt(counter, "MontersNumber").ToString();
            toroopsManager.addTroopsEnergy.text = GetBuildPoint(id, counter).ToString();
            toroopsManager.troopsLevelUp.text = GetMonsterDicInt(counter, "UpgradeID").ToString();

            GameObject gGameObject = toroopsList[id].aquariumItems[counter].troopsPrefab;

            // The cast applies to maxHealth before the float multiply; for example, maxHealth 12.7
            // and an HP bonus of 5 give 12 * 10 + 5 = "125". Attack on the next line works the
            // same way with a factor of 5.
            toroopsManager.troopsHpNumber.text = ((int)gGameObject.GetComponent<HealthManager>().maxHealth * 10f + GetMonsterDicInt(counter, "HPnumber")).ToString();
            toroopsManager.troopsAttackNumber.text = ((int)gGameObject.GetComponent<EnemyScript>().enemyController.warriorDamage * 5f + GetMonsterDicInt(counter, "AtackNumber")).ToString();

            //speedTime
            int speedTime = (int)gGameObject.GetComponent<EnemyScript>().enemyController.moveSrars;
            string speedTimeStr = string.Empty;

            // The speed value is truncated, then mapped to one of five language texts: below 2
            // gives 231, [2,3) 232, [3,4) 233, [4,5) 234, and 5 or more 235. For example, 3.7
            // becomes 3 and shows text 233.
            if (speedTime < 2)
            {speedTimeStr= OS_GameplayClass.LanguagesTextAssets.GetText(231);}
            if (speedTime >= 2 && speedTime<3)
            { speedTimeStr = OS_GameplayClass.LanguagesTextAssets.GetText(232); }
            if (speedTime >= 3 && speedTime < 4)
            { speedTimeStr = OS_GameplayClass.LanguagesTextAssets.GetText(233); }
            if (speedTime >= 4 && speedTime < 5)
            { speedTimeStr = OS_GameplayClass.LanguagesTextAssets.GetText(234); }
            if (speedTime >= 5)
            { speedTimeStr = OS_GameplayClass.LanguagesTextAssets.GetText(235); }

            toroopsManager.troopsSpeedNumber.text = speedTimeStr;


            //energy-Space
            int campSpace = gGameObject.GetComponent<EnemyScript>().enemyController.campSpace;
            toroopsManager.troopsSpaceNumber.text = campSpace.ToString();

            // The enemy id selects which name line SetTroopsName reads from the language text
            // asset.
            SetTroopsName(gGameObject.GetComponent<EnemyScript>().enemyID);

            ////////// Update and Upgrades //////////
            if (toroopsList[id].aquariumItems[counter].endUpgradeTime == "EndTime") {
                toroopsList[id].aquariumItems[counter].endUpgradeTime = string.Empty;
            }

            // No timer: shows the upgrade button and train section, and hides the remaining-time
            // row.
            if (toroopsList[id].aquariumItems[counter].endUpgradeTime == string.Empty)
            {
                UpgradeTroopsInItems(id, typeID, counter, false);

                toroopsManager.troopsUpgradeRoot.SetActive(true);
                toroopsManager.troopsUpgradeRoot.GetComponent<ItemsSelectionScript>().mode = counter + 99;
                toroopsManager.troopsRemainingUpgrade.text = "-";
                toroopsManager.troopsRemainingUpgradeRoot.SetActive(false);
                toroopsManager.trainTroopsRoot.SetActive(true);
            }
            else
            {
                // Timer running: shows the finish-by-gems button with its current price and the
                // time left until endUpgradeTime.
                UpgradeTroopsInItems(id, typeID, counter,true);
                toroopsManager.troopsFinishUpgradeRoot.SetActive(true);
                int gGemsByTime = GetBlueGemsByTime(id, counter);
                Debug.Log("ReminingTime: "+gGemsByTime);
                toroopsManager.troopsFinishUpgradeRoot.GetComponent<ItemsSelectionScript>().mode = counter + 99;
                toroopsManager.troopsFinishUpgradeGems.text = gGemsByTime.ToString();
                toroopsManager.troopsUpgradeFX.SetActive(true);

                toroopsManager.troopsRemainingUpgrade.text = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(toroopsList[id].aquariumItems[counter].endUpgradeTime), true);
                toroopsManager.troopsRemainingUpgradeRoot.SetActive(true);
            }

            //>>Upgrade Setup. Gems;
            int gUpgradeNumber= GetUpgradePoint(id, counter);
            toroopsManager.troopsUpgradeEnergy.text = gUpgradeNumber.ToString();

            toroopsManager.troopsUpgradeHpNumber.text = "+"+GetHPUpgrade(id, counter).ToString();
            toroopsManager.troopsUpgradeAttackNumber.text = "+" + GetAttackUpgrade(id, counter).ToString();

            // Previews the length of the next upgrade by formatting an end date computed from now.
            string getMonthString = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(GetEndUpgradeTime(id, counter, false)), false);
            toroopsManager.troopsUpgradeTime.text = getMonthString;
        }

        //Selling Menu - Unlock Units
        if (selectID==1)
        {
            string UnlockMonthRemaining = string.Empty;
            toroopsManager.troopsLock.SetActive(true);
            toroopsManager.trainTroopsRoot.SetActive(false);
            toroopsManager.troopsUpgradeRoot.SetActive(false);
            toroopsManager.troopsUnlockEnergyRoot.SetActive(false);
            toroopsManager.troopsUnlockGemsRoot.SetActive(false);


            if (toroopsList[id].aquariumItems[counter].endUpgradeTime == "EndTime")
            {
                toroopsList[id].aquariumItems[counter].endUpgradeTime = string.Empty;
            }

            if (toroopsList[id].aquariumItems[counter].endUpgradeTime == string.Empty)
            {
                toroopsManager.troopsUnlockEnergyRoot.SetActive(true);
                toroopsManager.troopsUnlockEnergyRoot.GetComponent<ItemsSelectionScript>().mode = counter + 99;

                toroopsManager.troopsUnlockEnergyNumber.text = toroopsList[id].aquariumItems[counter].upgradeInfo.x.ToString();
                // Before the unlock starts, the shown duration is now plus upgradeInfo.y minutes,
                // formatted without the running-timer flag.
                UnlockMonthRemaining = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(OS_OnlineClass.GetDateByAddMinute((int)toroopsList[id].aquariumItems[counter].upgradeInfo.y).ToString()), false);
            }
            else
            {
                toroopsManager.troopsUnlockGemsRoot.SetActive(true);
                toroopsManager.troopsUnlockGemsRoot.GetComponent<ItemsSelectionScript>().mode = counter + 99;

                toroopsManager.troopsFinishUpgradeRoot.SetActive(false);
                toroopsManager.troopsRemainingUpgradeRoot.SetActive(false);

                UnlockMonthRemaining = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(toroopsList[id].aquariumItems[counter].endUpgradeTime), true);
            }

            toroopsManager.troopsUnlockTimer.text = UnlockMonthRemaining.ToString();

        }
    }


    /// <summary>
    /// At least 1, otherwise the upgrade cost divided by 500; for example, 1200 gives 2 and 300
    /// gives 1. Attack below uses 1300 instead.
    /// </summary>
    int GetHPUpgrade(int id,int counter)
    {
        int upgrade = GetUpgradePoint(id, counter);
        return Mathf.Max(1, upgrade / 500);
    }

    int GetAttackUpgrade(int id, int counter)
    {
        int upgrade = GetUpgradePoint(id, counter);
        return Mathf.Max(1, upgrade / 1300);
    }

    void SetTroopsName(int fishID)
    {

        // The text asset is chosen by the current language index; running past its end would make
        // ReadLine return null.
        StringReader sReader = new StringReader(infoTextAssets[OS_ProcessorStatic.Fonts.languageID].text);

        string gText = string.Empty;
        for (int i = 0; i < fishID; i++)
        {
            gText = sReader.ReadLine();
            toroopsManager.troopsName.text = gText.ToString();//Name
            gText = sReader.ReadLine(); //Description
        }

    }

    /// <summary>
    /// Seconds left are divided by 3.95 and truncated before GetValueInTime converts them to a gem
    /// price; for example, 395 seconds pass 100.
    /// </summary>
    int GetBlueGemsByTime(int id,int counter)
    {
        int GetSeconds = (int)(OS_OnlineClass.GetTotalSecondsStoreCompare(toroopsList[id].aquariumItems[counter].endUpgradeTime) / 3.95f);
        return OS_OnlineClass.GetValueInTime(GetSeconds);
    }

    /// <summary>
    /// Same conversion but using GetTotalSecondsStoreCompareFake; UpdateTroopsTime uses this one
    /// for its periodic price refresh.
    /// </summary>
    int GetBlueGemsByTimeFake(int id, int counter)
    {
        int GetSeconds = (int)(OS_OnlineClass.GetTotalSecondsStoreCompareFake(toroopsList[id].aquariumItems[counter].endUpgradeTime) / 3.95f);
        return OS_OnlineClass.GetValueInTime(GetSeconds);
    }


    /// <summary>
    /// One timer pass. For each active entry it waits a frame, refreshes the displayed countdown
    /// and price, and applies the first finished timer it meets. The pass then ends and FixedUpdate
    /// starts the next one.
    /// </summary>
    IEnumerator UpdateTroopsTime(bool fastUp)
    {
        // Set synchronously before the first yield, so the next FixedUpdate already sees a pass
        // running.
        checkingAnyUpdate = true;
        for (int i = 0; i < vecTime.Length; i++)
        {
            if (vecTime[i].z == 10)
            {
                yield return new WaitForEndOfFrame();

                string GetRemainingTime = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(toroopsList[(int)vecTime[i].x].aquariumItems[(int)vecTime[i].y].endUpgradeTime), true);
                // While a timer is still running, the gem price is refreshed, but only in the
                // panel when the entry matches the selected slot.
                if (GetRemainingTime != "EndTime" && GetRemainingTime != "-" && GetRemainingTime != string.Empty)
                {
                    int gGemsByTime = GetBlueGemsByTimeFake((int)vecTime[i].x, (int)vecTime[i].y);

                    if ((int)vecTime[i].y == selectItemsID)
                    {
                        if (toroopsList[(int)vecTime[i].x].aquariumItems[(int)vecTime[i].y].monstersUnlock)
                        {
                            toroopsManager.troopsFinishUpgradeGems.text = gGemsByTime.ToString();
                        }
                        else
                        {
                            toroopsManager.troopsUnlockGemsNumber.text = gGemsByTime.ToString();
                        }
                    }
                }

                if (GetRemainingTime == "EndTime")
                {

                    // On a normal pass, server time is refreshed and awaited before the end is
                    // confirmed. The fastUp pass from FinishUpgradeByBlueGems skips this refresh.
                    if (!fastUp) {
                        OS_OnlineClass.ServerUpdate.startServerUpdate = false;
                        ArenaRoot.GetComponent<ArenaManager>().GetUpdateDateFromServer();
                        yield return new WaitForEndOfFrame();
                        yield return new WaitForSeconds(0.6f);
                        yield return OS_OnlineClass.ServerUpdate.WWWUrlx;
                        yield return new WaitForEndOfFrame();
                    }

                    GetRemainingTime = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(toroopsList[(int)vecTime[i].x].aquariumItems[(int)vecTime[i].y].endUpgradeTime), true);
                    if (GetRemainingTime == "EndTime")
                    {
                        // Bonuses are computed before UpgradeID is incremented, so they use the
                        // level that just finished; the level then rises by exactly 1.
                        if (toroopsList[(int)vecTime[i].x].aquariumItems[(int)vecTime[i].y].monstersUnlock)
                        {
                            int getInt = GetMonsterDicInt((int)vecTime[i].y, "HPnumber");
                            SetMonsterDic((int)vecTime[i].y, "HPnumber", (getInt + GetHPUpgrade((int)vecTime[i].x, (int)vecTime[i].y)).ToString ());

                            getInt = GetMonsterDicInt((int)vecTime[i].y, "AtackNumber");
                            SetMonsterDic((int)vecTime[i].y, "AtackNumber", (getInt + GetAttackUpgrade((int)vecTime[i].x, (int)vecTime[i].y)).ToString ());

                            SetMonsterDic((int)vecTime[i].y, "UpgradeID", (GetMonsterDicInt((int)vecTime[i].y, "UpgradeID") + 1).ToString());
                        }

                        GetRemainingTime = string.Empty;


                        // A finished timer on a locked slot is an unlock. The slot is marked
                        // unlocked and the next slot's unlock widgets are exposed.
                        if (!toroopsList[(int)vecTime[i].x].aquariumItems[(int)vecTime[i].y].monstersUnlock) 
                        {
                            toroopsList[(int)vecTime[i].x].aquariumItems[(int)vecTime[i].y].monstersUnlock = true;

                            CheckingChildItems((int)vecTime[i].x, (int)vecTime[i].y,false,true);
                        }
                        toroopsList[(int)vecTime[i].x].aquariumItems[(int)vecTime[i].y].endUpgradeTime = string.Empty;
                        // Clearing the end time before these calls makes the panel and slot redraw
                        // in the idle state.
                        SelectTroops((int)vecTime[i].x, 0, (int)vecTime[i].y, 0);
                        CheckingChildItems((int)vecTime[i].x, (int)vecTime[i].y, false, false);

                        vecTime[i] = new Vector4(0, 0, 0, 0);
                    }

                    // The pass ends after the first entry that reported "EndTime", even if the
                    // re-check showed time left; other entries wait for later passes.
                    checkingAnyUpdate = false;
                    yield break;
                }

                // Ticking text goes to the upgrade countdown for unlocked slots and to the unlock
                // timer for locked ones.
                if ((int)vecTime[i].y == selectItemsID)
                {
                        if (toroopsList[(int)vecTime[i].x].aquariumItems[(int)vecTime[i].y].monstersUnlock)
                        {
                            toroopsManager.troopsRemainingUpgrade.text = GetRemainingTime;
                        }
                        else
                        {
                            toroopsManager.troopsUnlockTimer.text = GetRemainingTime;
                        }

                }
            }
        }
        // A quiet pass holds the flag for 0.8 seconds, which spaces FixedUpdate's relaunches.
        yield return new WaitForSeconds(0.8f);
        checkingAnyUpdate = false;
    }

    /// <summary>
    /// Starts an upgrade or unlock timer. It refreshes server time by clearing startServerUpdate,
    /// asking the arena to fetch the date, waiting a frame and 0.6 seconds, and then yielding on
    /// the shared request, which all server calls here repeat.
    /// </summary>
    public IEnumerator StartUpgradeByEnergy(int id, int typeID, int counter)
    {
        OS_OnlineClass.ServerUpdate.startServerUpdate = false;
        ArenaRoot.GetComponent<ArenaManager>().GetUpdateDateFromServer();
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.6f);
        yield return OS_OnlineClass.ServerUpdate.WWWUrlx;
        yield return new WaitForEndOfFrame();

        Debug.Log(GetUpgradePointTime(id, counter, false));

        int slID = 0;
        // An unlocked slot gets its upgrade end time; a locked slot gets an unlock ending
        // upgradeInfo.y minutes from now, and slID 1 switches the panel to the unlock view.
        if (toroopsList[id].aquariumItems[counter].monstersUnlock)
        {
            toroopsList[id].aquariumItems[counter].endUpgradeTime = GetEndUpgradeTime(id, counter, false);
        }
        else
        {
            toroopsList[id].aquariumItems[counter].endUpgradeTime = OS_OnlineClass.GetDateByAddMinute((int)toroopsList[id].aquariumItems[counter].upgradeInfo.y).ToString();
            slID = 1;
        }

        // Status 10 with mode -1 clears the slot's troop count. For example, 4 troops at a build
        // cost of 30 pass 120 to SetCurrentEnergyReduce and change the camp number by -4 times
        // campSpace.
        AddTroopsToCamps(id, typeID, counter, -1, 10);

        SelectTroops(id, typeID, counter,slID);

        //timerWorkingProcess
        int workID = GetWorking;
        Debug.Log("GetWorking: " + workID);
        // The new timer takes the first free entry, and w records that index plus 1.
        vecTime[workID] = new Vector4(id, counter, 10, workID + 1);

        Debug.Log(vecTime[workID]+" , "+ toroopsList[id].aquariumItems[counter].endUpgradeTime);
    }

    string GetEndUpgradeTime(int id, int counter,bool nextTime)
    {
        // Duration is multiplied by the truncated max(1, counter / 2); for example, counter 5
        // gives 2.5, then 2, while counters 0 and 1 give 1.
        return OS_OnlineClass.GetDateByAddMinute(GetUpgradePointTime(id, counter, nextTime) * (int)Mathf.Max(1, counter / 2f)).ToString();
    }

    /// <summary>
    /// Returns the index of the first entry with w equal to 0. When all three entries are occupied
    /// the loop runs out and returns 2.
    /// </summary>
    public int GetWorking
    {
        get
        {
            int checkValue = -1;
            foreach (Vector4 s in vecTime)
            {
                checkValue++;
                if (s.w == 0)
                {
                    break;
                }
            }

            return checkValue;
        }
    }

    /// <summary>
    /// Changes one slot's troop count by modeID (+1 adds, -1 removes) and updates energy, camp
    /// usage and labels. statusID 10 clears the whole count instead. Any rejected change returns
    /// before labels are touched.
    /// </summary>
    public void AddTroopsToCamps(int id, int typeID, int counter, int modeID, int statusID)
    {
        GameObject GObjects = toroopsList[id].aquariumItems[counter].monstersObject;
        Transform[] gObj = GObjects.GetComponentsInChildren<Transform>(true);

        foreach (Transform gChild in gObj)
        {
            // Finds this slot's count label and stores it in the shared field used at the end of
            // the method.
            if (gChild.gameObject.name == "_MonsterNumber")
            {
                monsterNumber = gChild.gameObject.GetComponent<PersianTextFixed>();
                break;
            }
        }


        GameObject gGameObject = toroopsList[id].aquariumItems[counter].troopsPrefab;
        int campSpace = gGameObject.GetComponent<EnemyScript>().enemyController.campSpace;

        int gEnergy = OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergy();
        int gBuild = GetBuildPoint(id, counter); ;
        // Both values start as the current count; gbuild is reloaded after the write so the labels
        // show the stored result.
        int gMonsNumber = GetMonsterDicInt(counter, "MontersNumber");
        int gbuild = GetMonsterDicInt(counter, "MontersNumber");

        // Free camp space is the total minus the current usage.
        int spaceReming = OS_OnlineClass.ServerUpdate.AquariumManager.GetTotalCampNumber() - OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCampNumber();

        //Starting by Fast Level Up
        if (statusID == 10)
        {
            SetCurrentEnergyReduce(counter, 0, -(gBuild * modeID * gbuild));
            gbuild = GetMonsterDicInt(counter, "MontersNumber");

            OS_OnlineClass.ServerUpdate.AquariumManager.SetCurrentCampNumber(campSpace * modeID * gMonsNumber);
        }
        else
        {

            //Add/Remove Number Units
            if (campSpace > spaceReming && modeID > 0)
            {
                return;
            }

            // && binds before ||: a removal at a count of 0 or less is refused, and so is any
            // change that would pass 99. For example, a count of 99 plus 1 gives 100 and returns.
            if (gbuild <= 0 && modeID < 0 || gbuild + modeID > 99)
            {
                return;
            }

            // Adding needs energy at least the per-unit cost; removing always proceeds. For
            // example, a count of 3 at cost 30 becomes 4 with reduceNum -30, or 2 with reduceNum
            // +30.
            if (gEnergy >= gBuild || modeID < 0)
            {
                SetCurrentEnergyReduce(counter, gbuild + modeID, -(gBuild * modeID));
                gbuild = GetMonsterDicInt(counter, "MontersNumber");

                OS_OnlineClass.ServerUpdate.AquariumManager.SetCurrentCampNumber(campSpace * modeID);
            }
            else
            {
                return;
            }
        }
        // Labels are refreshed only after an accepted change.
        GetTotalEnergy();

        monsterNumber.text = gbuild.ToString();
        toroopsManager.addTroopsNumber.text = gbuild.ToString();
        monsterNumber.UpdateText();
        campCapacityNumber.text = OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCampNumber() + "/" + OS_OnlineClass.ServerUpdate.AquariumManager.GetTotalCampNumber();
    }

    /// <summary>
    /// Shows or hides the first "_UpgradeTroopsTimingRoot" found under the slot object.
    /// </summary>
    void UpgradeTroopsInItems(int id, int typeID,int counter, bool act)
    {
        GameObject GObjects = toroopsList[id].aquariumItems[counter].monstersObject;
        Transform[] gObj = GObjects.GetComponentsInChildren<Transform>(true);
        foreach (Transform gChild in gObj)
        {
            if (gChild.gameObject.name == "_UpgradeTroopsTimingRoot")
            {
                gChild.gameObject.SetActive(act);
                break;
            }
        }
    }

    /// <summary>
    /// Pays gems to end a running timer. It refreshes server time first so the price matches the
    /// remaining time.
    /// </summary>
    public IEnumerator FinishUpgradeByBlueGems(int id, int typeID, int counter)
    {
        if (finishByBlueGems)
        {
            finishByBlueGems = false;
        }

        OS_OnlineClass.ServerUpdate.startServerUpdate = false;
        ArenaRoot.GetComponent<ArenaManager>().GetUpdateDateFromServer();
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.6f);
        yield return OS_OnlineClass.ServerUpdate.WWWUrlx;
        yield return new WaitForEndOfFrame();


        int gGemsByTime = GetBlueGemsByTime(id, counter);

        // The gem price is passed as a negative entry; only when that call returns true is the
        // timer cleared.
        if (OS_OnlineClass.ArenaMode.BlueGemsEntry(-gGemsByTime))
        {
            finishByBlueGems = true;

            toroopsList[id].aquariumItems[counter].endUpgradeTime = string.Empty;
            // Any running pass is stopped and the flag set first, so FixedUpdate cannot start a
            // second pass alongside the fastUp one.
            if (updateTroopsRoutine != null)
            {
                StopCoroutine(updateTroopsRoutine);
            }
            checkingAnyUpdate = true;
            updateTroopsRoutine = StartCoroutine(UpdateTroopsTime(true));
        }
    }

    /// <summary>
    /// Forwards reduceNum to the camp's energy and overwrites the slot's stored troop count with
    /// gbuild.
    /// </summary>
    void SetCurrentEnergyReduce(int counter,int gbuild, int reduceNum)
    {
        OS_OnlineClass.ServerUpdate.AquariumManager.SetCurrentEnergyReduce(reduceNum);
        SetMonsterDic(counter, "MontersNumber", gbuild.ToString());
    }

    public void SetMonsterDic(int itemID, string typeName, string valueStr)
    {
        // Values are stored through OS_ListScores.GetStrDic and read back through GetStrDicToInt,
        // so writes and reads must go through this pair.
        aquariumItems[itemID].monstersDictionary[typeName] = OS_ListScores.GetStrDic(valueStr);
    }

    public int GetMonsterDicInt(int itemID, string typeName)
    {
        return OS_ListScores.GetStrDicToInt(aquariumItems[itemID].monstersDictionary[typeName]);
    }

    public void CollectEnergyByDig()
    {

        // Ignored while the coin effect is still active or when nothing is waiting to be
        // collected.
        if (collectCoins.gameObject.activeSelf || OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCollectEnergyOnlyCheck() <= 0)
        {
            return;
        }

        // Stopping by name before starting again means a repeated tap restarts the collection from
        // its beginning.
        StopCoroutine("CheckingForRegisterEnergy");
        StartCoroutine("CheckingForRegisterEnergy");
    }

    /// <summary>
    /// Collects the waiting energy after a server time refresh. startPickupEnergy is raised before
    /// the request and lowered after the counter animation ends.
    /// </summary>
    public IEnumerator CheckingForRegisterEnergy() {
        OS_OnlineClass.ServerUpdate.AquariumManager.startPickupEnergy = true;
        OS_OnlineClass.ServerUpdate.startServerUpdate = false;
        ArenaRoot.GetComponent<ArenaManager>().GetUpdateDateFromServer();
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.6f);
        yield return OS_OnlineClass.ServerUpdate.WWWUrlx;
        yield return new WaitForEndOfFrame();

        Debug.Log(OS_OnlineClass.ServerUpdate.lastUpdateDateServer + " , " + OS_OnlineClass.ServerUpdate.lastTimeSec + " , " + Time.time + " , " + (Time.time - OS_OnlineClass.ServerUpdate.lastTimeSec) + " , " + OS_OnlineClass.GetTotalSecondsNowFake() + " , "+ OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCollectEnergy() + " , " + OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCollectEnergyFull());

        // Checked again after the refresh, because the amount may have changed since the tap.
        if (OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCollectEnergy() <= 0)
        {
            yield break;
        }

        // Collected energy is written to the camp, then the animation and particles play.
        OS_OnlineClass.ServerUpdate.AquariumManager.SetCurrentEnergy(0, OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCollectEnergy());
            collectAnimation.StopPlayback();
            collectAnimation.Play(0);

            collectCoins.playbackSpeed = 2;
        // The particle rate grows with the pickup but is capped at 150 per second.
        collectCoins.emissionRate = Mathf.Min(150, OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergyPickup()+2);
            collectCoins.gameObject.SetActive(true);
            collectCoins.Play();

            collectNumber.text = "+" + OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergyPickup();

            int gEnergyPickup = OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergyPickup();
            // The step is about one twentieth of the pickup and the loop bound is clamped to
            // 2..150. For example, a pickup of 60 steps by 3 over 20 frames. A pickup of 400 steps
            // by 20 but stops at 150, after 8 frames, before the final value is shown.
            int gCounter = (int)Mathf.Max(1, gEnergyPickup / 20f);
            gEnergyPickup = Mathf.Clamp(gEnergyPickup, 2, 150);

            for (int i = 0; i < gEnergyPickup; i += gCounter)
            {
                GetTotalEnergy(OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergy() - OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergyPickup() + i);
                yield return new WaitForEndOfFrame();
            }
            GetTotalEnergy();
            OS_OnlineClass.ServerUpdate.AquariumManager.startPickupEnergy = false;
    }

    /// <summary>
    /// Keeps a timer pass running and locks the main scroll bar while the troops panel is open.
    /// After a server request it reads the connection status, but neither status leads to any
    /// action.
    /// </summary>
    void FixedUpdate()
    {

        if (!checkingAnyUpdate)
        {
            updateTroopsRoutine = StartCoroutine(UpdateTroopsTime(false));
        }

        mainScrollMan.stopScrolBar = toroopsManager.troopsRoot.activeSelf;

        if (isDone)
        {
            if (CheckingConnectionStatus() == 1)
            {//server Working:: Updating
                return;
            }
            if (CheckingConnectionStatus() == 2)
            {//server Error:: Updating
                return;
            }
        }
    }

    /// <summary>
    /// Shows the camp's current energy.
    /// </summary>
    public void GetTotalEnergy()
    {
        totalEnergy.text = ""+ OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergy();
    }

    /// <summary>
    /// Shows a given value, used for the counting animation, and forces a redraw.
    /// </summary>
    public void GetTotalEnergy(int pickup)
    {
        totalEnergy.text = "" + pickup;
        totalEnergy.UpdateText();
    }






    public void UpdateAquariumOnline(string sendCommand)
    {


        // The saved player number defaults to -1, and any negative value means there is no player
        // to send.
        int playerIDSQL = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1);

        if (playerIDSQL < 0)
        {
            Debug.Log("Player is not found!");
            return;
        }

        // The shop gems object is hidden before the request.
        if (OS_ListScores.mainShopGemsTrans)
        {
            OS_ListScores.mainShopGemsTrans.SetActive(false);
        }

        string uploadStrURL = hostName + "/battlefishtd/highscores/members/mbv2/energyTimeManager.php";
        WWWForm form = new WWWForm();
        // The form carries a hash of the shared key, the player number, the selected profile and
        // the command text.
        string hashMD5 = OS_OnlineClass.Md5Sum(OS_OnlineClass.serverSecretKey);
        form.AddField("hash", hashMD5);
        form.AddField("playerID", playerIDSQL);
        form.AddField("plyname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
        form.AddField("inputName", sendCommand);

        //Data Send/Receiv
        WWWUrl = new WWW(uploadStrURL, form);

        StopCoroutine("ConnectingToServerProcessor");
        StartCoroutine(ConnectingToServerProcessor(WWWUrl));

        // Marks that a request has been sent, so FixedUpdate starts reading its status.
        isDone = true;
    }

    IEnumerator ConnectingToServerProcessor(WWW WWWUrl)
    {

        // Reset to pending before waiting, so an earlier result is not read as this one.
        checkingConnectionFineshed = 0;
        yield return WWWUrl;
        // check for errors
        if (WWWUrl.error == null)
        {
            messageText = WWWUrl.text;
            // Downloaded bytes are added to a shared running total.
            OS_ListScores.byteDL += WWWUrl.bytesDownloaded;
            Debug.Log(string.Empty + messageText);

            checkingConnectionFineshed = 1;

            // Two exact reply texts override the success code with 2 or 3; any other reply stays
            // at 1.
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

    /// <summary>
    /// Returns the last request status as set by ConnectingToServerProcessor.
    /// </summary>
    int CheckingConnectionStatus()
    {
        return checkingConnectionFineshed;
    }

    /// <summary>
    /// Returns the last reply text, or the error message built when the transport failed.
    /// </summary>
    string GetMessageFromServer()
    {
        return messageText;
    }

}
