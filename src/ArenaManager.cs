/*
 * Runs the arena screen. It keeps the player's owned tools and a rotating tools shop as ten stored
 * text slots each and builds their grid views. It fetches the player's profile ID and the ranking
 * list from the highscore server, then shows challenge cards, energy, revenge offers and a daily
 * blue-gem bonus. Requests are WWW form posts handed to OS_OnlineClass processors, and Update
 * polls OS_OnlineClass.CheckingConnectionStatus each frame. The flags getPlayerID, getAllRanks,
 * withoutRefesh and reconnectToArenaServer decide which parser consumes the reply. ReloadConnect
 * either registers a profile through StoreMyPlayer, followed by BuildPlayerID and
 * GetRankFromServer, or calls GetRankFromServer directly; BuildAllPlayers then parses the ranks
 * and starts LoadArena and DailyBounsChecking.
 */
using UnityEngine;
using System.Collections;
using System.IO;

#pragma warning disable 0618
#pragma warning disable 0219

public class ArenaManager : MonoBehaviour
{
	/// <summary>
	/// When true, BuildAllPlayers creates or reuses one row object per server entry and lays them
	/// out under parentTrans. When false, it parses the entries but updates only the player's own
	/// rank label.
	/// </summary>
	public bool globalRank;
	/// <summary>
	/// A negative value makes ReloadConnect use LevelsStatus.selectChallengeID as the highscore
	/// list slot (lvlSel). Zero or more is used as the slot directly.
	/// </summary>
	public int playerListID = -1;

	/// <summary>
	/// Set from the player's own row as the server highscore minus 85555. Every reader adds 85555
	/// back before use.
	/// </summary>
	public int playerHSNumber;
	/// <summary>
	/// Set from the player's own row as the server rank minus 85555, so a server rank of 85560 is
	/// stored as 5. It keeps 999999 until that row has been parsed.
	/// </summary>
	public int playerRankNumber = 999999;
	/// <summary>
	/// Its ranksList supplies the daily bonus message textures: the entry at
	/// OS_ListScores.getRankIconID for the player's rank, and the fixed entry 7.
	/// </summary>
	public HighscoreManager arenaHs;
	public GameObject hsPlayerList;
	public GameObject selectMainPlayer;


	public PersianTextFixed playerRank;
	public PersianTextFixed totalRank;
	public PersianTextFixed playerOnline;
	public PersianTextFixed arenaRedGems;
	public PersianTextFixed arenaBlueGems;
	public PersianTextFixed arenaLevelID;
	public PersianTextFixed arenaLevelXP;
	public GameObject arenaLevelProgress;

	/// <summary>
	/// Element 0 is a marker that BuildAllPlayers moves onto element getRankIconID(rank) + 1. The
	/// array therefore holds the marker followed by one anchor per rank icon.
	/// </summary>
	public GameObject[] arenaRanksSelection;

	public GameObject achievePrefab;
	public GameObject parentTrans;
	public GameObject scrollChallenge;
	public GameObject displayDitails;

	public GameObject dailyBonusRoot;
	public PersianTextFixed dailyBonusCollect;
	public TextMesh dailyBonusTimer;


	/// <summary>
	/// LoadArena indexes this by the order of ItemsSelectionScript components found under
	/// parentTrans. It needs an entry for every challenge card that exists there (eleven are
	/// created).
	/// </summary>
	public arenach[] arenaChallenges;
	public sFight startFight;
	public reFight fightByRevenge;
	public eShop equipmentsShop;

	public sfxMan_items sfxManager;


	/// <summary>
	/// Prefix of the stored key dailyName + "_Date", which holds the server date string of the last
	/// claimed daily bonus.
	/// </summary>
	public string dailyName = "_DailyBonus_Arena";


	public GameObject[] arenaHelp;

	/// <summary>
	/// Pool of highscore row objects reused across rebuilds; BuildAllPlayers hides all of them
	/// before reactivating the ones it needs.
	/// </summary>
	private GameObject[] totalLists = new GameObject[30];
	/// <summary>
	/// Index 0 pools the owned-tools list ("ListTools") and index 1 the shop list
	/// ("ListToolsShop"). Start replaces this array and fills only those two entries, each sized to
	/// equipmentsShop.totalTools.Length. ToolsPurchase reads slots 0 to 9, so totalTools needs at
	/// least ten entries.
	/// </summary>
	private toolsVB[] totalToolsListMan = new toolsVB[3];

	/// <summary>
	/// Date string of the last daily bonus claim. DailyBounsChecking compares it with the server
	/// date, and UpdateArenaDailyBounsTimer counts down from it.
	/// </summary>
	private string lastDateCheck = string.Empty;

	//arena
	private bool checkupAchieve;

	/// <summary>
	/// Holds the request built by StroeAndUpdatePlayersDetail_public or GetRankFromServer.
	/// GetDateFromServer declares its own local of the same name and does not touch this field.
	/// </summary>
	private WWW WWWUrl;
	/// <summary>
	/// Highscore list slot whose text buffer receives the server reply and is parsed by
	/// BuildPlayerID and BuildAllPlayers.
	/// </summary>
	private int lvlSel;

	private GameObject[] totalListOfTools;

	/// <summary>
	/// Set when a rank request is sent; Update hands the reply to BuildAllPlayers, which clears the
	/// flag when it finishes.
	/// </summary>
	private bool getAllRanks;
	/// <summary>
	/// Set while a new profile is being registered; Update routes the next status-1 reply to
	/// BuildPlayerID.
	/// </summary>
	private bool getPlayerID;
	/// <summary>
	/// Lets Update rebuild from the already stored list text without waiting for a new reply.
	/// ReloadConnect clears it when a new profile has to be registered.
	/// </summary>
	private bool withoutRefesh;

	/// <summary>
	/// Set by DailyBounsChecking when a bonus is due. Update consumes it once arenaDayNumber is 2.
	/// </summary>
	private bool arenaDailyBonus;
	private string hostName = string.Empty;

	/// <summary>
	/// Static handle to the most recently awakened instance, assigned in Awake.
	/// </summary>
	public static ArenaManager _arenaManager;
	public float levelUp;
	public float levelUpXP;

	/// <summary>
	/// Latches after the shop's remaining refresh count reaches zero, so Update sends only one date
	/// request per enable. OnEnable clears it.
	/// </summary>
	private bool remainingRefreshShop;
	/// <summary>
	/// True from GetRankFromServer until a reply is handled. While it is true, connection status 2
	/// sends Update into ErrorConnectingTime.
	/// </summary>
	private bool reconnectToArenaServer;
	/// <summary>
	/// Once the server date status reads 1, Update calls EnergyClass.UpdateTime and sets this.
	/// Nothing in this class clears it, so that happens once per component lifetime.
	/// </summary>
	private bool checkingTime;

	/// <summary>
	/// RefreshListShop sets this to 2. ToolsPurchase adds it to the first shop item it generates
	/// and then zeroes it, so only one item gets the bonus.
	/// </summary>
	private int addExtraPercentForRefresh;

	/// <summary>
	/// Starts a date request only when OS_OnlineClass.ServerUpdate.startServerUpdate is false, so
	/// overlapping calls from Update, the shop and debug keys do not stack requests.
	/// GetDateFromServer sets that flag at once; CheckingNewItemsOnShop is the place in this class
	/// that clears it.
	/// </summary>
	public void GetUpdateDateFromServer()
	{
		if (OS_OnlineClass.ServerUpdate.startServerUpdate == false) {

			StartCoroutine(GetDateFromServer ());

		
		}


		
		
	}




	/// <summary>
	/// Marks a date update as running, clears the previous shared WWW and posts an MD5 hash form to
	/// the date endpoint. It then hands the request to the ServerUpdate processor and date-check
	/// coroutines. Both coroutines run on this MonoBehaviour, so StopAllCoroutines here also ends
	/// them.
	/// </summary>
	IEnumerator GetDateFromServer()
	{
		OS_OnlineClass.ServerUpdate.startServerUpdate = true;
		OS_OnlineClass.ServerUpdate.WWWUrlx = null;
		// Yielding a value that is not a yield instruction suspends the coroutine until the next
		// frame before the request is built.
		yield return "http://game-server.example";
		hostName = "http://game-server.example";
		
		
		string adrLinkUrl = hostName + "/battlefishtd/highscores/members/mbv2/getDateServer.php";

		
		WWWForm form = new WWWForm();	
		
		string hash = OS_OnlineClass.Md5Sum(OS_OnlineClass.serverSecretKey);
		form.AddField("hash", hash);
		
		
		WWW WWWUrl = new WWW(adrLinkUrl, form);
		// Cleared before the processors start, so ChackingDateUpdate works from a fresh date
		// check.
		OS_OnlineClass.ServerUpdate.checkingTime = false;
		StartCoroutine(OS_OnlineClass.ServerUpdate.ConnectingToServerProcessor(WWWUrl));
		StartCoroutine(OS_OnlineClass.ServerUpdate.ChackingDateUpdate(true));
	}

	#region MonoBehaviour functions

	/// <summary>
	/// Registers the static instance and zeroes arenaDayNumber so no daily bonus state carries over
	/// from an earlier scene.
	/// </summary>
	void Awake()
	{
		_arenaManager = this;
		OS_OnlineClass.ArenaMode.arenaDayNumber = 0;
		hostName = "http://game-server.example";
	}

	/// <summary>
	/// On first activation Unity calls OnEnable before Start. OnEnable starts ToolsPurchase, and
	/// that coroutine first waits for the end of the frame, so these pools already exist when it
	/// touches them. Only entries 0 and 1 are filled.
	/// </summary>
	void Start()
	{
		OS_OnlineClass.ArenaMode.arenaDayNumber = 0;
		hostName = "http://game-server.example";
		totalToolsListMan = new toolsVB[3];
		totalToolsListMan[0] = new toolsVB();
		totalToolsListMan[0].equip_totalLists = new GameObject[equipmentsShop.totalTools.Length];
		totalToolsListMan[1] = new toolsVB();
		totalToolsListMan[1].equip_totalLists = new GameObject[equipmentsShop.totalTools.Length];
	}


