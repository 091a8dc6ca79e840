/*
 * Drives one tile of an upgrade shop. It reads an upgrade's level, level cap and red-gem price
 * from OS_GameplayClass, shows the level as text, and toggles a frame, a lock icon and a buy
 * button to match. The first tap records the tile as the shared selection. A second tap while its
 * buy button is active sets upgradeCompleted and the shared itemsUpgradeNow flag, so LoadUpgrades
 * passes the buy to the matching Set or Save call before it reads values back. Every tile's Update
 * then reloads once that flag has stood past 0.05 seconds, and LateUpdate clears it. A drag of
 * more than 0.3 world units raises the shared scrollBarActive flag, which turns the next release
 * into the end of a scroll instead of a tap.
 */
using UnityEngine;

public class GameUpgradeInfoSystem : MonoBehaviour {

	public OS_GameplayClass.itemsUp itemsType;
	public OS_GameplayClass.itemsUpMode upgradeNumbersType;
	/// <summary>
	/// For tower types, upIDB 0 reads the base fields and 1 reads the Powers fields. For Powers, 0
	/// reads the main fields and any other value reads the speed fields.
	/// </summary>
	public int upIDA,upIDB;
	public GameObject displayIcon;
	public Transform itemsUpgradeFrame;
	public Transform itemsUpgradeLockIcon;
	public PersianTextFixed itemsUpgradeCount;
	public Transform itemsUpgradeAccess;

	/// <summary>
	/// When set, this tile stays locked until the linked tile's mainUpgradeID reaches
	/// unlockUpgradeIDConnect.
	/// </summary>
	public GameUpgradeInfoSystem connetctToOtherTrans;
	/// <summary>
	/// The value the UnlockNormalMode level entry must reach before the tile opens; 0 turns the
	/// check off.
	/// </summary>
	public int unlockInLevels;
	public int unlockUpgradeIDConnect = 1;
	
	private Vector3 lastMouseTarget  = new Vector3();
	private Vector3 lastScaleVec  = new Vector3();
	/// <summary>
	/// Scale multipliers for the release motion: x widens the tile and y narrows it, and both ease
	/// back to 1.
	/// </summary>
	private Vector2 clickToolsEffect  = new Vector2();
	
	public int mainUpgradeID;
	public int maxUpgradeID;
	
	public float currentUpgradeValue;
	public float nextUpgradeValue;
	
	public int needUpgradeOnGem;
	public bool upgradeCompleted  = false;
	/// <summary>
	/// Passed to the save call along with a pending buy, and cleared at the end of every load.
	/// </summary>
	public bool lockgem  = false;
	
	private bool itemsUpgradeNow  = false;
	
	private float mouseDragAct  = 0.0f;


	/// <summary>
	/// The last frame time at which the shared itemsUpgradeNow flag was clear.
	/// </summary>
	public float loadTimer  = 0.0f;
	
	public bool clickTools  = false;
	public GameObject selectActive;
	/// <summary>
	/// 1 while the pointer is held on the tile, 0 otherwise.
	/// </summary>
	private int clickMode  = 0;
	
