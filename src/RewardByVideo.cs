/*
 * Publishes the instance through the static _reVideo when it wakes, and logs two suffixes of a
 * fixed price string.
 */
using UnityEngine;

public class RewardByVideo : MonoBehaviour {
	
	public GameObject adAlarm;
	
	public GameObject[] timerAward;
	
	public bool mainMenu=false;
	

	static GameObject adAlarmStatic;
	
	static bool videoSetup=false;
	
	
	string videoTimerStr; 
	
	public static int videoMaxTimer = 20;
	
	bool videoTimerOn=false;
	
	public static RewardByVideo _reVideo;
	bool startTimingVideo=false;

	public bool restartInEnabled = true;
	
	void Awake(){
		// Each Awake overwrites _reVideo, so when several instances exist the last one to wake is
		// the one reached through it.
		_reVideo = this;

		string amountWithCurrency = "0.99$";
		// Logs the last character, "$" for this string.
		Debug.Log(amountWithCurrency.Substring(amountWithCurrency.Length-1));
		Debug.Log(amountWithCurrency.Substring(amountWithCurrency.Length));
	}
	
	void Start () {
	}
	
	void SetupNewVideo(){
	}
	
	void AddTimer(){
	}
	
	void Update(){
	}
	
	void ShowADS(){
	}
}
