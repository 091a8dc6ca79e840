/*
 * Fetches and draws a server leaderboard for the selected challenge, and sends the local player's
 * score to the same server. ReloadConnect picks the list slot and chooses between the cached reply
 * and a new request. It sends a store request when the player has no ID yet, in mode 1 or on
 * restart, and a rank request otherwise. Requests run as OS_OnlineClass coroutines that are never
 * awaited here; Update polls the connection status each frame and passes a ready reply to
 * BuildPlayerID or BuildAllPlayers. BuildAllPlayers turns the line-based reply into pooled rows,
 * marks the local player and passes revenge entries to RevengeList, which fills the shared
 * RevengeManager state. The flags getPlayerID, getAllRanks and withoutRefesh carry state between
 * these steps.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;

public class HighscoreManager : MonoBehaviour
{
    /// <summary>
    /// Mode 0 stores the player if needed, then loads and draws the rank list. Any other value only
    /// stores the score, because Update builds the list only in mode 0 and BuildPlayerID skips the
    /// rank request otherwise.
    /// </summary>
    public int mode = 0;

    /// <summary>
    /// restart makes ReloadConnect drop the cached list and send a store request first; when
    /// onceRun is set, a finished BuildAllPlayers clears restart so later reloads can use the
    /// cache. totalRanks switches each row to the rank icon and medal figures.
    /// </summary>
    public bool restart = false, onceRun = false, totalRanks = false;

    /// <summary>
    /// Indexed by OS_ListScores.getRankIconID of a row's rank when totalRanks is set.
    /// </summary>
    public Texture[] ranksList;

    public GameObject targetSupport,
                      hsPlayerList, 
                      hsPlayerRoot;

    public ScrollBarManager hsScrollList;

    public GameObject selectMainPlayer, 
                      selectOtherPlayer, 
                      selectOtherPlayersSetting;

    public PersianTextFixed playerRank, totalRank;
    public GameObject backMenu;

    /// <summary>
    /// Revenge slots filled by RevengeList; the slot index is the number of revenge entries
    /// accepted so far in one build.
    /// </summary>
    public GameObject[] revengeListTrans;
    /// <summary>
    /// BuildAllPlayers uses the first two entries: both are shown and the second gets the "+count"
    /// text, so a non-empty array needs at least two.
    /// </summary>
    public GameObject[] revengeButton;
	public ScrollBarManager goToPlayer;

	/// <summary>
	/// Holds the latest request; each store or rank call replaces it.
	/// </summary>
	private WWW WWWUrl;

    private int lvlSel;

    /// <summary>
    /// getAllRanks means a rank list is awaited or cached and Update should build it. getPlayerID
    /// means a store reply is awaited and Update should read the player ID from it. withoutRefesh
    /// means the list for lvlSel is already cached and is built without a request.
    /// </summary>
    private bool getAllRanks = false, 
                getPlayerID = false, 
                withoutRefesh = false;

    public TextAsset listOfNames;
    private string hostName = string.Empty;

    /// <summary>
    /// A negative value makes ReloadConnect use the selected challenge ID as the list slot.
    /// </summary>
    public int playerListID = -1;
    /// <summary>
    /// When false, no rows are created or filled, but the reply is still read line by line for the
    /// main player and the revenge entries.
    /// </summary>
    public bool highscoreList = true;

    /// <summary>
    /// Pool of row objects reused between builds; BuildAllPlayers fills empty slots on first need.
    /// </summary>
    private GameObject[] totalLists = new GameObject[30];
    //====================
    void Awake()
    {
        hostName = "http://game-server.example";
    }
    //====================
    void OnEnable()
    {
        // Revenge buttons and slots start hidden; BuildAllPlayers and RevengeList show only the
        // ones the new reply needs.
        foreach (GameObject revengeButtonList in revengeButton)
        {
            revengeButtonList.SetActive(false);
        }

        foreach (GameObject revengeListNew in revengeListTrans)
        {
            revengeListNew.SetActive(false);
        }

        hostName = "http://game-server.example";

        // The (bool) cast uses Unity's object test, so an unassigned or destroyed component counts
        // as false.
        if ((bool)playerRank)
        {
            playerRank.text = string.Empty;
            playerRank.gameObject.SetActive(false);
        }
        if ((bool)totalRank)
            totalRank.text = string.Empty;

        ReloadConnect();
    }
    //====================
    void OnDisable()
    {
        // Hides the loading bar that ReloadConnect or Update may have opened, so it does not stay
        // up after the panel closes.
        OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);

        if ((bool)hsPlayerRoot)
            hsPlayerRoot.SetActive(false);
    }
    //====================
    void ErrorConnectingTime()
    {
        // Runs every frame while the status is 2. The message is shown only while the loading bar
        // is up. Once no message is open, msgTrue decides between showing backMenu and retrying
        // with ReloadConnect.
        if(OS_ProcessorStatic.MessageManager.msgLoadingActive)
        OS_ProcessorStatic.MessageManager.ShowMessage(2, 5, 99, 0);

        if (!OS_ProcessorStatic.MessageManager.msgActive)
        {
            if (!OS_ProcessorStatic.MessageManager.msgTrue)
            {
                Debug.Log("Cancel Connected to Server!");
                if ((bool)backMenu)
                    backMenu.SetActive(true);
            }
            else
            {
                Debug.Log("Reconnecting to Server!");
                ReloadConnect();
            }
        }
    }
    //====================
    void Update()
    {
        //-------------------
        if(Input.GetKeyDown("z"))
        {
            print(OS_GameplayClass.Upgrade.ProfileStatus.profileID);
            // Sends the current safe-store score with revengeSupport true, which keeps Update's
            // player-ID branch from reading this reply.
            StroeAndUpdatePlayersDetail_public(OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore(), true);
        }

        if (Input.GetKeyDown("x"))
        {
            // Starts the batch store of the names in listOfNames; see StroeAllPlayer.
            StartCoroutine(StroeAllPlayer());
        }

        if (Input.GetKeyDown("q"))
        {
            ChangeStroePlayer();
        }
        //-------------------
        if (OS_OnlineClass.CheckingConnectionStatus() == 0 && !OS_ProcessorStatic.MessageManager.msgLoadingActive)
        {
            // Status 0 turns the loading bar on once; the msgLoadingActive check keeps it from
            // being reopened every frame.
            Debug.Log("Loading...!");
            OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
        }
        //-------------------
        if (OS_OnlineClass.CheckingConnectionStatus() == 2)
            ErrorConnectingTime();

        //-------------------
        if (OS_OnlineClass.CheckingConnectionStatus() == 1 && getPlayerID && !OS_OnlineClass.ArenaMode.revengeSysActive)
        {
            // The flag is cleared first so the reply is handled once. The store reply is cached in
            // the slot but marked inactive, so the next rank reply overwrites this text instead of
            // reusing it.
            getPlayerID = false;
            OS_GameplayClass.Upgrade.HighscoreList.SetHSListText(lvlSel, OS_OnlineClass.GetMessageFromServer());
            OS_GameplayClass.Upgrade.HighscoreList.SetHSListActive(lvlSel, false);
            BuildPlayerID();
        }
        else
            if (mode == 0 && (OS_OnlineClass.CheckingConnectionStatus() == 1 && getAllRanks || getAllRanks && withoutRefesh))
            {
                // The condition reads as (status 1 and getAllRanks) or (getAllRanks and
                // withoutRefesh), so a cached list is built without waiting for the server. An
                // inactive slot means fresh server text, which is cached, marked active and built;
                // an active slot is rebuilt from its cached text.
                if (!OS_GameplayClass.Upgrade.HighscoreList.GetHSListActive(lvlSel))
                {
                    OS_GameplayClass.Upgrade.HighscoreList.SetHSListText(lvlSel, OS_OnlineClass.GetMessageFromServer());
                    OS_GameplayClass.Upgrade.HighscoreList.SetHSListActive(lvlSel, true);
                    BuildAllPlayers(0);
                }
                else
                {
                    BuildAllPlayers(1);
                }
                // BuildAllPlayers clears getAllRanks when it finishes, so this branch runs once
                // per reply.
                OS_OnlineClass.ClearCashs();
            }
        //-------------------
    }
    //====================
    public void ReloadConnect()
    {
        // Stops every coroutine on this behaviour, including request processors started by earlier
        // calls, so only the request chosen below stays in flight.
        StopAllCoroutines();

        if (mode == 0)
            OS_OnlineClass.ArenaMode.RevengeManager.Restart();

        OS_OnlineClass.ArenaMode.startForceFight = false;

        if (playerListID < 0)
            lvlSel = OS_GameplayClass.Upgrade.LevelsStatus.selectChallengeID;
        else
            lvlSel = playerListID;

        // Mode 1 and restart clear the cached flag, which makes withoutRefesh false and forces a
        // new request.
        if(mode == 1 || restart)
        OS_GameplayClass.Upgrade.HighscoreList.SetHSListActive(lvlSel, false);

        withoutRefesh = OS_GameplayClass.Upgrade.HighscoreList.GetHSListActive(lvlSel);

        if (!withoutRefesh)
        {
            OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
            OS_OnlineClass.ArenaMode.RevengeManager.revengeIgnore = false;
        }

        if ((bool)hsPlayerRoot)
            hsPlayerRoot.SetActive(false);

        // A cached list sets getAllRanks at once, so Update's mode 0 branch builds it on the next
        // frame without a request.
        getAllRanks = withoutRefesh;

        // Without a stored ID the player is registered first. BuildPlayerID reads the ID from the
        // store reply and then asks for ranks in mode 0. withoutRefesh is cleared so Update's
        // second condition cannot build the cached list before that.
        if (OS_GameplayClass.Upgrade.ProfileStatus.profileID <= 0)
        {
            getPlayerID = true;
            withoutRefesh = false;
            StartCoroutine(StoreMyPlayer());
        }
        else if (mode == 0 && !restart)
        {
            // In mode 0 with an ID, a cached list needs no request; otherwise the rank request is
            // sent.
            if (!withoutRefesh){
                GetRankFromServer();
            }

        }
        else
        {
            // Mode 1 or restart stores first; any rank request then follows from BuildPlayerID.
            getPlayerID = true;
            withoutRefesh = false;
            getAllRanks = false;
            StartCoroutine(StoreMyPlayer());
        }
    }
    //====================
    void BuildPlayerID()
    {
        // Reads the store reply cached for lvlSel: the first line is skipped and the second holds
        // the player ID. An existing positive ID is kept, but the ID is saved under the table name
        // either way.
        StringReader strReaderFX;
        string ln = string.Empty;
        //----------------------
        strReaderFX = new StringReader(OS_GameplayClass.Upgrade.HighscoreList.GetHSListText(lvlSel));
        //----------------------
        ln = strReaderFX.ReadLine().ToString();
        ln = strReaderFX.ReadLine().ToString();
        //----------------------
        if (OS_GameplayClass.Upgrade.ProfileStatus.profileID <= 0)
        {
            OS_GameplayClass.Upgrade.ProfileStatus.profileID = int.Parse(ln);
        }
        Debug.Log("Player ID: " + OS_GameplayClass.Upgrade.ProfileStatus.profileID);
        OS_GameplayClass.Upgrade.GameInfo.SaveNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, OS_GameplayClass.Upgrade.ProfileStatus.profileID);
        //----------------------
        strReaderFX.Close();
        //----------------------
        if (mode == 0)
            GetRankFromServer();
        else
            OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
        //----------------------
    }

    //====================
    void BuildAllPlayers(int status)
    {
        // The reply holds a header line, ten lines per row and one closing line with the total
        // count. Each row has rank, player ID, name, score and detail string, followed by five
        // lines that are read and dropped. The loading bar is hidden first because every path
        // below ends the wait.
        OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);

        StringReader strReaderFX;
        string ln = string.Empty;
        //-------------------------
        int size = 0, playerRankID = 0, playerModeID = 0;
        // These lookups are declared outside the row loop and set only when a child with the
        // matching name is found, so a row missing a child keeps the previous row's reference.
        PersianTextFixed hsRank = null;

        int playerarenaByWinnedCount = 0;
        string playername = string.Empty;
        PersianTextFixed hsPlayerName = null;
        //-------------------------
        int playervalue = 0;
        string playerStrValue = string.Empty;
        PersianTextFixed highscore = null, levelup = null, 
                         achieve = null, kill = null;
        //-------------------------
        GameObject publicIcons = null, 
                   medalsIcons = null,
                   mainIcons = null;
        //-------------------------
        bool importMainPlayer = false;
        //-------------------------
        int revengeNumber = -1;
        //-------------------------

		selectMainPlayer.SetActive(false);
        //-------------------------

        strReaderFX = new StringReader(OS_GameplayClass.Upgrade.HighscoreList.GetHSListText(lvlSel));
        //-------------------------
        ln = strReaderFX.ReadLine();
        UnityEngine.Debug.Log(ln); 

        //-------------------------
        if (ln.ToString() == "RemoveUName")
        {
            // "RemoveUName" in place of the header drops the stored ID, so ReloadConnect registers
            // the player again.
            strReaderFX.Close();
            getAllRanks = false;
            OS_GameplayClass.Upgrade.ProfileStatus.profileID = 0;
            OS_GameplayClass.Upgrade.GameInfo.SaveNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, 0);
            ReloadConnect();
            return;
        }
        //------------------------
        size = GetLineInt(ln.ToString(), "Total: [");
        // GetLineInt reads the number between "Total: [" and the first "]", so "Total: [12]" gives
        // 12. Zero rows clears the ID and reloads, which sends a new store request.
        if (size == 0)
        {
			//-------------Sorry! you dont have any data
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, 0);
			OS_GameplayClass.Upgrade.ProfileStatus.profileID = 0;
			ReloadConnect();
			//--
			return;
        }
        // totalLists is created with 30 slots in its field initializer and is grown here, keeping
        // existing rows, when the reply holds more rows than it has slots.
        if ((totalLists == null || totalLists.Length < size) && highscoreList)
        {
            Debug.Log("Build!");
            // Example: 40 rows against 30 slots resizes the pool to 41.
            Array.Resize(ref totalLists, size + 1);
        }
        if (highscoreList)
        {
            // Every pooled row is hidden first and only the first size rows are shown again, so
            // extra rows from a longer earlier list stay hidden.
            foreach (GameObject TLLS in totalLists)
            {
                if ((bool)TLLS)
                {
                    TLLS.SetActive(false);
                }
            }
        }
        //------------------------
        if (size == 1)
        {
            // A single row sets startForceFight; the main player's row below can change it again
            // from its rank when targetSupport is set.
            OS_OnlineClass.ArenaMode.startForceFight = true;
        }
        //------------------------
        Debug.Log(size + " , " + totalLists.Length + " , " + OS_GameplayClass.Upgrade.ProfileStatus.profileID);
        //------------------------
        if ((bool)hsScrollList)
        {
            // The scroll end is size minus 5.5, floored at 0: 12 rows give 6.5, and five or fewer
            // give 0.
            hsScrollList.startEndVector.y = Mathf.Max(0f, size - 5 - 0.5f);
        }
        for (int i = 0; i < size; i++)
        {
            //------------
            if (highscoreList)
            {
                // Rows are reused from the pool or instantiated from hsPlayerList when the slot is
                // empty.
                if ((bool)totalLists[i])
                {
                    totalLists[i].SetActive(true);
                }
                else
                {
                    totalLists[i] = (GameObject)Instantiate(hsPlayerList);
                }
                if ((bool)targetSupport)
                {
                    totalLists[i].GetComponent<ItemsSelectionScript>().target = targetSupport;
                }
                if ((bool)selectOtherPlayer)
                {
                    totalLists[i].GetComponent<ItemsSelectionScript>().selectItem = selectOtherPlayer;
                }
                //---
                totalLists[i].transform.parent = hsPlayerRoot.transform;
                // Rows step down 1.05 units from y 3: row 0 sits at 3, row 1 at 1.95 and row 10 at
                // -7.5.
                totalLists[i].transform.localPosition = new Vector3(0f, -(2f + 1.05f * i) + 5f, -0.01f);
                //---
                Transform[] allTransList = totalLists[i].GetComponentsInChildren<Transform>(true);
                //---
                foreach (Transform allTransItem in allTransList)
                {
                    // Children are matched by exact object name, inactive ones included, because
                    // GetComponentsInChildren is called with true.
                    if (allTransItem.gameObject.name == "_HSRank")
                        hsRank = allTransItem.GetComponent<PersianTextFixed>();
                    if (allTransItem.gameObject.name == "_HSPlayerName")
                        hsPlayerName = allTransItem.GetComponent<PersianTextFixed>();
                    if (allTransItem.gameObject.name == "_Highscore")
                        highscore = allTransItem.GetComponent<PersianTextFixed>();
                    if (allTransItem.gameObject.name == "_levelUpNumber")
                        levelup = allTransItem.GetComponent<PersianTextFixed>();
                    if (allTransItem.gameObject.name == "_achieveNumber")
                        achieve = allTransItem.GetComponent<PersianTextFixed>();
                    if (allTransItem.gameObject.name == "_KillNumber")
                        kill = allTransItem.GetComponent<PersianTextFixed>();
                    if (allTransItem.gameObject.name == "_PublicRanksIcon")
                        publicIcons = allTransItem.gameObject;
                    if (allTransItem.gameObject.name == "_MedalsRoot")
                        medalsIcons = allTransItem.gameObject;
                    if (allTransItem.gameObject.name == "_MainRanksIcon")
                        mainIcons = allTransItem.gameObject;
                }
            }
            //------------
            ln = strReaderFX.ReadLine().ToString();
            // The five fields are read in fixed order, so the header count must match the rows
            // present; int.Parse throws on a non-numeric rank, ID or score.
            playerRankID = int.Parse(ln);
            //--
            ln = strReaderFX.ReadLine().ToString();
            // This ID is compared with profileID below to find the local player, and it is passed
            // to RevengeList as the row owner's ID.
            playerModeID = int.Parse(ln);
            //--
            ln = strReaderFX.ReadLine().ToString();
            playername = ln;
            //--
            ln = strReaderFX.ReadLine().ToString();
            playervalue = int.Parse(ln);
            //--
            ln = strReaderFX.ReadLine().ToString();
            playerStrValue = ln;
            //------------
            if (totalRanks)
            {
                // The rank icon replaces the public icon and the medal figures are shown. The
                // figures come from the "|"-separated detail string, or from the score alone when
                // that string is empty.
                mainIcons.GetComponent<Renderer>().material.mainTexture = ranksList[OS_ListScores.getRankIconID(playerRankID)];
                //--
                if ((bool)publicIcons)
                    publicIcons.SetActive(false);
                if ((bool)medalsIcons)
                    medalsIcons.SetActive(true);
                //--
                int newValue = 0;
                if (playerStrValue != string.Empty)
                {
                    //--
                    string strVal = playerStrValue.Replace("|", "\n");
                    StringReader strReader = new StringReader(strVal);
                    string ln2 = string.Empty;
                    //--
                    ln2 = strReader.ReadLine();
                    newValue = int.Parse(ln2);
                    // A value of 1 or less, or the one literal string checked here, is replaced by
                    // score / 40000 + 1.1 truncated: a score of 100000 gives 3. The result is kept
                    // within 1 to 999.
                    if (newValue <= 1 || playerStrValue == "8|12")
					{
						newValue = Mathf.Max(1, (int)((float)playervalue / 40000f + 1.1f));
					}
					newValue = Mathf.Clamp(newValue, 1, 999);
					levelup.text = newValue.ToString();
                    //--
                    ln2 = strReader.ReadLine();
                    newValue = int.Parse(ln2);
                    // For that same literal the achieve figure becomes score / 26000 + 1.1, so
                    // 52000 gives 3; any value is then kept within 1 to 36.
                    if (playerStrValue == "8|12") {
						newValue = Mathf.Max(1, (int)((float)playervalue / 26000f + 1.1f));
					}
					newValue = Mathf.Clamp(newValue, 1, 36);
					achieve.text = newValue.ToString();
                    //----------
                    ln2 = strReader.ReadLine();
                    ln2 = strReader.ReadLine();
                    ln2 = strReader.ReadLine();
                    ln2 = strReader.ReadLine();
                    if (ln2 != null)
                    {
                        newValue = int.Parse(ln2);
						newValue = Mathf.Clamp(newValue, 1, 99000000);
					}
					
					// The kill figure is at least score / 49 + 3: a score of 4900 gives 103, so a
					// smaller stored value is raised to 103.
					int killNum = Mathf.Max(1, (int)((float)playervalue / 49 + 3f));
					if(newValue < killNum){
						newValue = killNum;
					}
					
					kill.text = (("+") + (OS_ListScores.getRoundInNumber((newValue))));
                    //----------
                    ln2 = strReader.ReadLine();
                    // Fields 7 and 8 are read and dropped.
                    ln2 = strReader.ReadLine();
                    strReader.Close();
                }
                else
                {
					// Without a detail string all three figures come from the score. For 46000
					// this gives level 2, achieve 2 and kill 2003 (46000 / 23 + 3); only the
					// achieve figure is clamped here.
					newValue = Mathf.Max(1, (int)((float)playervalue / 40000f + 1.1f));
					levelup.text = newValue.ToString();

					newValue = Mathf.Max(1, (int)((float)playervalue / 26000f + 1.1f));
					newValue = Mathf.Clamp(newValue, 1, 36);
					achieve.text = newValue.ToString();

					newValue = Mathf.Max(1, (int)((float)playervalue / 23 + 3f));
					kill.text = (("+") + (OS_ListScores.getRoundInNumber(newValue)));
				}
                //---
            }
            else
            {
                // Without totalRanks the public icon is shown and the medal figures are hidden.
                if ((bool)publicIcons)
                {
                    publicIcons.SetActive(true);
                }
                if ((bool)medalsIcons)
                {
                    medalsIcons.SetActive(false);
                }
            }
            //------------
            ln = strReaderFX.ReadLine().ToString();
            //--
            ln = strReaderFX.ReadLine().ToString();
            //--
            ln = strReaderFX.ReadLine().ToString();
            //--
            ln = strReaderFX.ReadLine().ToString();
            //--
            ln = strReaderFX.ReadLine().ToString();
            //------------
            if ((bool)selectMainPlayer)
            {
                // Revenge entries are tried only for rows with a detail string and once the saved
                // ArenaHelp number is above 0. revengeNumber rises before each call and drops back
                // on rejection, so it indexes the next free slot and ends at the accepted count
                // minus 1. Two accepted entries therefore show "+2".
                if (playerStrValue != string.Empty && OS_GameplayClass.Upgrade.GameInfo.LoadNumber("ArenaHelp", 0) > 0)
                {
                    revengeNumber++;
                    if (!RevengeList(revengeNumber, playerStrValue, playervalue, playerModeID, true))
                    {
                        revengeNumber--;
                    }
                    //----
                    if (revengeNumber >= 0)
                    {
                        if (revengeButton.Length > 0)
                        {
                            revengeButton[0].SetActive(true);
                            revengeButton[1].SetActive(true);
                            revengeButton[1].GetComponent<PersianTextFixed>().text = "+" + (revengeNumber + 1);
                        }
                    }
                }
                //------------
                if (playerModeID == OS_GameplayClass.Upgrade.ProfileStatus.profileID)
                {
                    // The row whose ID equals profileID is the local player.
                    if (highscoreList)
                    {
                        selectMainPlayer.SetActive(true);
                        // The marker sits 2.7 units left of the row and slightly in front of it.
                        selectMainPlayer.transform.localPosition = totalLists[i].transform.localPosition + new Vector3(-2.7f, 0f, -0.005f);
                        //--
                        playerRank.gameObject.SetActive(true);
                        playerRank.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(playerRankID);
                        // arenaLevelNumber is read as one-based, so arena level 1 uses
                        // arenaChallenges[0].
                        string gameInfoName = "_ArenaPro" + ArenaManager._arenaManager.arenaChallenges[OS_OnlineClass.ArenaMode.arenaLevelNumber - 1].levelNumber;
                        Debug.Log(gameInfoName + " , " + playervalue);
                        //--
                        OS_GameplayClass.Upgrade.GameInfo.DispalyScoreInfo(gameInfoName, playervalue);
                    }
                    if ((bool)targetSupport)
                    {
                        // Rank 1 sets startForceFight and any other rank clears it, overriding the
                        // single-row case above.
                        if (playerRankID == 1)
                        {
                            OS_OnlineClass.ArenaMode.startForceFight = true;
                        }
                        else
                        {
                            OS_OnlineClass.ArenaMode.startForceFight = false;
                        }
                        OS_OnlineClass.ArenaMode.selectMainRank = playerRankID;
                        // The row's score becomes the player's current safe-store value, and
                        // selectMainRank keeps the rank.
                        OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStorePlayer(playervalue);
                        targetSupport.GetComponent<ArenaManager>().startFight.updatePlayer = false;
                    }
                    importMainPlayer = true;
                }
            }
            //------------
            if (highscoreList)
            {
				hsRank.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(playerRankID);
                totalLists[i].GetComponent<ItemsSelectionScript>().number = playerRankID;
                totalLists[i].GetComponent<ItemsSelectionScript>().strExtra = playerStrValue;
                hsPlayerName.text = string.Empty + playername;
                hsPlayerName.StartCheckingUN();
                highscore.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(playervalue);
                totalLists[i].GetComponent<ItemsSelectionScript>().valveNumber = playervalue;
                totalLists[i].GetComponent<ItemsSelectionScript>().mode = playerModeID;
            }
            //------------
        }
        //-------------------------
        ln = strReaderFX.ReadLine().ToString();
        // The line after the last row holds the total count shown in totalRank.
        totalRank.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(int.Parse(ln));
        //-------------------------
        strReaderFX.Close();
        //-------------------------
        getAllRanks = false;
        //-------------------------
        hsPlayerRoot.SetActive(true);
        //-------------------------
        if (onceRun)
        {
            // With onceRun, restart is cleared after the first full build, so later reloads may
            // use the cached list.
            restart = false;
        }
        //-------------------------
        if (OS_OnlineClass.ArenaMode.arenaDayNumber == 1)
        {
            // arenaDayNumber 1 moves to 2 after a build; other values are left as they are.
            OS_OnlineClass.ArenaMode.arenaDayNumber = 2;
        }
        //-------------------------
        if ((bool)goToPlayer)
        {
            goToPlayer.dargVectorMain = 25f;
        }
        //-------------------------
    }
    //====================
    public bool RevengeList(int id, string myRevengeSys, int highscore, int currentPlayerID, bool restartRev)
    {
        //---
        string[] myRevengeData = new string[10];
        // Splits a row's detail string on "[*S*]" into seven fields: rank, player ID, name, score,
        // level-up ID, items and main player ID. Missing fields become empty strings, because
        // string.Empty plus null is empty. orginalStr keeps the unsplit text for the slot's
        // strExtra. Returns true only when the entry is accepted.
        string orginalStr = myRevengeSys;
        bool listIsReady = false;
        //---
        if (myRevengeSys.Contains("[*S*]"))
        {
            int myRevengeSize = 7;
            myRevengeSys = myRevengeSys.Replace("[*S*]", "\n");
            StringReader strReaderFX = new StringReader(myRevengeSys);
            string ln = string.Empty;

            //---------------
            for (int i = 0; i < myRevengeSize; i++)
            {
                ln = strReaderFX.ReadLine();
                myRevengeData[i] = string.Empty + ln;
            }
            //---------------
            strReaderFX.Close();
            //---------------
            int newHighscorePlayer = Mathf.Max(0, int.Parse(myRevengeData[3]) - highscore);
            // The score gap is the entry's score minus this row's score, floored at 0; fields 1
            // and 3 must parse as integers.
            int newPlayerID = int.Parse(myRevengeData[1]);
            Debug.Log(myRevengeData[3] + " , " + highscore + " , " + newHighscorePlayer);
            //---------------
            bool newPlayerIsBot = false;
            int playerIDcount = 0;
            //--
            playerIDcount = OS_GameplayClass.Upgrade.GameInfo.LoadNumberProB(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, -1);
            // An entry whose ID equals either of the two numbers saved under the table name is
            // flagged newPlayerIsBot and rejected; -1 is read when nothing is saved.
            if (playerIDcount == newPlayerID)
            {
                newPlayerIsBot = true;
            }
            //--
            playerIDcount = OS_GameplayClass.Upgrade.GameInfo.LoadNumberProA(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, -1);
            if (playerIDcount == newPlayerID)
            {
                newPlayerIsBot = true;
            }
            //---------------
            if (newHighscorePlayer > 300 && newPlayerID != currentPlayerID && !newPlayerIsBot)
            {
                // An entry is accepted only with a gap above 300, an ID other than the row
                // owner's, and no flag. An entry score of 5000 passes against 4600 (gap 400) and
                // fails against 4800 (gap 200). The rewards are read from HighscoreProcess set up
                // for this pair, then RestartDatabase resets it.
                OS_ListScores.HighscoreProcess.SetupHighscoreProcessFromArenaChallenge(int.Parse(myRevengeData[3]), highscore);
                int blueGemRevenge = (int)OS_ListScores.HighscoreProcess.GetTotalBlueGemInRevengeFromArenaChallenge();
                int revengeSweet = 175;
                // The XP reward is 1.15 times the process total plus 175, so a total of 1000 gives
                // 1325.
                int revengeXP = (int)(OS_ListScores.HighscoreProcess.GetTotalLevelXPFromArenaChallenge() * 1.15f) + revengeSweet;
                OS_ListScores.HighscoreProcess.RestartDatabase();
                //---------------
                OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeCollectBlueGems", blueGemRevenge.ToString());
                OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeCollectXP", revengeXP.ToString());
                OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengePlayerRank", myRevengeData[0]);
                OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengePlayerID", newPlayerID.ToString());
                OS_OnlineClass.ArenaMode.RevengeManager.revengePlayerName = myRevengeData[2];
                OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeHighscore", myRevengeData[3]);
                //--
                if (myRevengeData[4] != string.Empty)
                {
                    // Optional fields 4 to 6 are written only when present, and field 6 only when
                    // it parses as an integer.
                    OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengePlayerLevelUpID", myRevengeData[4]);
                }
                if (myRevengeData[5] != string.Empty)
                {
                    OS_OnlineClass.ArenaMode.RevengeManager.revengeItemsPlayer = myRevengeData[5];
                }
                if (myRevengeData[6] != string.Empty)
                {
                    int result = 0;
                    if (Int32.TryParse(myRevengeData[6], out result))
                        OS_OnlineClass.ArenaMode.RevengeManager.revengeMainPlayerID = int.Parse(myRevengeData[6]);
                }
                //---------------
                if ((restartRev) && (revengeListTrans.Length > 0))
                {
                    // An entry whose index is past the last slot still sets RevengeManager and
                    // returns true, but gets no slot.
                    if (id < revengeListTrans.Length)
                    {
                        revengeListTrans[id].SetActive(true);
                        //---
                        revengeListTrans[id].GetComponent<ItemsSelectionScript>().strExtra = orginalStr;
                        //---
                        Transform[] allTransList = revengeListTrans[id].GetComponentsInChildren<Transform>(true);
                        //---
                        foreach (Transform allTransItem in allTransList)
                        {
                            if (allTransItem.gameObject.name == "_HSPlayerName")
                            {
                                allTransItem.GetComponent<PersianTextFixed>().text = OS_OnlineClass.ArenaMode.RevengeManager.revengePlayerName;
                                allTransItem.GetComponent<PersianTextFixed>().StartCheckingUN();
                            }
                            if (allTransItem.gameObject.name == "_Highscore")
                                allTransItem.GetComponent<PersianTextFixed>().text = string.Empty + OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeHighscore");
                        }
                        // Slot 0 is selected after each filled slot, not the slot just filled.
                        revengeListTrans[0].GetComponent<ItemsSelectionScript>().SelectRevengePlayer();
                    }
                }
                OS_OnlineClass.ArenaMode.RevengeManager.revengeActive = true;
                //---------------
                listIsReady = true;
            }
            else
            {
                myRevengeSys = string.Empty;
                listIsReady = false;
            }
        }
        else
        {
            myRevengeSys = string.Empty;
            listIsReady = false;
        }
        //---
        return listIsReady;
    }

    //====================
    public int GetLineInt(string lnStr, string mainStr)
    {
        // Removes every occurrence of mainStr, then parses the text before the first "]": "Total:
        // [12] rows" gives 12. With no "]", IndexOf returns -1 and Remove throws.
        lnStr = lnStr.Replace(mainStr, string.Empty);
        int foundLetter = lnStr.IndexOf("]", 0);
        lnStr = lnStr.Remove(foundLetter);
        return int.Parse(lnStr.Substring(0, foundLetter));
    }
    //====================
    void StroeAndUpdatePlayersDetail_public(int score, bool revengeSupport)
    {
        // Posts the profile and score and starts the shared request coroutine; Update picks up the
        // reply. revengeSupport true keeps Update's player-ID branch from reading this reply.
        OS_OnlineClass.ArenaMode.revengeSysActive = revengeSupport;
        string param = hostName + "/battlefishtd/highscores/members/mbv2/membersStoreHighscore2.php";

        //===
        WWWForm form = new WWWForm();
        //--
        form.AddField("tableName", OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable);
        // Any ID of 0 or below is sent as 0.
        form.AddField("playerID", Mathf.Max(0, OS_GameplayClass.Upgrade.ProfileStatus.profileID));
        form.AddField("plyname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
        //--
        form.AddField("rank", 0);
        Debug.Log(OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore() + " , " + score);
        form.AddField("levelup_xp", score);
        //--
        if (OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable == "arenamode_list")
        {
            // The arena table sends gameDetailStore with -99 as revenge player ID; any other table
            // sends myRevengeSys and the stored RevengeProfileID.
            Debug.Log("OS_OnlineClass.ArenaMode.gameDetailStore: " + OS_OnlineClass.ArenaMode.gameDetailStore);
            form.AddField("revengeSys", OS_OnlineClass.ArenaMode.gameDetailStore);
            form.AddField("revengePlayerID", -99);
        }
        else
        {
            form.AddField("revengeSys", OS_OnlineClass.ArenaMode.myRevengeSys);
            form.AddField("revengePlayerID", OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeProfileID"));   
        }
        //--
        form.AddField("hash", OS_ProcessorStatic.getHashServer);
        form.AddField("udevice", OS_ProcessorStatic.getDeviceUniHash);
        //---
        WWWUrl = new WWW(param, form);
        StartCoroutine(OS_OnlineClass.ConnectingToServerProcessor(WWWUrl));
    }
	//====================
	void GetRankFromServer()
	{
        // Requests the rank list for the current table and ID; the hash is an MD5 of the table
        // name joined with the key held by OS_OnlineClass. getAllRanks is set so Update builds the
        // list once the status reaches 1.
        string param = hostName + "/battlefishtd/highscores/members/mbv2/membersLoadHighscore2.php";
        //---
        WWWForm form = new WWWForm();
		//---
		form.AddField("tableName", OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable);
		form.AddField("playerID", OS_GameplayClass.Upgrade.ProfileStatus.profileID);
        string hash = OS_OnlineClass.Md5Sum(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable + OS_OnlineClass.serverSecretKey);
        form.AddField("hash", hash);
        form.AddField("udevice", OS_ProcessorStatic.getDeviceUniHash);



        WWWUrl = new WWW(param, form);
		getAllRanks = true;
        StopCoroutine("OS_OnlineClass.ConnectingToServerProcessor");
        StartCoroutine(OS_OnlineClass.ConnectingToServerProcessor(WWWUrl));
	}
	//====================
    IEnumerator StroeAllPlayer()
    {
        // Each pass reads the next name, clears profileID so the entry is sent as a new player,
        // and posts GetGemsInUpgrades(i + 1, ...) plus a random 18000 to 99999. It then waits on
        // OS_OnlineClass.WWWUrlx before the next pass. The bound re-rolls Random.Range(0, 30) at
        // every check, so the loop runs between 165 and 194 times.
        string rLine = string.Empty;

        StringReader strReaderFX = new StringReader(listOfNames.text);

        for (int i = 0; i < 165 + UnityEngine.Random.Range(0, 30);)
        {
            rLine = strReaderFX.ReadLine();
            yield return new WaitForEndOfFrame();
            OS_GameplayClass.Upgrade.ProfileStatus.profileID = 0;
            OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = rLine;
            StroeAndUpdatePlayersDetail_public(OS_GameplayClass.Upgrade.GetGemsInUpgrades(i + 1, 9f, 0, 10) + UnityEngine.Random.Range(18000, 100000), false);
            yield return new WaitForEndOfFrame();
            yield return OS_OnlineClass.WWWUrlx;
            yield return new WaitForEndOfFrame();
            i++;
        }

        yield return new WaitForEndOfFrame();
        OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
    }
    //====================
    void ChangeStroePlayer()
    {
        // Stores a random score from 1 to 999 for the current profile.
        StroeAndUpdatePlayersDetail_public(UnityEngine.Random.Range(1, 1000), false);
    }
    //====================
    public IEnumerator StoreMyPlayer()
    {
        // Waits for the end of the current frame, then posts the current safe-store score with
        // revenge support off, so Update's player-ID branch reads the reply.
        yield return new WaitForEndOfFrame();
        StroeAndUpdatePlayersDetail_public(OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore(), false);
    }
    //====================
}
