using System;
using UnityEngine;
using System.Text;
using System.Collections;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.SavedGame;

public class GoogleGameSave : MonoBehaviour {

	/// <summary>
	/// DONT ERASE THIS
	/// saveGame file in google cloud.
	/// </summary>
	private string mSavedGameFilename = "lantelin_autosave_test2";

	/// <summary>
	/// Indication that we're trying to authenticate the user.
	/// </summary>
	private bool mWaitingForAuth = false;

	/// <summary>
	/// Remember the currently opened saved game, is any.
	/// </summary>
	private ISavedGameMetadata mCurrentSavedGame = null;

	/// <summary>
	/// Debug status text.
	/// </summary>
	/// 
	private string mStatus;
	private string mStatusText = string.Empty;
	private string mStatusText2 = string.Empty;

	string statusG = string.Empty;

	/// <summary>
	/// Setting replaces the previous status text. It does not append.
	/// </summary>
	public string addStatus{
		get{
			return statusG;
		}
		set{
			statusG = value;
		} 
	}


	/// <summary>
	/// These statics are shared state that GoogleLoadManager polls while waiting for sign-in and
	/// load.
	/// </summary>
	public static bool connectToGoogleAcount = false;
	public static bool failedToConnect = false;
	public static string contentLoadInGoogle = string.Empty;

	System.Action<bool> mAuthCallback = null;

	//start main
	public static GoogleGameSave _mainGoogleGameSave;

	void Start () {
		// Other classes reach this instance through _mainGoogleGameSave, so Start must have run
		// before they use it.
		_mainGoogleGameSave = this;
	}

	public static bool fullLoadData = false;

	/// <summary>
	/// Call to start Google congiguration.
	/// </summary>
	public void StartUp() {

		// "expc" is set to 1 by a failed sign-in. While it stays above 0, StartUp reports failure
		// without contacting the service.
		if(PlayerPrefs.GetInt("expc",0) > 0)
		{
				//google connection problem
				failedToConnect = true;
				return;
		}

		try{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.RequestEmail()
			.Build();
		// The configuration must be registered before Activate.
		PlayGamesPlatform.InitializeInstance(config);
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		//connect to google acount
		StartCoroutine(ConnectToGooglePlayGames());
		}catch{
		}

	}

