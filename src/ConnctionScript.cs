/*
 * Sends player records and logins to a web host as form posts, each built from hostName plus a
 * path and run through an OS_OnlineClass coroutine. Every request is stored in the static WWWUrl,
 * so a new request replaces the reference to the previous one. OnGUI offers three buttons: store
 * fifty sample players, store this player's profile, or load the rank. Start loads the next scene
 * by build index as soon as the object starts.
 */
using UnityEngine;
using System.Collections;

public class ConnctionScript : MonoBehaviour {

	public string hostName = string.Empty;
	/// <summary>
	/// Shared by all instances and overwritten by each new request.
	/// </summary>
	static WWW WWWUrl;
	
	public string playerName = string.Empty;
	public int playerID = 0;
	/// <summary>
	/// Server-side table name sent with every store and rank request.
	/// </summary>
	public string tableName = "endeless_highscore_01";
	/// <summary>
	/// Compared with reply codes by MessageManager and then cleared through
	/// OS_OnlineClass.NullMessageFromServer.
	/// </summary>
	public string getAnyMessage = string.Empty;
	public bool connectionToServer = false;
	public bool loadingOfConnections = false;
	public bool loginToServer = false;
	public bool loadPlayersDetail;
	
	public GameObject loadingBar;
	
	public GUISkin gSkin;
	
	public TextAsset faString;

	#region Start and Update Method
    void Start()
	{
		// Loads the scene whose build index follows the current one.
		Application.LoadLevel(Application.loadedLevel + 1);
	}

	void Update()
	{

	}
    #endregion

    #region Store and Update
    /// <summary>
    /// Posts one player row with the fields tableName, playerID, plyname, rank and levelup_xp;
    /// score is sent under the levelup_xp name.
    /// </summary>
    void StroeAndUpdatePlayersDetail_public (int pID, string name, int rank, int score)
	{
		string url = hostName + "/glonline/players/playerList_store.php";
		WWWForm form = new WWWForm();
		form.AddField("tableName", tableName);
		form.AddField("playerID", pID);
		form.AddField("plyname", name);
		form.AddField("rank", rank);
		form.AddField("levelup_xp", score);
		
		WWWUrl = new WWW(url, form);
		StartCoroutine(OS_OnlineClass.ConnectingToServerProcessor(WWWUrl));
	}

	#endregion
    
    #region LoadRank
	void GetRankFromServer()
	{
		// Marks the login state before the request is sent.
		loginToServer = true;
		string url = hostName + "/glonline/players/playerDetailLoad.php";
		WWWForm form = new WWWForm();
		form.AddField("tableName", tableName);
		form.AddField("playerID", playerID);

		WWWUrl = new WWW(url, form);
		StartCoroutine(OS_OnlineClass.ConnectingToServerProcessor(WWWUrl));
	}

	#endregion
    
    #region Message
    void MessageManager ()
	{
		// Either of the two reply codes turns on loadPlayersDetail; nothing here turns it off
		// again.
		if(getAnyMessage == "success : 1052")
		{
			loadPlayersDetail = true;
		}
		
		if(getAnyMessage == "success : 1103")
		{
			loadPlayersDetail = true;
		}
		
		if(loadPlayersDetail)
		{
			Debug.Log(getAnyMessage);
		}
		// Called whether or not a code matched.
		OS_OnlineClass.NullMessageFromServer();
	}

	#endregion
    
    #region GUI Control
    void OnGUI()
	{
		GUILayout.Space(30);
		if(GUILayout.Button("Save some users", GUILayout.Width(220), GUILayout.Height(35)))
		{
			StartCoroutine(StroeAllPlayer());
		}
		
		GUILayout.Space(30);
		if(GUILayout.Button("Save my profile", GUILayout.Width(220), GUILayout.Height(35)))
		{
			StartCoroutine(StroeMyPlayer());
		}

		GUILayout.Space(30);
		if(GUILayout.Button("Load my rank", GUILayout.Width(220), GUILayout.Height(35)))
		{
			GetRankFromServer();
		}

	}

	IEnumerator StroeAllPlayer ()
	{
		// Fifty requests, one per frame end, all with player ID 0, names player0 to player49, rank
		// equal to the loop index, and a random score from 10 to 999999, since Random.Range
		// excludes the upper bound for integers.
		for (int i = 0; i < 50; i++)
		{
			yield return new WaitForEndOfFrame();
			StroeAndUpdatePlayersDetail_public (0, "player" + i, i, Random.Range(10, 1000000));
		}
	}

	IEnumerator StroeMyPlayer ()
	{
		yield return new WaitForEndOfFrame();
		// Stores this player under a name built from its ID, with rank 0 and a score of 25000.
		StroeAndUpdatePlayersDetail_public (playerID, "player" + playerID, 0, 25000);
	}

	#endregion

    #region Connection
    void ConnectionToServer()
	{		
		// OS_OnlineClass builds the request from hostName, and its coroutine then runs it.
		WWWUrl = OS_OnlineClass.RegisterForConnection(hostName);
		StartCoroutine(OS_OnlineClass.ConnectingToMainServer(WWWUrl));
	}
	
	void MembersManager()
	{
		playerName = GUILayout.TextField(playerName);
		if(GUILayout.Button("Register", GUILayout.Width(220), GUILayout.Height(35)))
		{
		}
	}
	
	void RegisterToServer()
	{
		// An empty name stores nothing.
		if(playerName == string.Empty) return;
		
		// The name persists in PlayerPrefs under the key "playerName".
		PlayerPrefs.SetString("playerName", playerName);
	}

	void LoginFromServer ()
	{
		// Set before posting, as in GetRankFromServer.
		loginToServer = true;
		string url = hostName + "/glonline/members/login.php";
		WWWForm form = new WWWForm();
		form.AddField("uname", playerName);
		form.AddField("udevice", OS_ProcessorStatic.getDeviceUniHash);
		
		WWWUrl = new WWW(url, form);
		StartCoroutine(OS_OnlineClass.ConnectingToServerProcessor(WWWUrl));
	}

	void SetupUserToMainServer()
	{
		// Registration and login post the same two fields, name and device hash, and differ only
		// in the path.
		string url = hostName + "/glonline/members/register.php";
		WWWForm form = new WWWForm();
		form.AddField("uname", playerName);
		form.AddField("udevice", OS_ProcessorStatic.getDeviceUniHash);
		
		WWWUrl = new WWW(url, form);
		StartCoroutine(OS_OnlineClass.ConnectingToServerProcessor(WWWUrl));
	}
	#endregion

}
