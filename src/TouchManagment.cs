/*
 * Runs one scene's click handling and enemy-wave loop for a game with towers, enemy paths and a
 * castle. Each frame, Update checks castle health, the wave timer, app pause and the Escape key.
 * RaycastUpdate then turns a mouse click into a 2D hit and acts on the hit object's name (pause,
 * speed, gems, save-me, tower upgrade, sell or spawn, menu entries), and SpawnSystem places a
 * dragged item. Spawnpoint_Start advances CurrentWave and starts the StepToEnemySpawn coroutine,
 * which parses the next block of the level's challenge text through GetChallengeStrings into
 * challengeIDs and instantiates enemies at the spawnpoints that Start and PathManagment looked up.
 * Most shared state lives in static members of OS_GameplayClass and OS_ProcessorStatic, and
 * spawnSuccessfully, set when a wave's coroutine finishes, gates the next wave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;

/// <summary>
/// The object carrying this component needs a Camera component, because SpawnSystem calls
/// GetComponent&lt;Camera&gt;() to place items; RaycastUpdate converts clicks with Camera.main
/// instead, so the two must agree for drops and clicks to line up.
/// </summary>
public class TouchManagment : MonoBehaviour {

	// settings for pinch & turn
	private const float pinchTurnRatio = Mathf.PI / 2f;          
	private const float minTurnAngle = 0.0f; 

	// settings for pinch zoom
	private const float pinchRatio = 1f;       
	private const float minPinchDistance = 0f; 

	// settings for pan
	private const float panRatio = 1f;
	private const float minPanDistance = 0f; 
	public static float turnAngleDelta; 
	public static float turnAngle;      
	public static float pinchDistanceDelta; 
	public static float pinchDistance;      

	private static Vector3 olderPos = new Vector3 (0, 0, 0);
	private static Vector3 lastPos = new Vector3 (0, 0, 0);
	public Vector3 posNow ;
	public float dist ;

	//spawnManager variables
	public GameObject makeingGameInfoSys;
	public GameObject checkPosition;
	public GameObject doubleTimeTrans;
	public GameObject menuStatus; 
	/// <summary>
	/// Indexed by tower number 0 to 3. SpawnTowerSelection reads the ForcesSelection.mainRadius of
	/// an element as the preview radius, and RaycastUpdate passes the same element to SpawnForces
	/// when the placement is confirmed.
	/// </summary>
	public GameObject[] forcesSpawn;
	public GameObject[] screenPos; 

	//set paths, spawns, earnPoints
	public earnP[] earnPoints;
	/// <summary>
	/// Holds the normals, wizards and bossFights prefab arrays that
	/// SetAlgorithmEnemySpawen_EnemyType indexes after clamping the index to the array bounds.
	/// </summary>
	public emyAttack enemyAttack;
	public EnemyChallenges enemyChallenges;

	//add gems and warrior progress
	public GameObject addGemIcon;
	/// <summary>
	/// Replayed after a successful gem purchase by activating it and calling Stop then Play, so the
	/// effect restarts from the beginning even when it is still running.
	/// </summary>
	public ParticleSystem addGemSuccessfully;
	/// <summary>
	/// Its material's mainTextureOffset.x is driven from progressCheck in RaycastUpdate, so the bar
	/// scrolls instead of scaling.
	/// </summary>
	public GameObject warriorProgressTrans;
	public PersianTextFixed warriorProgressCount;

	//DebugBox and Debug Variables
	public GUIText debugBox;
	public tInfo enemiesInfo;
	public tInfo[] towersInfo;

	//sound managers
	public sfxMan_menu sfxManager ;
	public sfxMan_items sfxManager2 ;
	public PathMan pathManager;

	//Start level effects in mainmenu
	public GameObject startLevelFade;

	//Restart options
	public GameObject restartHUD;

	//Double Time PersianText()
	public PersianTextFixed doubleTimeCounter;

	//Touch Processor
	public LayerMask igRaycast = -1;

	private Touch touch1;
	private bool spawnForces = false;

	//Set Towers Texture on selection
	public Texture[] towerTexture;
	/// <summary>
	/// Prefab for the rank list; RanksManager instantiates it once and reuses that copy afterwards.
	/// </summary>
	public GameObject rankList;
	public ArenaManager arenaMenu;
	/// <summary>
	/// Cached copy of rankList, kept so that repeated requests only reactivate it instead of
	/// creating a new one each time.
	/// </summary>
	private GameObject rankListClone;

	//Number Of Ways On Game
	public int waysCounter = 1;

	//Spawnpoint graphics
	private GameObject[] startSpawnpoint = new GameObject[2];
	/// <summary>
	/// Slot 0 and slot 1 belong to the first and second start spawnpoints; Start looks them up by
	/// name, and slot 1 stays null on scenes without a second spawnpoint.
	/// </summary>
	private GameObject[] spawnProgress = new GameObject[2];
	/// <summary>
	/// Rings around each start spawnpoint; PathManagment sets their z rotation from the first
	/// waypoint of path A or B, so slot 0 must exist whenever path A does.
	/// </summary>
	private GameObject[] aroundSpawnProgress = new GameObject[2];
	/// <summary>
	/// Enemy spawn transforms indexed by pathID in StepToEnemySpawn. A null slot 1 marks a
	/// single-path scene, where enemies with pathID above 0 are rerouted or skipped.
	/// </summary>
	private GameObject[] spawnpointTrans = new GameObject[3];

	//Spawnpoint bool
	private bool spawnSuccessfully = false;
	/// <summary>
	/// Smoothed fill fraction of the warrior bar, moved toward the real fraction a little each
	/// frame so the bar glides instead of jumping.
	/// </summary>
	private float progressCheck;
	/// <summary>
	/// Makes Escape alternate: the first press pauses and sets it, the next press resumes and
	/// clears it.
	/// </summary>
	private bool escapeActive = false;
	/// <summary>
	/// True while the speed is above 1. MenuStatus reads it on resume so that the speed the player
	/// had before pausing is applied again.
	/// </summary>
	private bool doubleStatusActive = false;
	/// <summary>
	/// 0 or 1 depending on whether upgrade_body_a or upgrade_body_b was tapped. It is passed to
	/// ForcesUpgrade_Body on confirmation and reset to 0 when a selection is dropped.
	/// </summary>
	private int towerUpgradeType = 0;
	/// <summary>
	/// Indexed by enemyID. A true entry means the new-enemy info panel has not been shown yet; the
	/// first spawn of that enemy shows it and clears the flag. An enemyID outside 0 to 29 throws
	/// IndexOutOfRangeException.
	/// </summary>
	private bool[] fishesID = new bool[30];
	/// <summary>
	/// Starts true. Resuming the app or regaining focus sets it false, and Update reacts to false
	/// by opening the pause menu once and setting it back to true.
	/// </summary>
	private bool appPause = true;

	/// <summary>
	/// Helicopter instance created on first use and then only activated or deactivated by
	/// HelicopterMan.
	/// </summary>
	private GameObject helicopterTrans;

	//enemy group, string temp, spawn and challenges 
	private StringReader strReader;
	/// <summary>
	/// Number of groups in the block most recently parsed, taken from its "Groups Number = [n]"
	/// line.
	/// </summary>
	private int challengeNumber;
	/// <summary>
	/// Set to 1 after each parse, so the (enemyTypeNumber - 1) terms in
	/// SetAlgorithmEnemySpawen_EnemyType add 0 and the base index is used unchanged.
	/// </summary>
	private int enemyTypeNumber = 0;
	/// <summary>
	/// Stays 1 in this class, so every (enemySpawnCounter - 1) term adds nothing to the group sizes
	/// and store lengths.
	/// </summary>
	private int enemySpawnCounter = 1;
	/// <summary>
	/// Not assigned in this class, so it keeps its default of 0; the spawn gap formula then adds (0
	/// - 1) / -2.55, about 0.39 s, to every delaySpawn.
	/// </summary>
	private float spawnUpgradeTimer;
	/// <summary>
	/// Counts the waves in which a boss row has replaced a group, and chooses which fixed boss rows
	/// GetChallengeStrings writes.
	/// </summary>
	private int bossCounterOnWaves = 0;
	/// <summary>
	/// Raises the wave threshold for the next boss replacement: by 2 after each trigger up to wave
	/// 23, then by 1.
	/// </summary>
	private int bossCounterOnWavesRow = 0;

	//challenge save during levelup
	private StringReader strReaderFake;
	private int earnpointOnPaths = 11; //Onpath: 0-first path, 1-second path, 11-both paths

	/// <summary>
	/// One slot more than there are groups; GetChallengeStrings fills indices 0 to challengeNumber
	/// - 1, and StepToEnemySpawn passes Length - 1 as the group count.
	/// </summary>
	public challengeMode[] challengeIDs;

	//final wave
	private bool finalWaveStart = false;
	/// <summary>
	/// True while a FinalWaveProcessor run is waiting, so Update does not start a second check
	/// before the first one ends.
	/// </summary>
	private bool finalWaveWait = false;
	private float upxx;

	#region String Time Managment

	//---------------------------------------------------------------------------------------------------------------------------------------------------
	//Check if string have Int script
	public int GetLineInt(string lnStr, string mainStr ){

		// Strips every occurrence of the key, then keeps the text before the first ']'. With key
		// "Groups Number = [" and line "Groups Number = [12]", the text becomes "12]", IndexOf
		// returns 2, and "12" is parsed to 12. A line without ']' gives -1, and Remove then throws
		// ArgumentOutOfRangeException.
		lnStr = lnStr.Replace (mainStr, string.Empty); 
		int trimRight = lnStr.IndexOf ("]");
		lnStr = lnStr.Remove (trimRight);
		return int.Parse( lnStr.Substring (0 , trimRight));

	}
	//---------------------------------------------------------------------------------------------------------------------------------------------------
	public float GetLineFloat(string lnStr, string mainStr ){
		
		// Same cut as GetLineInt; float.Parse uses the current culture, so whether "1.5" parses
		// depends on the device's decimal separator.
		lnStr = lnStr.Replace (mainStr, string.Empty); 
		int trimRight = lnStr.IndexOf ("]");
		lnStr = lnStr.Remove (trimRight);
		return float.Parse( lnStr.Substring (0 , trimRight));
		
	}
	//---------------------------------------------------------------------------------------------------------------------------------------------------

	#endregion

	//-------------------------------------------------- Start ------------------------------------------------------

	void Start() {
		// Puts the game speed back to 1 and resets the speed icon at scene start. DoubleTime
		// returns without effect if doubleTimeTrans is not assigned.
		DoubleTime ( 2 );
		// Stays false until PathManagment has stored all path roots; on scenes with build index 3
		// or lower that method is not called, so the flag remains false.
		OS_GameplayClass.EnemyPathManager.finishProcessOnPaths = false;

		// Only scenes with a build index above 3 look up spawnpoints and paths; lower indices skip
		// this block entirely.
		if (Application.loadedLevel > 3 ){
			
			//Set Spawnpoints

			startSpawnpoint[0] 		= GameObject.Find("_Spawnpoint_start");
			spawnProgress[0] 		= GameObject.Find("spawnpoint_progressbar");
			aroundSpawnProgress[0]	= GameObject.Find("spawnpoint_around");
			
			// Progress bars start hidden; Update shows them again when the next wave becomes
			// available.
			if (spawnProgress[0] )
				spawnProgress[0].SetActive(false);
			
			// GameObject.Find returns null when the second set is missing, and the null checks on
			// startSpawnpoint[1] elsewhere treat that as a one-spawnpoint scene.
			startSpawnpoint[1] 		= GameObject.Find("_Spawnpoint_start_2");
			spawnProgress[1] 		= GameObject.Find("spawnpoint_progressbar2");
			aroundSpawnProgress[1] 	= GameObject.Find("spawnpoint_around2");
			
			if (spawnProgress[1] )
				spawnProgress[1].SetActive(false);

			// Must run after the aroundSpawnProgress lookups above, because it rotates those
			// rings.
			PathManagment();
		}

		// Restarts the earn timer whose value scrolls the spawnpoint progress bars and decides
		// whether Update starts the next wave automatically.
		OS_GameplayClass.Upgrade.Waves.RestartEarnTimer();
		RemoveRestart();
		
		// Starts at 1, so fishesID[0] keeps its default of false. The key is plain concatenation:
		// i = 3 gives "Fish_03" and i = 12 gives "Fish_012".
		for (int i = 1; i < fishesID.Length;i++)
		{
			// The stored info value is compared with the literal text "null", and a match marks
			// that enemy as not yet introduced.
			if (OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo("Fish_0"+i) == "null"){
				fishesID[i] = true;
			}else{
				fishesID[i] = false;
			}

		}
		
		// Reset to "0" so that the first Spawnpoint_Start raises it to wave 1.
		OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", "0");

	}

	//-------------------------------------------------- Remove Restart ------------------------------------------------------

	private void RemoveRestart(){
		
		// Hides the restart button in level modes 4 and above, and in generated challenge levels
		// once the wave number passes 1. It runs at Start and again at every wave start, because
		// the wave number changes.
		if (restartHUD ){
			
			if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID >= 4 ||
			    (OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge &&
			     OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") > 1) ){

				restartHUD.SetActive(false);
			}
		}

	}
	
	//-------------------------------------------------- Get String From Challenge On Waves ------------------------------------------------------
	
	IEnumerator StartFakeChallenge(){
		//reset challenge time start
		yield return new WaitForEndOfFrame();
		// Uses the TextAsset's text when one is assigned and falls back to the plain string; the
		// path scan then sets earnpointOnPaths from the path ids it finds.
		if (OS_GameplayClass.Challenges.challengeText ) {

			GetChallengeStringsFake (OS_GameplayClass.Challenges.challengeText.text);

		}else{

			GetChallengeStringsFake (OS_GameplayClass.Challenges.challengeSpecialText);

		}
	}
	
	//-------------------------------------------------- Path Handler ------------------------------------------------------

	void PathManagment(){

		// Each root is found by name. A missing one leaves its field null, and its block below is
		// skipped.
		pathManager.rootPathsA 	= GameObject.Find("_Path_99_a");
		pathManager.rootPathsB 	= GameObject.Find("_Path_99_b");
		pathManager.rootPathsC 	= GameObject.Find("_Path_99_c");

		spawnpointTrans[0] = GameObject.Find("_enemy_spawnpoint_01");
		spawnpointTrans[1] = GameObject.Find("_enemy_spawnpoint_02");
		spawnpointTrans[2] = GameObject.Find("_enemy_spawnpoint_03");

		Transform[] paths;

		//Set Path A

		if (pathManager.rootPathsA ){

			// GetComponentsInChildren includes the root's own Transform at index 0, so index 1 is
			// the first child waypoint, and the ring rotation reads it. earnPoints[0] and
			// aroundSpawnProgress[0] must be set, or this block throws.
			paths = pathManager.rootPathsA.GetComponentsInChildren <Transform>();
			OS_GameplayClass.EnemyPathManager.rootPathsA = new Transform[paths.Length];
			OS_GameplayClass.EnemyPathManager.rootPathsA = paths;

			//Set startSpawnpoint Rotation
				
			aroundSpawnProgress[0].transform.eulerAngles = new Vector3(0,0,OS_GameplayClass.EnemyPathManager.rootPathsA[1].eulerAngles.z);
			OS_GameplayClass.TargetByRotation(earnPoints[0].root.transform, aroundSpawnProgress[0].transform, new Vector3(0,0,-135),new Vector3(0,0.75f,0));


		}


		//Set Path B

		if (pathManager.rootPathsB ){

			// A path B in the scene turns on twoPathsSupport, which makes GetChallengeStrings
			// append path 11 to short group rows.
			paths = pathManager.rootPathsB.GetComponentsInChildren <Transform>();
			OS_GameplayClass.EnemyPathManager.rootPathsB = new Transform[paths.Length];
			OS_GameplayClass.EnemyPathManager.rootPathsB = paths;
			OS_GameplayClass.EnemyPathManager.twoPathsSupport = true;

			// The second ring is rotated only when a second start spawnpoint exists; the path
			// itself is stored either way.
			if (startSpawnpoint[1]){
				aroundSpawnProgress[1].transform.eulerAngles = new Vector3(0,0,OS_GameplayClass.EnemyPathManager.rootPathsB[1].eulerAngles.z);
				OS_GameplayClass.TargetByRotation(earnPoints[1].root.transform, aroundSpawnProgress[1].transform, new Vector3(0,0,-135),new Vector3(0,0.75f,0));
			}


		}

		//Set Path C

		if (pathManager.rootPathsC ){

			// Path C is stored for use by other code; nothing in this class reads it.
			paths = pathManager.rootPathsC.GetComponentsInChildren <Transform>();
			OS_GameplayClass.EnemyPathManager.rootPathsC = new Transform[paths.Length];
			OS_GameplayClass.EnemyPathManager.rootPathsC = paths;

		}

		// Set only after all three roots are processed, so a reader of this flag sees a complete
		// set of paths.
		OS_GameplayClass.EnemyPathManager.finishProcessOnPaths = true;

	} 

	//-------------------------------------------------- Spawn Towers on Field at ANY Time ------------------------------------------------------
	void SpawnSystem(){
		
		// Read every frame, but used only when a placement is pending.
		Vector3 fingerPos = new Vector3 (0, 0, 0); 
		fingerPos = Input.mousePosition; 


		//spawnPoint control for order
		if (!OS_GameplayClass.DragItems.spawnForcesTrans){
			return;
		}

		
		// Placement needs a hit on the object named ClickNull and a global score of at least
		// currentAddForces; any other case drops the pending placement.
		if (OS_GameplayClass.DragItems.spawnForcesTrans.name == "ClickNull" && OS_ListScores.GetGlobalLvlScore() >= OS_ListScores.currentAddForces) {
			
			//Check if the Y position larger then ....
			if (fingerPos.y > Screen.height / 6f) {
				GameObject spawnObject = OS_GameplayClass.DragItems.itemObject;
				if (spawnObject ) {
					
					// Converts through this object's own camera, then forces z to 0 so the item
					// sits on the play plane.
					Vector3 ray = GetComponent<Camera>().ScreenToWorldPoint(fingerPos);
					
					OS_GameplayClass.DragItems.updateReports = true;
					
					GameObject spawnPoint;
					
					spawnPoint = (GameObject)Instantiate(spawnObject);
					// Appending the instance ID keeps the names of several placed copies unique.
					spawnPoint.name = spawnObject.name + "_"+ spawnPoint.GetInstanceID();
					spawnPoint.transform.position = new Vector3(ray.x, ray.y, 0 ); 
					
					OS_GameplayClass.DragItems.spawnForcesTrans = null;
				}
				
			} else {
				
				OS_GameplayClass.DragItems.spawnForcesTrans = null;
				
			}
			
		}else{
			
			OS_GameplayClass.DragItems.spawnForcesTrans = null;
		}
	}

	//-------------------------------------------------- Menu Status Switch ------------------------------------------------------

	void MenuStatus(int status){
		
		// Without a menu object nothing changes, including Time.timeScale and audio pause.
		if (!menuStatus) 
			return;
		
		// While the loading bar is showing, every call unpauses and hides the menu no matter which
		// status was asked for.
		if (OS_ProcessorStatic.loadingBarActive == true){
			
			menuStatus.SetActive(false);
			Time.timeScale = 1;
			AudioListener.pause = false;
			MarketManager.BannerSupport(false, 0);
			return;
		}

		//Restart game behavior
		
		if (OS_GameplayClass.levelIsCompleted == false) {
			
			if ( status == 0 ){
				
				MarketManager.BannerSupport(true, 0);
				menuStatus.SetActive(true);
				OS_GameplayClass.SFX_Manager.sfxSource_items.Stop();
				OS_GameplayClass.SFX_Manager.sfxSource_shoting.Stop();
				OS_GameplayClass.SFX_Manager.sfxSource_destroy.Stop();
				OS_GameplayClass.SFX_Manager.sfxSource_lose.Stop();
				AudioListener.pause = true;
				Time.timeScale = 0;
				
			}else{
				
				menuStatus.SetActive(false);
				Time.timeScale = 1;
				AudioListener.pause = false;

				// Re-applies the speed the player had chosen: DoubleTime(0) sets 2 and
				// DoubleTime(1) sets 3, so the speed value stays the same and only the tint and
				// counter are refreshed. DoubleTime plays no sound because the speed did not
				// change.
				if (doubleStatusActive == true && OS_GameplayClass.Time.timeScale == 2){
					DoubleTime(0);
				}

				if (doubleStatusActive == true && OS_GameplayClass.Time.timeScale >= 3){
					DoubleTime(1);
				}

				MarketManager.BannerSupport(false, 0);
			}
			
		}else{
			
			//levelUp  Paused menu
			menuStatus.SetActive(false);
			// Once the level is completed, every call unpauses and drops the speed back to 1,
			// whatever status was asked for.
			Time.timeScale = 1;
			AudioListener.pause = false;
			DoubleTime(2);
			MarketManager.BannerSupport(false, 0);

			
		}



		// Tells the SFX manager whether the menu is showing; the loading-bar path returns before
		// this line and does not update it.
		OS_GameplayClass.SFX_Manager.pauseGame = menuStatus.activeSelf;
		
	}

	//detect if the app is run on background or foreground 
	void SetFreeGems(){
		
		// Three independent flag pairs. When the app returns to the foreground, each armed PartA
		// flag is cleared, its PartB flag is set, and the shared getGemsTimer is stamped with
		// Time.time. If several are armed at once, they all get the same timestamp.
		if (OS_Purchase.getGemsInRate_PartA == true ){
					
			OS_Purchase.getGemsInRate_PartA = false;
			OS_Purchase.getGemsInRate_PartB = true;
			OS_Purchase.getGemsTimer = Time.time;
			
		}
		
		if (OS_Purchase.getGemsInInst_PartA == true ){
		
			OS_Purchase.getGemsInInst_PartA = false;
			OS_Purchase.getGemsInInst_PartB = true;
			OS_Purchase.getGemsTimer = Time.time;
					
		}
		
		Debug.Log(""+ OS_Purchase.getGemsInTel_PartA);
				
		if (OS_Purchase.getGemsInTel_PartA == true ){
							
			OS_Purchase.getGemsInTel_PartA = false;
			OS_Purchase.getGemsInTel_PartB = true;
			OS_Purchase.getGemsTimer = Time.time;
					
		}
		
	}

	/// <summary>
	/// Unity calls this with true when the app is paused and with false when it resumes. Both cases
	/// ask for the pause menu. On resume, appPause becomes false, so the next Update asks again and
	/// also refreshes the arena menu.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {

		
		Debug.Log("OnApplicationPause: " +  pauseStatus);
		
		if ( pauseStatus == false){
			
			SetFreeGems();
			
		}
		
		appPause = pauseStatus;
		
		//pause menu
		MenuStatus ( 0 );
	}
	

	/// <summary>
	/// Skipped in the Windows editor. Losing focus sets appPause true; regaining focus sets it
	/// false, which triggers the same pause path in Update.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) {
		if (Application.platform != RuntimePlatform.WindowsEditor) {

			appPause = (focusStatus == false) ? true : false;
			
			//pause menu
			MenuStatus ( 0 );
			
			Debug.Log("focusStatus: " +  focusStatus);
		}

	}


	//-------------------------------------------------- Raycast Update ------------------------------------------------------
	//get hit input and detect by raycast and select object
	void RaycastUpdate (){
		
		// The warrior counter and bar are refreshed every frame while the gem icon exists, whether
		// or not a click happened.
		if (addGemIcon ) {
			
			int addW 	 			= OS_GameplayClass.DragItems.addWarriorsMax;
			int addWcount 			= OS_GameplayClass.DragItems.addWarriorsCount;
			float addWcountTime 	= OS_GameplayClass.DragItems.addWarriorsCountByTime;

			// The buy-with-gems icon stays visible while the time-based count is below the
			// maximum, and is hidden once it catches up.
			if ((float)addWcountTime < addW) {

				if (addGemIcon.activeSelf == false )
					addGemIcon.SetActive(true);

			} else if (addGemIcon.activeSelf == true) { 

				addGemIcon.SetActive(false);

			}

			OS_GameplayClass.DragItems.WarriorUpdateCount ();  

			// The two /0.1f cancel out, so the target is simply countByTime / max: 3 of 6 gives
			// 0.5. The bar moves toward it by at most deltaTime() each frame.
			progressCheck = Mathf.MoveTowards(progressCheck, (float)(addWcountTime/0.1f) / (float)(addW/0.1f) , 1 * OS_GameplayClass.Time.deltaTime() );
			// Offset is -(progress - 0.04): an empty bar gives 0.04, a half bar -0.46, a full bar
			// -0.96.
			warriorProgressTrans.GetComponent<Renderer>().material.mainTextureOffset = new Vector2( -(progressCheck - 0.04f) , 0 );  
			warriorProgressCount.text = addWcount + "/" + addW;
		}
		
		// Only the frame the primary button goes down counts, so holding the button does not
		// repeat actions.
		if (Input.GetMouseButtonDown(0)){
			
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			// Physics2D works in x and y, so both ends of this line become the same point and the
			// cast is effectively a point test under the cursor, filtered by igRaycast.
			RaycastHit2D hit = Physics2D.Linecast(mousePos, mousePos + new Vector3 (0,0,100), igRaycast);  

			if( hit ) {
				// Everything below compares the hit object's name. Most checks fall through, so
				// one click can trigger several of them; only some branches return early.
				string hitName = hit.collider.gameObject.name;
				string firstTouch = hitName;
				Debug.DrawLine(transform.position, hit.point);
				
				//user interface processor
				
				//Pause Menu button [0]
				if (firstTouch == "hud_pause") {
					MenuStatus ( 0 );
					return;
				}
				
				//Continue Menu button
				
				if (firstTouch == "hud_pause_continue") {
					MenuStatus ( 1 );
					return;
				}
				
				//Back to menu button
				
				if (firstTouch == "hud_pause_menu") {
					// Marks CurrentLevel as -1 and turns on the fast-loading flags before loading
					// LoadingMenu; hud_continue below does the same.
					OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", "-1");
					OS_GameplayClass.Upgrade.LevelsStatus.fastLoading = true;
					OS_GameplayClass.Upgrade.LevelsStatus.fastGaming = true;
					Application.LoadLevel("LoadingMenu");
					return;
				}
				
				//Upgrade Body button
				
				if (firstTouch == "_upgrade_towers_true" ) {
					if ( OS_GameplayClass.DragItems.towersModeID == 0 ){
						OS_GameplayClass.DragItems.towersStoreB.ForcesUpgrade_Body(towerUpgradeType);
					}
					
					if ( OS_GameplayClass.DragItems.towersModeID == 1 ){
						OS_GameplayClass.DragItems.towersStoreB.ForcesSell_Body();
					}
					
					if ( OS_GameplayClass.DragItems.towersModeID == 2 ){
						OS_GameplayClass.DragItems.towersStoreB.Repair_Body();
					}
					
					OS_ProcessorStatic.TowerManager.TowerSelection.spawnRadiusTrue.SetActive(false);
					OS_ProcessorStatic.TowerManager.TowerSelection.towerUpRadius.SetActive(false);
					OS_GameplayClass.DragItems.towersStoreB.selectItemsEnable = true;
					OS_GameplayClass.DragItems.towersStoreB.mainRadius = OS_GameplayClass.DragItems.towersRadius;
					OS_GameplayClass.DragItems.towersStoreB = null ;
					
				}else if(OS_GameplayClass.DragItems.towersStoreB ){
					
					OS_ProcessorStatic.TowerManager.TowerSelection.spawnRadiusTrue.SetActive(false);
					OS_ProcessorStatic.TowerManager.TowerSelection.towerUpRadius.SetActive(false);
					OS_GameplayClass.DragItems.towersStoreB = null ;
					towerUpgradeType = 0;
				}
				
				
				//Get Selected Radius
				
				if (firstTouch == "upgrade_body_a" || firstTouch == "upgrade_body_b") {
					
					// Works on the object selected by an earlier click, because
					// forcesSelectionTrans is only overwritten at the end of this method.
					if ( OS_GameplayClass.DragItems.forcesSelectionTrans ) {
						
						ForcesSelection touchForces = OS_GameplayClass.DragItems.forcesSelectionTrans.GetComponent<ForcesSelection>();
						OS_GameplayClass.DragItems.towersStoreB = touchForces;
						OS_GameplayClass.DragItems.towersModeID = 0;
						
						// Equipment selections keep the upgrade range ring hidden; the spawn
						// marker is still shown.
						if (touchForces.selectionStatus != OS_GameplayClass.selection.Equipments){
							OS_ProcessorStatic.TowerManager.TowerSelection.towerUpRadius.SetActive(true);
						}
						
						towerUpgradeType = 0;
						
						// The type has to be known before the radius lookup, because it selects
						// which nextRadius entry is read.
						if (firstTouch=="upgrade_body_b"){
							towerUpgradeType = 1;
						}
						
						float radius = 0f;
						float yourRadius ;
						
						// A tower at upgrade type 0 previews the radius of the tapped button
						// (entry 0 or 1); a tower already at another type always previews its own
						// entry.
						if (touchForces.towerUpgradeType == 0 ){
							yourRadius = touchForces.nextRadius[towerUpgradeType];
						}else{
							yourRadius = touchForces.nextRadius[touchForces.towerUpgradeType];
						}
						
						if (yourRadius > 0 ){
							radius = yourRadius;
						}

						// Without a positive preset, the radius grows by 0.5 per upgrade step:
						// lastRadius 2 with upgrade_body_ID 1 gives 2 + 0.5 * 2 = 3.
						if (radius <= 0 ){
							radius = touchForces.lastRadius + (0.5f) * (touchForces.upgrade_body_ID + 1);
						}
						
						OS_GameplayClass.DragItems.towersRadius = radius;
						OS_ProcessorStatic.TowerManager.TowerSelection.towerUpRadius.transform.localScale = new Vector3(radius, radius, 1 );
						OS_ProcessorStatic.TowerManager.TowerSelection.spawnRadiusTrue.SetActive (true);
						// The marker is placed one unit lower on z than the tapped object, in
						// front of it along the z axis.
						OS_ProcessorStatic.TowerManager.TowerSelection.spawnTrue.transform.position = new Vector3(hit.collider.gameObject.transform.position.x , hit.collider.gameObject.transform.position.y, hit.collider.gameObject.transform.position.z - 1 );  
						
						towerUpgradeType = 0;
						
						if (firstTouch=="upgrade_body_b"){
							towerUpgradeType = 1;
						}
						
					}
				}
				
				
				// Selling uses mode 1 and a zero radius, so the ring is active but scaled to
				// nothing.
				if (firstTouch == "sell_body"){
					
					if ( OS_GameplayClass.DragItems.forcesSelectionTrans ){
						
						ForcesSelection touchForces = OS_GameplayClass.DragItems.forcesSelectionTrans.GetComponent<ForcesSelection>();
						OS_GameplayClass.DragItems.towersStoreB = touchForces;
						OS_GameplayClass.DragItems.towersModeID = 1;
						
						OS_ProcessorStatic.TowerManager.TowerSelection.spawnRadiusTrue.SetActive(true);
						OS_ProcessorStatic.TowerManager.TowerSelection.towerUpRadius.SetActive(true);
						
						OS_GameplayClass.DragItems.towersRadius = 0;
						OS_ProcessorStatic.TowerManager.TowerSelection.towerUpRadius.transform.localScale = new Vector3(0, 0, 1 );
						OS_ProcessorStatic.TowerManager.TowerSelection.spawnTrue.transform.position = new Vector3(hit.collider.gameObject.transform.position.x , hit.collider.gameObject.transform.position.y, hit.collider.gameObject.transform.position.z - 1 );  
					}
				}
				
				// Both helpers run for every hit that reaches this point, and each one decides for
				// itself whether the hit concerns it.
				MenuClickDown ( hit.collider.gameObject) ;
				TowersInfo ( hit.collider.gameObject) ;
				
				//Tower Upgrade
				
				if (OS_GameplayClass.DragItems.forcesSelectionTrans ){
					
					ForcesSelection forcesData = OS_GameplayClass.DragItems.forcesSelectionTrans.GetComponent<ForcesSelection>();

					
					
					//spawn tower on radius touch
					
					if (firstTouch == "_spawn_towers_true") {
						// The 32569 subtracted in SpawnTowerSelection is added back here, so
						// SpawnForces receives the original NeedToSpawnID value; towersStoreID
						// chooses the forcesSpawn prefab.
						OS_GameplayClass.DragItems.towersStore.SpawnForces( OS_GameplayClass.DragItems.towersStoreUp2 + 32569 , forcesSpawn[OS_GameplayClass.DragItems.towersStoreID]);
						OS_ProcessorStatic.TowerManager.TowerPoint.spawnRadiusTrue.SetActive(false);
						OS_ProcessorStatic.TowerManager.TowerPoint.towerUpRadius.SetActive(false);
						OS_GameplayClass.DragItems.towersStore = null ;
						OS_GameplayClass.DragItems.towersStoreUp2 = 0 ;
					}else if(OS_GameplayClass.DragItems.towersStore ){
						OS_ProcessorStatic.TowerManager.TowerPoint.spawnRadiusTrue.SetActive(false);
						OS_ProcessorStatic.TowerManager.TowerPoint.towerUpRadius.SetActive(false);
						OS_GameplayClass.DragItems.towersStore = null ;
					}
					
					//Upgrade error
					
					if (firstTouch == "tank_upgrade_off" || firstTouch == "cannon_upgrade_off" || firstTouch == "mgun_upgrade_off" || firstTouch == "slow_upgrade_off") {
						forcesData.TowerError();
					}
					
					//spawn tower
					
					if (firstTouch == "spawn_tank_icon") {
						SpawnTowerSelection (hit.collider.gameObject , 0, OS_GameplayClass.Upgrade.Tanks.GetUpgradeDicInt("NeedToSpawnID") );
					}
					
					if (firstTouch == "spawn_mgun_icon") {
						SpawnTowerSelection (hit.collider.gameObject , 1, OS_GameplayClass.Upgrade.Machinegun.GetUpgradeDicInt("NeedToSpawnID") );
					}
					
					if (firstTouch == "spawn_cannon_icon") {
						SpawnTowerSelection (hit.collider.gameObject , 2, OS_GameplayClass.Upgrade.Cannon.GetUpgradeDicInt("NeedToSpawnID") );
					}
					
					if (firstTouch == "spawn_slow_icon") {
						SpawnTowerSelection (hit.collider.gameObject , 3, OS_GameplayClass.Upgrade.Slow.GetUpgradeDicInt("NeedToSpawnID") );
					}
					
					
				}
				
							
				//start game with button
				
				
				if( hit.collider.gameObject == startSpawnpoint[0] ){
					Spawnpoint_Start(0);
				}
				
				if (startSpawnpoint[1] ){
					
					if( hit.collider.gameObject == startSpawnpoint[1] ){
						Spawnpoint_Start(1);
					}
				}
				
				//restart game
				
				if (firstTouch == "hud_restart" ) {
					// Reloading the current scene index restarts the level from scratch.
					Application.LoadLevel(Application.loadedLevel);
				}
				
				//Gmea Billing
				
				if (firstTouch == "hud_gemBilling" ) {
					// Unity's time scale is set back to 1 first, whether or not the purchase goes
					// through.
					Time.timeScale = 1;
					addGemSuccessfully.gameObject.SetActive(false);
					
					// The && stops early, so gems are only charged when the warrior count is below
					// its maximum; the reward runs only when RedGemsEntry returns true for the
					// negative amount.
					if (OS_GameplayClass.DragItems.addWarriorsCount < OS_GameplayClass.DragItems.addWarriorsMax && OS_GameplayClass.Upgrade.GemManager.RedGemsEntry ( -OS_GameplayClass.Upgrade.GemManager.GetGemsDicInt("RedGemRequirementInProgress") ) ){

						OS_GameplayClass.DragItems.WarriorProgressReset();
						addGemSuccessfully.gameObject.SetActive(true);
						addGemSuccessfully.Stop();
						addGemSuccessfully.Play();
						OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.upgrade); 
						OS_GameplayClass.Upgrade.Achievements.PowersAchievementsStore();
					}
					
				}
				
				//Shop opener
				
				if (firstTouch == "gui_gemBilling"){
					// Selects which gem shop to show: 0 for this button, 1 for the blue-gem button
					// below.
					OS_GameplayClass.Upgrade.GemManager.gemsType = 0;
					if (OS_ListScores.mainShopGemsTrans){
						OS_ListScores.mainShopGemsTrans.SetActive(true);
					}
				}
				
				if (firstTouch == "gui_blueGemBilling"){
					OS_GameplayClass.Upgrade.GemManager.gemsType = 1;
					if (OS_ListScores.mainShopGemsTrans){
						OS_ListScores.mainShopGemsTrans.SetActive(true);
					}
				}

				if (firstTouch == "hud_takeScreenshot"){
					OS_GameplayClass.TakeAScreenshots ();
				}
				
				if (firstTouch == "hud_defeat_continue"){
					OS_GameplayClass.SaveMeCancel = true;
				}
				
				if (firstTouch == "hud_continue"){
					OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", "-1");
					OS_GameplayClass.Upgrade.LevelsStatus.fastLoading = true;
					OS_GameplayClass.Upgrade.LevelsStatus.fastGaming = true;
					Application.LoadLevel("LoadingMenu");
				}
				
				if (firstTouch == "HUD_GetRanks"){
					RanksManager();
				}
				
				//Save me
				
				if (firstTouch == "hud_saveMe"){

					int costForSaveMe = OS_GameplayClass.Upgrade.GemManager.GetGemsDicInt("RedGemRequirementInSaveMe");

					// In generated challenge levels, the revive price comes from the hunter-mode
					// entry instead of the normal save-me price.
					if (OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge == true){

						costForSaveMe = OS_GameplayClass.Upgrade.GemManager.GetGemsDicInt("ReviveGemNumberInHunterMode");

					}


					if (OS_GameplayClass.Upgrade.GemManager.RedGemsEntry ( -costForSaveMe ) ) {
						
						// Stops every coroutine on this component, including a running wave spawn,
						// final-wave check or earn-point popup, before the state is rewound.
						StopAllCoroutines();
						
						OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", "5"); 
						
						finalWaveStart = false;
						finalWaveWait = false;
						
						OS_GameplayClass.levelIsCompleted = false;
						DoubleTime ( 2 );
						spawnSuccessfully = true;
						
						// CurrentWave is lowered by one so that the next Spawnpoint_Start raises
						// it back to the same wave. Dying at wave 7 stores 6, and the replay runs
						// as wave 7.
						OS_GameplayClass.Upgrade.Waves.finishWave = true;
						
						int wavCh = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") ;
						wavCh--;
						OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", wavCh.ToString()); 
						
						// Each purchase adds 2 to the counter until it reaches 8: from 0,
						// purchases one to four give 2, 4, 6 and 8, and the fifth purchase resets
						// it and grants min(getSaveMeCoins, 300).
						if (OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay >= 8) {
							
							OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay = 0;
							OS_GameplayClass.Upgrade.GameInfo.SaveNumber("SmeCoins", 0);
							OS_ListScores.SetGlobalLvlScore ( Mathf.Min( OS_GameplayClass.Upgrade.GemManager.getSaveMeCoins , 300 ) );
							
						}else{
							
							OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay += 2;
							OS_GameplayClass.Upgrade.GameInfo.SaveNumber("SmeCoins", OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay);
							
						}
						
						// Makes the next StepToEnemySpawn skip parsing, so the failed wave is
						// replayed from the existing challengeIDs without advancing the reader.
						OS_GameplayClass.SaveMeEnableForChallenges = true;

						OS_GameplayClass.Upgrade.Waves.RestartEarnTimer();

						OS_GameplayClass.finishTrans.SetActive(false);

						// Reactivates only the start spawnpoints that have groups, as recorded in
						// earnpointOnPaths.
						if ( earnpointOnPaths == 0 || earnpointOnPaths == 11 ) { 
							startSpawnpoint[0].SetActive (true);
						}

						if ( startSpawnpoint[1] ) {
							if ( earnpointOnPaths == 1 || earnpointOnPaths == 11 ) { 
								startSpawnpoint[1].SetActive (true);
							}
						}

						return;
						
					}
				}
				
				//Double Time
				
				if (firstTouch == "hud_doubleTime" && OS_GameplayClass.Time.timeScale == 1){
					DoubleTime (0);
					return;
				}
				
				if (firstTouch == "hud_doubleTime" && OS_GameplayClass.Time.timeScale == 2){
					DoubleTime (1);
					return;
				}
				
				if (firstTouch == "hud_doubleTime" && OS_GameplayClass.Time.timeScale >= 3){
					DoubleTime (2);
					return;
				}
				
				// Tapping empty ground (ClickNull) while a unit with a HealthManager is selected
				// clears the selection; any other hit becomes the new selection, the spawn target
				// and the stored click position.
				if (OS_GameplayClass.DragItems.forcesSelectionTrans && OS_GameplayClass.DragItems.forcesSelectionTrans.GetComponent<HealthManager>() && firstTouch == "ClickNull"){
					OS_GameplayClass.DragItems.forcesSelectionTrans = null ;
					OS_GameplayClass.DragItems.spawnForcesTrans = null ;
				}else{
					OS_GameplayClass.DragItems.forcesSelectionTrans = hit.collider.gameObject;
					OS_GameplayClass.DragItems.spawnForcesTrans = hit.collider.gameObject;
					
					OS_GameplayClass.DragItems.clickPosition = hit.collider.gameObject.transform.position ;
				}
				
				
			}
		}
	}

	#region Main Menu

	/// <summary>
	/// Only the gui_startgame button is handled: it clears the fake level id, turns off generated
	/// challenges, and starts the chosen level in normal mode.
	/// </summary>
	void MenuClickDown ( GameObject hit ) {
		
		string firstTouch = hit.name;
		
		//Start Button
		if (firstTouch == "gui_startgame") {

			OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("SelectFakeLevelID", "0");
			OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge = false;
			StartGemeManager(false);
			
		}
		
	}

	#region Live Start Game

	/// <summary>
	/// Gets the level object for SelectLevelID. When SelectFakeLevelID is above 0, it copies enemy
	/// and coin settings and a challenge source into the chosen sub-level. If the level object is
	/// found, the current level is stored and UnlockLevel is called; otherwise the next scene is
	/// loaded.
	/// </summary>
	public void StartGemeManager(bool hunterMode){
		Debug.Log ("Fading");
		if (startLevelFade){
			startLevelFade.SetActive(true);
		}

		// Level objects are found by name; SelectLevelID 5 looks for "_gui_level_5".
		string levelSelectName = "_gui_level_" + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("SelectLevelID");
		GameObject mainLevel 	= GameObject.Find (levelSelectName);

		if ( OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("SelectFakeLevelID") > 0 ) {

			string levelFakeSelectName = "_gui_level_" + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("SelectFakeLevelID");
			GameObject fakeLevel 	= GameObject.Find (levelFakeSelectName);

			if (fakeLevel){

				// getRandomRange is called separately for the challenge text, the wave count and
				// the special challenge, so each may come from a different normalMode entry.
				TextAsset searchResult = fakeLevel.GetComponent<GameStarsManager> ().normalMode [ OS_ListScores.getRandomRange(1,2) ].GetComponent<GameLevelManager>().challengeText;

				Debug.Log (searchResult.name);

				if (mainLevel){

					GameLevelManager levelObjectID;

					// Mode 1 uses normalMode and any other mode uses hardMode; selectSubLevelID
					// counts from 1, so sub-level 1 is array index 0.
					if ( OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 1 ){

						levelObjectID = mainLevel.GetComponent<GameStarsManager> ().normalMode [ OS_GameplayClass.Upgrade.LevelsStatus.selectSubLevelID - 1 ].GetComponent<GameLevelManager>();

					}else{

						levelObjectID = mainLevel.GetComponent<GameStarsManager> ().hardMode [ OS_GameplayClass.Upgrade.LevelsStatus.selectSubLevelID - 1 ].GetComponent<GameLevelManager>();

					}

					levelObjectID.globalFactorEnemyHP = OS_GameplayClass.Upgrade.LevelsStatus.GetGenLevelDicFloat("GlobalFactorEnemyHP");
					levelObjectID.globalEnemiesHPAnyWavePercent = OS_GameplayClass.Upgrade.LevelsStatus.GetGenLevelDicFloat("GlobalEnemiesHPAnyWavePercent");
					levelObjectID.collectCoinsPercent = OS_GameplayClass.Upgrade.LevelsStatus.GetGenLevelDicFloat("CollectCoinsPercent");
					levelObjectID.coinNumber = OS_GameplayClass.Upgrade.LevelsStatus.GetGenLevelDicInt("CoinNumber");

					// Normal starts take their challenge from the fake level. Hunter starts clear
					// the text and take the wave count from the generated TotalWaves entry.
					if ( !hunterMode ){
					
						levelObjectID.challengeText = searchResult;
						levelObjectID.wavesCounter = fakeLevel.GetComponent<GameStarsManager> ().normalMode [ OS_ListScores.getRandomRange(1,2) ].GetComponent<GameLevelManager>().wavesCounter;
						levelObjectID.specialChallenge = fakeLevel.GetComponent<GameStarsManager> ().normalMode [ OS_ListScores.getRandomRange(1,2) ].GetComponent<GameLevelManager>().specialChallenge;
					
					}else{
					
						levelObjectID.challengeText = null;
						levelObjectID.wavesCounter = OS_GameplayClass.Upgrade.LevelsStatus.GetGenLevelDicInt("TotalWaves");
					
					}
					
					// Every power and tower type is enabled for these modified levels, whatever
					// the level asset sets.
					levelObjectID.powersSupportManager.IcecubeSupport = true;
					levelObjectID.powersSupportManager.RainOfFireSupport = true;
					levelObjectID.powersSupportManager.RobotSupport = true;
					levelObjectID.towersSupportManager.TankTowerSupport = true;
					levelObjectID.towersSupportManager.PoisonTowerSupport = true;
					levelObjectID.towersSupportManager.MachinegunTowerSupport = true;
					levelObjectID.towersSupportManager.CannonTowerSupport = true;

				}
			}
		}

		// Without a level object, as on a scene that has none, the button loads the next scene in
		// build order.
		if (mainLevel)  {

				OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("SelectLevelID").ToString());
				OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", OS_GameplayClass.Upgrade.LevelsStatus.selectSubLevelID.ToString());
				mainLevel.GetComponent<GameStarsManager>().UnlockLevel(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID, OS_GameplayClass.Upgrade.LevelsStatus.selectSubLevelID, true);
				
		}else{
			
			//Start button on menu load 
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}

	/// <summary>
	/// Configures the hard-mode sub-level named by the hunter value with its random HP, coin and
	/// wave settings, then stores and unlocks it. int.Parse throws FormatException if
	/// subLevelNumber or rndCoinNumber is not a whole number.
	/// </summary>
	public void StartHunterGame ( hunterValue Ophunter ){
		
		Debug.Log ("Fading");
		if (startLevelFade){
			startLevelFade.SetActive(true);
		}
		
		string levelSelectName = "_gui_level_" + Ophunter.mapNumber;
		GameObject mainLevel 	= GameObject.Find (levelSelectName);
		
		int subLvlId = int.Parse( Ophunter.subLevelNumber );

		if (mainLevel) {

			Debug.Log (subLvlId + "");
			
			GameLevelManager levelObjectID = mainLevel.GetComponent<GameStarsManager> ().hardMode [  subLvlId  - 1 ].GetComponent<GameLevelManager>();

			levelObjectID.globalFactorEnemyHP = Ophunter.rndEnemyHP;
			levelObjectID.globalEnemiesHPAnyWavePercent = Ophunter.rndEnemyHPWave;
			levelObjectID.collectCoinsPercent = Ophunter.rndCoinCollect;
			levelObjectID.coinNumber = int.Parse( Ophunter.rndCoinNumber );

		
			levelObjectID.challengeText = null;
			levelObjectID.wavesCounter = Ophunter.hunterLevelsCode.maxLen;
		

			levelObjectID.powersSupportManager.IcecubeSupport = true;
			levelObjectID.powersSupportManager.RainOfFireSupport = true;
			levelObjectID.powersSupportManager.RobotSupport = true;
			levelObjectID.towersSupportManager.TankTowerSupport = true;
			levelObjectID.towersSupportManager.PoisonTowerSupport = true;
			levelObjectID.towersSupportManager.MachinegunTowerSupport = true;
			levelObjectID.towersSupportManager.CannonTowerSupport = true;

			

			OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", Ophunter.mapNumber.ToString());
			OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", subLvlId.ToString());
			mainLevel.GetComponent<GameStarsManager>().UnlockLevel(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID, subLvlId, true);
			
		}else{
			
			//Start button on menu load 
			Application.LoadLevel(Application.loadedLevel + 1);
		}
		
	}

	#endregion

	#endregion

	#region Towers Game

	//-------------------------------------------------- Towers Info [Create New Forces] ------------------------------------------------------
	//GUI manager on left-botton
	void TowersInfo ( GameObject hit ){
		
		// Hits without an ItemsSelectionScript are ignored by this method.
		ItemsSelectionScript touchForces = hit.GetComponent<ItemsSelectionScript>();
		
		if (touchForces ){


			if ( touchForces.id == -1 ) {

				// PlayerPrefs.DeleteAll removes every saved key before the scene is reloaded.
				PlayerPrefs.DeleteAll();
				print("Delete Save game!");
				Application.LoadLevel(Application.loadedLevel);

			}else{


				// Locked items only play the error sound; none of the id handling below runs.
				if (touchForces.locked) {
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
					return;
				}


				if (touchForces.id == 101) {
					return;
				}

				// Ids 199 and 203 show the item's target, and 200 hides it; all three still fall
				// through to the general handling at the end.
				if (touchForces.id == 199 && touchForces.target ) {
					touchForces.target.SetActive( true );
				}

				if (touchForces.id == 200 && touchForces.target ) {
					touchForces.target.SetActive( false );
				}

				if (touchForces.id == 203 && touchForces.target ) {
					touchForces.target.SetActive( true );
				}

				// Id 201 destroys its target and sets Unity's time scale back to 1, which undoes a
				// pause that another object may have set.
				if (touchForces.id == 201){

					Time.timeScale = 1;
					Destroy ( touchForces.target );

					return ;
				}

				
				//Castle Health
				if (touchForces.id == 44 ) {
					
					// Every consumable number follows the same steps: check the stored count,
					// subtract one, save all tools, refresh the label, close the tool panel, play
					// the sound, then apply the effect. An empty stock only plays the error sound.
					if (touchForces.number == 0) {
						
						if ( OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("ExtraHealth") > 0 ) {
							
							OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("ExtraHealth", -1);
							
							int healthCount = OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth");
							// Each use adds 5 to castle health: 3 becomes 8. The value is stored
							// as text.
							healthCount += 5;
							OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", healthCount.ToString());
							
							OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
							
							touchForces.textMan.text = "" + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("ExtraHealth");
							touchForces.textMan.UpdateText();
							touchForces.target.GetComponent<ToolsManager>().UpAndDownManager ( false ) ;
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.upgrade); 
							
						}else{
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							
						}
						
						return ;
						
					}
					
					
					//Poison-What The Shit!
					
					if (touchForces.number == 2){
						
						if ( OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("EnemiesPoison") > 0 ) {
							
							OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("EnemiesPoison", -1);
							
							OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
							
							touchForces.textMan.text = "" + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("EnemiesPoison");
							touchForces.textMan.UpdateText();
							touchForces.target.GetComponent<ToolsManager>().UpAndDownManager ( false ) ;
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.upgrade); 
							OS_GameplayClass.Upgrade.Powers.IceCube.PoisonStart ();
							
						}else{
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							
						}
						
						return ;
					}


					// Numbers 1, 3 and 5 spawn prefabTrans entries 0, 1 and 3 of the tool panel. A
					// number not handled here falls through to the general handling below.
					if (touchForces.number == 1) {
						
						if ( OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalMeats") > 0 ) {
							
							OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalMeats", -1);
							
							OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
							
							touchForces.textMan.text = "" + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalMeats");
							touchForces.textMan.UpdateText();
							touchForces.target.GetComponent<ToolsManager>().UpAndDownManager ( false ) ;
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.upgrade); 
							Instantiate ( touchForces.target.GetComponent<ToolsManager>().prefabTrans[0] );
							
						}else{
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							
						}
						
						return ;
					}
					
					if (touchForces.number == 3) {
						
						if ( OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalRainOfFire") > 0 ) {
							
							OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalRainOfFire", -1);
							
							OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
							
							touchForces.textMan.text = "" + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalRainOfFire");
							touchForces.textMan.UpdateText();
							touchForces.target.GetComponent<ToolsManager>().UpAndDownManager ( false ) ;
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.upgrade); 
							Instantiate ( touchForces.target.GetComponent<ToolsManager>().prefabTrans[1] );
							
						}else{
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							
						}
						
						return ;
					}

					if (touchForces.number == 5) {
						
						if ( OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalBomb") > 0 ) {
							
							OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalBomb", -1);
							
							OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
							
							touchForces.textMan.text = "" + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalBomb");
							touchForces.textMan.UpdateText();
							touchForces.target.GetComponent<ToolsManager>().UpAndDownManager ( false ) ;
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.upgrade); 
							Instantiate ( touchForces.target.GetComponent<ToolsManager>().prefabTrans[3] );
							
						}else{
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							
						}
						
						return ;
					}
				}
				
				//Helicopter
				if (touchForces.id == 45 ) {
					
					HelicopterMan( touchForces, touchForces.number);
					
					return ;
				}
				
				//Bullet Helicopter
				
				if (touchForces.id == 300 ) {

					// When the helicopter's ammo is already full, nothing is bought; only the
					// label is refreshed and the error sound plays.
					if ( OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent() == OS_GameplayClass.Upgrade.GameExtraTools.GetHelicopterTotalAmmo() ) {

						if ( sfxManager.error ){
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							
						}
						
						touchForces.textMan.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar( OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent() );
						touchForces.textMan.UpdateText();
						
						return;
					}

					// A refill costs bulletGemsNeed red gems and sets the ammo back to the full
					// total.
					if ( OS_GameplayClass.Upgrade.GemManager.RedGemsEntry ( -OS_GameplayClass.Upgrade.Powers.Helicopter.bulletGemsNeed ) ) {

						OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting(OS_GameplayClass.Upgrade.GameExtraTools.GetHelicopterTotalAmmo());
						
						OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTotalAmmoIsActive = true;
						OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();

						touchForces.textMan.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar ( OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent() );
						touchForces.textMan.UpdateText();
						
						if ( sfxManager.upgrade ){
							
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.upgrade);
							
						}

					}else{

						if ( sfxManager.error ){
						
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							
						}
					}
					
					return ;
				}
				
				
				//Shop Gold
				if (touchForces.id == 250 ) {
					
					// Adds the item's number to the global score, credits the target tower with
					// the same amount, and switches the info tab.
					OS_ListScores.SetGlobalLvlScore( touchForces.number );
					
					touchForces.target.gameObject.GetComponent<ForcesSelection>().EarnpointForSell( touchForces.number );
					
					touchForces.gameObject.GetComponent<InfoTabScript>().TabManager();
					
					return ;
				}
				
				//Mode Selection
				
				if (touchForces.id == 1) {
					OS_GameplayClass.Upgrade.LevelsStatus.levelModeSelectionTrans = hit;
				}
				
				
				// Selecting an unlocked level stores its id and mode, plays the select sound and
				// opens its target panel.
				if ( touchForces.id == 3 && touchForces.target && touchForces.locked == false ) {
					
					OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("SelectLevelID", touchForces.number.ToString() ) ;
					OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = touchForces.mode ;
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select); 
					touchForces.target.SetActive(true);
					
					return ;
				}
				
				// Reached by every unlocked item that did not return above, including id 1 and
				// unhandled consumable numbers.
				OS_GameplayClass.Upgrade.LevelsStatus.levelModeSelectionTrue = true;
				
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
				
			}
		}
	}
	
	//Helicopter Manager
	public void HelicopterMan ( ItemsSelectionScript itemsS , int id ){
		
	// The label and select-marker updates below require textMan, target and its ToolsManager to be
	// set on the item.
	if ( !itemsS ){
		return ;
	}
		
		itemsS.textMan.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar( OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent() );
		itemsS.textMan.UpdateText();
		
		
	if ( itemsS.sfxManager.select ){
			OS_GameplayClass.SFX_Manager.SFX_Items_Play(itemsS.sfxManager.select);
		
		}
		
		// Places the select marker at the item, 0.005 further along z.
		itemsS.target.GetComponent<ToolsManager>().helicopterSelect.transform.position = new Vector3( itemsS.gameObject.transform.position.x, itemsS.gameObject.transform.position.y , itemsS.gameObject.transform.position.z + 0.005f );
		
		// Id 1 calls the helicopter, but only once HelicopterTimerAfterExplosion has run down to 0
		// or below. The first call instantiates prefabTrans[2] and allows its bullet counter;
		// later calls reactivate that same instance. Any other id hides it.
		if ( id == 1 ) {
			
			if ( OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTimerAfterExplosion <= 0 ) {
				
				if ( !helicopterTrans ){
				
					helicopterTrans = (GameObject)Instantiate ( itemsS.target.GetComponent<ToolsManager>().prefabTrans[2] );
					helicopterTrans.GetComponent<WarriorsScript>().canBulletCounter = true;
					
				}else{
				
					helicopterTrans.SetActive(true);
				
				}
				
				
				itemsS.target.GetComponent<ToolsManager>().UpAndDownManager ( false ) ;
				
			}
		}else{
		
			if ( helicopterTrans ){
			
				helicopterTrans.SetActive(false);
			
			}
	
		}
		
	}

	//-------------------------------------------------- Ranking Highscores ------------------------------------------------------
	
	void RanksManager(){
		
		// Instantiated at most once; later calls only reactivate the copy.
		if (!rankListClone){
			rankListClone = (GameObject)Instantiate ( rankList );
		}
		
		rankListClone.SetActive (true);
		
	}
	
	//-------------------------------------------------- Towers Info [Spawn Template] ------------------------------------------------------
	//New tower spawn template on mouse
	void SpawnTowerSelection ( GameObject hit, int towerNumber, int towerMaxCoin ){

		// The tower that will spawn is the one selected by an earlier click, not hit; hit only
		// positions the marker.
		ForcesSelection touchForces = OS_GameplayClass.DragItems.forcesSelectionTrans.GetComponent<ForcesSelection>();
		OS_GameplayClass.DragItems.towersStore = touchForces;
		
			OS_GameplayClass.DragItems.towersStoreID = towerNumber;
			// Stored with an offset; RaycastUpdate adds the same amount back before calling
			// SpawnForces.
			OS_GameplayClass.DragItems.towersStoreUp2 = towerMaxCoin - 32569 ; 
			OS_ProcessorStatic.TowerManager.TowerPoint.spawnRadiusTrue.SetActive (true);
			OS_ProcessorStatic.TowerManager.TowerPoint.towerUpRadius.SetActive(true);
			
			// The preview ring uses the prefab's mainRadius, so it shows the range of the tower to
			// be built.
			float radius = forcesSpawn[towerNumber].GetComponent<ForcesSelection>().mainRadius;
			OS_GameplayClass.DragItems.towersRadius = radius;
			OS_ProcessorStatic.TowerManager.TowerPoint.towerUpRadius.transform.localScale = new Vector3(radius, radius, 1 );
			
			OS_ProcessorStatic.TowerManager.TowerPoint.spawnTrue.transform.position = new Vector3(hit.transform.position.x , hit.transform.position.y, hit.transform.position.z - 1 );  
			// towerTexture must have an entry for each tower index 0 to 3.
			OS_ProcessorStatic.TowerManager.TowerPoint.spawnTower.GetComponent<Renderer>().material.mainTexture = towerTexture[towerNumber];
			
		
		
	}
	
	
	//-------------------------------------------------- Double Time Control ------------------------------------------------------
	//Start/Stop double speed
	public void DoubleTime ( int status ){
		
		// With no speed button, the call changes nothing, not even the game speed.
		if (!doubleTimeTrans) 
			return;
		
		// The previous speed is kept so the sound below plays only when the speed actually
		// changes.
		float timeScale0 = OS_GameplayClass.Time.timeScale;
			
		// Status 0 sets speed 2 and shows "2", status 1 sets speed 3 and shows "4", status 2 sets
		// speed 1 and shows "1". Any other status leaves the speed unchanged but still replays the
		// counter animation.
		if ( status == 0 ){
			OS_GameplayClass.Time.timeScale = 2;
			doubleTimeTrans.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f ,0.27f, 0.27f ) );
			doubleStatusActive = true;
			
			if (doubleTimeCounter )
				doubleTimeCounter.text = "2";
			
		}
		
		if ( status == 1 ){
			OS_GameplayClass.Time.timeScale = 3;
			doubleTimeTrans.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f ,0.1f, 0.1f ) );
			doubleStatusActive = true;
			
			if (doubleTimeCounter )
				doubleTimeCounter.text = "4";
			
		}
		
		if ( status == 2 ){
			OS_GameplayClass.Time.timeScale = 1;
			doubleTimeTrans.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f ,0.6f, 0.6f ) );
			doubleStatusActive = false;
			
			if (doubleTimeCounter )
				doubleTimeCounter.text = "1";
			
		}

		if ( doubleTimeCounter ){
			doubleTimeCounter.UpdateText();
			doubleTimeCounter.gameObject.GetComponent<Animator>().Play(0);
			// Passes speed * 0.25 + 0.75 with the clip: speed 1 gives 1.0, speed 2 gives 1.25,
			// speed 3 gives 1.5.
			if ( sfxManager2.upgrade && timeScale0 != OS_GameplayClass.Time.timeScale ){
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play (sfxManager2.upgrade, OS_GameplayClass.Time.timeScale * 0.25f + 0.75f );
			}

		}
	}

	#region Game Spawn Controller

	//-------------------------------------------------- Earn Point Time Manager ------------------------------------------------------
	//Show earn points number with effect near battle start trap [START]
	private IEnumerator EarnPointsTime( int earnID , int pointID ){
		
		
		// A positive award shows "+N" on that spawnpoint with a sound; zero or less only plays the
		// wave-start sound, and the root is still hidden afterwards.
		if ( pointID > 0 ){
			earnPoints[earnID].root.SetActive(true);
			earnPoints[earnID].pointCounter.text = "+" + pointID;
			OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager2.select);
		}else{
			OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.startWave);
		}
		
		// WaitForSeconds uses Unity's scaled time, so the popup stays visible while the game is
		// paused.
		yield return new WaitForSeconds( 1.5f );
		
		earnPoints[earnID].root.SetActive(false);
		
	}

	//-------------------------------------------------- Start Wave Spawn from Spawnpoint ------------------------------------------------------
	//Spawn enemys on click were bomb
	private void Spawnpoint_Start( int earnID ){

		// Starting a wave in mode 4 and above removes the restart button right away.
		if (restartHUD && OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID >= 4 ){
			restartHUD.SetActive(false);
		}

		// spawnSuccessfully is true only after the previous wave has finished spawning, or after a
		// save-me. Starting then pays out the earn points and restarts the timer; the first wave
		// of a scene pays nothing.
		if (spawnSuccessfully == true){
			int getEpoint = OS_GameplayClass.Upgrade.Waves.GetEarnPoint();
			OS_ListScores.SetGlobalLvlScore( getEpoint );
			OS_GameplayClass.Upgrade.Waves.RestartEarnTimer();
			StartCoroutine(EarnPointsTime(earnID, getEpoint));
		}else{
			OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.startWave);
		}

		StopCoroutine("StepToEnemySpawn");
		
		// Clearing both flags stops Update from offering or auto-starting another wave until this
		// one has spawned.
		spawnSuccessfully = false;
		OS_GameplayClass.Upgrade.Waves.finishWave = false;

		startSpawnpoint[0].SetActive(false);
		if (startSpawnpoint[1]){
			startSpawnpoint[1].SetActive(false);
		}

		// Advances the wave but never past the total: at 10 of 10 it stays 10.
		int wavCh = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") ;
		wavCh++;

		int wavCh2 = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves") ;
		if (wavCh >= wavCh2)
			wavCh = wavCh2;

		OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", wavCh.ToString()); 
		
		OS_GameplayClass.Upgrade.Waves.NextWavesEvent(wavCh);

		// StepToEnemySpawn parses this wave's block and spawns it, and sets spawnSuccessfully when
		// it finishes.
		StartCoroutine(StepToEnemySpawn());

		RemoveRestart();
	}

	#endregion

	#endregion

	#region Global GameSpawn

	/// <summary>
	/// Returns false when the enemy id is on the list for the mode: 0 {10, 14, 17, 18, 20, 24}, 1
	/// {5, 6}, 2 {16, 22}, 3 {8, 15}, 4 {13}. Any other mode always returns true. Mode 0 shields
	/// rows from GetAutoEnemiesGroup, and mode 1 guards the rows GetChallengeStrings inserts.
	/// </summary>
	public bool BlockSpecialEnemies 	( int enemyTypeEx, int mode ){
		
		bool active = true;
		
		if ( mode == 0 ){
			
			if ( enemyTypeEx == 10 || enemyTypeEx == 14 || enemyTypeEx == 17 ||
				enemyTypeEx == 18 || enemyTypeEx == 20 || enemyTypeEx == 24 ) {
				active = false;
			}
		}
		
		if ( mode == 1 ){
			
			if ( enemyTypeEx == 5 || enemyTypeEx == 6 ) {
				active = false;
			}
		}

		if ( mode == 2 ){
			
			if ( enemyTypeEx == 22 || enemyTypeEx == 16 ) {
				active = false;
			}
		}

		if ( mode == 3 ){
			
			if ( enemyTypeEx == 8 || enemyTypeEx == 15 ) {
				active = false;
			}
		}

		if ( mode == 4 ){
			
			if ( enemyTypeEx == 13 ) {
				active = false;
			}
		}
		
		return active;

	}

	/// <summary>
	/// Reads id, group size and delay from the row, plus path and boss fields when the row is long
	/// enough. Unless the id is blocked, the upgrade code rewrites them, and the five numbers are
	/// encoded again. An unknown code, or a blocked id, only re-encodes the parsed values, with a
	/// missing path or boss written as 0.
	/// </summary>
	public string GetAutoEnemiesGroup ( string enyChall, int upgrade, int pID ) {

		string modifyEnemyGroup = string.Empty;
		
		int enemyID = OS_GameplayClass.Upgrade.GetLineIntTwo(enyChall, 1);
		int enemyGroup = OS_GameplayClass.Upgrade.GetLineIntTwo(enyChall, 2);
		int enemyDelay = OS_GameplayClass.Upgrade.GetLineIntTwo( enyChall, 3 );
		int enemyPathID = 0;
		int enemyBossNumber = 0;

		// Rows longer than 6 characters are treated as carrying a path field, and rows longer than
		// 8 as also carrying a boss field.
		if ( enyChall.Length > 6 ){
			enemyPathID = OS_GameplayClass.Upgrade.GetLineIntTwo( enyChall, 4 );
			if ( enyChall.Length > 8 ){
				enemyBossNumber = OS_GameplayClass.Upgrade.GetLineIntTwo( enyChall, 5 );
			}
		}

		if ( BlockSpecialEnemies( enemyID, 0 ) ) {

		// Most codes swap the id between two values depending on the current one. For code 1, id 4
		// becomes 3 and any other id becomes 4; the group is 6 with delay 10, path 11 and no boss
		// field value. StepToEnemySpawn splits path 11 between paths 0 and 1.
		if (upgrade == 1){


			if ( enemyID == 4 ){
				enemyID = 3;
			}else{
				enemyID = 4;
			}

			enemyGroup = 6;
			enemyDelay = 10;
			enemyPathID = 11; 
			enemyBossNumber = 0;

		}

		// Code 2 alternates between 4 and 9 and makes a dense group of 20 with delay 1 and boss
		// value 1.
		if (upgrade == 2){

			if ( enemyID == 4 ){ enemyID = 9; }else{ enemyID = 4; }
			
			enemyGroup = 20; 
			enemyDelay = 1;
			enemyPathID = 11; 
			enemyBossNumber = 1;
		
		}
		
		// Codes 3 to 15 alternate between ids 11 and 12, 12 and 22, or 12 and 21. Within each set
		// the size, delay and boss values change from code to code.
		if (upgrade == 3){


			if ( enemyID == 11 ){
				enemyID = 12;
			}else{
				enemyID = 11;
			}
			
			enemyGroup = 6; 
			enemyDelay = 10;
			enemyPathID = 11;
			enemyBossNumber = 0;

		}

		if (upgrade == 4){
			
			
			if ( enemyID == 11 ){
				enemyID = 12;
			}else{
				enemyID = 11;
			}
			
			enemyGroup = 6; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 0;

		}

			if (upgrade == 5){
			
			
			if ( enemyID == 11 ){
				enemyID = 12;
			}else{
				enemyID = 11;
			}
				
				enemyGroup = 8; 
				enemyDelay = 1;
				enemyPathID = 11;
				enemyBossNumber = 2;
			
		}

		if (upgrade == 6){
			
			
			if ( enemyID == 11 ){
				enemyID = 12;
			}else{
				enemyID = 11;
			}
			
			enemyGroup = 18; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 0;

		}

		if (upgrade == 7){
			
			
			if ( enemyID == 12 ){
				enemyID = 22;
			}else{
				enemyID = 12;
			}
			
			enemyGroup = 6; 
			enemyDelay = 10;
			enemyPathID = 11;
			enemyBossNumber = 0;
 
		}

		if (upgrade == 8){
			
			
			if ( enemyID == 12 ){
				enemyID = 22;
			}else{
				enemyID = 12;
			}
			
			enemyGroup = 8; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 2;

		}

		if (upgrade == 9){
			
			
			if ( enemyID == 12 ){
				enemyID = 22;
			}else{
				enemyID = 12;
			}
			
			enemyGroup = 18; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 0;

		}

		if (upgrade == 10){
			
			
			if ( enemyID == 22 ){
				enemyID = 12;
			}else{
				enemyID = 22;
			}
			
			enemyGroup = 6; 
			enemyDelay = 10;
			enemyPathID = 11;
			enemyBossNumber = 0;

		}

		if (upgrade == 11){
			
			
			if ( enemyID == 22 ){
				enemyID = 12;
			}else{
				enemyID = 22;
			}
			
			enemyGroup = 8; 
			enemyDelay = 1;
			enemyPathID = 11;
			enemyBossNumber = 2;

		}

		if (upgrade == 12){
			
			
			if ( enemyID == 22 ){
				enemyID = 12;
			}else{
				enemyID = 22;
			}
			
			enemyGroup = 18; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 0;

		}

		if (upgrade == 13){
			
			
			if ( enemyID == 21 ){
				enemyID = 12;
			}else{
				enemyID = 21;
			}
			
			enemyGroup = 8; 
			enemyDelay = 10;
			enemyPathID = 11;
			enemyBossNumber = 2;

		}

		if (upgrade == 14){
			
			
			if ( enemyID == 21 ){
				enemyID = 12;
			}else{
				enemyID = 21;
			}
			
			enemyGroup = 8; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;

		}

		if (upgrade == 15){
			
			
			if ( enemyID == 21 ){
				enemyID = 12;
			}else{
				enemyID = 21;
			}
			
			enemyGroup = 14; 
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 3;

		}

		// Codes 16 to 18 alternate between ids 6 and 8 in groups of 2; only the boss value
		// changes: 0, 2, 4.
		if ( upgrade == 16){


			if ( enemyID == 6 ){
				enemyID = 8;
			}else{
				enemyID = 6;
			}
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 0;
		
		}

		if ( upgrade == 17 ){
			
			
			if ( enemyID == 6 ){
				enemyID = 8;
			}else{
				enemyID = 6;
			}
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}


		if ( upgrade == 18 ){
			
			
			if ( enemyID == 6 ){
				enemyID = 8;
			}else{
				enemyID = 6;
			}
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 4;
		
		}

		// Codes 19 to 25 set a fixed id (5, or 6 for codes 22 and 23) instead of alternating.
		if ( upgrade == 19 ){
			
			
			enemyID = 5;

			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
			
		}


		if ( upgrade == 20 ){
			
			
			enemyID = 5;
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 3;
			
		}

		
		if ( upgrade == 21 ){
			
			
			enemyID = 5;
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 5;
			
		}

		if ( upgrade == 22 ){
			
			
			enemyID = 6;
			
			enemyGroup = 10; 
			enemyDelay = 1;
			enemyPathID = 11;
			enemyBossNumber = 3;
			
		}

		if ( upgrade == 23 ){
			
			enemyID = 6;
			
			enemyGroup = 10; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 2;
			
		}

		if ( upgrade == 24){
			
			
			enemyID = 5;
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
			
		}

		if ( upgrade == 25 ){
			
			
			enemyID = 5;
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 4;
			
		}

		
		// Codes 26 to 28 alternate between 8 and 15, with group size and boss value growing
		// together.
		if ( upgrade == 26){


		if ( enemyID == 8 ){
				enemyID = 15;
			}else{
				enemyID = 8;
			}
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 0;
		
		}

		if ( upgrade == 27 ){
			
			
			if ( enemyID == 8 ){
				enemyID = 15;
			}else{
				enemyID = 8;
			}
			
			enemyGroup = 3; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}

		if ( upgrade == 28 ){
			
			
			if ( enemyID == 8 ){
				enemyID = 15;
			}else{
				enemyID = 8;
			}
			
			enemyGroup = 4; 
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 4;
		
		}



		// Codes 29 to 31 alternate between 15 and 13 with rising boss values.
		if ( upgrade == 29){
			
			
			if ( enemyID == 15 ){
				enemyID = 13;
			}else{
				enemyID = 15;
			}
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 0;
		
		}


		if ( upgrade == 30 ){
			
			
			if ( enemyID == 15 ){
				enemyID = 13;
			}else{
				enemyID = 15;
			}
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}


		if ( upgrade == 31 ){
			
			
			if ( enemyID == 15 ){
				enemyID = 13;
			}else{
				enemyID = 15;
			}
			
			enemyGroup = 2; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 4;
		
		}	

		// Codes 32 to 34 alternate between 9 and 7 in groups of 4.
		if ( upgrade == 32){
			
			
			if ( enemyID == 9 ){
				enemyID = 7;
			}else{
				enemyID = 9;
			}
			
			enemyGroup = 4; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 0;
		
		}

		if ( upgrade == 33 ){
			
			
			if ( enemyID == 9 ){
				enemyID = 7;
			}else{
				enemyID = 9;
			}
			
			enemyGroup = 4; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}

		if ( upgrade == 34 ){
			
			
			if ( enemyID == 9 ){
				enemyID = 7;
			}else{
				enemyID = 9;
			}
			
			enemyGroup = 4; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 4;
		
		}	
	


		// Codes 35 to 38 alternate between 19 and 21.
		if ( upgrade == 35){
			
			
			if ( enemyID == 19 ){
				enemyID = 21;
			}else{
				enemyID = 19;
			}
			
			enemyGroup = 8; 
			enemyDelay = 10;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}



		if ( upgrade == 36 ){
			
			
			if ( enemyID == 19 ){
				enemyID = 21;
			}else{
				enemyID = 19;
			}
			
			enemyGroup = 8; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}


		if ( upgrade == 37 ){
			
			
			if ( enemyID == 19 ){
				enemyID = 21;
			}else{
				enemyID = 19;
			}
			
			enemyGroup = 14; 
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 3;
		
		}


		if ( upgrade == 38 ){
			
			
			if ( enemyID == 19 ){
				enemyID = 21;
			}else{
				enemyID = 19;
			}
			
			enemyGroup = 14; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 4;
		
		}


		// Codes 39 and 40 alternate between 4 and 3 like code 1, but with shorter delays and boss
		// value 2.
		if ( upgrade == 39){
			
			
			if ( enemyID == 4 ){
				enemyID = 3;
			}else{
				enemyID = 4;
			}
			
			enemyGroup = 6; 
			enemyDelay = 1;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}
		
		
		if ( upgrade == 40 ){
			
			
			if ( enemyID == 4 ){
				enemyID = 3;
			}else{
				enemyID = 4;
			}
			
			enemyGroup = 6; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}

		//Upgrade Group Count

		if ( upgrade == 41 ){

			// Codes 41 to 46 keep the id and enlarge the existing group: a group of 5 under code
			// 44 becomes 11. Delay becomes 8 and path 11.
			enemyGroup += 2;
			enemyDelay = 8;
			enemyPathID = 11;

		}


		if ( upgrade == 42 ){
			
			
			enemyGroup += 3;
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 2;

		}

		if ( upgrade == 43 ){
			
			
			enemyGroup += 4;
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 2;

		}

				if ( upgrade == 44 ){
			
			
			enemyGroup += 6;
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 2;

		}

		if ( upgrade == 45 ){
			
			
			enemyGroup += 3;
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 4;

		}

		if ( upgrade == 46 ){
			
			
			enemyGroup += 4;
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 5;

		}

		if ( upgrade == 47 ){
			
			// Codes 47 and 48 change only the group size; delay, path and boss keep their parsed
			// values.
			enemyGroup += 2;
		}

		if ( upgrade == 48 ){
			
			enemyGroup += 4;
			
		}

		//New Upgrades

		if ( upgrade == 49){
			// Codes 49 to 54 enlarge the group and set the delay, the boss value or both; the path
			// keeps its parsed value.
			enemyGroup += 2;
			
			enemyDelay = 8;
			
		}

		if ( upgrade == 50 ){
			
			enemyGroup += 4;
			
			enemyDelay = 8;
			
		}


		if ( upgrade == 51 ){
			
			enemyGroup += 2;
			
			enemyBossNumber = 2;
			
		}

		if ( upgrade == 52 ){
			
			enemyGroup += 4;
			
			enemyBossNumber = 3;
			
		}

		if ( upgrade == 53 ){
			
			enemyGroup += 2;
			enemyDelay = 8;
			enemyBossNumber = 2;
			
		}

		if ( upgrade == 54 ){
			
			enemyGroup += 4;
			enemyDelay = 8;
			
			enemyBossNumber = 2;
			
		}

		//Ghost upgrades

		if ( upgrade == 60 ){
			
			
			// Codes 60 to 63 swap 13 for 16 and anything else for 13; codes 64 to 67 do the
			// reverse with the same size and delay steps.
			if ( enemyID == 13 ){
				enemyID = 16;
			}else{
				enemyID = 13;
			}
			
			enemyGroup = 2; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 0;
		
		}


		if ( upgrade == 61 ){
			
			
			if ( enemyID == 13 ){
				enemyID = 16;
			}else{
				enemyID = 13;
			}
			
			enemyGroup = 4; 
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}

		if ( upgrade == 62 ){
			
			
			if ( enemyID == 13 ){
				enemyID = 16;
			}else{
				enemyID = 13;
			}
			
			enemyGroup = 4; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}

		if ( upgrade == 63 ){
			
			
			if ( enemyID == 13 ){
				enemyID = 16;
			}else{
				enemyID = 13;
			}
			
			enemyGroup = 8; 
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 4;
		
		}



		if ( upgrade == 64){
			
			
			if ( enemyID == 16 ){
				enemyID = 13;
			}else{
				enemyID = 16;
			}
			
			enemyGroup = 2; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 0;
		
		}


		if ( upgrade == 65 ){
			
			
			if ( enemyID == 16 ){
				enemyID = 13;
			}else{
				enemyID = 16;
			}
			
			enemyGroup = 4; 
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}


		if ( upgrade == 66 ){
			
			
			if ( enemyID == 16 ){
				enemyID = 13;
			}else{
				enemyID = 16;
			}
			
			enemyGroup = 4; 
			enemyDelay = 5;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}

		if ( upgrade == 67 ){
			
			
			if ( enemyID == 16 ){
				enemyID = 13;
			}else{
				enemyID = 16;
			}
			
			enemyGroup = 8; 
			enemyDelay = 8;
			enemyPathID = 11;
			enemyBossNumber = 4;
		
		}


		//lightning
		if ( upgrade == 70 ){
			
			
			// Codes 70 to 72 choose by the parity of pID, not by the current id: even gives 2, odd
			// gives 3.
			if ( OS_GameplayClass.IsEven ( pID ) == true ){
				enemyID = 2;
			}else{
				enemyID = 3;
			}
			
			enemyGroup = 8; 
			enemyDelay = 10;
			enemyPathID = 11;
			enemyBossNumber = 0;
		
		}




		if ( upgrade == 71 ){
			
			
			if ( OS_GameplayClass.IsEven ( pID ) == true ){
				enemyID = 2;
			}else{
				enemyID = 3;
			}
			
			enemyGroup = 8; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 1;
		
		}

		if ( upgrade == 72 ){
			
			
			if ( OS_GameplayClass.IsEven ( pID ) == true ){
				enemyID = 2;
			}else{
				enemyID = 3;
			}
			
			enemyGroup = 16; 
			enemyDelay = 3;
			enemyPathID = 11;
			enemyBossNumber = 2;
		
		}


		}

		// The fields are joined in the fixed order id, group, delay, path, boss, which
		// GetLineIntTwo reads back as fields 1 to 5.
		modifyEnemyGroup = OS_GameplayClass.Upgrade.GetNumberOnString (enemyID) + OS_GameplayClass.Upgrade.GetNumberOnString (enemyGroup) + OS_GameplayClass.Upgrade.GetNumberOnString (enemyDelay) +
		OS_GameplayClass.Upgrade.GetNumberOnString (enemyPathID) + OS_GameplayClass.Upgrade.GetNumberOnString (enemyBossNumber);

		//parse Group
		
		return modifyEnemyGroup;

	}

	#region Most Important Functions
	//-------------------------------------------------- Get String From Challenge On Waves ------------------------------------------------------
	void GetChallengeStrings (string strText){

		// When the extra-enemies upgrade is active, the code used for this wave is the entry at
		// CurrentWave - 1, never below 0: wave 1 and wave 0 both use entry 0, and wave 5 uses
		// entry 4.
		bool eleSupport = OS_GameplayClass.Upgrade.EnemyChallenge.GetExtraEnemiesUpgradeActive();
		int extraEnemies = 0;

		if (eleSupport == true ){

			extraEnemies = OS_GameplayClass.Upgrade.EnemyChallenge.extraEnemiesUpgrade[Mathf.Max(0,OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") - 1)];

		}

		// Built only from the first text passed in; later calls ignore strText and keep reading
		// the same reader.
		if ((object)strReader == null)
			strReader = new StringReader (strText);

		// The block's first line is only checked for null. At the end of the text the method
		// returns early, and challengeIDs keeps the previous wave's groups for StepToEnemySpawn to
		// spawn again.
		string line = strReader.ReadLine();
		string line2 = string.Empty ;

		if (line == null) {
			return;
		}

		line2 = strReader.ReadLine ();
		// The second line of each block must have the form "Groups Number = [n]".
		challengeNumber 	= GetLineInt ( line2.ToString() , "Groups Number = [" );
		challengeIDs 		= new challengeMode[challengeNumber+1];

		int eLenSupport		= 0;
		int eLenSupport2	= 0;

		// For levels flagged to start easy, wave 1 runs at half enemy HP; the first later wave
		// sets the factor back to 1 and clears the flag.
		if (OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHPEasyFirstLevel == true){
			if (OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") <= 1 ){
				OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHP = 0.5f;
			}else{
				OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHP = 1f;
				OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHPEasyFirstLevel = false ;
				OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHPEasyFirstLevelIsDone = true ;
			}
		}

		// From wave 2 on, every parse adds the per-wave percentage without resetting it, so after
		// the easy start wave 2 runs at 1 + p and wave 3 at 1 + 2p.
		if (OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") > 1){
			OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHP += OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalEnemiesHPAnyWavePercent;
		}

		for (int i = 0; i < challengeNumber; i++) {
			
			// One row is read per group; the rewrites below replace line2 before it is parsed into
			// challengeIDs[i].
			line2 = strReader.ReadLine();
			
			if (eleSupport == true ){
				
				eLenSupport ++;

				int enemyIDcount 		= OS_GameplayClass.Upgrade.GetLineIntTwo (line2, 1);
				int enemyGroupcount 	= OS_GameplayClass.Upgrade.GetLineIntTwo (line2, 2);
				int enemyDelaycount 	= OS_GameplayClass.Upgrade.GetLineIntTwo (line2, 3);

				// eLenSupport counts rows since the last auto-group rewrite. It exceeds 3 at i = 3
				// and at i = 4, and since the even i = 4 resets it, rows 4, 8, 12 and so on are
				// rewritten through GetAutoEnemiesGroup with an increasing pID.
				if ( eLenSupport > 3 ){

					if ( OS_GameplayClass.IsEven ( i ) == true && i > 0 ){

						eLenSupport2 ++;
						line2 = GetAutoEnemiesGroup(line2.ToString()  , extraEnemies, eLenSupport2 );

						eLenSupport = 0;
					}
				
					//Support last wave and step sho level difficult++
					if ( OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") >= ( 16  + bossCounterOnWavesRow) ){

						bossCounterOnWaves += 1;

						if ( OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") <= 23 ){
							bossCounterOnWavesRow += 2;
						}else{
							bossCounterOnWavesRow += 1;
						}

						// The boss count picks a fixed row. Counts above 7 share one row, but
						// count 12 and counts above 12 are overwritten afterwards by the later
						// checks.
						if ( bossCounterOnWaves == 1) {

							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 20 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );

						}

						if (bossCounterOnWaves == 2){

							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 10 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );

						}

						if (bossCounterOnWaves == 3){

							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );

						}

						if (bossCounterOnWaves == 4){
							
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
							
						}

						if (bossCounterOnWaves == 5){
							
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 24 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
							
						}

						if (bossCounterOnWaves == 6){
							
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 24 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
							
						}

						if (bossCounterOnWaves == 7){
							
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 17 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
							
						}

						if (bossCounterOnWaves > 7){
							
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 17 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
							
						}

						if (bossCounterOnWaves == 12){
							
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 18 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
							
						}

						if (bossCounterOnWaves > 12){
							
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 18 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
							
						}

						// Past wave 19, each boss trigger also adds 0.25 to the enemy HP factor,
						// which keeps growing over later waves.
						if ( OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") > 19 ){

							OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHP += 0.25f;

						}

					}
					
				}else{
					
					// Short rows get path 11 appended when the scene has two paths; the id, size
					// and delay were already read from the unmodified row.
					if (line2.Length < 7 && OS_GameplayClass.EnemyPathManager.twoPathsSupport == true){
						line2 +="11";
					}


					// Codes 55 and 56 rewrite every row handled here, adding 2 or 3 enemies to the
					// group and forcing path 11 and boss value 2.
					if (extraEnemies == 55){
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( enemyIDcount ) + OS_GameplayClass.Upgrade.GetNumberOnString ( enemyGroupcount + 2) + OS_GameplayClass.Upgrade.GetNumberOnString ( enemyDelaycount ) +
							OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}

					if (extraEnemies == 56){
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( enemyIDcount ) + OS_GameplayClass.Upgrade.GetNumberOnString ( enemyGroupcount + 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( enemyDelaycount ) +
							OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ); 
					}


					// From level 4 on, two fixed rows can replace groups after index 3. With 20
					// groups, challengeNumber / 4 and / 2 give rows 5 and 10; both fall in this
					// branch, so both are replaced when the original id passes the mode-1 block.
					if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") > 3 && i > 3 ){
						
						if (extraEnemies <= 40 ){
							if ( i == challengeNumber/4 && challengeNumber > 9 && OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") > 3 && BlockSpecialEnemies( enemyIDcount, 1) ){
								line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 6 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
							}
							
							if ( i == challengeNumber/2 && challengeNumber > 10 && OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") > 3 && BlockSpecialEnemies( enemyIDcount , 1) ){
								line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 );
							}
						}
					}
				}				

				// These stage rows go at fractions of the group count, whichever branch ran.
				// challengeNumber / 3 is integer division before rounding, while / 1.75f is real
				// division: with 10 groups, stages 4 to 11 touch rows 2, 3, 5 and 6. When
				// positions coincide, the later check wins.
				if ( bossCounterOnWaves == 2 ){


						if ( i == (int)Mathf.RoundToInt( challengeNumber / 3 ) ) {
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 20 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
						}

						if ( i == (int)Mathf.RoundToInt( challengeNumber / 2 ) ) {
							line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
						}
					
				}

				if ( bossCounterOnWaves == 3 ){
					
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 3 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 2 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 20 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
				}

				if ( bossCounterOnWaves == 4 || bossCounterOnWaves == 5 ){
					
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 4 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 10 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}

					if ( i == (int)Mathf.RoundToInt( challengeNumber / 3 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 2 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 20 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}

					if ( i == (int)Mathf.RoundToInt( challengeNumber / 1.75f ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
					}
					
				}

				if ( bossCounterOnWaves == 6 || bossCounterOnWaves == 7 ){
					

					if ( i == (int)Mathf.RoundToInt( challengeNumber / 4 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 10 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 3 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 2 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 20 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 4 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 1.75f ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 0 );
					}
				}



				if ( bossCounterOnWaves == 8 || bossCounterOnWaves == 9 ){
					
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 4 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 3 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 10 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 2 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 20 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 1.75f ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
				}

				if ( bossCounterOnWaves == 10 || bossCounterOnWaves == 11 ){


					if ( i == (int)Mathf.RoundToInt( challengeNumber / 4 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 24 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 3 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 20 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 6 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 2 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 10 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 1.75f ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 14 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}

				}

				if ( bossCounterOnWaves > 12 ){

					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 4 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 24 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 3 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 10 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 6 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 2 ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 20 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 5 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 3 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
					
					if ( i == (int)Mathf.RoundToInt( challengeNumber / 1.75f ) ) {
						line2 = OS_GameplayClass.Upgrade.GetNumberOnString ( 18 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 1 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 11 ) + OS_GameplayClass.Upgrade.GetNumberOnString ( 2 );
					}
					
				}

			}

				//create handler lic current wave
				challengeIDs[i] = new challengeMode();
				// GetLineIntTwo reads fields by position: 1 is the enemy type, 2 the group size, 3
				// the spawn delay.
				challengeIDs[i].enemyTypeEx 			= OS_GameplayClass.Upgrade.GetLineIntTwo (line2.ToString() , 1);
				challengeIDs[i].totalEnemiesInGroup 	= OS_GameplayClass.Upgrade.GetLineIntTwo (line2.ToString() , 2);
				challengeIDs[i].upgradeTime 			= OS_GameplayClass.Upgrade.GetLineIntTwo (line2.ToString() , 3);

				if (line2.Length > 6){
					challengeIDs[i].pathID 				= OS_GameplayClass.Upgrade.GetLineIntTwo (line2.ToString() , 4);

					// On a scene without path B, path-11 groups are halved with integer division
					// (7 becomes 3), and every group is sent down path 0.
					if (OS_GameplayClass.EnemyPathManager.rootPathsB == null){
						if ( challengeIDs[i].pathID == 11 ){

							int ModifyEnemyCount = challengeIDs[i].totalEnemiesInGroup / 2;
							challengeIDs[i].totalEnemiesInGroup = ModifyEnemyCount;

						}
						challengeIDs[i].pathID 		= 0;
					}

					if (line2.Length > 8){
						// A boss field above 1 is raised by addEnemyHPOnChallenges and then
						// clamped at 0. Level modes 1 and 2 (and below) ignore it and store 0.
						float factorEnemyHP 					= ( OS_GameplayClass.Upgrade.GetLineIntTwo (line2.ToString() , 5) );
						if (factorEnemyHP > 1f){
							factorEnemyHP += OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.addEnemyHPOnChallenges;
						}
						challengeIDs[i].enemyUpgradeType = Mathf.Max(0, factorEnemyHP);

						if ( OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID <= 2 ){
							challengeIDs[i].enemyUpgradeType = 0;
						}

					}else{
						// Rows without a boss field still get the global challenge HP bonus,
						// clamped at 0.
						challengeIDs[i].enemyUpgradeType = Mathf.Max(0, OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.addEnemyHPOnChallenges);
					}

				}else{
					challengeIDs[i].enemyUpgradeType 	= Mathf.Max(0, OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.addEnemyHPOnChallenges);
				}

			
		}
		// Resets the offset used by SetAlgorithmEnemySpawen_EnemyType, so base indices apply.
		enemyTypeNumber 	= 1;
		// Consumes the line that closes the block, so the next call starts at the next block's
		// first line.
		line2 = strReader.ReadLine();

	}

	void GetChallengeStringsFake (string strText){

		// Stays 0 during the scan and is overwritten below with the final result.
		earnpointOnPaths = 0;

		// Reads only the first block of the text it is given, without touching strReader.
		if ((object)strReaderFake == null)
			strReaderFake = new StringReader (strText);
		
		string line = strReaderFake.ReadLine();
		string line2 = string.Empty ;
		
		if (line == null) {
			return;
		}

		line2 = strReaderFake.ReadLine ();
		int challengeNumber2 	= GetLineInt ( line2.ToString() , "Groups Number = [" );

		int tempPath		= 0;
		int eLenSupport		= 0;
		int eLenSupport2	= 0;

		// Counts path-0 and path-1 rows. A path-11 row sets both counters to 11, so both count as
		// used; rows without a path field are ignored.
		for (int i = 0; i < challengeNumber2; i++) {

			line2 = strReaderFake.ReadLine();


			if (line2.Length > 6){
					tempPath = OS_GameplayClass.Upgrade.GetLineIntTwo (line2.ToString() , 4);

					if ( tempPath == 0 ){
						eLenSupport++;
					}

					if ( tempPath == 1 ){
						eLenSupport2++;
					}

					if ( tempPath == 11 ){
						eLenSupport = 11;
						eLenSupport2 = 11;
					}

			}
		}

		// Both counters nonzero gives 11. No path-0 rows gives 1, and no path-1 rows gives 0; with
		// neither, the second check wins and the result is 0. Paths 0, 0, 1 give 2 and 1, so 11.
		earnpointOnPaths = 11;

		if ( eLenSupport == 0 ){
			earnpointOnPaths = 1;
		}

		if ( eLenSupport2 == 0 ){
			earnpointOnPaths = 0;
		}

		Debug.Log( challengeNumber2 + " , " + eLenSupport + " , " + eLenSupport2 + " , " + earnpointOnPaths);

		line2 = strReaderFake.ReadLine();

	}
	

	
	//-------------------------------------------------- Shedule upgrade and get all needed groups ------------------------------------------------------
	IEnumerator StepToEnemySpawn(){
		
		// A wave started after the level ended does nothing.
		if (OS_GameplayClass.levelIsCompleted == true)
			yield break;
		
		int getAllCount = 0;
		// The mode is read once, so the single-path rerouting below keeps the mode this wave
		// started with.
		int selectLevelModeID = OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID;

		yield return new WaitForEndOfFrame();

		// After a save-me, parsing is skipped once, so the same groups spawn again.
		if (OS_GameplayClass.SaveMeEnableForChallenges == false ){
			
			if (OS_GameplayClass.Challenges.challengeText) {
				
				GetChallengeStrings (OS_GameplayClass.Challenges.challengeText.text);
				
			}else{
				
				GetChallengeStrings (OS_GameplayClass.Challenges.challengeSpecialText);
				
			}

		}

		yield return new WaitForEndOfFrame();

		// Cleared only after the parse step, so the save-me skip applies to exactly one wave. The
		// groups below are built from Length - 1 entries, which equals challengeNumber because of
		// the spare slot.
		OS_GameplayClass.SaveMeEnableForChallenges = false;
		
		//Group Call List
		//enemy, enemycount, delayspawner
		EnemyTypes[] enemyLvlDif = OS_GameplayClass.Upgrade.EnemyChallenge.GetEnemyGroups ( challengeIDs.Length - 1 , challengeIDs ) ;
		GameObject enemyPrefab = null;

		//Path ID
		int pathID = -1;
		// Set when an enemy of the group is skipped on a single-path scene. It then suppresses
		// that group's end delay and the next group's start delay.
		bool conWave = false;

		for (int i = 0; i < enemyLvlDif.Length; i++) {

			// Every await point checks levelIsCompleted, so a finished level stops spawning within
			// a frame.
			if (OS_GameplayClass.levelIsCompleted == true)
				yield break;
			
			yield return new WaitForEndOfFrame();

			// With enemySpawnCounter at 1, the store holds enemyTypeCount + 1 slots, one more than
			// the loop fills.
			enemyLvlDif[i].enemyTypeStore 		= new GameObject[enemyLvlDif[i].enemyTypeCount + 1 + ( enemySpawnCounter - 1)] ;

			//First group Chec
			if (enemyLvlDif[i].firstStartDelay > 0 && conWave == false ) {
				// Delays are divided by the game speed: 4 s at speed 2 waits 2 s. WaitForSeconds
				// also stops while Unity's time scale is 0.
				yield return new WaitForSeconds( enemyLvlDif[i].firstStartDelay / OS_GameplayClass.Time.timeScale ) ;
			}

			conWave = false;
			
			for (int a = 0; a < enemyLvlDif[i].enemyTypeCount + ( enemySpawnCounter - 1) ;a++){

				if (OS_GameplayClass.levelIsCompleted == true)
					yield break;
				
				// Group i reads challengeIDs[i], so GetEnemyGroups has to return the groups in
				// challenge order.
				pathID = challengeIDs[i].pathID;
				
				// Path 11 alternates by enemy index: enemy 0 uses path 0, enemy 1 path 1, enemy 2
				// path 0, and so on.
				if ( pathID == 11 ){
					
					if (OS_GameplayClass.IsEven(a) == true ){
						pathID = 0;
					}else{
						pathID = 1;
					}
					
				}

				//No Decimal demo boss can be use on gift challenges
				if ( spawnpointTrans[1] == null ){
					
					// Without a second spawnpoint, mode 2 sends such enemies down path 0; any
					// other mode skips them with no spawn gap.
					if ( pathID > 0 ) {

						if ( selectLevelModeID == 2 ) {

							pathID = 0;
							conWave = false;
							
						}else{

							conWave = true;
							continue;

						}
						
					}
					
				}else if(OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge == true ){
					
					// On generated challenge levels with two spawnpoints, every group alternates
					// paths by index, even groups marked path 0.
					if (OS_GameplayClass.IsEven ( a ) == true ){
						pathID = 0;
					}else{
						pathID = 1;
					}
					
				}

				// The store was recreated for this group above, so each slot is empty here and
				// each enemy is instantiated fresh.
				if (enemyLvlDif[i].enemyTypeStore [a] == null) {
					
					enemyPrefab = SetAlgorithmEnemySpawen_EnemyType ( enemyLvlDif, i );
					
					enemyLvlDif[i].enemyTypeStore [a] = Instantiate( enemyPrefab, spawnpointTrans[pathID].transform.position, spawnpointTrans[pathID].transform.rotation) as GameObject;

					int enemyID = enemyPrefab.GetComponent<EnemyScript>().enemyID;

					// The first time each enemy id spawns, any open info panels are destroyed and
					// a new one is created, passing enemyID - 1 as the display index.
					if ( fishesID[enemyID] ){

						fishesID[enemyID] = false;

						if (GameObject.Find("_NewItemsInfo")){
							Destroy(GameObject.Find("_NewItemsInfo"));
						}

						if (GameObject.Find("_NewItemsInfo_2")){
							Destroy(GameObject.Find("_NewItemsInfo_2"));
						}


						GameObject mGameInfo = (GameObject)Instantiate (makeingGameInfoSys);
						mGameInfo.name = makeingGameInfoSys.name;
						
						mGameInfo.GetComponent<InGameNewInfoFrame>().InfoDisplayOnGame ( enemyPrefab.name , enemyID-1 , OS_ProcessorStatic.Fonts.languageID, enemyID );

					}
					
					// Shifts the enemy along the spawnpoint's local x by SetStaticMovement(),
					// converted to world space, before parenting it to that spawnpoint.
					enemyLvlDif[i].enemyTypeStore [a].transform.position =  enemyLvlDif[i].enemyTypeStore [a].transform.TransformPoint (new Vector3 (OS_GameplayClass.EnemyPathManager.SetStaticMovement () , 0, 0));
					enemyLvlDif[i].enemyTypeStore [a].name = enemyPrefab.name + "_" + (a + 1);
					enemyLvlDif[i].enemyTypeStore [a].transform.parent = spawnpointTrans[pathID].transform;
					
				}

				enemyLvlDif[i].enemyTypeStore [a].GetComponent<PathScript>().pathID = pathID;
				
				Vector3 relativePos = new Vector3(); 
				// Every enemy, on any path, is turned so that its local up points at the first
				// waypoint of path A.
				relativePos = OS_GameplayClass.EnemyPathManager.rootPathsA[1].position - enemyLvlDif[i].enemyTypeStore [a].transform.position ;
				
				Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
				enemyLvlDif[i].enemyTypeStore [a].transform.rotation = rotation;
					
				enemyLvlDif[i].enemyTypeStore [a].SetActive(true);

				//Support Boss handler
				if ( enemyLvlDif[i].enemyTypeStore [a].GetComponent<EnemyScript>().enemyBossType == true ){
					enemyLvlDif[i].enemyTypeStore [a].GetComponent<HealthManager>().bossExtraHealthSupport = OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.bossExtraHealthSupport;
				}

				enemyLvlDif[i].enemyTypeStore [a].GetComponent<HealthManager>().respawnEnemy = false ;
				enemyLvlDif[i].enemyTypeStore [a].GetComponent<HealthManager>().respawnCount = 0 ;

				// A challenge HP value of 0 uses the group's extraHPCall; otherwise the challenge
				// value is used. Either way it is raised to at least 1, and RestartNPC runs after
				// these fields are set.
				if ( challengeIDs[i].enemyUpgradeType == 0f ){
					enemyLvlDif[i].enemyTypeStore [a].GetComponent<HealthManager>().extraHP = Mathf.Max ( 1 , enemyLvlDif[i].extraHPCall );
				}else{
					enemyLvlDif[i].enemyTypeStore [a].GetComponent<HealthManager>().extraHP = Mathf.Max ( 1 , challengeIDs[i].enemyUpgradeType );
				}
				enemyLvlDif[i].enemyTypeStore [a].GetComponent<HealthManager>().RestartNPC();

				getAllCount += 1;
				
				// The gap comes after enemies whose index is below count - 2, so the last two
				// spawn together: with 5 enemies, gaps follow enemies 0 to 2. Each gap is
				// max(0.25, delaySpawn + 0.39) / speed: delay 1 at speed 2 gives about 0.7 s.
				if ( enemyLvlDif[i].enemyTypeCount + (enemySpawnCounter - 1) > 1 &&
				    	a < enemyLvlDif[i].enemyTypeCount - 2){
					yield return new WaitForSeconds( Mathf.Max(0.25f, ( enemyLvlDif[i].delaySpawn - (spawnUpgradeTimer - 1)/2.55f) ) / OS_GameplayClass.Time.timeScale );
				}			
				
			}
			
			if (enemyLvlDif[i].endDelay > 0 && conWave == false ) {
				yield return new WaitForSeconds( enemyLvlDif[i].endDelay / OS_GameplayClass.Time.timeScale ) ;
			}

			// After the last group, modes below 4 wait (6 + wave - 1) / (level + sub-level - 1) /
			// speed: wave 5, level 2, sub-level 3 at speed 1 gives 10 / 4 = 2.5 s.
			if (i >= enemyLvlDif.Length - 1 && OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID < 4 ){

				float endTm = ( 6f + (OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") - 1) ) / (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel") - 1) / OS_GameplayClass.Time.timeScale ;

				yield return new WaitForSeconds( endTm );

			}
			
		}

		// Restarts the earn timer and sets spawnSuccessfully, so Update can offer or auto-start
		// the next wave.
		OS_GameplayClass.Upgrade.Waves.RestartEarnTimer();
		spawnSuccessfully = true;
		
	}
	
	//-------------------------------------------------- Algorithm for spawn enemy and make unique group ------------------------------------------------------
	
	public GameObject SetAlgorithmEnemySpawen_EnemyType (EnemyTypes[] enemyLvlDif, int groupID ) {
		
		// Maps the group's normal, wizard and boss enums to array indices. When more than one is
		// set, the boss choice overrides the wizard choice, which overrides the normal one,
		// because each later block assigns enemyPrefab again.
		GameObject enemyPrefab = null;
		
		int enemyEx = 0; int enemyTypeEx = 0; int enemyTypeBoss = 0;
		
		enemyNormalType 	enemyN = enemyNormalType.None ;
		enemyWizardType 	enemyW = enemyWizardType.None ;
		enemyBossType		enemyM = enemyBossType.None ;
		
		enemyN = enemyLvlDif[groupID].enemyNormal;
		enemyW = enemyLvlDif[groupID].enemyWizard;
		enemyM = enemyLvlDif[groupID].enemyBoss;
		
		//return null prefab
		if (enemyN == enemyNormalType.None && enemyW == enemyWizardType.None && enemyM == enemyBossType.None ) {
			return null;
		}
		
		//Normal Type List
		
		if (enemyN == enemyNormalType.SmallFish ) {
			// With enemyTypeNumber at 1 the added term is 0, so SmallFish through SmallMonster map
			// to 0 through 6 and Shark through NormalEnemy15 to the fixed 7 through 14.
			enemyEx = enemyTypeNumber - 1;
		}
		
		if (enemyN == enemyNormalType.BigFish ) {
			enemyEx = 1 + (enemyTypeNumber - 1);
		}

		if (enemyN == enemyNormalType.AngryFish ) {
			enemyEx = 2 + (enemyTypeNumber - 1);
		}

		if (enemyN == enemyNormalType.SmallOctapus ) {
			enemyEx = 3 + (enemyTypeNumber - 1);
		}

		if (enemyN == enemyNormalType.SmallWizard ) {
			enemyEx = 4 + (enemyTypeNumber - 1);
		}

		if (enemyN == enemyNormalType.BigMonster ) {
			enemyEx = 5 + (enemyTypeNumber - 1);
		}
		
		if (enemyN == enemyNormalType.SmallMonster ) {
			enemyEx = 6 + (enemyTypeNumber - 1);
		}
		
		if (enemyN == enemyNormalType.Shark ) {
			enemyEx = 7;
		}
		
		if (enemyN == enemyNormalType.BoughFloating ) {
			enemyEx = 8;
		}
		
		if (enemyN == enemyNormalType.BlackSmallFish ) {
			enemyEx = 9;
		}
		
		if (enemyN == enemyNormalType.FatMonster ) {
			enemyEx = 10;
		}
		
		if (enemyN == enemyNormalType.BakhtakFish ) {
			enemyEx = 11;
		}
		
		if (enemyN == enemyNormalType.NormalEnemy13 ) {
			enemyEx = 12;
		}
		
		if (enemyN == enemyNormalType.NormalEnemy14 ) {
			enemyEx = 13;
		}
		
		if (enemyN == enemyNormalType.NormalEnemy15 ) {
			enemyEx = 14;
		}
		
		//Wizard Type List
		
		if (enemyW == enemyWizardType.VanishFish ) {
			enemyTypeEx = enemyTypeNumber - 1;
		}
		
		if (enemyW == enemyWizardType.HealingFish ) {
			enemyTypeEx = 1;
		}
		
		if (enemyW == enemyWizardType.SpeedUpFish ) {
			enemyTypeEx = 2;
		}
		
		if (enemyW == enemyWizardType.RaiseSmallOctapus ) {
			enemyTypeEx = 3;
		}
		
		if (enemyW == enemyWizardType.HungryFish ) {
			enemyTypeEx = 4;
		}
		
		if (enemyW == enemyWizardType.WizardFish ) {
			enemyTypeEx = 5;
		}
		
		if (enemyW == enemyWizardType.BlackFish ) {
			enemyTypeEx = 6;
		}
		
		if (enemyW == enemyWizardType.WizardEnemy8 ) {
			enemyTypeEx = 7;
		}
		
		if (enemyW == enemyWizardType.WizardEnemy9 ) {
			enemyTypeEx = 8;
		}
		
		if (enemyW == enemyWizardType.WizardEnemy10 ) {
			enemyTypeEx = 9;
		}
		
		//Boss type List
		
		if (enemyM == enemyBossType.BossLaser ) {
			enemyTypeBoss = 0;
		}
		
		if (enemyM == enemyBossType.ShieldFish ) {
			enemyTypeBoss = 1;
		}
		
		if (enemyM == enemyBossType.FatShark ) {
			enemyTypeBoss = 2;
		}
		
		if (enemyM == enemyBossType.BossManster ) {
			enemyTypeBoss = 3;
		}
		
		if (enemyM == enemyBossType.BossPoison ) {
			enemyTypeBoss = 4;
		}
		
		if (enemyM == enemyBossType.MetalFish ) {
			enemyTypeBoss = 5;
		}
		
		if (enemyM == enemyBossType.BossEnemy7 ) {
			enemyTypeBoss = 6;
		}
		
		
		
		if ( enemyN != enemyNormalType.None ) {
			
			// Out-of-range indices are clamped to the last prefab: index 14 with 10 normals gives
			// 9.
			enemyEx = Mathf.Max (0, enemyEx);
			if ( enemyEx >= enemyAttack.normals.Length ) { enemyEx = enemyAttack.normals.Length - 1; }
			
			enemyPrefab = enemyAttack.normals[enemyEx];
			
		}
		
		if ( enemyW != enemyWizardType.None ) {
			
			enemyTypeEx = Mathf.Max (0 , enemyTypeEx);
			
			if ( enemyTypeEx >= enemyAttack.wizards.Length ) { enemyTypeEx = enemyAttack.wizards.Length - 1; }
			
			enemyPrefab = enemyAttack.wizards[enemyTypeEx];
			
		}
		
		if ( enemyM != enemyBossType.None ) {
			
			enemyTypeBoss = Mathf.Max (0, enemyTypeBoss);

			if ( enemyTypeBoss >= enemyAttack.bossFights.Length ) { enemyTypeBoss = enemyAttack.bossFights.Length - 1; }
			
			enemyPrefab = enemyAttack.bossFights[enemyTypeBoss];
			
		}
		
		return enemyPrefab;
		
		
	}
	
	//-------------------------------------------------- Final Wave Detector ------------------------------------------------------
	//Detect is final wave and finish and set bool lvl is completed
	IEnumerator FinalWaveProcessor(){
		
		// Blocks Update from starting another check until this run finishes.
		finalWaveWait = true;
		
		// The enemy count is checked after 0.75 s of scaled time; no object tagged "enemy" means
		// the level is complete. Update restarts this check every time it ends, so it repeats
		// until enemies are gone.
		yield return new WaitForSeconds(0.75f);
		
		GameObject[] findEnemy ;
		
		findEnemy = GameObject.FindGameObjectsWithTag("enemy");
		
		if (findEnemy.Length == 0) {
				
			OS_GameplayClass.levelIsCompleted = true;
				
		}
		
		yield return new WaitForEndOfFrame();
		
		finalWaveWait = false;
		
	}
	
	#endregion

	#endregion

	#region Update
	
	//-------------------------------------------------- Update ------------------------------------------------------

	private void Update() {

		// A highscore request from elsewhere is consumed once and opens the rank list.
		if (OS_GameplayClass.Upgrade.HighscoreList.highscoreActive == true){
			OS_GameplayClass.Upgrade.HighscoreList.highscoreActive = false;
			RanksManager();
		}

		upxx += 1 * Time.fixedDeltaTime;

		if ( OS_GameplayClass.levelIsCompleted == false ) {
			
			// Castle health at 0 or below ends the level and skips everything else this frame,
			// including click handling.
			if (OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth") <= 0) {
				
				OS_GameplayClass.levelIsCompleted = true;
				return;
			}
			
			
			// After the last wave has spawned, the emptiness check keeps repeating until no
			// enemies remain.
			if ( finalWaveStart == true && finalWaveWait == false) {
				StartCoroutine(FinalWaveProcessor());
			}
			

			
			// The next wave becomes available when more than delayStartWaves seconds have passed
			// since Waves.GetTimer() and the current wave has finished spawning.
			if ( ((Time.time - OS_GameplayClass.Upgrade.Waves.GetTimer() ) > OS_GameplayClass.Upgrade.Waves.delayStartWaves ) &&
			    		spawnSuccessfully == true && finalWaveStart == false ) {

				// Reaching the total wave count switches to the final-wave check instead of
				// offering another wave.
				if (OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") >= OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves") ) {

					finalWaveStart = true;
					finalWaveWait = false;
					return;

				}else{

					// Shows the start spawnpoints that have groups and scrolls their bars by the
					// remaining earn time.
					if ( earnpointOnPaths == 0 || earnpointOnPaths == 11 ) { 
						startSpawnpoint[0].SetActive (true);
						spawnProgress[0].SetActive(true);
						spawnProgress[0].GetComponent<Renderer>().material.mainTextureOffset = new Vector2( - OS_GameplayClass.Upgrade.Waves.GetEarnTimer() , 1);
					}

					if ( startSpawnpoint[1] ) {
						if ( earnpointOnPaths == 1 || earnpointOnPaths == 11 ) { 
							startSpawnpoint[1].SetActive (true);
							spawnProgress[1].SetActive(true);
							spawnProgress[1].GetComponent<Renderer>().material.mainTextureOffset = new Vector2( - OS_GameplayClass.Upgrade.Waves.GetEarnTimer() , 1);
						}
					}

					// When the earn timer runs out, the next wave starts on its own from
					// spawnpoint 0; until then finishWave is kept true every frame.
					if (OS_GameplayClass.Upgrade.Waves.GetEarnTimer() <= 0 ) {
						Spawnpoint_Start(0); 
					}else{
						OS_GameplayClass.Upgrade.Waves.finishWave = true;
					}
				}
			}

			//Pause Menu On Escape


			if (appPause == false) {
				// Consumes one resume or focus event: it opens the pause menu and, after the first
				// 2 seconds of play, refreshes an open arena menu.
				appPause = true;
				MenuStatus ( 0 );
				
				if (arenaMenu && Time.time > 2 && arenaMenu.gameObject.activeSelf ){
					arenaMenu.GetUpdateDateFromServer();
				}
				
				return;
			}

			// Escape is ignored while tools or the shop are open. When an info panel is showing,
			// Escape closes it and resumes instead of toggling the pause.
			if (Input.GetKeyDown("escape") && escapeActive == false && !OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive && OS_ProcessorStatic.MessageManager.shopActive == false ){
				
				escapeActive = true;
				if ( !OS_GameplayClass.Upgrade.GameInfo.displayInfoGame ){
					MenuStatus ( 0 );
				}else{
					Destroy ( OS_GameplayClass.Upgrade.GameInfo.displayInfoGame );
					OS_GameplayClass.Upgrade.GameInfo.displayInfoGame = null ;
					escapeActive = false;
					MenuStatus ( 1 );
				}
				
				return;
				
			}else if (Input.GetKeyDown("escape") && escapeActive == true && !OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive &&  OS_ProcessorStatic.MessageManager.shopActive == false ){
				
				escapeActive = false;
				
				if ( !OS_GameplayClass.Upgrade.GameInfo.displayInfoGame ){
					MenuStatus ( 1 );
				}else{
					Destroy ( OS_GameplayClass.Upgrade.GameInfo.displayInfoGame );
					OS_GameplayClass.Upgrade.GameInfo.displayInfoGame = null ;
					escapeActive = false;
					MenuStatus ( 1 );
				}
				
				return;
			
			}

			// While the shop is open, the game is paused every frame and clicks are not processed.
			if ( OS_ProcessorStatic.MessageManager.shopActive ){
				MenuStatus ( 0 );
				return;
			}
			
		}else{

			//stopped coroutines when the lvl is finished
			StopCoroutine("StepToEnemySpawn");
			
		}
		// Clicks are still handled after the level ends so end-screen buttons work, but new items
		// are placed only while the level is running.
		RaycastUpdate ();
		
		if (OS_GameplayClass.levelIsCompleted == false ) {
			SpawnSystem();
		}
		
	}
	
	#endregion
	
}
