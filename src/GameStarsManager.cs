/*
 * Activates the unlocked entry for a game mode and, when asked, moves to the next scene after a
 * short pause. UnlockLevel turns on the matching GameObject. The coroutine copies snowflakeVector
 * into OS_ProcessorStatic before it waits.
 */
using UnityEngine;
using System.Collections;


public class GameStarsManager : MonoBehaviour {
	
	public GameObject[] normalMode,hardMode;
	public GameObject missionMode;
	public GameObject endlessMode;
	public GameObject arenaMode;
	
	public Vector2 snowflakeVector = new Vector2(-0.25f,0.25f);
	
	
	public void UnlockLevel (int mode,int subLvl,bool openLvl){
		
		if (mode == 1){
			// subLvl is 1-based, so subLvl 1 activates normalMode[0].
			normalMode[subLvl-1].SetActive(true);
		}
		if (mode == 2){
			hardMode[subLvl-1].SetActive(true);
		}
		if (mode == 3){
			missionMode.SetActive(true);
		}
		if (mode == 4){
			endlessMode.SetActive(true);
		}
		if (mode == 5 && arenaMode){
			arenaMode.SetActive(true);
		}
		
		if (openLvl){
			StartCoroutine(UnlockLevelWait(mode));
		}
	}
	
	
	IEnumerator UnlockLevelWait (int mode){
		
		OS_ProcessorStatic.snowflakeVector = snowflakeVector; 
		
		float timeX = 0.3f;
		// Mode 1 or lower waits 0.3 seconds, and higher modes wait 0.6.
		if (mode > 1){
			timeX = 0.6f;
		}
		
		yield return new WaitForSeconds(timeX);
	
		// Loads the scene whose build index follows the current one.
		Application.LoadLevel (Application.loadedLevel+1);
	}
	
}
