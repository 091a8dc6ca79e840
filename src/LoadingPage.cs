/*
 * Loading screen that shows one hint, then loads the next scene asynchronously while scaling a
 * progress bar. It survives the scene change and then either hides the new main camera and shows a
 * continue prompt, or, in fast-load mode, restarts the start-screen effects and destroys itself.
 */
using UnityEngine;
using System.Collections;
using static OS_GameplayClass;
using Time = UnityEngine.Time;

[System.Serializable]
public class avagStars
{
	public GameObject mainStarsAvarage;
	public GameObject capIcon;
	public Texture startsIconEmpty;
	public Texture startsIconPick;
}

public class LoadingPage : MonoBehaviour {
	
	public GameObject loadingBar;
	public GameObject activeContinue;
	public bool fastLoad;
	public GameObject randomHint;
	
	private AsyncOperation async;
	private float loadingDone;
	private bool srartLoading;
	private GameObject fCam;
	/// <summary>
	/// Static, so the hint index carries over between loading screens and hints appear in turn.
	/// </summary>
	private static int nextHint = 0;
	private float loadingDoneLp;

	
	private void Awake(){
		if(!Upgrade.LevelsStatus.fastLoading)
		{
			Transform[] items = randomHint.GetComponentsInChildren<Transform>(true);
			// GetComponentsInChildren puts randomHint itself at index 0, so the pick starts at 1;
			// Range's int maximum is exclusive, giving 1 to 3 for five entries.
			if(nextHint <= 0 || nextHint >= items.Length) nextHint = Random.Range(1, items.Length-1);

			items[nextHint].gameObject.SetActive(true);
			Debug.Log("nextHint: " + nextHint);
			nextHint++;
		}
	}
	
	private IEnumerator Start () {
		fastLoad = Upgrade.LevelsStatus.fastLoading;
		Time.timeScale = 1;
		DontDestroyOnLoad(gameObject);
		
		if(!fastLoad || Upgrade.LevelsStatus.fastGaming)
			SFX_Manager.musicClipRun2 = true;
		
		yield return new WaitForSeconds(1);
		srartLoading = true;
		
		yield return new WaitForSeconds(0.5f);
		// The target scene index is this scene's build index offset by the stored CurrentLevel
		// value.
		async = Application.LoadLevelAsync(Application.loadedLevel + Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") );
		yield return async;
		
		if(!fastLoad || Upgrade.LevelsStatus.fastGaming)
			SFX_Manager.musicClipRun = true;
		
		yield return new WaitForSeconds(0.2f);
		
		if(!fastLoad){
			fCam = GameObject.FindWithTag("MainCamera");
			if(fCam)
				fCam.SetActive(false);
		}

		if(!fastLoad){
			activeContinue.SetActive(true);
		}else{
			Upgrade.LevelsStatus.fastLoading = false;
			fCam = GameObject.Find("____StartScreen_FX");
			if(fCam){
				fCam.SetActive(false);
				fCam.SetActive(true);
			}
			// Destroy takes effect at the end of the frame, so the highscore call below still
			// runs.
			Destroy(gameObject);
		}
		
		Debug.Log("Loading complete");

		Upgrade.HighscoreList.SetHighscores();
	}
	
	/// <summary>
	/// Turns the hidden camera back on and clears the fast-load flag whenever this screen goes
	/// away.
	/// </summary>
	private void OnDisable(){
		if(!fastLoad && fCam)
			fCam.SetActive(true);

		Upgrade.LevelsStatus.fastLoading = false;
		Destroy(gameObject);
	}
	
	private void Update () {
		if( srartLoading && async != null){
			loadingDone = async.progress;
			// The bar leads the real progress by 0.25 and moves at 1.5 units per second; from
			// progress 0.75 on, the target passes 1 and the clamp lets the bar fill.
			loadingDoneLp = Mathf.MoveTowards(loadingDoneLp, loadingDone+0.25f, 1.5f * Time.deltaTime);
			loadingDoneLp = Mathf.Clamp(loadingDoneLp, 0, 1);
			loadingBar.transform.localScale = new Vector3(loadingDoneLp, loadingBar.transform.localScale.y, loadingBar.transform.localScale.z);
		}
	}
	
}