	// Use this for initialization
	void OnEnable (){
		LoadUpgrades ();
	}
	
	
	void Start () {
		// The rest scale that the press effect shrinks from and returns to. OnEnable also loads,
		// so a tile refreshes each time it is reactivated.
		lastScaleVec  = transform.localScale;
		LoadUpgrades ();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Buying the extra tools removes the level requirement.
		if (OS_GameplayClass.Upgrade.GameExtraTools.purchaseExtraTools == 1){
			unlockInLevels = 0;
		}

		if (Input.GetKeyDown("l")){	// DEV
			OS_GameplayClass.Upgrade.Powers.PowersClass.GetTotalPowers();
		}
		
		// loadTimer stops advancing once the shared flag is raised, so the difference below
		// measures how long the flag has stood. A tile reloads on its first frame past 0.05
		// seconds.
		if (!OS_GameplayClass.Upgrade.itemsUpgradeNow){
			loadTimer = Time.time;
		}
		
		if (OS_GameplayClass.Upgrade.itemsUpgradeNow && Time.time - loadTimer > 0.05f && !itemsUpgradeNow){
			LoadUpdate ();
		}
		
		if (clickTools){
		
			// Scrolling cancels the press, so the tile plays its release motion instead of staying
			// shrunk.
			if (OS_GameplayClass.Upgrade.GameInfo.scrollBarActive){
				clickMode = 0;
			}
			if (clickMode == 1){
				// A pressed tile shrinks by 1.15 in x and y. Max(1, x/1.5) speeds the motion for
				// larger tiles; for example, an x scale of 3 moves at 4 units per fixedDeltaTime.
				transform.localScale = Vector3.MoveTowards( transform.localScale, new Vector3(lastScaleVec.x/1.15f,lastScaleVec.y/1.15f,lastScaleVec.z), 2f * Mathf.Max(1,lastScaleVec.x/1.5f) * Time.fixedDeltaTime );
				clickToolsEffect = new Vector2(2.25f,2f);
			} else {
				
				// After release, the multipliers fall by 10 times fixedDeltaTime each frame, down
				// to 1. With fixedDeltaTime at 0.02, x goes from 2.25 to 1 in 7 frames, so the
				// tile widens, flattens and settles back to its rest scale.
				clickToolsEffect.x -= 10 * Time.fixedDeltaTime;
				clickToolsEffect.y -= 10 * Time.fixedDeltaTime;
				if (clickToolsEffect.x <= 1.0f){
					clickToolsEffect.x = 1.0f;
				}
				if (clickToolsEffect.y <= 1.0f){
					clickToolsEffect.y = 1.0f;
				}
					
				transform.localScale = Vector3.MoveTowards(transform.localScale,new Vector3(lastScaleVec.x*clickToolsEffect.x,lastScaleVec.y/clickToolsEffect.y,lastScaleVec.z), 2.5f * Mathf.Max(1,lastScaleVec.x/1.5f) * Time.fixedDeltaTime);
			}
		}
		
		
	}
	
	// Every tile has reloaded in its Update by now, so a buy's reload flag is cleared.
	void LateUpdate (){
		if (Time.time - loadTimer > 0.05f){
			OS_GameplayClass.Upgrade.itemsUpgradeNow = false;
		}
	}
	
	public void LoadUpdate (){
		itemsUpgradeNow = true;
		LoadUpgrades ();
	}
	
	void OnMouseUp (){
		clickMode = 0;
		// A release that ends a drag only clears the scroll flag and skips selection.
		if (OS_GameplayClass.Upgrade.GameInfo.scrollBarActive)
		{	
			OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = false;
			return;
		}
		
		// A tap on the tile already selected while its buy button shows buys a level, and every tile reloads.
		upgradeCompleted = OS_GameplayClass.Upgrade.gameUpgradeSys == this && itemsUpgradeAccess.gameObject.activeSelf;
		OS_GameplayClass.Upgrade.itemsUpgradeNow = upgradeCompleted;
		// Recording this tile as the selection is what lets the next tap on it count as a buy.
		OS_GameplayClass.Upgrade.gameUpgradeSys = this;
		OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans = gameObject;
		LoadUpgrades ();
		if (selectActive){
			selectActive.SetActive(false);
		}
	
	}
	
	void OnMouseDown (){
		clickMode = 1;
		// Start point for the drag distance measured in OnMouseDrag.
		lastMouseTarget  = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
	}
	