	/// <summary>
	/// Clears the date-update flag. If the shop timer has run out, it resets NewItemsOnShop to 0. A
	/// stored 0 means the shop has not been viewed since it last turned over, so the new-items
	/// badge is shown.
	/// </summary>
	public void CheckingNewItemsOnShop()
	{
		OS_OnlineClass.ServerUpdate.startServerUpdate = false;

		if(OS_OnlineClass.GetFullMinutesFinished() == true && OS_OnlineClass.ServerUpdate.startServerUpdate == false)
		{
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("NewItemsOnShop", 0);
		}



		if(OS_GameplayClass.Upgrade.GameInfo.LoadNumber("NewItemsOnShop", 0) == 0)
		{
			equipmentsShop.newItemsOnShop.SetActive(true);

		}


		Debug.Log("GetFullMinutesFinished: " + OS_OnlineClass.GetFullMinutesFinished() + " , " + OS_GameplayClass.Upgrade.GameInfo.LoadNumber("NewItemsOnShop", 0));

	}


	/// <summary>
	/// When forceUpdateID is in 2..4, the screen switches itself off at once, and OnDisable then
	/// shows the update message. Otherwise it resets connection state and the shop badge, shows the
	/// owned-tools tab, and restarts the ranking load.
	/// </summary>
	void OnEnable()
	{
		if(OS_OnlineClass.ServerUpdate.forceUpdateID >= 2 && OS_OnlineClass.ServerUpdate.forceUpdateID < 5)
		{
			gameObject.SetActive(false);
		}
		else
		{
			reconnectToArenaServer = false;
			CheckingNewItemsOnShop();
			SelectToolsShops(0);



			OS_ProcessorStatic.MessageManager.windowsOpen = true;
			
			OS_OnlineClass.ArenaMode.RevengeManager.revengeIgnore = false;
			
			// This also stops the ToolsPurchase coroutine that SelectToolsShops(0) just started,
			// so the next line restarts it. Anything started before this line is ended here.
			StopAllCoroutines();
			
			StartCoroutine(ToolsPurchase("ListTools", 0));      
			StartCoroutine(ReloadConnect());



			// Loads the shop refresh counters before Update reads
			// ItemsManager.remainingRefreshShop.
			OS_OnlineClass.ArenaMode.ItemsManager.LoadRefreshToolsShop();


			// The help panel opens only after two normal levels are unlocked and while the stored
			// ArenaHelp flag is still 0. This method does not set that flag.
			if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 2 && OS_GameplayClass.Upgrade.GameInfo.LoadNumber("ArenaHelp", 0) == 0)
			{
				ArenaHelp();
			}

			// Called after StopAllCoroutines, so the date request started here survives.
			GetUpdateDateFromServer();
			remainingRefreshShop = false;
			if(OS_GameplayClass.gameTest == false)
			{
				MarketManager.BannerSupport(false, 0);
			}
			

		}


	}

	/// <summary>
	/// Hides every help page, skipping null entries, then shows page 0. arenaHelp must have a
	/// non-null first element.
	/// </summary>
	void ArenaHelp()
	{
		foreach(GameObject gm in arenaHelp)
		{
			if(gm)
			{
				gm.SetActive(false);
			}
		}
		
		arenaHelp[0].SetActive(true);
	}

	/// <summary>
	/// Closes the loading bar and message windows, resets the revenge and reconnect flags, saves
	/// highscores and hides the detail and list panels. The forced-update message is shown here
	/// because OnEnable deactivates the object in that case.
	/// </summary>
	void OnDisable()
	{

		OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
		reconnectToArenaServer = false;
		OS_ProcessorStatic.MessageManager.windowsOpen = false;
		OS_OnlineClass.ArenaMode.RevengeManager.revengeIgnore = false;
		
		OS_GameplayClass.Upgrade.HighscoreList.SetHighscores();
		displayDitails.SetActive(false);
		if(parentTrans) 
		{
			parentTrans.SetActive(false);
		}

		if(OS_OnlineClass.ServerUpdate.forceUpdateID >= 2 && OS_OnlineClass.ServerUpdate.forceUpdateID < 5)
		{
			OS_ProcessorStatic.MessageManager.ShowMessage(1, 190, 156, 0);
		}
	}

	/// <summary>
	/// Runs every frame while status is 2 and a rank request is pending. An active loading bar is
	/// replaced by message 2/5/99. Once that message is closed (msgActive false), msgTrue picks the
	/// outcome: false closes the arena, true reconnects. Both branches clear
	/// reconnectToArenaServer, so this stops running.
	/// </summary>
	private void ErrorConnectingTime()
	{
		if(OS_ProcessorStatic.MessageManager.msgLoadingActive == true)
		{
			OS_ProcessorStatic.MessageManager.ShowMessage(2, 5,99, 0);
		}
		
		if(OS_ProcessorStatic.MessageManager.msgActive == false)
		{                
			if(OS_ProcessorStatic.MessageManager.msgTrue == false)
			{
				reconnectToArenaServer = false;
				Debug.Log("Cancel Connected to Server!");
				gameObject.SetActive(false);
			}
			else
			{
				reconnectToArenaServer = false;
				Debug.Log("Reconnecting to Server!");
				RloadStaticConnection();
			}
		}
	}

	/// <summary>
	/// Bound to key 7 in Update. It requests the server date again and empties the stored
	/// Arena_EnergyStore string.
	/// </summary>
	private void RestartVVV()
	{
		GetUpdateDateFromServer();
		OS_GameplayClass.Upgrade.GameInfo.SaveString("Arena_EnergyStore", string.Empty);
	}

	/// <summary>
	/// Besides the key handlers, each frame it refreshes energy time, dispatches pending server
	/// replies, redraws gem counts and the shop timer, and advances the daily bonus steps.
	/// </summary>
	void Update()
	{
		// Key 7 has two handlers in this method, so one press starts the level-up animation with
		// 85793 XP and also runs RestartVVV.
		if(Input.GetKeyDown("7"))
		{
			StartCoroutine(OS_OnlineClass.ArenaMode.StartLevelUpDamping(arenaLevelProgress, null, arenaLevelXP.gameObject, arenaLevelID.gameObject, null, 85793));
		}

		OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.CheckUpdateTime();

		// Deleting both _Total counters makes the next ToolsPurchase for each list regenerate its
		// slots; only the owned list is rebuilt here.
		if(Input.GetKeyDown("l"))
		{
			OS_GameplayClass.Upgrade.GameInfo.DeleteContentKey("_Arena_ListTools_Total");
			OS_GameplayClass.Upgrade.GameInfo.DeleteContentKey("_Arena_ListToolsShop_Total");
			
			StartCoroutine(ToolsPurchase("ListTools", 0));
			OS_OnlineClass.ArenaMode.OtherPlayerFighting.AddEnergyForFight();
		}

		if(Input.GetKeyDown("9"))
		{
			StartCoroutine(CheckingAddEnergy());
		}
		
		if(Input.GetKeyDown("8"))
		{
			CheckingReduceEnergy();
		}

		if(Input.GetKeyDown("7"))
		{
			RestartVVV();
		}
	



		
		if(checkingTime == false)
		{
			// Runs EnergyClass.UpdateTime once, on the first frame the server date status reads 1.
			if(OS_OnlineClass.ServerUpdate.GetStatusDateTimeFromServer() == 1)
			{
				OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.UpdateTime();
				checkingTime = true;
			}
		}

		if(OS_OnlineClass.CheckingConnectionStatus() == 2 && reconnectToArenaServer == true) 
		{
			ErrorConnectingTime();
		}

		// Registration reply: copies the server message into list lvlSel, marks it inactive and
		// parses the new ID. The return skips the rest of this frame's updates.
		if(OS_OnlineClass.CheckingConnectionStatus() == 1 && getPlayerID) 
		{
			getPlayerID = false;
			reconnectToArenaServer = false;
			OS_GameplayClass.Upgrade.HighscoreList.SetHSListText(lvlSel, OS_OnlineClass.GetMessageFromServer());
			OS_GameplayClass.Upgrade.HighscoreList.SetHSListActive(lvlSel, false);
			BuildPlayerID();
			return;
		}
		else if((OS_OnlineClass.CheckingConnectionStatus() == 1 && getAllRanks)
		        || (getAllRanks && withoutRefesh))
		{
			
			if(!OS_GameplayClass.Upgrade.HighscoreList.GetHSListActive(lvlSel))
			{
				OS_GameplayClass.Upgrade.HighscoreList.SetHSListText(lvlSel, OS_OnlineClass.GetMessageFromServer());
				OS_GameplayClass.Upgrade.HighscoreList.SetHSListActive(lvlSel, true);
				BuildAllPlayers(0);
			}
			else
			{
				BuildAllPlayers(1);
			}
			// Clears OnlineClass's cached reply after it has been copied into list lvlSel.
			OS_OnlineClass.ClearCashs();
			reconnectToArenaServer = false;
		}

		// Energy, opponent, purchase and revenge panels are refreshed every frame, including
		// frames with no reply.
		ArenaEnergyFight();
		
		arenaRedGems.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GemManager.GetRedGems());
		arenaBlueGems.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_OnlineClass.ArenaMode.GetBlueGems());

		// Only while the shop tab is visible and no date request is in flight. When the timer has
		// finished, it resets the new-items flag and reopens the shop tab, which regenerates the
		// stock. Otherwise it shows the countdown and asks for a fresh date once the refresh count
		// reaches zero.
		if(equipmentsShop.selectToShop.activeSelf && !OS_OnlineClass.ServerUpdate.startServerUpdate)
		{

			if(OS_OnlineClass.GetFullMinutesFinished() == true)
			{
				Debug.Log("Restart!");
				OS_GameplayClass.Upgrade.GameInfo.SaveNumber("NewItemsOnShop", 0);
				SelectToolsShops(1);
			}
			else
			{

				equipmentsShop.itemsRefresh.text = OS_OnlineClass.GetFullMinutes();
				if(OS_OnlineClass.ArenaMode.ItemsManager.remainingRefreshShop <= 0 && remainingRefreshShop == false)

				{
					remainingRefreshShop = true;
					GetUpdateDateFromServer();
				}
			}
		}

		if(arenaDailyBonus == true)
		{
			// Step 1 of the daily bonus. It shows the reward message, moves arenaDayNumber to -10,
			// saves the server date as the new claim date and credits the blue gems. Rank and
			// highscore are shifted back by 85555 before OS_ListScores lookups, so a stored rank
			// of 5 is looked up as 85560.
			if(OS_OnlineClass.ArenaMode.arenaDayNumber == 2)
			{
				int blueGemsCheck;
				blueGemsCheck = OS_ListScores.getBlueGemsInRanks(playerRankNumber + 85555);
				string[] messageString = {(playerRankNumber + 85555).ToString(), (playerHSNumber + 85555).ToString()};
				Texture[] textureManager = {arenaHs.ranksList[OS_ListScores.getRankIconID(playerRankNumber + 85555)], arenaHs.ranksList[7]};
				
				Debug.Log(OS_ListScores.getRankIconID(playerRankNumber + 85555));
				Debug.Log(textureManager[0].name);
				 
				OS_ProcessorStatic.MessageManager.ShowMessage(3, 5, 187, textureManager, messageString, blueGemsCheck);
				OS_OnlineClass.ArenaMode.arenaDayNumber = -10;
				
				
				lastDateCheck = OS_OnlineClass.ServerUpdate.lastUpdateDateServerStr;
				OS_GameplayClass.Upgrade.GameInfo.SaveString(dailyName + "_Date", lastDateCheck);
				OS_OnlineClass.ArenaMode.BlueGemsEntry(blueGemsCheck);
				
				arenaDailyBonus = false;
				
			}
		}
		
		if(arenaDailyBonus == false)
		{
			// Step 2 waits for the reward message to close, then shows the collect popup with the
			// same gem amount, plays the upgrade sound and returns arenaDayNumber to 0.
			if(OS_OnlineClass.ArenaMode.arenaDayNumber == -10 && OS_ProcessorStatic.MessageManager.msgActive == false)
			{
				Debug.Log("Collect Daily Bonus");
				OS_OnlineClass.ArenaMode.arenaDayNumber = 0;
				dailyBonusCollect.text = "+" + OS_ListScores.getBlueGemsInRanks(playerRankNumber + 85555);
				dailyBonusRoot.SetActive(true);
				
				if(sfxManager.upgrade)
				{
					OS_GameplayClass.SFX_Manager.SFX_Destroy_Play(sfxManager.upgrade);
				}
			}
		}
		
		// Redrawn every frame, so the countdown follows the claim date saved above without extra
		// calls.
		UpdateArenaDailyBounsTimer();
		
	}


	/// <summary>
	/// Draws the energy and opponent panels while startFight.playerTransRow[4] is visible. It also
	/// finishes an energy purchase once the confirmation answer arrives and fills the revenge panel
	/// when a revenge offer is flagged. Row indexes 0, 1, 2, 3, 5, 6 and 7 are the energy text,
	/// progress bar, opponent name, opponent highscore, refill timer, fight cost and revenge cost.
	/// </summary>
	public void ArenaEnergyFight()
	{
	
		
		
		if(startFight.playerTransRow[4].activeSelf == false)
		{
			return;
		}
		
		
		
		
		int gemsAdd = OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.GetEnergyNumberByMinutes();
		int gemsMax = OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.maxEnergySupport;
		

		startFight.playerTransRow[0].GetComponent<PersianTextFixed>().text = gemsAdd + "/" + gemsMax;
		startFight.playerTransRow[0].GetComponent<PersianTextFixed>().UpdateText();
		startFight.playerTransRow[5].GetComponent<PersianTextFixed>().text = OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.TimerForAnyEnergy();
		startFight.playerTransRow[6].GetComponent<PersianTextFixed>().text = string.Empty + OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.energyForAnyFightSupport;
		startFight.playerTransRow[7].GetComponent<PersianTextFixed>().text = string.Empty + OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.energyForAnyRevengeSupport;

		//player
		float progressCheck;
		
		// The 0.1 factors cancel, leaving gemsAdd / gemsMax as a float. With 3 of 10 energy the
		// ratio is 0.3, and the bar texture is offset to x = -(0.3 - 0.04) = -0.26.
		progressCheck = gemsAdd / 0.1f / (gemsMax / 0.1f);
		startFight.playerTransRow[1].GetComponent<Renderer>().material.mainTextureOffset = new Vector2(-(progressCheck - 0.04f), 0);
		// updatePlayerCheck latches after the first copy, so the opponent's name, highscore,
		// revenge profile ID and fighter name are written once per selection rather than every
		// frame.
		if(startFight.updatePlayer == true)
		{
			if(startFight.updatePlayerCheck == false)
			{
				startFight.updatePlayerCheck = true;
				startFight.playerTransRow[2].GetComponent<PersianTextFixed>().text = startFight.playerName;
				startFight.playerTransRow[2].GetComponent<PersianTextFixed>().StartCheckingUN();
				startFight.playerTransRow[3].GetComponent<PersianTextFixed>().text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(startFight.playerHighscore);
				OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(startFight.playerHighscore);
				OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeProfileID", startFight.playerID.ToString());
				OS_OnlineClass.ArenaMode.OtherPlayerFighting.playerFight = startFight.playerName;

				
			}
		}
		else
		{
			startFight.playerTransRow[2].GetComponent<PersianTextFixed>().text = "-";
			startFight.playerTransRow[3].GetComponent<PersianTextFixed>().text = "-";
		}
		
		OS_OnlineClass.ArenaMode.OtherPlayerFighting.selectThePlayer = startFight.updatePlayer;
		//Purchase
		if(OS_ProcessorStatic.MessageManager.msgTrue == false && OS_OnlineClass.ArenaMode.purchaseEnegy == true)
		{
			OS_OnlineClass.ArenaMode.purchaseEnegy = false;
		}
		
		// On a confirmed purchase it consumes msgTrue, then tries to spend gemNumber blue gems.
		// Success adds energy through CheckingAddEnergy. Failure opens the gem shop on type 1 and
		// plays the error sound. The message window closes either way.
		if(OS_ProcessorStatic.MessageManager.msgTrue == true)
		{
			if(OS_OnlineClass.ArenaMode.purchaseEnegy == true)
			{
				
				OS_ProcessorStatic.MessageManager.msgTrue = false;
				
				if(OS_OnlineClass.ArenaMode.BlueGemsEntry(-OS_ProcessorStatic.MessageManager.gemNumber))
				{
					StartCoroutine(CheckingAddEnergy());
				}
				else
				{
					OS_GameplayClass.Upgrade.GemManager.gemsType = 1;
					
					if(OS_ListScores.mainShopGemsTrans)
					{
						OS_ListScores.mainShopGemsTrans.SetActive(true);
					}
					
					if(sfxManager.error)
					{
						OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.error);
					}
				}
				
				OS_ProcessorStatic.MessageManager.msgRoot.SetActive(false);
			}
		}
		
		// revengeActive is cleared after one fill, so the panel is populated once per offer. The
		// select sound plays only if the panel was hidden beforehand.
		if(OS_OnlineClass.ArenaMode.RevengeManager.revengeActive == true)
		{
			if(OS_OnlineClass.ArenaMode.RevengeManager.revengeIgnore == false)
			{
				
				if(fightByRevenge.playerTransRow[0].activeSelf == false)
				{
					if(sfxManager.select)
					{
						OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
					}
				}
				
				fightByRevenge.playerTransRow[0].SetActive(true);
				
				OS_OnlineClass.ArenaMode.RevengeManager.revengeActive = false;
				
				
				fightByRevenge.otherPlayerRank.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengePlayerRank"));
				fightByRevenge.otherPlayerID = OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengePlayerID");
				fightByRevenge.otherPlayerName.text = OS_OnlineClass.ArenaMode.RevengeManager.revengePlayerName;
				fightByRevenge.otherPlayerName.StartCheckingUN();
				fightByRevenge.otherPlayerHighscore.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeHighscore"));
				
				fightByRevenge.playerRank.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_OnlineClass.ArenaMode.selectMainRank);
				fightByRevenge.playerHighscore.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStorePlayer());
				
				fightByRevenge.earnReward.text = "+" + OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeCollectBlueGems");
				fightByRevenge.earnRewardXP.text = "+" + OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeCollectXP");
				fightByRevenge.itemsChart = OS_OnlineClass.ArenaMode.RevengeManager.revengeItemsPlayer;
				
				// The revenge item chart is only read when it is at least 12 characters long. Each
				// item takes two values, a type and a count. Items with a count of 0 are hidden.
				if(fightByRevenge.itemsChart.Length >= 12)
				{
					// itemCheck starts at -1 and is raised first on each pass, so it always equals
					// ii. The type is read at position 2*ii+1 and the count at 2*ii+2, so ii=0
					// reads 1 and 2, and ii=1 reads 3 and 4.
					int itemCheck = -1;
					fightByRevenge.playerTransRow[1].SetActive(true);
					for(int ii = 0; ii < fightByRevenge.itemsManager.Length; ii++)
					{
						
						itemCheck++;
						
						int mainType = OS_GameplayClass.Upgrade.GetLineIntTwo(fightByRevenge.itemsChart, (itemCheck + 1) + itemCheck);
						int mainNumber = OS_GameplayClass.Upgrade.GetLineIntTwo(fightByRevenge.itemsChart, (itemCheck + 2) + itemCheck);
						
						if(mainNumber == 0)
						{
							fightByRevenge.itemsManager[ii].itemRoot.SetActive(false);
						}
						else
						{
							
							
							// A type past the end of totalTools leaves the slot as it was instead
							// of indexing out of range.
							if(mainType <= (equipmentsShop.totalTools.Length - 1))
							{
								fightByRevenge.itemsManager[itemCheck].itemRoot.SetActive(true);
								fightByRevenge.itemsManager[ii].itemRoot.GetComponent<Renderer>().material.mainTexture = equipmentsShop.totalTools[mainType].mainTexture;
								// The count is formatted by the tool's percentNumber.z category,
								// as the shop does for its items.
								string convertTextManager = OS_GameplayClass.Upgrade.GetArenaItemsType((int)equipmentsShop.totalTools[mainType].percentNumber.z, mainNumber);
								fightByRevenge.itemsManager[ii].itemsNumber.text = convertTextManager;
								fightByRevenge.itemsManager[ii].itemsNumber.UpdateText();
							}
							
						}
						
					}
				}
				
				fightByRevenge.otherPlayerRank.UpdateText();
				fightByRevenge.earnReward.UpdateText();
				fightByRevenge.otherPlayerHighscore.UpdateText();
				fightByRevenge.playerRank.UpdateText();
				fightByRevenge.playerHighscore.UpdateText();
				fightByRevenge.earnRewardXP.UpdateText();
			}
		}
	}


	/// <summary>
	/// Plays the add sound, adds one unit of energy, then waits three end-of-frame steps before
	/// re-enabling message handling (activeMode) and clearing the purchase flag.
	/// </summary>
	IEnumerator CheckingAddEnergy()
	{
		if(sfxManager.addforces)
		{
			OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.addforces);
		}
		OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.AddEnergy();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		OS_ProcessorStatic.MessageManager.activeMode = true;
		OS_OnlineClass.ArenaMode.purchaseEnegy = false;
	}


	/// <summary>
	/// Bound to key 8: removes energy and then requests the server date.
	/// </summary>
	void CheckingReduceEnergy()
	{
		if(sfxManager.addforces)
		{
			OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.addforces);
		}
		
		OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.ReduceEnergy();
		GetUpdateDateFromServer();
	}



	#endregion

	/// <summary>
	/// Fills the arena header and challenge cards. Level XP runs out of (levelUpID + 1) * 1000, so
	/// level 2 with 1500 XP shows "1500/3000" and a 0.5 bar. This part runs synchronously when
	/// BuildAllPlayers starts the coroutine, so it overwrites the header that loop wrote.
	/// </summary>
	IEnumerator LoadArena()
	{
		
		OS_OnlineClass.ArenaMode.LoadAllArena();
		if(OS_OnlineClass.ArenaMode.levelUpID > 0)
		{
			arenaLevelID.text = string.Empty + OS_OnlineClass.ArenaMode.levelUpID;
		}
		else
		{
			arenaLevelID.text = "0";
		}
		
		arenaLevelXP.text = OS_OnlineClass.ArenaMode.levelUpXP + "/" + ((OS_OnlineClass.ArenaMode.levelUpID + 1) * 1000);

		float progressCheck = OS_OnlineClass.ArenaMode.levelUpXP / 0.1f / (((OS_OnlineClass.ArenaMode.levelUpID + 1) * 1000) / 0.1f);
		arenaLevelProgress.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(-(progressCheck - 0.04f), 0);
		
		
		displayDitails.SetActive(true);		
		
		GameObject challengeMap = null;
		GameObject challengeLocked = null;
		PersianTextFixed textTitle = null;
		PersianTextFixed challengeM = null;
		PersianTextFixed lastPlayerName = null;
		PersianTextFixed lastRankNumber = null;
		PersianTextFixed lockTextTitle = null;
		GameObject newMapAlarm = null;
		int achieveN = 0;
		// The eleven cards are created only on the first run and stay under parentTrans
		// afterwards. Card 0 sits alone at the right (x 4.5, y 1.5). Each later pair starts a new
		// row 4.25 lower, left at x -3.5 and then right at 4.5, so cards 1 and 2 share y -2.75.
		if(checkupAchieve == false)
		{

			yield return new WaitForEndOfFrame();
			checkupAchieve = true;
			achieveMan[] achievementController = new achieveMan[11];
			int acN = 0;
			for(int i = 0; i < achievementController.Length; i++)
			{
				
				
				achieveN++;
				achievementController[i] = new achieveMan();
				achievementController[i].achievePrefab = Instantiate(achievePrefab) as GameObject;
				achievementController[i].achievePrefab.transform.parent = parentTrans.transform;
				achievementController[i].achievePrefab.transform.localScale = achievePrefab.transform.localScale;
				
				if(achieveN < 2)
				{
					achievementController[i].achievePrefab.transform.localPosition = new Vector3(-3.5f + (8 * achieveN), -4.25f * acN + 1.5f, 0);
				}
				else
				{
					acN++;
					achievementController[i].achievePrefab.transform.localPosition = new Vector3(-3.5f, -4.25f * acN + 1.5f, 0);
					achieveN = 0;
				}
			}
		}
		
		
		
		
		
		// Includes inactive children, and the discovery order decides which arenaChallenges entry
		// each card shows.
		ItemsSelectionScript[] GetAchieve = parentTrans.GetComponentsInChildren<ItemsSelectionScript>(true);
		achieveN = -1;
		foreach(ItemsSelectionScript gsh in GetAchieve)
		{
			achieveN++;			
			gsh.number = achieveN + 1;         
			arenaChallenges[achieveN].name = "Challenge 0" + gsh.number;
			gsh.mode = arenaChallenges[achieveN].challengeModeID;
			
			gsh.valveNumber = arenaChallenges[achieveN].levelNumber;
			
			
			
			
			// One end-of-frame wait per card spreads the card setup over several frames.
			Transform[] GetAllChildinAchieve = gsh.gameObject.GetComponentsInChildren<Transform>(true);
			yield return new WaitForEndOfFrame();
			
			// The part references are declared outside the card loop. A card lacking a child of
			// one of these names keeps the previous card's reference.
			foreach(Transform gChild in GetAllChildinAchieve)
			{
				
				if(gChild.gameObject.name == "_ChallengeMap")
				{
					challengeMap = gChild.gameObject;
				}

				if(gChild.gameObject.name == "_ChallengeLocked")
				{
					challengeLocked = gChild.gameObject;
					
					
				}
				
				if (gChild.gameObject.name == "_TextTitle") 
				{
					textTitle = gChild.gameObject.GetComponent<PersianTextFixed>();
					
					
				}
				
				if (gChild.gameObject.name == "_TextMode") 
				{
					challengeM = gChild.gameObject.GetComponent<PersianTextFixed>();
					
					
				}
				
				if(gChild.gameObject.name == "_LastPlayerFighting")
				{
					lastPlayerName = gChild.gameObject.GetComponent<PersianTextFixed>();
				}
				
				
				if(gChild.gameObject.name == "_LastRankCounter")
				{
					lastRankNumber = gChild.gameObject.GetComponent<PersianTextFixed>();
				}
				
				
				if(gChild.gameObject.name == "_LockTextTitle")
				{
					lockTextTitle = gChild.gameObject.GetComponent<PersianTextFixed>();
				}

				if(gChild.gameObject.name == "_NewMapIcon")
				{
					newMapAlarm = gChild.gameObject;
				}
				
			}
			
			
			// A card is locked while UnlockNormalMode is below its unlockLevel, with a text naming
			// the level. A negative challengeModeID overrides this: locked, text 27 and the map
			// hidden. lockTextTitle must be found whenever _ChallengeLocked is.
			if(challengeLocked)
			{
				if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") < arenaChallenges[achieveN].unlockLevel)
				{
					challengeLocked.SetActive(true);
					gsh.locked = true;
					lockTextTitle.text = OS_GameplayClass.LanguagesTextAssets.GetText(17) + " " + OS_GameplayClass.LanguagesTextAssets.GetText(28) + " " + arenaChallenges[achieveN].unlockLevel + "-3 " + OS_GameplayClass.LanguagesTextAssets.GetText(22);
				}
				else
				{
					challengeLocked.SetActive(false);
					gsh.locked = false;
				}
				
				
				if(gsh.mode < 0)
				{
					lockTextTitle.text = OS_GameplayClass.LanguagesTextAssets.GetText(27);
					challengeLocked.SetActive(true);
					gsh.locked = true;
					challengeMap.SetActive(false);
				}

				
				
			}
			
			
			
			
			if(textTitle)
			{
				textTitle.text = string.Empty + OS_GameplayClass.LanguagesTextAssets.GetText(26) + " " + (achieveN + 1);         
			}

			// Overwritten on each card, so after the loop it holds the number of cards.
			OS_OnlineClass.ArenaMode.arenaLevelNumber = (achieveN + 1);
			
			if(lastRankNumber)
			{
				
				// The stored best rank is read per level number. A formatted value of "0" (no
				// result yet) is shown as 50.
				string levelScore = "_ArenaPro" + arenaChallenges[achieveN].levelNumber;		
				int hscore = OS_GameplayClass.Upgrade.GameInfo.GetDispalyScoreInfo(levelScore, 0);				
				string lRank = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(hscore);

				if(lRank == "0")
				{
					lRank = "50";
				}
				
				lastRankNumber.text = lRank;
				
				
			}
			
			
			if(lastPlayerName)
			{
				
				// Shows the stored name of the last opponent on this level, or "-" when none is
				// saved.
				string levelScore = "_ArenaPro_plyName" + arenaChallenges[achieveN].levelNumber;				
				string lPlayerN = OS_GameplayClass.Upgrade.GameInfo.LoadString(levelScore, "-");

				lastPlayerName.text = lPlayerN;
				lastPlayerName.StartCheckingUN();
				
				
			}
			
			
			
			
			if(challengeM)
			{
				// The mode label picks language text 146 plus the challenge mode ID, so mode 2
				// uses text 148.
				challengeM.text = string.Empty + OS_GameplayClass.LanguagesTextAssets.GetText(145) + " " + OS_GameplayClass.LanguagesTextAssets.GetText(146 + arenaChallenges[achieveN].challengeModeID);
			}			
			
			if(challengeMap)
			{
				challengeMap.GetComponent<Renderer>().material.mainTexture = arenaChallenges[achieveN].challengeMap;
			}

			if(newMapAlarm)
			{
				// The new-map icon is switched on for levelMarkID 1 and is not switched off here.
				if(arenaChallenges[achieveN].levelMarkID == 1)
				{
					newMapAlarm.SetActive(true);
				}
			}
			
			if (textTitle) 
			{
				textTitle.UpdateText();
			}
			
			if(lastRankNumber)
			{
				lastRankNumber.UpdateText();
				
			}
			
			if (challengeM) 
			{
				challengeM.UpdateText();
			}
			
			
		}


	}


	/// <summary>
	/// Shows one tools list: type 0 is the owned list "ListTools", type 1 the shop "ListToolsShop".
	/// Each of slots 0–9 is stored under "_Arena_&lt;list&gt;_0&lt;i&gt;" as three lines "[type]",
	/// "[percent]]" and "[max]"; GetLineInt stops at the first "]", so the doubled bracket is
	/// ignored. Empty slots hide their row. Filled slots get an icon, grid position, labels and a
	/// pipe-separated strExtra for selection.
	/// </summary>
	IEnumerator ToolsPurchase(string listName, int toolsType)
	{
		yield return new WaitForEndOfFrame();
		int euCount = 0;
		int euCount2 = 0;
		int maxCollect = 0;
		int percentN = 0;
		string percentNType = string.Empty;
		int totalGems = 0;
		euCount = 0;
		euCount2 = -1;
		
		// On the owned tab, pooled rows whose itemsID is -1 or more are shown again and every shop
		// row is hidden.
		if(toolsType == 0)
		{
			bool acb = false;
			foreach(GameObject equ in totalToolsListMan[0].equip_totalLists)
			{
				if(equ)
				{
					if(equ.GetComponent<ItemsSelectionScript>().itemsID > -1)
					{
						equ.SetActive(true);	
					}
				}
			}
			
			foreach(GameObject equ in totalToolsListMan[1].equip_totalLists)
			{
				if(equ)
				{
					equ.SetActive(acb);
				}
			}			
		}
		
		// On the shop tab, owned rows are hidden except those whose itemsID is above -1.
		if(toolsType == 1)
		{
			bool acb = true;
			foreach(GameObject equ in totalToolsListMan[0].equip_totalLists)
			{
				if(equ)
				{
					equ.SetActive(!acb);
					if(equ.GetComponent<ItemsSelectionScript>().itemsID > -1)
					{
						equ.SetActive(true);	
					}
				}
			}			
		}
		
		
		int unlockLevelsMD = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode");
		int unlockLevelsHard = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockHardMode");
		
		int totalIndex = 2;
		int totalListX = 0;
		int rndCheck = 0;
		// A missing or negative _Total counter means the list has not been generated since it was
		// last reset, so its slots are rewritten below.
		int arenaCheckTools = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_Arena_" + listName + "_Total", -1);
		
		totalListX = 10;

		
		if(arenaCheckTools < 0)
		{
			// A fresh owned list has two starter items: slot 0 holds tool 14 at percent 2 and slot
			// 1 tool 7 at percent 5, both with max totalNumber. Slots 2–9 are emptied.
			if(toolsType == 0)
			{
				
				totalListX = 10;
				maxCollect = 0;
				bool nullActive = false;
				for(int i = 0; i < totalListX; i++)
				{
					if(i < totalIndex)
					{
						if(i == 0)
						{
							rndCheck = 14;
							percentN = 2;
							maxCollect = equipmentsShop.totalNumber;
						}
						
						if(i == 1)
						{
							rndCheck = 7;
							percentN = 5;
							maxCollect = equipmentsShop.totalNumber;
						}						
						
						nullActive = false;
					}
					else
					{
						nullActive = true;
					}
					
					if(!nullActive)
					{
						OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_" + listName + "_0" + (i), "[" + rndCheck + "]" + "\n"
						                                             + "[" + percentN + "]" + "]\n"
						                                             + "[" + maxCollect + "]");
					}
					else
					{
						OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_" + listName + "_0" + (i), string.Empty);
					}
				}
			}
			
			
			//level advanced

			
			if(toolsType == 1)
			{
				totalIndex = 3;
				float maxPick = 4f;

				if(unlockLevelsMD < 5)
				{
					totalIndex = 5;
					maxPick = 4.5f;
				}

				if(unlockLevelsMD >= 5 && unlockLevelsMD < 10)
				{
					totalIndex = 6;
					maxPick = 4f;
				}

				if(unlockLevelsMD >= 10 && unlockLevelsMD < 15)
				{
					totalIndex = 7;
					maxPick = 3f;
				}

				if(unlockLevelsMD >= 15 && unlockLevelsMD < 20)
				{
					totalIndex = 8;
					maxPick = 2.75f;
				}

				if(unlockLevelsMD >= 20)
				{
					totalIndex = 10;
					maxPick = 2.25f;
				}

				if(unlockLevelsHard >= 10 && unlockLevelsHard < 20)
				{
					maxPick = 1.5f;
				}

				if(unlockLevelsHard >= 20)
				{
					totalIndex = 10;
					maxPick = 0.9f;
				}
				
				
				for(int i = 0; i < 10; i++)
				{
					
					if(i < totalIndex)
					{
						rndCheck = UnityEngine.Random.Range(0, equipmentsShop.totalTools.Length);
						
						
						
						// A random tool is picked and then passed through GetArenaItemsLock with
						// its percentNumber.w, which returns the tool index actually used.
						rndCheck = OS_GameplayClass.Upgrade.GetArenaItemsLock((int)equipmentsShop.totalTools[rndCheck].percentNumber.w, rndCheck, equipmentsShop.totalTools.Length);
						
						// unlockLevelsMD is reused as scratch once the tier is chosen. The upper
						// bound is max(x, y / divisor), and the lower is x plus half of it. With x
						// 2, y 30 and divisor 3, the upper is 10 and the lower 7, so the int
						// Random.Range gives 7–9, plus any pending refresh bonus.
						unlockLevelsMD = (int)(equipmentsShop.totalTools[rndCheck].percentNumber.y / maxPick);
						unlockLevelsMD = Mathf.Max((int)equipmentsShop.totalTools[rndCheck].percentNumber.x, unlockLevelsMD);
						percentN = UnityEngine.Random.Range((int)(equipmentsShop.totalTools[rndCheck].percentNumber.x + (int)(unlockLevelsMD / 2f)), unlockLevelsMD) + addExtraPercentForRefresh;
						addExtraPercentForRefresh = 0;
						maxCollect = equipmentsShop.totalNumber;
						
						
						maxCollect = equipmentsShop.totalNumber;
						
						OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_" + listName + "_0" + (i), "[" + rndCheck + "]" + "\n"
						                                             + "[" + percentN + "]" + "]\n"
						                                             + "[" + maxCollect + "]");
					}
					else
					{
						OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_" + listName + "_0" + (i), null);
					}
				}
			}
			
			// Marks the list as generated, so later calls only redraw the stored slots until the
			// counter is deleted again.
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_Arena_" + listName + "_Total", 1);
		}
		
		
		
		int totalItemsCounter = -1;
		
		for(int i = 0; i < totalListX; i++)
		{
			
			
			
			// Rows whose itemsID is 0 or more are left untouched by this redraw.
			if(totalToolsListMan[toolsType].equip_totalLists[i])
			{
				if(totalToolsListMan[toolsType].equip_totalLists[i].GetComponent<ItemsSelectionScript>().itemsID >= 0)
				{
					continue;
				}
			}
			
			
			string checkTools = OS_GameplayClass.Upgrade.GameInfo.LoadString("_Arena_" + listName + "_0" + i, null);
			StringReader strReader = new StringReader(checkTools);
			string oneLine = strReader.ReadLine();
			
			// A slot with no first line hides its row and takes no grid position.
			if(oneLine == null)
			{
				if(totalToolsListMan[toolsType].equip_totalLists[i])
				{
					totalToolsListMan[toolsType].equip_totalLists[i].SetActive(false);
				}
				
				continue;
			}
			else
			{
				if(totalToolsListMan[toolsType].equip_totalLists[i])
				{
					totalToolsListMan[toolsType].equip_totalLists[i].SetActive(true);
				}
			}
			
			
			rndCheck = GetLineInt(oneLine.ToString(), "[");
			
			percentN = GetLineInt(strReader.ReadLine().ToString(), "[");
			
			maxCollect = GetLineInt(strReader.ReadLine().ToString(), "[");

			//Extra			
			if(maxCollect > equipmentsShop.totalNumber)
			{
				maxCollect -= (int)(equipmentsShop.totalNumber / 2);
			}
			
			totalItemsCounter++;
			
			// Price is the tool's priceNumber times percent / percentNumber.x, or max / x when the
			// percent is 0. A price of 10, percent 7 and x 2 costs 35 gems.
			if(percentN == 0)
			{
				totalGems = (int)(equipmentsShop.totalTools[rndCheck].priceNumber * (maxCollect / (float)equipmentsShop.totalTools[rndCheck].percentNumber.x));
			}
			else
			{
				totalGems = (int)(equipmentsShop.totalTools[rndCheck].priceNumber * (percentN / (float)equipmentsShop.totalTools[rndCheck].percentNumber.x));
			}

			//Items Manager
			percentNType = OS_GameplayClass.Upgrade.GetArenaItemsType((int)equipmentsShop.totalTools[rndCheck].percentNumber.z, percentN);
			
			
			
			// One end-of-frame wait per item keeps the build spread over frames.
			yield return new WaitForEndOfFrame();
			
			if(totalToolsListMan[toolsType].equip_totalLists[i])
			{
				totalToolsListMan[toolsType].equip_totalLists[i].SetActive(true);
			}
			else
			{
				
				// The prefab is deactivated before cloning, so the new row starts inactive and is
				// switched on once.
				equipmentsShop.extra[0].extraPrefab.SetActive(false);
				totalToolsListMan[toolsType].equip_totalLists[i] = Instantiate(equipmentsShop.extra[0].extraPrefab);
				totalToolsListMan[toolsType].equip_totalLists[i].SetActive(true);
				
				
			}
			
			totalToolsListMan[toolsType].equip_totalLists[i].GetComponent<Renderer>().material.mainTexture = equipmentsShop.totalTools[rndCheck].mainTexture;
			
			
			
			equipmentsShop.toolsRoot.SetActive(true);
			
			
			
			
			
			totalToolsListMan[toolsType].equip_totalLists[i].transform.parent = equipmentsShop.toolsRoot.transform;
			totalToolsListMan[toolsType].equip_totalLists[i].name = equipmentsShop.extra[0].extraPrefab.name + "_" + i;



			// When IsEvenX3 is false, the item moves one column right (1.75 units) in the current
			// row. When true, a new row 2.25 lower starts at x -3.5, except for the first item,
			// which stays on row 0.
			if(!OS_GameplayClass.IsEvenX3(totalItemsCounter))
			{
				euCount2++;
				totalToolsListMan[toolsType].equip_totalLists[i].transform.localPosition = new Vector3(-3.5f + (euCount2 * 1.75f), 1 - euCount * 2.25f, -0.01f);
				totalToolsListMan[toolsType].equip_totalLists[i].GetComponent<ItemsSelectionScript>().UpdateLastPosition();
			}
			else
			{
								
				if(totalItemsCounter == 0)
				{
					euCount2++;
				}
				else
				{
					euCount++;
					euCount2 = 0;
				}
				
				if(totalToolsListMan[toolsType].equip_totalLists[i].GetComponent<ItemsSelectionScript>().itemsID < 0)
				{
					totalToolsListMan[toolsType].equip_totalLists[i].transform.localPosition = new Vector3(-3.5f, 1 - euCount * 2.25f, -0.01f);
					totalToolsListMan[toolsType].equip_totalLists[i].GetComponent<ItemsSelectionScript>().UpdateLastPosition();
				}
				
				
				
				
			}
			
			Transform[] gItm = totalToolsListMan[toolsType].equip_totalLists[i].GetComponentsInChildren<Transform>(true);
			
			
			foreach(Transform gChild in gItm)
			{
				ItemsSelectionScript isel = gChild.gameObject.GetComponent<ItemsSelectionScript>();
				
				
				if(isel)
				{
					
					string strExtra = string.Empty;

					int valveType = 0;
					
					// Currency is red (1) for tools flagged redGems, and also for cheap small
					// items with max under 5 and price under 2; otherwise blue (0).
					if(equipmentsShop.totalTools[rndCheck].redGems == false)
					{
						valveType = 0;
					}
					else
					{
						valveType = 1;
					}

					if(maxCollect < 5 && totalGems < 2)
					{
						valveType = 1;
					}
					// Fields in order: slot, max, price, tool type, list type, percent, currency
					// and formatted percent. The selection scripts read them back by position.
					strExtra = i + "|" + maxCollect + "|" + totalGems + "|" + rndCheck + "|" + toolsType + "|" + percentN + "|" + valveType + "|" + percentNType;
					
					isel.strExtra = strExtra;
					
					isel.locked = false;
					
				}
				
				if(gChild.gameObject.name == "_MaxCollect")
				{
					gChild.gameObject.GetComponent<PersianTextFixed>().text = string.Empty + maxCollect;
					gChild.gameObject.GetComponent<PersianTextFixed>().UpdateText();
				}
				
				if(gChild.gameObject.name == "_ExtraCollectPower")
				{
					gChild.gameObject.GetComponent<PersianTextFixed>().text = percentNType;
					gChild.gameObject.GetComponent<PersianTextFixed>().UpdateText();
				}
				
				if(gChild.gameObject.name == "_LockItem")
				{
					
					gChild.gameObject.SetActive(false);
				}

				// The collect frame is shown only on owned items.
				if(gChild.gameObject.name == "_FrameCollect")
				{
					if(toolsType == 0)
					{
						gChild.gameObject.SetActive(true);
					}
					else
					{
						gChild.gameObject.SetActive(false);
					}
				}

				if(gChild.gameObject.name == "_FrameCollectExtra")
				{
					gChild.gameObject.SetActive(true);
				}
				
				if(gChild.gameObject.name == "_selectItems")
				{
					gChild.gameObject.SetActive(false);
				}
				
			}
			
			
			
		}
		
	}







	/// <summary>
	/// Shows the buy or sell option for the item whose details ItemsManager holds. Type 1 items
	/// show button 0 with the stored price. Others show button 1 with a sell price of price / (2.25
	/// × totalNumber / itemUserNumber), at least 1, after trimming itemUserNumber as ToolsPurchase
	/// does. With price 90, totalNumber 100 and itemUserNumber 50, that is 90 / 4.5 = 20 gems.
	/// </summary>
	public void ExtraPowerOption()
	{
	
		equipmentsShop.optionItems[0].buttonRoot.SetActive(false);
		equipmentsShop.optionItems[1].buttonRoot.SetActive(false);
		
		int itemType				= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("ItemType");
		int gemsNumber				= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("GemsNumber");
		int itemUserNumber			= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("ItemUserNumber");
		int powerID		 			= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("PowerID");
		int gemsType 				= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("GemsType");
		string percentType 			= OS_OnlineClass.ArenaMode.ItemsManager.percentType;
		int mainID					= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("MainItemID");


		equipmentsShop.optionSelect.SetActive(true);

		if(itemType == 1)
		{
			equipmentsShop.optionItems[0].buttonRoot.SetActive(true);
			equipmentsShop.optionItems[0].activeButton.GetComponent<ItemsSelectionScript>().strExtra = mainID + "|" + gemsNumber + "|" + gemsType;
		}
		else
		{
			
			if(itemUserNumber > equipmentsShop.totalNumber)
			{
				itemUserNumber -= (int)(equipmentsShop.totalNumber / 2);
			}
			gemsNumber = Mathf.Max(1, (int)((gemsNumber / (float)((2.25f * ((float)equipmentsShop.totalNumber / (float)itemUserNumber))))));

			// Tiny sell values are paid in the other currency, scaled up ten times, so a value of
			// 1 for an item under 5 becomes 10 of type 1.
			if(itemUserNumber < 5 && gemsNumber < 2)
			{
				gemsNumber *= 10;
				gemsType = 1;
			}

			equipmentsShop.optionItems[1].buttonRoot.SetActive(true);
			equipmentsShop.optionItems[1].activeButton.GetComponent<ItemsSelectionScript>().strExtra = mainID + "|" + gemsNumber + "|" + gemsType;
		}
		
		equipmentsShop.optionItems[0].activeButton.GetComponent<ItemsSelectionScript>().itemType = itemType;
		equipmentsShop.optionItems[1].activeButton.GetComponent<ItemsSelectionScript>().itemType = itemType;
		
		// Both option buttons get the same icon and amount, but only one of their roots is active.
		equipmentsShop.optionItems[0].gemsIcon.GetComponent<Renderer>().material.mainTexture = equipmentsShop.allTexture[gemsType];
		equipmentsShop.optionItems[0].gemsNumber.text = string.Empty + gemsNumber;
		
		
		
		equipmentsShop.optionItems[1].gemsIcon.GetComponent<Renderer>().material.mainTexture = equipmentsShop.allTexture[gemsType];
		equipmentsShop.optionItems[1].gemsNumber.text = string.Empty + gemsNumber;
		
		// Language 0 puts the percent before the power name; other languages put it after.
		if(OS_ProcessorStatic.Fonts.languageID == 0)
		{
			equipmentsShop.itemsDescription.text = percentType + "  " + OS_GameplayClass.LanguagesTextAssets.GetText(112 + powerID);
		}
		else
		{
			equipmentsShop.itemsDescription.text = OS_GameplayClass.LanguagesTextAssets.GetText(112 + powerID) + " " + percentType;
		}
		equipmentsShop.optionItems[0].gemsNumber.UpdateText();
		equipmentsShop.optionItems[1].gemsNumber.UpdateText();
		equipmentsShop.itemsDescription.UpdateText();
	}
	
	/// <summary>
	/// Buys the shop slot mainID. It first checks the balance in the item's currency, then looks
	/// for a free owned slot among 0–9, and only then spends through BlueGemsEntry or RedGemsEntry,
	/// stopping if that call fails. The shop slot text is copied into the first empty owned slot
	/// and the shop slot is emptied.
	/// </summary>
	public void PurchaseTools()
	{
		int gemsNumber			= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("GemsNumber");
		int gemsType 			= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("GemsType");
		int mainID				= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("MainItemID");
		int gemsCheck			= 0;
		
		if(gemsType == 0)
		{
			gemsCheck = OS_OnlineClass.ArenaMode.GetBlueGems();
		}
		else
		{
			gemsCheck = OS_GameplayClass.Upgrade.GemManager.GetRedGems();
		}
		
		
		if(gemsCheck >= gemsNumber)
		{

			bool isEmptyToolsCheck = true;
			for(int tiTotal = 0; tiTotal < 10; tiTotal++)
			{

				string linesOfETools = OS_GameplayClass.Upgrade.GameInfo.LoadString("_Arena_ListTools_0" + tiTotal, null);
				StringReader strReaderM = new StringReader(linesOfETools);
				string oneLineM = strReaderM.ReadLine();
				if(oneLineM == null)
				{
					isEmptyToolsCheck = false;
					strReaderM.Close();
					break;
				}

			}

			// No empty owned slot: the full-capacity popup is toggled off and on so it re-triggers
			// even if already open, and no gems are spent.
			if(isEmptyToolsCheck == true)
			{
				Debug.Log("Capacity is full!");
				if(sfxManager.error)
				{
					OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.error);
				}
				equipmentsShop.fullCapacity.SetActive(false);
				equipmentsShop.fullCapacity.SetActive(true);
				return;
			}
			else
			{
				Debug.Log("Capacity is not full!");
			}


			if(gemsType == 0)
			{
				if(!OS_OnlineClass.ArenaMode.BlueGemsEntry(-gemsNumber))
				{
					return;
				}
			}
			else
			{
				if(!OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-gemsNumber))
				{
					return;
				}
			}
			
			
			for(int tt = 0; tt < 10; tt++)
			{
				string linesOfTools = OS_GameplayClass.Upgrade.GameInfo.LoadString("_Arena_ListTools_0" + tt, null);
				StringReader strReader = new StringReader(linesOfTools);
				string oneLine = strReader.ReadLine();
				
				if(oneLine == null)
				{
					linesOfTools = OS_GameplayClass.Upgrade.GameInfo.LoadString("_Arena_ListToolsShop_0" + mainID, null);
					OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_ListTools_0" + tt, linesOfTools);				
					break;				
				}
			}
			
			
			OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_ListToolsShop_0" + mainID, string.Empty);
			
			
			equipmentsShop.optionSelect.SetActive(false);
			if(sfxManager.addforces)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.addforces);
			}
			
			// Redraws the shop tab. SelectToolsShops regenerates the stock only when
			// NewItemsOnShop is 0, so otherwise the bought slot just disappears.
			SelectToolsShops(1);
			
		}
		else
		{
			// A short balance opens the gem shop on type 1 and plays the error sound.
			OS_GameplayClass.Upgrade.GemManager.gemsType = 1;
			
			if(OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(true);
			}
			
			if(sfxManager.error)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.error);
			}
		}
	}
	
	/// <summary>
	/// Mode 0 shows the owned list. Any other mode opens the shop, regenerating its stock first
	/// when NewItemsOnShop is 0: a date request, a refresh timer restart and a free RefreshListShop
	/// that deletes the shop counter. The flag is then set to 1 and the badge hidden, so reopening
	/// keeps the same stock until the timer resets the flag.
	/// </summary>
	public void SelectToolsShops(int mode)
	{
		OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber = mode;
		equipmentsShop.optionSelect.SetActive(false);

		if(mode == 0)
		{
			equipmentsShop.selectToShop.SetActive(false);

			StartCoroutine(ToolsPurchase("ListTools", 0));
		}
		else
		{
			OS_OnlineClass.ArenaMode.ItemsManager.LoadRefreshToolsShop();

			Debug.Log(OS_GameplayClass.Upgrade.GameInfo.LoadNumber("NewItemsOnShop", 0));
			
			if(OS_GameplayClass.Upgrade.GameInfo.LoadNumber("NewItemsOnShop", 0) == 0)
			{
				GetUpdateDateFromServer();
				StartCoroutine(OS_OnlineClass.ArenaMode.ItemsManager.RestartRefreshToolsShop());
				RefreshListShop(0, 1);
			}
			equipmentsShop.selectToShop.SetActive(true);
			StartCoroutine(ToolsPurchase("ListToolsShop", 1));
			Debug.Log("ok: " + OS_GameplayClass.Upgrade.GameInfo.LoadNumber("NewItemsOnShop", 0));
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("NewItemsOnShop", 1);
			equipmentsShop.newItemsOnShop.SetActive(false);
			Debug.Log("new 00002");
		}

	}	
	
	/// <summary>
	/// Sells owned slot mainID: it credits the positive gem amount in the stored currency, stops if
	/// the credit call fails, then empties the slot and redraws the owned list.
	/// </summary>
	public void SellTools()
	{
		int gemsNumber			= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("GemsNumber");
		int gemsType 			= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("GemsType");
		int mainID				= OS_OnlineClass.ArenaMode.ItemsManager.GetItemsDicInt("MainItemID");
		
		
		if(gemsType == 0)
		{
			if(!OS_OnlineClass.ArenaMode.BlueGemsEntry(gemsNumber))
			{
				return;
			}
		}
		else
		{
			if(!OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(gemsNumber))
			{
				return;
			}
		}
		
		OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_ListTools_0" + mainID, string.Empty);			
		
		equipmentsShop.optionSelect.SetActive(false);
		if(sfxManager.addforces)
		{
			OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.addforces);
		}
		StartCoroutine(ToolsPurchase("ListTools", 0));
		
		
		
	}
	
	
	/// <summary>
	/// Empties owned slot id and closes the option panel without any gem change.
	/// </summary>
	private void DeleteFromIDTools(int id)
	{
		OS_GameplayClass.Upgrade.GameInfo.SaveString("_Arena_ListTools_0" + id, string.Empty);
		equipmentsShop.optionSelect.SetActive(false);
	}
	
	
	
	/// <summary>
	/// Deletes the shop counter so the next shop build regenerates stock with a +2 percent bonus on
	/// one item. The charge of blueGems is attempted before mode is checked, so mode 1 still calls
	/// BlueGemsEntry but succeeds even if it returns false. A paid refresh (mode 0) also reopens
	/// the shop, and it returns false when the charge fails.
	/// </summary>
	public bool RefreshListShop(int blueGems, int mode)
	{
		if(OS_OnlineClass.ArenaMode.BlueGemsEntry(-blueGems) || mode == 1)
		{
			OS_GameplayClass.Upgrade.GameInfo.DeleteContentKey("_Arena_ListToolsShop_Total");
			Debug.Log("Restart , " + blueGems + " , " + mode);
			addExtraPercentForRefresh = 2;
			Debug.Log("new 00001");
			if(mode == 0)
			{
				SelectToolsShops(1);
			}
			return true;
		}
		return false;
	}


	/// <summary>
	/// Stops every coroutine on this component, including running tool builds and server
	/// processors, before restarting the ranking load.
	/// </summary>
	public void RloadStaticConnection()
	{
		StopAllCoroutines();
		StartCoroutine(ReloadConnect());
	}
	
	/// <summary>
	/// Clears the chosen opponent and revenge state, switches the profile to the "arenamode_list"
	/// table and loads the saved profile ID for it, defaulting to -1. After a frame it picks the
	/// list slot, shows the loading bar and sends either a registration or a rank request.
	/// </summary>
	IEnumerator ReloadConnect()
	{
		startFight.playerName = "-";
		startFight.playerHighscore = 0;
		startFight.playerRank = 0;
		startFight.updatePlayer = false;
		
		startFight.playerTransRow[2].GetComponent<PersianTextFixed>().text = startFight.playerName;
		startFight.playerTransRow[2].GetComponent<PersianTextFixed>().StartCheckingUN();
		
		startFight.playerTransRow[3].GetComponent<PersianTextFixed>().text = "-";
		
		
		
		OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeProfileID", "0");
		OS_OnlineClass.ArenaMode.RevengeManager.Restart();
		
		displayDitails.SetActive(false);
		
		scrollChallenge.SetActive(true);
		
		OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 4;
		
		OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable = "arenamode_list";
		
		OS_GameplayClass.Upgrade.ProfileStatus.profileID = OS_GameplayClass.Upgrade.GameInfo.LoadNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, -1);
		
		yield return new WaitForEndOfFrame();
		
		if(playerListID < 0)
		{
			lvlSel = OS_GameplayClass.Upgrade.LevelsStatus.selectChallengeID;
		}
		else
		{
			lvlSel = playerListID;
		}
		
		
		OS_GameplayClass.Upgrade.HighscoreList.SetHSListActive(lvlSel, false);
		withoutRefesh = OS_GameplayClass.Upgrade.HighscoreList.GetHSListActive(lvlSel);
		
		
		if(parentTrans)
		{
			parentTrans.SetActive(false);
		}
		
		
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
		getAllRanks = withoutRefesh;
		
		
		// With no saved ID, a registration post goes out, and Update sends its reply to
		// BuildPlayerID.
		if(OS_GameplayClass.Upgrade.ProfileStatus.profileID <= 0)
		{
			Debug.Log(OS_GameplayClass.Upgrade.ProfileStatus.profileID);
			getPlayerID = true;
			withoutRefesh = false;
			StartCoroutine(StoreMyPlayer());
			
		}
		else if(!withoutRefesh)
		{
			// The score sent with the rank request is a base of 100 plus the stored best of each
			// level _ArenaPro1 through _ArenaPro19.
			OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(100);
			for(int i = 1; i < 20; i++)
			{
				string levelScore = "_ArenaPro" + i;
				OS_GameplayClass.Upgrade.ProfileStatus.AddCurrentHighscoreSafeStore(OS_GameplayClass.Upgrade.GameInfo.GetDispalyScoreInfo(levelScore, 0));
			}
			
			
			GetRankFromServer();                 
		}
	}
	
	
	/// <summary>
	/// The registration reply's first line is skipped, and its second is parsed as the new profile
	/// ID, saved under the table name, before ranks are requested. A non-numeric line makes
	/// int.Parse throw.
	/// </summary>
	void BuildPlayerID()
	{
		StringReader newStr;
		
		string oneLine = string.Empty;
		
		newStr = new StringReader(OS_GameplayClass.Upgrade.HighscoreList.GetHSListText(lvlSel));
		
		oneLine = newStr.ReadLine();
		oneLine = newStr.ReadLine();
		OS_GameplayClass.Upgrade.ProfileStatus.profileID = int.Parse(oneLine);
		
		Debug.Log("Player ID: " + OS_GameplayClass.Upgrade.ProfileStatus.profileID);
		
		OS_GameplayClass.Upgrade.GameInfo.SaveNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, OS_GameplayClass.Upgrade.ProfileStatus.profileID);
		
		newStr.Close();
		
		
		GetRankFromServer();
		
	}
	
	/// <summary>
	/// Parses a rank reply. A first line of "RemoveUName" or a "Total: [N]" header with N 0 forgets
	/// the saved profile and restarts ReloadConnect. Otherwise each of N entries spans ten lines:
	/// rank, player ID, name, highscore, five skipped lines and a line passed to MessageCheck. Two
	/// trailing lines give the total ranked count and the online count. It then shows the list,
	/// starts LoadArena and checks the daily bonus.
	/// </summary>
	void BuildAllPlayers(int status)
	{
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
		StringReader newStr;
		
		string oneLine = string.Empty;


		int serverTotal = 0;
		
		int playerID = 0;
		int playerHscore = 0;
		
		PersianTextFixed testScore = null;
		int playerRnK = 0, levelUpID = 0;
		
		
		string playerNames = string.Empty;
		
		PersianTextFixed playerName = null;
		int levelUpXP = 0;
		
		
		PersianTextFixed testHighscores = null;
		
		levelUpID = OS_OnlineClass.ArenaMode.levelUpID;
		levelUpXP = OS_OnlineClass.ArenaMode.levelUpXP;
		
		selectMainPlayer.SetActive(false);
		
		newStr = new StringReader(OS_GameplayClass.Upgrade.HighscoreList.GetHSListText(lvlSel));
		
		Debug.Log(OS_GameplayClass.Upgrade.HighscoreList.GetHSListText(lvlSel));
		oneLine = newStr.ReadLine();
		
		if(oneLine.ToString() == "RemoveUName")
		{
			newStr.Close();
			getAllRanks = false;
			OS_GameplayClass.Upgrade.ProfileStatus.profileID = 0;
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, 0);
			StartCoroutine(ReloadConnect());
			return;
		}
		
		
		// "Total: [25]" becomes "25]" after the prefix is removed, and GetLineInt returns 25.
		serverTotal = GetLineInt(oneLine.ToString(), "Total: [");
		

		
		if(serverTotal == 0)
		{
			Debug.Log("dddddzxzxzzz: " + serverTotal);
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, 0);
			OS_GameplayClass.Upgrade.ProfileStatus.profileID = 0;
			StartCoroutine(ReloadConnect());
			
			
			
			return;
		}
		
		// totalLists is created with 30 slots when the object is built and is grown here, keeping
		// existing rows, when the server total needs more slots.
		if(totalLists == null || totalLists.Length < serverTotal)
		{
			Debug.Log("Build!");
			System.Array.Resize(ref totalLists, serverTotal + 1);
		}
		
		
		foreach(GameObject cls in totalLists)
		{
			if(cls)
			{
				cls.SetActive(false);
			}
		}
		
		for(int i = 0; i < serverTotal; i++)
		{
			if(globalRank)
			{
				if(totalLists[i])
				{
					totalLists[i].SetActive(true);
				}
				else
				{
					totalLists[i] = Instantiate(hsPlayerList) as GameObject;
				}
					
					
				totalLists[i].transform.parent = parentTrans.transform;
				// Rows sit one unit apart from y 4.25 downward, so row 3 is at 1.25.
				totalLists[i].transform.localPosition = new Vector3(0, -(2 + (1 * i)) + 6.25f, -0.01f);
				Transform[] DR = totalLists[i].GetComponentsInChildren<Transform>(true);
					
				foreach(Transform r in DR)
				{

					if(r.gameObject.name == "_HSRank")
					{
						testScore = r.gameObject.GetComponent<PersianTextFixed>();
					}
					
					
					if(r.gameObject.name == "_HSPlayerName")
					{
						playerName = r.gameObject.GetComponent<PersianTextFixed>();
					}
					
						
					if(r.gameObject.name == "_Highscore")
					{
						testHighscores = r.gameObject.GetComponent<PersianTextFixed>();
					}
					
				}
			}
				
				
				
			oneLine = newStr.ReadLine();
			playerRnK = int.Parse(oneLine);
			
			oneLine = newStr.ReadLine();
			playerID = int.Parse(oneLine);
			
			oneLine = newStr.ReadLine();
			playerNames = oneLine;
			
			oneLine = newStr.ReadLine();
			playerHscore = int.Parse(oneLine);
			
			oneLine = newStr.ReadLine();
			oneLine = newStr.ReadLine();
			oneLine = newStr.ReadLine();
			oneLine = newStr.ReadLine();
			oneLine = newStr.ReadLine();
			oneLine = newStr.ReadLine();
			OS_OnlineClass.MessageCheck(oneLine.ToString());
			
			
			if(selectMainPlayer)
			{
				// The player's own row gets the highlight marker, shifted 2.7 to the left of that
				// row.
				if(playerID == OS_GameplayClass.Upgrade.ProfileStatus.profileID)
				{
					if(globalRank)
					{
						selectMainPlayer.SetActive(true);
						selectMainPlayer.transform.localPosition = totalLists[i].transform.localPosition + new Vector3(-2.7f, 0, 0.06f);

						if(playerRank)
						{
							playerRank.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(playerRnK);
						}
					}
					
				}
			}
				
		
				
				
			// The player's own row stores rank and highscore minus 85555 and checks the daily
			// bonus. It also moves the rank marker onto the anchor for that rank's icon.
			if(playerID == OS_GameplayClass.Upgrade.ProfileStatus.profileID)
			{


				playerRankNumber = playerRnK - 85555;
				playerHSNumber = playerHscore - 85555;
				DailyBounsChecking();

				if(playerRank)
				{
					playerRank.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(playerRnK);
				}

				
				arenaRanksSelection[0].SetActive(true);
				arenaRanksSelection[0].transform.position = arenaRanksSelection[OS_ListScores.getRankIconID(playerRnK)+1].transform.position;

			}
			
			
			if(globalRank == false)
			{
				if(playerID == OS_GameplayClass.Upgrade.ProfileStatus.profileID)
				{
					Debug.Log(serverTotal + " , " + totalLists.Length + " , " + OS_GameplayClass.Upgrade.ProfileStatus.profileID + " , " + playerHscore + " , " + playerRnK);
					if(playerRank)
					{
						playerRank.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(playerRnK);
					}
				}
				
			}
			
			// With globalRank false these label references stay null, so only the header and the
			// player's own labels change.
			if(testScore)
			{
				testScore.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(playerRnK);
			}
				
			if(playerName)
			{
				playerName.text = string.Empty + playerNames;
				playerName.StartCheckingUN();
			}
				
			if(testHighscores)
			{
				testHighscores.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(playerHscore);
			}
				
			arenaBlueGems.text = string.Empty + OS_OnlineClass.ArenaMode.GetBlueGems();
			arenaLevelID.text = string.Empty + levelUpID;
			// Rewritten on every entry. LoadArena, started after the loop, replaces this header
			// with its own XP scale.
			arenaLevelXP.text = levelUpXP + "/" + (((levelUpID + 1) * 100));
			
		}
		
		
		oneLine = newStr.ReadLine();
		if(totalRank)
		{
			totalRank.text = string.Empty + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(int.Parse(oneLine));
		}
		oneLine = newStr.ReadLine();
		if(playerOnline)
		{
			// The higher of the server's online count and ServerUpdate.playersOnline is shown.
			int tPlayers = Mathf.Max(OS_OnlineClass.ServerUpdate.playersOnline, int.Parse(oneLine));
			playerOnline.text = "(( " + tPlayers + " ))" + " " + OS_GameplayClass.LanguagesTextAssets.GetText(205);
		}
		newStr.Close();
		
		getAllRanks = false;
		
		parentTrans.SetActive(true);
		
		StartCoroutine(LoadArena());
		DailyBounsChecking();
	}
	
	
	/// <summary>
	/// An empty saved date counts as never claimed: it takes the server date and forces a bonus.
	/// Otherwise a gap of 24 or more hours from GetTotalHour, such as 30, marks the bonus due by
	/// setting arenaDayNumber to 2 for Update.
	/// </summary>
	public void DailyBounsChecking()
	{
		lastDateCheck = OS_GameplayClass.Upgrade.GameInfo.LoadString(dailyName + "_Date", string.Empty);
		bool forceCollected = false;
		if(lastDateCheck == string.Empty)
		{
			lastDateCheck = OS_OnlineClass.ServerUpdate.lastUpdateDateServerStr;
			forceCollected = true;
		}
		float totalHourR = OS_OnlineClass.GetTotalHour(OS_OnlineClass.ServerUpdate.lastUpdateDateServer, OS_OnlineClass.GetConvertDateStringToDateTime(lastDateCheck));
		Debug.Log(totalHourR + " , " + OS_OnlineClass.ServerUpdate.lastUpdateDateServer + " , " + lastDateCheck);
		if(totalHourR >= 24 || forceCollected == true)
		{
			arenaDailyBonus = true;
			OS_OnlineClass.ArenaMode.arenaDayNumber = 2;
			
		}
	}
	
	/// <summary>
	/// Skipped when no timer label is assigned. An empty result or "EndTime" shows "-:-:-".
	/// </summary>
	void UpdateArenaDailyBounsTimer()
	{
		
		if(!dailyBonusTimer)
		{
			return;
		}
		
		
		string getCheckTimer = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(lastDateCheck, 1), true);
		if(getCheckTimer == string.Empty || getCheckTimer == "EndTime")
		{
			getCheckTimer = "-:-:-";
		}
		
		dailyBonusTimer.text = getCheckTimer;
	}


	/// <summary>
	/// Strips mainStr and returns the number before the first "]". For "[14]" with "[", the text
	/// becomes "14]", firstTag is 2 and the result is 14. A line without "]" makes Remove throw.
	/// </summary>
	public int GetLineInt(string lnStr, string mainStr)
	{
		lnStr = lnStr.Replace(mainStr, string.Empty);
		
		int firstTag = lnStr.IndexOf("]", 0);
		lnStr = lnStr.Remove(firstTag);
		
		return int.Parse(lnStr.Substring(0, firstTag));
	}
	
	/// <summary>
	/// Posts the player's name, table, ID (at least 0) and a score of at least 50, with rank 0 and
	/// revengePlayerID -99. The reply is read through OS_OnlineClass by Update.
	/// </summary>
	private void StroeAndUpdatePlayersDetail_public(int score)
	{
		string adrLinkUrl = hostName+"/battlefishtd/highscores/members/mbv2/membersStoreHighscore2.php";
		WWWForm form = new WWWForm();
		

		form.AddField("tableName", 			OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable);
		form.AddField("playerID",			Mathf.Max(0, OS_GameplayClass.Upgrade.ProfileStatus.profileID));
		form.AddField("plyname",			OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
		form.AddField("rank",				0);		
		form.AddField("levelup_xp",			Mathf.Max(50, score));
		form.AddField("revengeSys", 		OS_OnlineClass.ArenaMode.gameDetailStore);
		form.AddField("revengePlayerID", 	-99);
		form.AddField("hash", 				OS_ProcessorStatic.getHashServer);
		form.AddField("udevice",			OS_ProcessorStatic.getDeviceUniHash);
		
		WWWUrl = new WWW(adrLinkUrl, form);
		StopCoroutine("OS_OnlineClass.ConnectingToServerProcessor");
		StartCoroutine(OS_OnlineClass.ConnectingToServerProcessor(WWWUrl));
	}
	
	
	
	
	
	
	/// <summary>
	/// Arms the reconnect error path and getAllRanks before sending, so the next status-1 reply
	/// goes to BuildAllPlayers. It posts the profile ID and the score accumulated in ReloadConnect.
	/// </summary>
	private void GetRankFromServer()
	{

		reconnectToArenaServer = true;
		Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
		string adrLinkUrl = hostName + "/battlefishtd/highscores/members/mbv2/membersLoadHighscore2.php";
		WWWForm form = new WWWForm();
		
		
		form.AddField("tableName",					OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable); 
		
		form.AddField("arenaType",					10);
		
		form.AddField("playerID",	 				OS_GameplayClass.Upgrade.ProfileStatus.profileID);
		form.AddField("levelup_xp",					OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore());
		form.AddField("revengeSys", 				OS_OnlineClass.ArenaMode.gameDetailStore);
		form.AddField("udevice", 					OS_ProcessorStatic.getDeviceUniHash);		
		form.AddField("hash", 						OS_ProcessorStatic.getHashServer);
		
		WWWUrl = new WWW(adrLinkUrl, form);
		
		
		getAllRanks = true;
		StopCoroutine("OS_OnlineClass.ConnectingToServerProcessor");
		StartCoroutine(OS_OnlineClass.ConnectingToServerProcessor(WWWUrl));
	}
	

	/// <summary>
	/// Sends fifty posts, one per frame, each with a random score from 1 to 49999 (Range's upper
	/// bound is exclusive).
	/// </summary>
	IEnumerator StroeAllPlayer()
	{
		int i = 0;
		while(i < 50)
		{
			yield return new WaitForEndOfFrame();
			StroeAndUpdatePlayersDetail_public(Random.Range(1, 50000));
			
			i++;
		}
	}
	
	/// <summary>
	/// Waits a frame, then registers the player with the current safe-stored highscore; the reply
	/// carries the new profile ID.
	/// </summary>
	IEnumerator StoreMyPlayer()
	{
		yield return new WaitForEndOfFrame();

		StroeAndUpdatePlayersDetail_public(OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore());
	}
	

	
}
