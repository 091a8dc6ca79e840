using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

/// <summary>
/// Pairs are kept as an array of dicCx so the class can be serialized as a key/value list.
/// </summary>
[System.Serializable]
public class dicC {
public dicCx[] data;
}

[System.Serializable]
public class dicCx {
	
	public string  key;
	public string value;

	public dicCx () {
	this.key = null;
	this.value = null;
	}
}

public class GoogleLoadManager : MonoBehaviour {

	public GameObject eventAfterLoad;
	
	//main object
	public GameObject coEvent;

	public static GoogleLoadManager _googleManager;

	void Start () {
		
		_googleManager = this;

		// These containers are reset here, so StartUp must run after Start.
		OS_GameplayClass.totalStore = new Dictionary<string,string>();
		OS_GameplayClass.saveGameGoogle = new dicC();
		
	}

	/// <summary>
	/// Call to start Google congiguration.
	/// </summary>
	/// 
	public void StartUp() {
		
		//create SaveGameInGoogle
		OS_GameplayClass.SetupSaveGameInGoogle();

		// The coroutine first yields a frame, so the two SaveInNewStore calls below run before it
		// checks for loaded data.
		StartCoroutine(ConnectToGooglePlayGames());
		
		//save new file in google game save.
		OS_GameplayClass.SaveInNewStore("newJsonxx", "1");
		OS_GameplayClass.SaveInNewStore("newJsonxx2", "2");

	}

	//connect to google play and handled confit at ...
	private IEnumerator ConnectToGooglePlayGames() {
		//loading show ----
		bool act = false;


		// Polls the flag that GoogleGameSave sets after reading the cloud file. It leaves early
		// only on failedToConnect.
		while(GoogleGameSave.fullLoadData == false){
			yield return new WaitForEndOfFrame();

			// act makes the loading object switch only once. It stays hidden in the Windows
			// editor.
			if(act == false){
				if(Application.platform == RuntimePlatform.WindowsEditor) {
					coEvent.SetActive(false);
				}else{
					coEvent.SetActive(true);
				}
				act = true;
			}

			//on failed to connect to google connect, so end protect process
			if(GoogleGameSave.failedToConnect == true){
				// On failure the loading object is hidden and no cloud data is handed to the game.
				coEvent.SetActive(false);
				yield break;
			}//on failed to connect to google connect, so end protect process

		}
		
		//loading show ----
		coEvent.SetActive(false);

		///// YES FINE done load from google game save file.
		
		//debug
		GoogleGameSave._mainGoogleGameSave.addStatus = "fullLoadData: " + GoogleGameSave.fullLoadData + "\n";

		//email
		OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection = GoogleGameSave._mainGoogleGameSave.GetEmail();
		//save in local for quickly back
		PlayerPrefs.SetString("BattlefishTD_email", OS_GameplayClass.Upgrade.ProfileStatus.profileEmailSelection);
		
		//so using google game data or device data
		OS_GameplayClass.LoadSaveGameInGoogle(GoogleGameSave.contentLoadInGoogle);

		// The scene is reloaded only when a GameManager with its connect text exists.
		if (GameManager.gManager != null && GameManager.gManager.googleConnectText!=null) {
			GameManager.gManager.googleConnectText.text = "Sign Out";
			Application.LoadLevel(Application.loadedLevel);
		}

	}//connect to google play and handled confit at ...
	
	
	/// <summary>
	/// Maps indexes 0 to 35 to achievement IDs. Any other index returns an empty string.
	/// </summary>
	internal string GetAchievementsUIDs (int id){
		
		string returnStr=string.Empty;
		
		switch (id){
			
		case 0:
			returnStr = "ACHIEVEMENT_ID_0";
			break;
			
		case 1:
			returnStr = "ACHIEVEMENT_ID_1";
			break;

		case 2:
			returnStr = "ACHIEVEMENT_ID_2";
			break;
		
		case 3:
			returnStr = "ACHIEVEMENT_ID_3";
			break;
			
		case 4:
			returnStr = "ACHIEVEMENT_ID_4";
			break;
				
		case 5:
			returnStr = "ACHIEVEMENT_ID_5";
			break;
				
		case 6:
			returnStr = "ACHIEVEMENT_ID_6";
			break;
				
		case 7:
			returnStr = "ACHIEVEMENT_ID_7";
			break;
				
		case 8:
			returnStr = "ACHIEVEMENT_ID_8";
			break;
				
		case 9:
			returnStr = "ACHIEVEMENT_ID_9";
			break;

		case 10:
			returnStr = "ACHIEVEMENT_ID_10";
			break;
				
		case 11:
			returnStr = "ACHIEVEMENT_ID_11";
			break;
				
		case 12:
			returnStr = "ACHIEVEMENT_ID_12";
			break;
				
		case 13:
			returnStr = "ACHIEVEMENT_ID_13";
			break;
				
		case 14:
			returnStr = "ACHIEVEMENT_ID_14";
			break;
				
		case 15:
			returnStr = "ACHIEVEMENT_ID_15";
			break;
				
		case 16:
			returnStr = "ACHIEVEMENT_ID_16";
			break;
				
		case 17:
			returnStr = "ACHIEVEMENT_ID_17";
			break;
				
		case 18:
			returnStr = "ACHIEVEMENT_ID_18";
			break;
			
		case 19:
			returnStr = "ACHIEVEMENT_ID_19";
			break;
				
		case 20:
			returnStr = "ACHIEVEMENT_ID_20";
			break;
				
		case 21:
			returnStr = "ACHIEVEMENT_ID_21";
			break;
				
		case 22:
			returnStr = "ACHIEVEMENT_ID_22";
			break;
				
		case 23:
			returnStr = "ACHIEVEMENT_ID_23";
			break;
				
		case 24:
			returnStr = "ACHIEVEMENT_ID_24";
			break;
				
		case 25:
			returnStr = "ACHIEVEMENT_ID_25";
			break;
				
		case 26:
			returnStr = "ACHIEVEMENT_ID_26";
			break;
				
		case 27:
			returnStr = "ACHIEVEMENT_ID_27";
			break;
				
		case 28:
			returnStr = "ACHIEVEMENT_ID_28";
			break;
				
		case 29:
			returnStr = "ACHIEVEMENT_ID_29";
			break;
				
		case 30:
			returnStr = "ACHIEVEMENT_ID_30";
			break;
				
		case 31:
			returnStr = "ACHIEVEMENT_ID_31";
			break;
				
		case 32:
			returnStr = "ACHIEVEMENT_ID_32";
			break;
				
		case 33:
			returnStr = "ACHIEVEMENT_ID_33";
			break;
				
		case 34:
			returnStr = "ACHIEVEMENT_ID_34";
			break;
				
		case 35:
			returnStr = "ACHIEVEMENT_ID_35";
			break;
				
		}
		
		return returnStr;
		
	}//string GetAchievementsUIDs (int id){
	
	public void AchievementsUnlocked(int id){
		
	}
	
}//public class GoogleLoadManager : MonoBehaviour {