	void OnMouseDrag (){
		if (!OS_GameplayClass.Upgrade.GameInfo.scrollBarActive)
		{	
			// Distance in world units from the press point; beyond 0.3, the gesture counts as
			// scrolling.
			mouseDragAct = Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), lastMouseTarget);
				if (mouseDragAct > 0.3f)
				{
					OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = true;
				}
		}
	}
	
	
	/// <summary>
	/// Values for the current and next level, computed as (level + startValue) * extra. For
	/// example, RainOfFire at level 3 gives (3+7)*15 = 150, and 165 for the next level.
	/// </summary>
	public void CheckingUpgradeValue (float startValue,float extra){
		
		currentUpgradeValue  = (mainUpgradeID+startValue)*extra;
		nextUpgradeValue  = (mainUpgradeID+startValue+1)*extra;
	}
	
	/// <summary>
	/// Each branch first passes a pending buy to the Set or Save call, so the values read next
	/// already include it. It then copies the level, cap and price from the static fields that the
	/// Get call fills.
	/// </summary>
	void LoadUpgrades (){
		
		float baseMath  = 0;
		float extraMath  = 0;
		
		
		if (itemsType == OS_GameplayClass.itemsUp.Tanks){
			
			if (upgradeCompleted){
				
				OS_GameplayClass.Upgrade.Tanks.SetTowersInfo(upIDB,lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			
			OS_GameplayClass.Upgrade.Tanks.GetTowersInfo(upIDB);
			
			// An upIDB other than 0 or 1 copies nothing. The fields keep their earlier values, and
			// baseMath and extraMath stay at 0.
			if (upIDB  == 0){
				needUpgradeOnGem  = OS_GameplayClass.Upgrade.Tanks.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.Upgrade.Tanks.mainUpgradeID;
				maxUpgradeID  = OS_GameplayClass.Upgrade.Tanks.maxUpgradeID;
				baseMath  = 1;
				extraMath  = 1;
			}
			
			if (upIDB  == 1){
				needUpgradeOnGem  = OS_GameplayClass.Upgrade.Tanks.Powers.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.Upgrade.Tanks.Powers.mainUpgradeID;
				maxUpgradeID  = OS_GameplayClass.Upgrade.Tanks.Powers.maxUpgradeID;
				baseMath  = -1;
				extraMath  = 5;
			}
		}
		
		if (itemsType == OS_GameplayClass.itemsUp.Slows){
			
			if (upgradeCompleted){
				
				OS_GameplayClass.Upgrade.Slow.SetTowersInfo(upIDB,lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			
			OS_GameplayClass.Upgrade.Slow.GetTowersInfo(upIDB);
			
			if (upIDB  == 0){
				needUpgradeOnGem  = OS_GameplayClass.Upgrade.Slow.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.Upgrade.Slow.mainUpgradeID;
				maxUpgradeID  = OS_GameplayClass.Upgrade.Slow.maxUpgradeID;
				baseMath  = 1;
				extraMath  = 1;
			}
			
			if (upIDB  == 1){
				needUpgradeOnGem  = OS_GameplayClass.Upgrade.Slow.Powers.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.Upgrade.Slow.Powers.mainUpgradeID;
				maxUpgradeID  = OS_GameplayClass.Upgrade.Slow.Powers.maxUpgradeID;
				baseMath  = -1;
				extraMath  = 5;
			}
		}
		
		if (itemsType == OS_GameplayClass.itemsUp.Machineguns){
			
			if (upgradeCompleted){
				
				OS_GameplayClass.Upgrade.Machinegun.SetTowersInfo(upIDB,lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			
			OS_GameplayClass.Upgrade.Machinegun.GetTowersInfo(upIDB);
			
			if (upIDB  == 0){
				needUpgradeOnGem  = OS_GameplayClass.Upgrade.Machinegun.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.Upgrade.Machinegun.mainUpgradeID;
				maxUpgradeID  = OS_GameplayClass.Upgrade.Machinegun.maxUpgradeID;
				baseMath  = 1;
				extraMath  = 1;
			}
			
			if (upIDB  == 1){
				needUpgradeOnGem  = OS_GameplayClass.Upgrade.Machinegun.Powers.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.Upgrade.Machinegun.Powers.mainUpgradeID;
				maxUpgradeID  = OS_GameplayClass.Upgrade.Machinegun.Powers.maxUpgradeID;
				baseMath  = -1;
				extraMath  = 5;
			}
		}
		
		if (itemsType == OS_GameplayClass.itemsUp.Cannons){
			
			if (upgradeCompleted){
				
				OS_GameplayClass.Upgrade.Cannon.SetTowersInfo(upIDB,lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			
			OS_GameplayClass.Upgrade.Cannon.GetTowersInfo(upIDB);
			
			if (upIDB  == 0){
				needUpgradeOnGem  = OS_GameplayClass.Upgrade.Cannon.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.Upgrade.Cannon.mainUpgradeID;
				maxUpgradeID  = OS_GameplayClass.Upgrade.Cannon.maxUpgradeID;
				baseMath  = 1;
				extraMath  = 1;
			}
			
			if (upIDB  == 1){
				needUpgradeOnGem  = OS_GameplayClass.Upgrade.Cannon.Powers.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.Upgrade.Cannon.Powers.mainUpgradeID;
				maxUpgradeID  = OS_GameplayClass.Upgrade.Cannon.Powers.maxUpgradeID;
				baseMath  = -1;
				extraMath  = 5;
			}
		}
		
		
		
		if (itemsType == OS_GameplayClass.itemsUp.MaxHealth){
			
			
			if (upgradeCompleted){
				
				OS_GameplayClass.Upgrade.TowerHealth.SetTowersInfo(lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			OS_GameplayClass.Upgrade.TowerHealth.GetTowersInfo();
			
			needUpgradeOnGem  = OS_GameplayClass.Upgrade.TowerHealth.needUpgradeOnGem;
			mainUpgradeID  = OS_GameplayClass.Upgrade.TowerHealth.mainUpgradeID;
			// This type's cap is fixed here rather than read from the game class.
			maxUpgradeID  = 21;
			baseMath  = 4;
			extraMath  = 1;
		}
		
		
		if (itemsType == OS_GameplayClass.itemsUp.MeatsPowerTimer){
			
			
			if (upgradeCompleted){
				
				OS_GameplayClass.Upgrade.Powers.Meats.SetTowersInfo(lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			OS_GameplayClass.Upgrade.Powers.Meats.GetTowersInfo();
			
			needUpgradeOnGem  = OS_GameplayClass.Upgrade.Powers.Meats.needUpgradeOnGem;
			mainUpgradeID  = OS_GameplayClass.Upgrade.Powers.Meats.mainUpgradeID;
			maxUpgradeID  = 16;
			baseMath  = 19;
			extraMath  = 1;
		}
		
		if (itemsType == OS_GameplayClass.itemsUp.Powers){
			
			
			if (upgradeCompleted){
				
				OS_GameplayClass.DragItems.SetTowersInfo(upIDB,lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			OS_GameplayClass.DragItems.GetTowersInfo(upIDB);
			
			if (upIDB == 0){
				needUpgradeOnGem  = OS_GameplayClass.DragItems.needUpgradeOnGem;
				mainUpgradeID  = OS_GameplayClass.DragItems.mainUpgradeID;
				maxUpgradeID  = 21;
				baseMath  = 14;
				extraMath  = 10;
			} else {
				needUpgradeOnGem  = OS_GameplayClass.DragItems.needUpgradeSpeedOnGem;
				mainUpgradeID  = OS_GameplayClass.DragItems.mainUpgradeSpeedID;
				maxUpgradeID  = 16;
				baseMath  = 9;
				// With an extra of 0.1, level 2 shows (2+9)*0.1 = 1.1.
				extraMath  = 0.1f;
			}
		}
		
		if (itemsType == OS_GameplayClass.itemsUp.IceCubePowerTimer){


			if (upgradeCompleted){
				
				OS_GameplayClass.Upgrade.Powers.IceCube.SetTowersInfo(lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			OS_GameplayClass.Upgrade.Powers.IceCube.GetTowersInfo();
			
			needUpgradeOnGem  = OS_GameplayClass.Upgrade.Powers.IceCube.needUpgradeOnGem;
			mainUpgradeID  = OS_GameplayClass.Upgrade.Powers.IceCube.mainUpgradeID;
			maxUpgradeID  = 21;
			baseMath  = 19;
			extraMath  = 0.2f;
		}
		
		if (itemsType == OS_GameplayClass.itemsUp.RainOfFireDamageAmount){
			
			
			if (upgradeCompleted){

				OS_GameplayClass.Upgrade.Powers.RainOfFire.SetTowersInfo(lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			OS_GameplayClass.Upgrade.Powers.RainOfFire.GetTowersInfo();
			
			needUpgradeOnGem  = OS_GameplayClass.Upgrade.Powers.RainOfFire.needUpgradeOnGem;
			mainUpgradeID  = OS_GameplayClass.Upgrade.Powers.RainOfFire.mainUpgradeID;
			maxUpgradeID  = 31;
			baseMath  = 7;
			extraMath  = 15;
		}

		// Enum values above 8 go through PowersClass by slot index. classInt stays 0 for any value
		// in that range that is not listed below.
		if ((int)itemsType>8){	// PowersClass
			
			int classInt  = 0;
			if (itemsType == OS_GameplayClass.itemsUp.MeatsPower){
				classInt  = 0;
				baseMath  = 1;
				extraMath  = 5;
			}
			if (itemsType == OS_GameplayClass.itemsUp.MeatsHP){
				classInt  = 1;
				baseMath  = 19;
				extraMath  = 1;
			}
			if (itemsType == OS_GameplayClass.itemsUp.HelicopterPower){
				classInt  = 2;
				baseMath  = 1;
				extraMath  = 5;
			}
			if (itemsType == OS_GameplayClass.itemsUp.HelicopterTotalBullet){
				classInt  = 3;
				baseMath  = 0;
				extraMath  = 500;
			}
			if (itemsType == OS_GameplayClass.itemsUp.EquipmentsPower){
				classInt  = 4;
				baseMath  = 1;
				extraMath  = 5;
			}
				
			if (upgradeCompleted){
				// Saves the pending buy for this slot before its values are reloaded.
				OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_SaveInfo(classInt, lockgem);
				lockgem  = false;
				upgradeCompleted  = false;
			}
			
			OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_LoadInfo(classInt);
			needUpgradeOnGem = OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeOnGem(classInt);
			mainUpgradeID = OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(classInt);
			maxUpgradeID = OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_MaxUpgradeID(classInt);
		}
		
		CheckingUpgradeValue (baseMath,extraMath);
		// Levels are shown one lower, so level 1 against a cap of 21 reads 0/20.
		itemsUpgradeCount.text = (mainUpgradeID-1)+"/"+(maxUpgradeID-1);
		
		if (connetctToOtherTrans){
			if (connetctToOtherTrans.mainUpgradeID >= unlockUpgradeIDConnect){
				// A level-0 tile whose linked tile has reached the threshold saves once with
				// lockgem set and reloads through LoadUpdate. Above level 0, the frame shows only
				// from level 2 and the lock icon hides.
				if (mainUpgradeID == 0)
				{	// LOAD AND CHECK
					upgradeCompleted = true;
					lockgem = true;
					LoadUpdate ();	
				} else { if (mainUpgradeID>1){ itemsUpgradeFrame.gameObject.SetActive(true); } else { itemsUpgradeFrame.gameObject.SetActive(false); } if (itemsUpgradeLockIcon){ itemsUpgradeLockIcon.gameObject.SetActive(false); } }// ON XV
				
			} else {
				// Below the threshold, the frame hides and the lock icon shows only while the
				// level is 0.
				itemsUpgradeFrame.gameObject.SetActive(false); // OFF XV
				
				if (itemsUpgradeLockIcon) { if (mainUpgradeID>0){ itemsUpgradeLockIcon.gameObject.SetActive(false); } else { itemsUpgradeLockIcon.gameObject.SetActive(true);  }  }// LOCKED OFF CO
				
			}
		} else { if (mainUpgradeID<=1){ itemsUpgradeFrame.gameObject.SetActive(false); } else { itemsUpgradeFrame.gameObject.SetActive(true); } }
		
		
		// The buy button needs three things: red gems covering needUpgradeOnGem less
		// OS_ListScores.gameIsHackID, a level below the cap, and a level no higher than
		// boughtOutMax.
		if (OS_GameplayClass.Upgrade.GemManager.GetRedGems() >= needUpgradeOnGem - OS_ListScores.gameIsHackID){
			
			if (mainUpgradeID<maxUpgradeID){
				itemsUpgradeAccess.gameObject.SetActive(true);
				
				int boughtOutMax = 0 ;
				// Until UnlockNormalMode reaches 20, only half the cap can be bought, using
				// integer division. A cap of 21 gives 10, so the button shows at level 10 and
				// hides at level 11.
				if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 20)
				{
					boughtOutMax = maxUpgradeID;
				} else {
					boughtOutMax = maxUpgradeID/2;
				}
				
				if (mainUpgradeID>boughtOutMax){ itemsUpgradeAccess.gameObject.SetActive(false); }; 
				
			} else { itemsUpgradeAccess.gameObject.SetActive(false); }
			
		} else 	{ itemsUpgradeAccess.gameObject.SetActive(false); }
		// Both flags are cleared so that a later reload does not save again.
		itemsUpgradeNow = false;
		lockgem  = false;
		
		
		// This check runs last, so level gating overrides the frame and lock icon set above. For
		// example, unlockInLevels 5 with UnlockNormalMode at 4 shows the lock and hides the frame.
		if (unlockInLevels > 0){
			
			if (OS_GameplayClass.Upgrade.GameExtraTools.purchaseExtraTools == 1){
				unlockInLevels = 0;
			}
			
			if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= unlockInLevels){
				if (itemsUpgradeLockIcon) {
					itemsUpgradeLockIcon.gameObject.SetActive(false);
				}
				itemsUpgradeFrame.gameObject.SetActive(true);
			} else {
				if (itemsUpgradeLockIcon) {
					itemsUpgradeLockIcon.gameObject.SetActive(true);
				}
				itemsUpgradeFrame.gameObject.SetActive(false);
			}
			
		}
	}
	
}