	internal IEnumerator ConnectToGooglePlayGames() {
		yield return new WaitForEndOfFrame();
		
		addStatus = "Start Login...\n";

		// This callback is the only place that updates failedToConnect and "expc" during sign-in.
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				addStatus = "Authenticated. Hello, " + Social.localUser.userName + " (" 
					+ Social.localUser.id + ")\n";
				failedToConnect = false;
				PlayerPrefs.SetInt("expc",0);
			}
			else {
				addStatus = "*** Failed to authenticate.\n";
				failedToConnect = true;
				PlayerPrefs.SetInt("expc",1);
			}
			
		});

		
		yield return new WaitForEndOfFrame();

		// Waits frame by frame for sign-in. It quits on a reported failure, so the save is opened
		// only after success.
		while(!Social.Active.localUser.authenticated){
			yield return new WaitForEndOfFrame();
			if(failedToConnect == true){
				yield break;
			}
		}

		addStatus = "authenticated: " + Social.Active.localUser.authenticated 
					+ " , id: "+Social.Active.localUser.id 
					+ " , state: " + Social.Active.localUser.state
					+ " , userName: " + Social.Active.localUser.userName+"\n";
		connectToGoogleAcount = true;

		mStatusText2 = "Welcome " + Social.Active.localUser.userName;

		//we logined, so will load game
		LoadGameInStart();

	}

	/// <summary>
	/// Open the saved game of the signed in user.
	/// </summary>
	/// 
	internal void LoadGameInStart(){
		//load game in star
		OpenSavedGame(ConflictResolutionStrategy.UseOriginal);
	}

	internal void OpenSavedGame(ConflictResolutionStrategy strategy) {
		
		// ReadNetworkOnly reads the network copy, and the strategy decides which version wins a
		// conflict.
		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(
			mSavedGameFilename, DataSource.ReadNetworkOnly,
				strategy, (SavedGameRequestStatus status, ISavedGameMetadata openedFile) => 
			{
				mStatusText = "Open status for file " + mSavedGameFilename + ": " + status + "\n";
				addStatus = mStatusText + "\n";
				
				// If no file is returned, nothing is read and fullLoadData stays false, so
				// GoogleLoadManager keeps waiting.
				if (openedFile != null) {
					mStatusText = "Successfully opened file: " + openedFile;
					mCurrentSavedGame = openedFile;
					addStatus = mStatusText + "\n";
					// fastLoad true stops DoReadSavedGame from calling LoadGameInStart again when
					// the file is not open.
					DoReadSavedGame(true);
				}
			});
		
	}
	

	/// <summary>
	/// Call to read the saved game for this app.
	/// </summary>
	internal void DoReadSavedGame(bool fastLoad = false) {
		
		if (mCurrentSavedGame != null && mCurrentSavedGame.IsOpen) {
			string fileToOpen = mSavedGameFilename;
			PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(mCurrentSavedGame,(SavedGameRequestStatus status, byte[] binaryData) =>
			{
				mStatusText = "Reading file " + fileToOpen + ", status: " + status + "\n";
				addStatus = mStatusText + "\n";
				if (binaryData != null) {
					
					// The same Encoding.Default is used when writing, so read and write bytes
					// match on the same device.
					string str = System.Text.Encoding.Default.GetString(binaryData);
					
					mStatusText = "File content: " + str;
					addStatus = mStatusText + "\n";
					
					contentLoadInGoogle = str;
					// fullLoadData signals GoogleLoadManager that loading finished, and it also
					// gates ShowWriteSavedGame.
					fullLoadData = true;
				}else{
					//error loading saved game data
					contentLoadInGoogle = string.Empty;
				}
			});
		}else{
			//save not open or null
			if(!fastLoad && mCurrentSavedGame == null){
				//first chance to open save file for this acount
				//so open save for this acount.
				LoadGameInStart();
			}
		}
	}
	
	/// <summary>
	/// Write data to the saved game.
	/// </summary>
	public void ShowWriteSavedGame() {

		// Writing needs an open file, a completed load and a successful sign-in. Otherwise nothing
		// is sent.
		if(mCurrentSavedGame == null || !mCurrentSavedGame.IsOpen || !fullLoadData || failedToConnect == true) {
			addStatus = "return write save game...\n";
			return;
		}

		mStatusText = "Saveing..." + mCurrentSavedGame + "\n";
		addStatus = mStatusText + "\n";
		// The data written is whatever contentLoadInGoogle holds at call time, so callers must
		// update it first.
		string save = contentLoadInGoogle;

		SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
			.WithUpdatedDescription("Saved at " + DateTime.Now.ToString())
				.WithUpdatedPlayedTime(mCurrentSavedGame.TotalTimePlayed.Add(
				TimeSpan.FromHours(1.0))).Build();
		
		byte[] data = System.Text.Encoding.Default.GetBytes(save);

		PlayGamesPlatform.Instance.SavedGame.CommitUpdate(mCurrentSavedGame, updatedMetadata, data,
			(SavedGameRequestStatus status, ISavedGameMetadata updated) => 
				{
				mStatusText = "Write status was: " + status;
				addStatus = mStatusText + "\n";
			});
		
		//this commit is allows to do the second commit
		//without call the open file again
		mCurrentSavedGame = null;
		// The reopen starts before the commit callback reports its result. Until it succeeds,
		// mCurrentSavedGame is null and further writes return early.
		OpenSavedGame (ConflictResolutionStrategy.UseUnmerged);

	}//ShowWriteSavedGame

	public string GetEmail ()
	{
		string callSTR = string.Empty;
		
		try{
			// The cast throws when the active platform is not PlayGamesPlatform, and an empty
			// email is returned then.
			callSTR = ((PlayGamesLocalUser)Social.Active.localUser).Email;
		}catch{
			callSTR = string.Empty;
		}
		
		return callSTR;
		
	}

	public void Singout (){
		((PlayGamesPlatform)Social.Active).SignOut();
	}

	/// <summary>
	/// Unlock the specified achievement.
	/// </summary>
	public void DoAchievementUnlock(string achId) {
		
		// 100 is full completion for Social.ReportProgress, which unlocks the achievement.
		Social.ReportProgress(achId, 100, (bool success) => {
			mStatusText = success ? "Unlocked successfully." : "*** Failed to unlock ach.";
		});
		
	}
	
	/// <summary>
	/// Increment the specified achievement.
	/// </summary>
	
	public void DoAchievementIncrement(string achId, int stepNumber) {
		
		// The cast throws if the active platform is not PlayGamesPlatform.
		PlayGamesPlatform platform = (PlayGamesPlatform) Social.Active;
		
		mStatusText = "Incrementing achievement...";
		
		platform.IncrementAchievement(achId, stepNumber, (bool success) => {
			mStatusText = success ? "Incremented successfully." : "*** Failed to increment ach.";
		});
		
	}
	
	/// <summary>
	/// Show achievement UI.
	/// </summary>
	
	public void DoAchievementUI() {
		Social.ShowAchievementsUI();
	}
	
	/// <summary>
	/// Load the list of achievements from the server.
	/// </summary>
	
	internal void DoListAchievements() {
		
		Social.LoadAchievements(achievements => {
			mStatus = "Loaded " + achievements.Length + " achievments";
			foreach (IAchievement achievement in achievements)
			{
				mStatus += "\n    " + achievement.percentCompleted + ": "
					+ achievement.completed;	
			}
		});
		
	}

}
