/*
 * Shows at most one help panel from helpLevels when the behaviour starts, chosen by modeStatus and
 * by flags read through GetDispalyGameInfo, where a result of "null" means the flag is not yet
 * set. Start runs HelpController, which clears helpInfo, waits 0.1 seconds, and sets helpInfo
 * again whenever it shows a panel. OnDisable then sets flags through DispalyGameInfo: _MenuHelp12
 * in mode 1, and in mode 3 the unlock entry that HelpController stored in unlockName.
 */
using UnityEngine;
using System.Collections;

public class HelpManager : MonoBehaviour {

	public int modeStatus;
	public string[] unlockLevelName;
	public GameObject[] helpLevels;

	public string extraStr = string.Empty;
	private string unlockName = string.Empty;
	
	void Start () {
		StartCoroutine (HelpController (modeStatus));
	}
	
	void OnDisable(){
		// Sets _MenuHelp12 only once _MenuHelp11 is set and the second panel is not currently
		// active.
		if(modeStatus == 1 && OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo("_MenuHelp11")!="null" && !helpLevels[1].activeSelf){
			OS_GameplayClass.Upgrade.GameInfo.DispalyGameInfo("_MenuHelp12");
		}
		// unlockName is non-empty only after mode 3 showed a panel, and it is cleared afterwards
		// so a later disable does not set the flag again.
		if (modeStatus == 3 && OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo ("_UnLvl_" + extraStr + unlockName) == "null" && unlockName != string.Empty) {
			OS_GameplayClass.Upgrade.GameInfo.DispalyGameInfo ("_UnLvl_" + extraStr + unlockName);
			unlockName = string.Empty;
			print ("okdddd");
		}
	}
	
	IEnumerator HelpController(int mode){
		OS_GameplayClass.Upgrade.GameInfo.helpInfo = false;
		yield return new WaitForSeconds (0.1f);
		if (mode == 0) {
			if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 1) {
				// CurrentSubLevel counts from 1, so sub-level 3 uses helpLevels[2]. A sub-level
				// beyond the array ends the coroutine with nothing shown.
				if(helpLevels.Length < OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel")){
					yield break;
				}
				// Level 2, sub-level 3 gives the key "_HelpStatus_23".
				string lvl = "_HelpStatus_" + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt ("CurrentLevel") + string.Empty + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt ("CurrentSubLevel");
				if (OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo (lvl) == "null") {
					if (helpLevels [OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt ("CurrentSubLevel") - 1]) {
						helpLevels [OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt ("CurrentSubLevel") - 1].SetActive (true);
					}
					OS_GameplayClass.Upgrade.GameInfo.helpInfo = true;
					Debug.Log ("Show Help");
				} else {
					Debug.Log ("Hide Help");
				}
			}
		}
		// Unlike mode 0, mode 2 shows the sub-level panel without checking any flag.
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID < 3 && mode == 2 && helpLevels.Length >= OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel")) {
			print (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel"));
			if(helpLevels [OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt ("CurrentSubLevel") - 1]){
				helpLevels [OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt ("CurrentSubLevel") - 1].SetActive (true);
			}
		}
		
		if (mode == 1) {
			// Only the first unset flag's panel is shown, so the two menu panels appear one at a
			// time, in order.
			if (OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo ("_MenuHelp11") == "null") {
				helpLevels [0].SetActive (true);
				OS_GameplayClass.Upgrade.GameInfo.helpInfo = true;
				yield break;
			}
			if (OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo ("_MenuHelp12") == "null") {
				helpLevels [1].SetActive (true);
				OS_GameplayClass.Upgrade.GameInfo.helpInfo = true;
				yield break;
			}
		}
		
		if(mode == 4){
			// Maps selectLevelModeID 3, 4 and 5 to panels 0, 1 and 2.
			if(helpLevels[0] && OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 3 && helpLevels[0]){
				helpLevels[0].SetActive(true);
			}
			
			if(helpLevels[1] && OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 4 && helpLevels[1]){
				helpLevels[1].SetActive(true);
			}
			
			if(helpLevels.Length >2 && helpLevels[2] && OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 5 && helpLevels[2]){
				helpLevels[2].SetActive(true);
			}
		}
		
		
		if(mode == 3){
			for(int i = 0; i < helpLevels.Length;i++){
				// unlockLevelName is indexed in step with helpLevels. The first letter of each
				// entry picks which unlock counter to compare with.
				if(OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo("_UnLvl_" + extraStr + unlockLevelName[i]) == "null"){
					int getCounter = 0;
					int modeX = 0; 
					string str = "n";
					str = unlockLevelName[i].Remove(1);
					if(str ==  "n"){
						modeX = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode");
					}
					if(str ==  "h"){
						modeX = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockHardMode");
					}
					if(str ==  "m"){
						modeX = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockMissionMode");
					}
					if(str ==  "e"){
						modeX = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockEndlessMode");
					}
					// Every copy of that letter is removed before parsing, so "h12" gives 12. Its
					// panel shows once UnlockHardMode reaches 12, and the first entry that
					// qualifies ends the loop.
					getCounter = int.Parse(unlockLevelName[i].Replace(str,string.Empty));
					if(modeX >= getCounter){
						helpLevels[i].SetActive(true);
						OS_GameplayClass.Upgrade.GameInfo.helpInfo = true;
						unlockName = unlockLevelName[i];
						yield break;
					}
				}
			}
		}	
	}
	
}
