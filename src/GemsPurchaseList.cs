/*
 * Keeps gem purchases in step with a game server by posting one of three forms and polling the
 * reply in Update. CheckPurchaseFromServer picks the path from the saved _GemsPurchaseRun flag: 0
 * posts the player-detail registration (purchaseMode 0, modeRun 0), and any other value posts a
 * device sync (purchaseMode 1, modeRun 1 or 2). ConnectingToServerProcessor stores the reply and a
 * status code, which Update reads while isDone or isDone2 is set. A parsed success grants restored
 * gems in Message. RestartConnection clears the shared counters and deactivates the object.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class GemsPurchaseList : MonoBehaviour 
{
	public int redGems ;
	public int blueGems ;

	public string purchaseTable = "GemsPurchase" ;
	public string gameDetails = string.Empty;

	private WWW WWWUrl ;
	/// <summary>
	/// isDone makes Update process the reply to a sync or registration post. isDone2 makes it only
	/// wait for the error report to finish.
	/// </summary>
	private bool isDone ;
	private bool isDone2 ;
	public bool firstRunCode ;

	/// <summary>
	/// 0 for the registration post, 1 for a sync from run flag 1, and 2 for a sync from any other
	/// flag value. It selects which reply lines are applied and which message text is shown.
	/// </summary>
	private int modeRun ;
	/// <summary>
	/// 0 while a post is pending, 1 on a reply, 2 on a network error or one particular reply, and 3
	/// on another particular reply.
	/// </summary>
	private int checkingConnectionFineshed ;
	private string hostName = string.Empty ;

	private int purchaseMode = -1 ;
	private string getPurchaseMessage = string.Empty ;
	private string messageText = string.Empty;
	void Start ()
	{
		OS_Purchase.restoryRgems = 0 ;
		OS_Purchase.restoryBgems = 0 ;
		hostName = "https://gameserver.example" ;
	}
	void OnEnable()
	{
		messageText = string.Empty ;
		isDone = false ;
		isDone2 = false ;
		hostName = "https://gameserver.example" ;		
	}

	public void CheckPurchaseFromServer()
	{
		messageText = string.Empty ;
		OS_Purchase.restoryRgems = 0 ;
		OS_Purchase.restoryBgems = 0 ;
		firstRunCode = false ;
		modeRun = 0 ;

		// LoadNumber defaults to 1, so with no saved flag the sync path runs.
		if(OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsPurchaseRun",1) == 1 )
		{
			firstRunCode = false;
			modeRun = 1 ;
			GetDeviceIDFromServer();
		}
		else if(OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsPurchaseRun",1) == 0 )
		{
			// The registration path needs Messages.gemsPurchaseServer. It zeroes the gem amounts,
			// so extraDetail sends '0|0'.
			if(Messages.gemsPurchaseServer)
			{
				Messages.gemsPurchaseServer.SetActive(true);
				redGems = 0 ;
				blueGems = 0 ;
				firstRunCode = false;
				StroeAndUpdatePlayersDetail_public() ;
			}
		}
		else
		{
			// This sync starts only while donateGemsActive is false. Once it is set, later calls
			// here just deactivate the object.
			if(! OS_Purchase.donateGemsActive)
			{
				OS_Purchase.donateGemsActive = true ;
				firstRunCode = false ;
				modeRun = 2 ;
				GetDeviceIDFromServer();
			}
			else
			{
				this.gameObject.SetActive(false) ;
			}
		}
	}

	void Update()
	{
		if(isDone)
		{
			// On a successful parse with firstRunCode false, run flag 2 is saved and the gains are
			// shown, so the next check takes the guarded sync path. With firstRunCode true, the
			// flag returns to 1 and the object closes. A failed parse closes without granting
			// anything.
			if(CheckingConnectionStatus() == 1)
			{
				getPurchaseMessage = GetMessageFromServer() ;
				if(GetRestoryPurchase())
				{
					Debug.Log("firstRunCode: " + firstRunCode + " , " + Messages.getGemsCounter + " , " + OS_Purchase.restoryRgems + " , " + OS_Purchase.restoryBgems );
					if(firstRunCode == false)
					{
						OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_GemsPurchaseRun",2);
						Message(Messages.gemsType,Messages.getGemsCounter) ;
					}
					else
					{
						OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_GemsPurchaseRun",1);
						firstRunCode = false ;
						RestartConnection(1) ;
					}
				}
				else
				{
					RestartConnection(0) ;
				}
				return ;
			}
			else if(CheckingConnectionStatus() == 2)
			{
				if(modeRun == 0)
				{
					ErrorConnectingTime() ;
				}
				else
				{
					firstRunCode = false ;
					RestartConnection(0) ;
				}
			}
			// Status 3 resets the run flag to 0 and starts over, which then takes the registration
			// path.
			if(CheckingConnectionStatus() == 3)
			{
				OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_GemsPurchaseRun",0);
				CheckPurchaseFromServer() ;
			}
		}
		if(isDone2)
		{
			// The error report's reply is not parsed; either a reply or an error status closes the
			// object.
			if(CheckingConnectionStatus() == 1 || CheckingConnectionStatus() == 2 )
			{
				Debug.Log("Error is send!") ;
				RestartConnection(0) ;
			}
		}
	}

	void RestartConnection(int mode)
	{
		Messages.getGemsCounter = 0 ;
		Messages.gemsType = 0 ;
		isDone = false ;
		isDone2 = false ;
		Debug.Log("gameObject.SetActive(false)");
		this.gameObject.SetActive(false) ;
	}

	/// <summary>
	/// For a registration, mode places '+number' under red when it is 0 and under blue otherwise,
	/// so mode 1 with number 5 leaves red empty and shows '+5' for blue. For a sync, the restored
	/// red and blue amounts are granted with startRestartGame set around both entry calls. A
	/// message appears only if either call returns true, using text entry 200 for modeRun 2 and 201
	/// below that.
	/// </summary>
	void Message(int mode,int number)
	{
		string[] gemsIcon = new string[2] ;
		if(purchaseMode == 0)
		{
			if(mode == 0)
			{
				gemsIcon[0] = "+" + number ;
				gemsIcon[1] = string.Empty ;
			}
			else
			{
				gemsIcon[0] = string.Empty;
				gemsIcon[1] = "+" + number;
			}
			if(number > 0)
			{
				OS_ProcessorStatic.MessageManager.ShowMessage(1,OS_GameplayClass.LanguagesTextAssets.GetText(73),OS_GameplayClass.LanguagesTextAssets.GetText(166),GameManager.gManager.gemsTexture,gemsIcon,0) ;
			}
		}
		if(purchaseMode == 1)
		{
			if(modeRun < 2)
			{
				if(OS_Purchase.restoryRgems > 0 || OS_Purchase.restoryBgems > 0)
				{
					OS_GameplayClass.Upgrade.GemManager.startRestartGame = true ;
					bool testRed = OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(OS_Purchase.restoryRgems) ;
					bool testBlue = OS_OnlineClass.ArenaMode.BlueGemsEntry(OS_Purchase.restoryBgems) ;
					OS_GameplayClass.Upgrade.GemManager.startRestartGame = false ;

					Debug.Log(OS_Purchase.restoryRgems + " , " + OS_Purchase.restoryBgems + " , " + modeRun + "ok AAA");
					if(testRed || testBlue)
					{
						if(OS_Purchase.restoryRgems > 0 || OS_Purchase.restoryBgems > 0)
						{
							gemsIcon[0] = "+" + OS_Purchase.restoryRgems.ToString();
							gemsIcon[1] = "+" + OS_Purchase.restoryBgems.ToString();
							OS_ProcessorStatic.MessageManager.ShowMessage(1,OS_GameplayClass.LanguagesTextAssets.GetText(73),OS_GameplayClass.LanguagesTextAssets.GetText(201),GameManager.gManager.gemsTexture,gemsIcon,0) ;
						}
					}
				}
			}
			else
			{
				if(OS_Purchase.restoryRgems > 0 || OS_Purchase.restoryBgems > 0)
				{
					Debug.Log(OS_Purchase.restoryRgems + " , " + OS_Purchase.restoryBgems + " , " + modeRun + "ok BBB");
					OS_GameplayClass.Upgrade.GemManager.startRestartGame = true ;
					bool testRed = OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(OS_Purchase.restoryRgems) ;
					bool testBlue = OS_OnlineClass.ArenaMode.BlueGemsEntry(OS_Purchase.restoryBgems) ;
					OS_GameplayClass.Upgrade.GemManager.startRestartGame = false ;
					
					if(testRed || testBlue)
					{
						if(OS_Purchase.restoryRgems > 0 || OS_Purchase.restoryBgems > 0)
						{
							gemsIcon[0] = "+" + OS_Purchase.restoryRgems.ToString();
							gemsIcon[1] = "+" + OS_Purchase.restoryBgems.ToString();
							OS_ProcessorStatic.MessageManager.ShowMessage(1,OS_GameplayClass.LanguagesTextAssets.GetText(73),OS_GameplayClass.LanguagesTextAssets.GetText(200),GameManager.gManager.gemsTexture,gemsIcon,0) ;
						}
					}
				}
			}
		}
		// With the counters cleared, a later Message call grants nothing until a new reply sets
		// them again.
		OS_Purchase.restoryRgems = 0 ;
		OS_Purchase.restoryBgems = 0 ;
		RestartConnection(1) ;
	}

	/// <summary>
	/// The reply has one field per line: 'success', then the player number (saved when 0 or more),
	/// three skipped lines and the device ID. Next come the restore line, two skipped lines, the
	/// donate line and a line for MessageCheck, then optional player counts. A reply exactly equal
	/// to the other text compared below also counts as success but is not parsed.
	/// </summary>
	bool GetRestoryPurchase()
	{
		bool purchaseCode = false ;
		string msgText = string.Empty ;
		StringReader reader = new StringReader(getPurchaseMessage);
		msgText = reader.ReadLine() ;
		if(msgText == "success")
		{
			purchaseCode = true ;
			msgText = reader.ReadLine() ;
			int playerNumber = int.Parse(msgText) ;
			if(playerNumber >= 0 ) OS_GameplayClass.Upgrade.GameInfo.SaveNumber("arenamode_list", playerNumber);

			msgText = reader.ReadLine() ;
			msgText = reader.ReadLine() ;
			msgText = reader.ReadLine() ;
			msgText = reader.ReadLine() ;
			OS_Purchase.deviceUniqueID = msgText ;
			msgText = reader.ReadLine() ;
			// The restore line applies for modeRun 0 and 1. The amounts are stored in _GemsCode_0
			// and _GemsCode_1 only when both stored values are 0 or less, so the first recorded
			// amounts are kept and sent with later syncs.
			if(msgText != string.Empty && modeRun < 2)
			{
				GetTotalLine(msgText) ;
				int store1 = 0 ;
				int store2 = 0 ;
				store1 = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_0",0) ;
				store2 = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_1",0) ;
				if(store1 <= 0 && store2 <= 0)
				{
					OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_GemsCode_0",OS_Purchase.restoryRgems) ;
					OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_GemsCode_1",OS_Purchase.restoryBgems) ;
				}
			}

			msgText = reader.ReadLine() ;
			msgText = reader.ReadLine() ;
			msgText = reader.ReadLine() ;
			// The donate line applies only for modeRun 2 and only when it contains '|'.
			if(msgText.Contains("|") && modeRun == 2 )
			{
				GetTotalLine(msgText) ;
			}

			msgText = reader.ReadLine() ;
			OS_OnlineClass.MessageCheck(msgText) ;
			
			
			msgText = reader.ReadLine() ;
			if(msgText != null)
			{
				OS_OnlineClass.ServerUpdate.playersOnline = int.Parse(msgText.ToString()) ;
			}
			msgText = reader.ReadLine() ;
			if(msgText != null)
			{
				OS_OnlineClass.ServerUpdate.totalSeverPlayers = int.Parse(msgText.ToString()) ;
			}
		}
		else if(getPurchaseMessage == "success : 1052" )
		{
			purchaseCode = true ;
		}
		reader.Close();
		return purchaseCode ;
	}
	/// <summary>
	/// Splits 'red|blue' or 'red|blue|store' into the restore counters. '5|3' sets 5 red and 3 blue
	/// and leaves addToStore unchanged, while '5|3|1' also sets addToStore to 1.
	/// </summary>
	void GetTotalLine(string textLine)
	{
		textLine = textLine.Replace("|", "\n");
		StringReader reader2 = new StringReader(textLine);
		string tempMessage = string.Empty ;
		tempMessage = reader2.ReadLine();
		OS_Purchase.restoryRgems = int.Parse(tempMessage);
		tempMessage = reader2.ReadLine();
		OS_Purchase.restoryBgems = int.Parse(tempMessage);
		tempMessage = reader2.ReadLine();
		if(tempMessage != null)
		{
			OS_Purchase.addToStore = int.Parse(tempMessage);
		}
		reader2.Close();
	}
	/// <summary>
	/// A loading message on screen is replaced by the error message. Once no message is active,
	/// msgTrue decides between closing (false) and resending the registration (true).
	/// </summary>
	void ErrorConnectingTime()
	{
		firstRunCode = false ;

		if(OS_ProcessorStatic.MessageManager.msgLoadingActive) 
		{
			OS_ProcessorStatic.MessageManager.ShowMessage(2,5,99,0);
		}
		if(OS_ProcessorStatic.MessageManager.msgActive == false )
		{
			if(OS_ProcessorStatic.MessageManager.msgTrue == false)
			{
				Debug.Log("Cancel Connected to Server!") ;
				RestartConnection(0) ;
			}
			else
			{
				Debug.Log("Reconnecting to Server!") ;
				StroeAndUpdatePlayersDetail_public() ;
			}
		}
	}
	/// <summary>
	/// Starts at 100 and adds the display scores under _ArenaPro1 to _ArenaPro19, so with all of
	/// them at 0 the result is 100.
	/// </summary>
	int GetArenaHighscore()
	{
		int score = 100 ;
		for(int i = 1 ; i < 20 ; i ++ )
		{
			string key = "_ArenaPro" + i ;
			score += OS_GameplayClass.Upgrade.GameInfo.GetDispalyScoreInfo(key, 0) ;
		}
		return score;
	}
	public void StroeAndUpdatePlayersDetail_public()
	{
		Debug.Log("StroeAndUpdatePlayersDetail_public!");
		modeRun = 0;
		Debug.Log("StroeAndUpdatePlayersDetail_public") ;
		if(OS_ListScores.mainShopGemsTrans && firstRunCode == false)
		{
			OS_ListScores.mainShopGemsTrans.SetActive(false) ;
		}
		purchaseMode = 0 ;
		string uploadUrl = hostName + "/battlefishtd/highscores/members/mbv2/registerMembers2.php" ;
		WWWForm newForm = new WWWForm() ;

		// This is -1 until GetRestoryPurchase saves a player number from a sync reply.
		int playerNumber = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list",-1) ;
		OS_Purchase.GameDetailServerStore();
		Debug.Log(OS_OnlineClass.ArenaMode.gameDetailStore);
		newForm.AddField("tableName",purchaseTable) ;
		newForm.AddField("udevice",OS_ProcessorStatic.getDeviceUniHash) ;
		newForm.AddField("plyname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
		newForm.AddField("playerID", playerNumber);
		// Negative amounts are floored, so redGems -4 and blueGems 7 send '0|7'.
		newForm.AddField("extraDetail",(Mathf.Max(0,redGems) + "|" + Mathf.Max(0,blueGems)) ) ;
		newForm.AddField("revengeSys",OS_OnlineClass.ArenaMode.gameDetailStore) ;
		newForm.AddField("gameDetail",MarketManager.getMarketName + " " + OS_ProcessorStatic.GameVersion) ;
		newForm.AddField("emailmb", GoogleGameSave._mainGoogleGameSave.GetEmail());

		newForm.AddField("purchaseBox", OS_Purchase.gemsNumberCountFK + " \n"
		                 + OS_Purchase.gemsPurchaseEvents);

		newForm.AddField("levelup_xp",GetArenaHighscore()) ;

		WWWUrl = new WWW(uploadUrl,newForm) ;
		StopCoroutine("ConnectingToServerProcessor") ;
		StartCoroutine(ConnectingToServerProcessor(WWWUrl)) ;

		isDone = true ;
		isDone2 = false ;
	}

	public void StroeAndUpdatePlayersDetail_public_error(string foceBlock)
	{
		// Goes to a separate endpoint: gameDetail carries gameDetails, a fixed marker and the
		// given text. isDone2 makes Update only wait for completion.
		string uploadUrl = hostName + "/battlefishtd/highscores/members/mbv2/sendMailFromMembers.php" ;
		WWWForm newForm = new WWWForm() ;
		
		int playerNumber = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list",-1) ;
		OS_Purchase.GameDetailServerStore();
		Debug.Log(OS_OnlineClass.ArenaMode.gameDetailStore);
		newForm.AddField("tableName",purchaseTable) ;
		newForm.AddField("udevice",OS_ProcessorStatic.getDeviceUniHash) ;
		newForm.AddField("plyname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
		newForm.AddField("playerID", playerNumber);
		newForm.AddField("extraDetail",(Mathf.Max(0,redGems) + "|" + Mathf.Max(0,blueGems)) ) ;
		newForm.AddField("revengeSys",OS_OnlineClass.ArenaMode.gameDetailStore) ;
		newForm.AddField("gameDetail",gameDetails + "|ErrorOnPurchase|"+ foceBlock) ;
		newForm.AddField("emailmb", GoogleGameSave._mainGoogleGameSave.GetEmail());
		
		newForm.AddField("purchaseBox", OS_Purchase.gemsNumberCountFK + " \n"
		                 + OS_Purchase.gemsPurchaseEvents);
		newForm.AddField("levelup_xp",GetArenaHighscore()) ;
		
		WWWUrl = new WWW(uploadUrl,newForm) ;
		StopCoroutine("ConnectingToServerProcessor") ;
		StartCoroutine(ConnectingToServerProcessor(WWWUrl)) ;
		isDone = false ;
		isDone2 = true ;
	}

	public void GetDeviceIDFromServer()
	{
		if(OS_ListScores.mainShopGemsTrans && firstRunCode == false)
		{
			OS_ListScores.mainShopGemsTrans.SetActive(false) ;
		}
		purchaseMode = 1 ;
		string uploadUrl = hostName + "/battlefishtd/highscores/members/mbv2/_battlefishServer.php" ;
		
		WWWForm newForm = new WWWForm() ;
		
		OS_Purchase.GameDetailServerStore();
		
		// Overwrites purchaseTable, so registration and error posts made afterwards send this
		// table name too.
		purchaseTable = "arenamode_list" ;
		newForm.AddField("tableName",purchaseTable) ;
		newForm.AddField("plyname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
		newForm.AddField("hash",OS_ProcessorStatic.getHashServer) ;
		newForm.AddField("extraDetail",(Mathf.Max(0,redGems) + "|" + Mathf.Max(0,blueGems)) ) ;
		newForm.AddField("levelup_xp",GetArenaHighscore()) ;
		newForm.AddField("massageText","");
		newForm.AddField("revengeSys",OS_OnlineClass.ArenaMode.gameDetailStore) ;
		newForm.AddField("udevice",OS_ProcessorStatic.getDeviceUniHash) ;
		newForm.AddField("gameDetail",MarketManager.getMarketName + " " + OS_ProcessorStatic.GameVersion) ;
		newForm.AddField("totalRedgems", OS_GameplayClass.Upgrade.GemManager.GetRedGems()) ;
		newForm.AddField("totalBluegems", OS_OnlineClass.ArenaMode.GetBlueGems()) ;
		newForm.AddField("totalEnimiesKill",OS_GameplayClass.Upgrade.EnemyChallenge.killTotalEnemies) ;
		// These are the first restored amounts saved by GetRestoryPurchase, sent back with every
		// sync.
		int purchase0 = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_0",0) ;
		int purchase1 = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_1",0) ;
		newForm.AddField("totalPurchaseRedGems",purchase0) ;
		newForm.AddField("totalPurchaseBlueGems",purchase1) ;
		
		WWWUrl = new WWW(uploadUrl,newForm) ;
		StopCoroutine("ConnectingToServerProcessor") ;
		StartCoroutine(ConnectingToServerProcessor(WWWUrl)) ;

		isDone = true ;
		isDone2 = false ;
	}
	IEnumerator ConnectingToServerProcessor(WWW WWWUrl)
	{
		// StartCoroutine runs this line at once, so the status is 0 before Update next reads it
		// and a stale status from an earlier post is not acted on. Yielding the WWW then waits for
		// the request to finish.
		checkingConnectionFineshed = 0 ;
		yield return WWWUrl ;
		if(WWWUrl.error == null )
		{
			messageText = WWWUrl.text ;
			OS_ListScores.byteDL += WWWUrl.bytesDownloaded ;
			Debug.Log(string.Empty + messageText);
			checkingConnectionFineshed = 1 ;
			
			// Two exact reply texts turn status 1 into 2 or 3. Any other reply stays at 1 and is
			// left to GetRestoryPurchase.
			if(messageText == "Error : 1000")
			{
				checkingConnectionFineshed = 2 ;
			}
			if(messageText == "error : 1102")
			{
				checkingConnectionFineshed = 3 ;
			}
		}
		else
		{
			// A network failure stores the error text and sets status 2.
			messageText = "Error: " + WWWUrl.error ;
			Debug.LogWarning(messageText) ;
			
			checkingConnectionFineshed = 2 ;
		}
	}
	int CheckingConnectionStatus()
	{
		return checkingConnectionFineshed;
	}
	string GetMessageFromServer()
	{
		return messageText ;
	}
}
