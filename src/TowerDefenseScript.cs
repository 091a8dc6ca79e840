/*
 * Runs one defense tower through its life: upgrade-based damage at load, a startup or rebuild
 * progress bar, turning toward a target, moving and resolving a main bullet and up to two extra
 * bullets, destruction and repair, and the upgrade and sell panel. Update is the hub. It picks
 * setMainTarget, passes the startup gate and the destroy/repair checks, then calls TankAiming2,
 * which starts BulletShooting2 and ExtraBulletShooting every frame while startShootingV2 is set.
 * Each of those coroutines does one step and yields, so flight advances one step per frame.
 * UpgradeManagerUpdate first runs on the first Update after loading. It runs again whenever
 * forcesSel.towerUpgradeReport is raised, and it charges for and re-runs itself when
 * forcesSel.forcesUp is set. When loadUpgradeData is set, StartTowers runs from Awake, before
 * Start, so Start copies the upgraded damage into lastAreaDamage and lastDamageAmount.
 */
using UnityEngine;
using System.Collections;

public class TowerDefenseScript : MonoBehaviour {
	
	/// <summary>
	/// When assigned, OnEnable calls StopRecording on it.
	/// </summary>
	public Animator 								shootBody;
	

	/// <summary>
	/// Picks which upgrade tables are read; the value that casts to int 0 uses the Tanks tables,
	/// and Slow, Machinegun and Cannon each use their own.
	/// </summary>
	public OS_GameplayClass.forces 					defenseType;
	/// <summary>
	/// BoxerTower or LaserTower makes Start add the equipment and tool damage bonuses; None adds
	/// nothing.
	/// </summary>
	public OS_GameplayClass.powersN					equipmentTower							= OS_GameplayClass.powersN.None;
	
	public HealthManager 							healthM;
	public ColliderManager 							targetM;
	
	public ForcesSelection 							forcesSel;
	public ExplosionManager 						expBullet;
	public GameObject								mainBody;
	
	public towerSt									towerSpawn;
	public reEvent 									tankManagment;
	public upgradeForcesX 							upgradeManage;
	
	/// <summary>
	/// Set when a shot's setup runs; BulletShooting2 checks travel distance only while this is
	/// true.
	/// </summary>
	private bool 									bulletEnabled							= false;
	/// <summary>
	/// Raised when the bullet reaches its target; the next BulletShooting2 pass applies damage and
	/// clears it. In machine-gun mode it is raised on every pass, so damage lands each frame.
	/// </summary>
	private bool									bulletHit								= false;
	private Transform 								target;
	private Vector3 								lerpMovment;
	/// <summary>
	/// Keeps a second WT_TankAiming from starting while one is waiting for the end of the frame.
	/// </summary>
	private bool		 							aimingWait								= false;
	
	private bool										processComplated						= false;
	
	/// <summary>
	/// Continuous fire: the bullet is not moved, and damage is scaled by frame time instead of
	/// being applied once per hit.
	/// </summary>
	public bool 									machinegunMode							= false;
	/// <summary>
	/// When true, tankManagment.bulletTarget is shown at the target's position while a shot is
	/// under way.
	/// </summary>
	public bool 									bulletTargetActive						= false;
	/// <summary>
	/// Latch so the destruction branch in Update runs once per destruction; it is cleared on repair
	/// and in OnEnable.
	/// </summary>
	private bool 									destroyNPC								= false;
	
	/// <summary>
	/// Base static-body scale captured in Start; UpgradeManagerUpdate adds 0.1 per tier to it, so
	/// tier 2 gives base + 0.2 on x and y.
	/// </summary>
	private Vector3 								lastStaticBodyScale						= new Vector3(1, 1, 1);
	/// <summary>
	/// Set from the upgrade option; selects the steered rocket path in BulletShooting2 and lets a
	/// shot start at any facing angle.
	/// </summary>
	private bool 									addRocketBullet							= false;
	/// <summary>
	/// Rocket homing flag from the upgrade option; for a Cannon, an upgrade also sets
	/// lastTargetSupport to its opposite.
	/// </summary>
	private bool 									followTarget							= false;
	/// <summary>
	/// Bullet transform supplied by the upgrade option; it is swapped into tankManagment.bullet
	/// when a shot starts and when the bullet is reset.
	/// </summary>
	private Transform 								changeBullet;
	
	
	/// <summary>
	/// Time of the last shot start or end; a new shot waits until tankManagment.delayReload has
	/// passed since this time.
	/// </summary>
	private float 									delayReloadTime							= 0f;
	/// <summary>
	/// Start time of the build or rebuild progress bar.
	/// </summary>
	private float 									delayStartup							= 0f;
	
	/// <summary>
	/// Price of the next upgrade, copied into forcesSel.upgrade_id.
	/// </summary>
	private int 									up_body									= 0;
	private int 									repair_body								= 0;
	
	/// <summary>
	/// From the upgrade option; when false, WT_TankAiming is not started and the body keeps its
	/// current angle.
	/// </summary>
	private bool 									towerTargetDispaly						= true;
	
	public ParticleSystemRenderer 					particleRender;
	
	private Texture 								storeUpIcon;
	
	/// <summary>
	/// Damage captured in Start as the base of the explosion's area damage; UpgradeManagerUpdate
	/// adds the per-level term and any damage above this base.
	/// </summary>
	private float 									lastAreaDamage							= 5;
	/// <summary>
	/// x, y and z feed areaSplash, base areaDamage and extraDamage of explosionTrans's
	/// ExplosionManager.
	/// </summary>
	public Vector3 									expDamageSupport						= Vector3.zero;
	public GameObject 								explosionTrans							= null;
	
	/// <summary>
	/// Cannon mode in which the shot aims at lastTargetTrans, a point frozen at the target's
	/// position when firing began.
	/// </summary>
	private bool 									lastTargetSupport						= false;
	private Transform 								setMainTarget;
	/// <summary>
	/// Created by StartTowers for a Cannon. It follows the live target while idle and stays fixed
	/// during a shot.
	/// </summary>
	private Transform 								lastTargetTrans;
	
	/// <summary>
	/// Ensures Update starts UpgradeManagerUpdate only once on its own.
	/// </summary>
	private bool 									startUpTower							= false;
	
	/// <summary>
	/// Multiplier on the aiming speed; TankAiming2 sets it back to 1 every frame.
	/// </summary>
	private float 									extraSpeedRot							= 1f;
	
	/// <summary>
	/// Destruction time; the tower is repaired once 12.5 s have passed since it, or after more than
	/// one tap.
	/// </summary>
	private float 									repairTimer								= 0f;
	/// <summary>
	/// Damage base that TowerUpgradeStart adds the per-level term to.
	/// </summary>
	private float 									lastDamageAmount						= 0f;
	/// <summary>
	/// One-off bonus set when forcesUp is handled, folded into the base and cleared by the next
	/// TowerUpgradeStart.
	/// </summary>
	private float 									extraDamageOn							= 0f;
	
	/// <summary>
	/// Slerp factor for rocket turning; it is held low near launch and recomputed as 15 divided by
	/// the distance to the target during flight.
	/// </summary>
	private float 									rocketRotSpeed							= 2.5f;
	private Transform 								getFollowRocketTarget;
	
	/// <summary>
	/// True while a shot is in flight; it keeps BulletShooting2 running and holds back the reload
	/// countdown.
	/// </summary>
	private bool 									startShootingV2							= false;
	/// <summary>
	/// True once the current shot's one-time setup has run; RestartShooting resets only when this
	/// is set.
	/// </summary>
	private bool 									startShootingOne						= false;
	/// <summary>
	/// Last live target when lastTargetSupport is off; if the target vanishes mid-shot, TankAiming2
	/// goes back to it once.
	/// </summary>
	private Transform 								storeTarget								= null;
	
	
	/// <summary>
	/// Paired latches so TowerSoundManager writes the bullet's AudioSource only when the global
	/// sound state flips.
	/// </summary>
	private bool 									sfxConA									= false;
	private bool 									sfxConB									= false;
	
	/// <summary>
	/// Set once a rocket is 3 units or more from the body; before that its turn rate is pinned.
	/// </summary>
	private bool 									speedUp									= false;
	/// <summary>
	/// True while an extra bullet is travelling. It stops the main shot from being cancelled for
	/// facing away and lets the main bullet fly up to 1.5 times its usual range.
	/// </summary>
	private bool 									checkExtraBullet						= false;
	private float 									roll									= 0f;
	
	void Awake () {
	// Upgrade damage is applied here so that Start, which runs later, copies the upgraded value.
	if (tankManagment.loadUpgradeData) {
		StartTowers();
		}
	}
	
	/// <summary>
	/// Loads this type's damage and per-level step, then adds the tool bonus as a percentage:
	/// damage 20 with tool power 15 gives 20 + 15/100*20 = 23. A negative tool power is clamped to
	/// 0.
	/// </summary>
	void StartTowers () {
	float 	xDmgLvl = 0f;
	int 	id = -1;
	if ((int)defenseType == 0) {
		tankManagment.damageAmount = OS_GameplayClass.Upgrade.Tanks.GetDamageAmountUpgrade();
		tankManagment.upgradeID = OS_GameplayClass.Upgrade.Tanks.GetPowerUpgrade();	
		id = 7;
		}
	if (defenseType == OS_GameplayClass.forces.Slow) {
		tankManagment.damageAmount = OS_GameplayClass.Upgrade.Slow.GetDamageAmountUpgrade();
		tankManagment.upgradeID = OS_GameplayClass.Upgrade.Slow.GetPowerUpgrade();
		id = 8;
		}
	if (defenseType == OS_GameplayClass.forces.Machinegun) {
		tankManagment.damageAmount = OS_GameplayClass.Upgrade.Machinegun.GetDamageAmountUpgrade();
		tankManagment.upgradeID = OS_GameplayClass.Upgrade.Machinegun.GetPowerUpgrade();
		id = 6;
		}
	if (defenseType == OS_GameplayClass.forces.Cannon) {
		tankManagment.damageAmount = OS_GameplayClass.Upgrade.Cannon.GetDamageAmountUpgrade();
		tankManagment.upgradeID = OS_GameplayClass.Upgrade.Cannon.GetPowerUpgrade();
		lastTargetSupport = true;
		// Holder for the frozen aim point used by the Cannon's last-target mode.
		lastTargetTrans = new GameObject("_LastTarget_Cannon").transform;
		id = 5;
		}
	// Percentage bonus taken from the tool whose id matches this tower type.
	xDmgLvl = Mathf.Max(0f, OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(id)) / 100 * tankManagment.damageAmount;
	tankManagment.damageAmount += xDmgLvl;
	// Only the Machinegun type (id 6) writes the explosion's area damage here.
	if (explosionTrans != null && id == 6)
		explosionTrans.GetComponent<ExplosionManager>().areaDamage = expDamageSupport.y + tankManagment.damageAmount;
	}
	
	void Start () {
	// Area damage is the base plus level times step, made positive: base 23, level 2 and step 4
	// give 31.
	if (tankManagment.explosionBullet && expBullet != null) {
		lastAreaDamage = tankManagment.damageAmount;
		expBullet.areaDamage = Mathf.Abs(lastAreaDamage + forcesSel.upgrade_body_ID * tankManagment.upgradeID);
		}
		
	lastStaticBodyScale = upgradeManage.changeTowerManager.staticBody.transform.localScale;
	
	// Depth comes from screen height: at screen y 200, z is -(0.22 + 0.005) = -0.225. Towers lower
	// on screen get a more negative z and sit nearer the camera.
	Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
	transform.position = new Vector3(transform.position.x, transform.position.y, -(0.22f + (1f/screenPos.y)));
	
	// Half of the selection radius is both the bullet range and the body collider radius: radius 6
	// gives 3.
	tankManagment.bulletDistance = forcesSel.mainRadius / 2f;
	tankManagment.body.GetComponent<CircleCollider2D>().radius = tankManagment.bulletDistance;
	
	// Both timers start now, so the reload gate and the build progress bar count from placement.
	delayReloadTime = OS_GameplayClass.Time.time();
	delayStartup = OS_GameplayClass.Time.time();
	lastDamageAmount = tankManagment.damageAmount;
	
	// A fresh build (towerRepairInUpgradeID below 0) shows the progress bar and blocks selection
	// until Update finishes the startup.
	if (towerSpawn.progressRoot != null && towerSpawn.towerRepairInUpgradeID < 0) {
		towerSpawn.progressRoot.SetActive(true);
		forcesSel.activeSelectTowerInStart = false;
		}
	
	// The body stays hidden until the startup timer runs out in Update.
	mainBody.SetActive(false);
	
	float 	xExtra = 0f;
	int 	idEquipment = 0;
	
	if (equipmentTower == OS_GameplayClass.powersN.BoxerTower) idEquipment = 2; 
	if (equipmentTower == OS_GameplayClass.powersN.LaserTower) idEquipment = 4;
	
	// The equipment bonus is applied in two steps. First the powers upgrade gives (level - 1) * 5
	// percent, then the tool percent applies to the result. Damage 20 at powers level 3 gives 22,
	// and a 10 percent tool then adds 2.2 for 24.2.
	if (idEquipment == 4 || idEquipment == 2) {
		float xEq = Mathf.Max(0f, (OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(4) - 1) * 5f) / 100f * tankManagment.damageAmount;
		Debug.Log("aEquipments: " + xEq);
		tankManagment.damageAmount = tankManagment.damageAmount + xEq;
		xExtra = Mathf.Max(0f, OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(idEquipment)) / 100 * tankManagment.damageAmount;
		tankManagment.damageAmount = tankManagment.damageAmount + xExtra;
		if (explosionTrans != null) {
			Debug.Log("ExtraDmg: " + xExtra);
			explosionTrans.GetComponent<ExplosionManager>().areaSplash = (int)expDamageSupport.x;
			// The explosion receives only the tool part of the bonus on top of its base y.
			explosionTrans.GetComponent<ExplosionManager>().areaDamage = expDamageSupport.y + xExtra;
			explosionTrans.GetComponent<ExplosionManager>().extraDamage = expDamageSupport.z;
			}
		}
	}
	
	
	/// <summary>
	/// Returns the tower to an idle pose each time it is enabled: bullet hidden, body shown, reload
	/// timer restarted.
	/// </summary>
	void OnEnable () {
	destroyNPC = false;
	delayReloadTime = OS_GameplayClass.Time.time();
	tankManagment.bullet.gameObject.SetActive(false);
	tankManagment.body.gameObject.SetActive(true);
	if (shootBody != null) shootBody.StopRecording();
	
	if (tankManagment.particleOnBullet != null) {
		tankManagment.particleRootOnBullet.gameObject.SetActive(true);
		tankManagment.particleOnBullet.gameObject.SetActive(false);
		}
	
	if (machinegunMode && tankManagment.towerShooting != null) {
		tankManagment.towerShooting.GetComponent<Animator>().enabled = false;
		tankManagment.towerShooting.transform.localScale = new Vector3(1, 1, 1);
		}
	}
	
	
	
	/// <summary>
	/// Maps type 1 to 4 to a parameter set for GetGemsInUpgrades and asks for level upID + 1,
	/// rounded: upID 2 asks for level 3. Any other type returns 0.
	/// </summary>
	public int GetNeedCoinsToUpgrade (int type, float upID) {
	int   	gemsCountTemp = 0;
	if (type == 1) gemsCountTemp = OS_GameplayClass.Upgrade.GetGemsInUpgrades(Mathf.RoundToInt(upID + 1), 5f, 20, 15);
	if (type == 2) gemsCountTemp = OS_GameplayClass.Upgrade.GetGemsInUpgrades(Mathf.RoundToInt(upID + 1), 1.5f, 30, 5);
	if (type == 3) gemsCountTemp = OS_GameplayClass.Upgrade.GetGemsInUpgrades(Mathf.RoundToInt(upID + 1), 2.5f, 60, 10);
	if (type == 4) gemsCountTemp = OS_GameplayClass.Upgrade.GetGemsInUpgrades(Mathf.RoundToInt(upID + 1), 5f, 60, 20);
	return gemsCountTemp;
	}
	
	/// <summary>
	/// New damage is the base plus step times level plus the pending bonus. With base 20, step 4,
	/// level 2 and bonus 3 it becomes 31. The bonus also moves into the base, which becomes 23, so
	/// it carries into later levels.
	/// </summary>
	void TowerUpgradeStart (float id) {
	tankManagment.damageAmount = lastDamageAmount + tankManagment.upgradeID * id + extraDamageOn;
	lastDamageAmount = lastDamageAmount + extraDamageOn;
	int type = 0;
	int	gemsCountTemp = 0;
	extraDamageOn = 0;
	
	// Each type also sets the price table index that GetNeedCoinsToUpgrade uses.
	if ((int)defenseType == 0) {
		up_body = OS_GameplayClass.Upgrade.Tanks.GetUpgradeDicInt("NeedToUpgradeID");
		type = 1;
		}
	if (defenseType == OS_GameplayClass.forces.Machinegun) {
		up_body = OS_GameplayClass.Upgrade.Machinegun.GetUpgradeDicInt("NeedToUpgradeID");
		type = 3;
		}
	if (defenseType == OS_GameplayClass.forces.Cannon) {
		up_body = OS_GameplayClass.Upgrade.Cannon.GetUpgradeDicInt("NeedToUpgradeID");
		type = 4;
		}
	if (defenseType == OS_GameplayClass.forces.Slow) {
		up_body = OS_GameplayClass.Upgrade.Slow.GetUpgradeDicInt("NeedToUpgradeID");
		type = 2;
		}
	
    // Past level 1 the charge is the price of the previous level; at level 1 or below it is the base price.
    if (forcesSel.upgrade_body_ID > 1)
        gemsCountTemp = GetNeedCoinsToUpgrade(type, forcesSel.upgrade_body_ID - 1);
    else
        gemsCountTemp = up_body;

    // A negative amount deducts the price from the level score.
    OS_ListScores.SetGlobalLvlScore(-gemsCountTemp);
	}
	
	void Update () {
	// On level completion the shooting animation is frozen at normal scale, even during loading.
	if (OS_GameplayClass.levelIsCompleted && tankManagment.towerShooting != null) {
		tankManagment.towerShooting.GetComponent<Animator>().enabled = false;
		tankManagment.towerShooting.transform.localScale = new Vector3(1, 1, 1);
		}
	
	if (OS_ProcessorStatic.loadingBarActive) return;
	
	// The first upgrade refresh waits until loading has ended.
	if (!startUpTower) {
		startUpTower = true;
		StartCoroutine(UpgradeManagerUpdate());
		}
	
	TowerSoundManager();
	
	
	// For a Cannon in last-target mode, the frozen point tracks the target while idle. Once a shot
	// starts the point stays fixed and becomes the aim, so the shell flies to where the target was
	// at firing.
	if (lastTargetSupport && !followTarget) {
		if (targetM.target != null) {
			setMainTarget = targetM.target;
			if (!startShootingV2) {
				if (setMainTarget != null) 
					lastTargetTrans.position = setMainTarget.position;
				}
			else {
				if (lastTargetTrans != null)
					setMainTarget = lastTargetTrans;
				else 
					setMainTarget = targetM.target;
				}		
			}
		else {
			// If the target leaves while a shell is in flight, the previous aim is kept so the
			// shot can finish.
			if (!startShootingV2)
				setMainTarget = null;
			}
		}
	else {
		// Other towers aim at the live target. If a frozen point exists, it still tracks while
		// idle and replaces the target during a shot.
		setMainTarget = targetM.target;
		if (lastTargetTrans != null) {
			if (setMainTarget != null)
				lastTargetTrans.position = setMainTarget.position;
			if (startShootingV2)
				setMainTarget = lastTargetTrans;
			}
		}
	
	// While paused, every coroutine is stopped and nothing else runs this frame.
	if (OS_GameplayClass.Time.timeScale <= 0) {
		StopAllCoroutines();
		return;
		}
	else {
		
		// After the level ends, shots are cancelled and hidden and the tower stays active.
		if (OS_GameplayClass.levelIsCompleted) {
			StopAllCoroutines();
			tankManagment.bullet.gameObject.SetActive(false);
			if (tankManagment.bulletSplash != null) tankManagment.bulletSplash.gameObject.SetActive(false);
			gameObject.SetActive(true);
			return;
			}
		
		// Another component raises this flag to ask for a refresh of upgrade state and UI.
		if (forcesSel.towerUpgradeReport) StartCoroutine(UpgradeManagerUpdate());
	
	
	/*
	 *		Tower Startup Start
	 */
	 
	if (towerSpawn.towerRepairInUpgradeID < 0) {
		// Offset works out to elapsed / startTimer - 0.945: with a 2 s timer, 1 s elapsed gives
		// -0.445. The body stays hidden until the timer ends.
		if (OS_GameplayClass.Time.time()- delayStartup < towerSpawn.startTimer) {
			towerSpawn.progressBar.GetComponent<Renderer>().material.mainTextureOffset = new Vector2((OS_GameplayClass.Time.time() - delayStartup) / 0.1f / ((towerSpawn.startTimer / 0.1f)) - 0.945f, 1);
			mainBody.SetActive(false);
			return;
			}
		else {
			if (towerSpawn.startTimer > 0) {
				// Zeroing the timer makes the completion block run once; later frames skip the
				// progress check.
				towerSpawn.startTimer = 0;
				if (towerSpawn.progressRoot != null)
					towerSpawn.progressRoot.SetActive(false);
				forcesSel.activeSelectTowerInStart = true;
				if (mainBody.GetComponent<AudioSource>()) {
					mainBody.GetComponent<AudioSource>().playOnAwake = OS_GameplayClass.SFX_Manager.soundPlaying;
					if (!OS_GameplayClass.SFX_Manager.soundPlaying) mainBody.GetComponent<AudioSource>().Stop();
					}
				mainBody.SetActive(true);
				}
			}
		}
	else {
		// A rebuild runs only once the upgrade level reaches towerRepairInUpgradeID. Below it the
		// timer start keeps moving forward, so the countdown begins when that level is reached and
		// the tower stays idle.
		if (forcesSel.upgrade_body_ID >= towerSpawn.towerRepairInUpgradeID) {
			forcesSel.activeSelectTowerInStart = false;
			if (!mainBody.activeSelf) towerSpawn.progressRoot.SetActive(true);
			if (OS_GameplayClass.Time.time()- delayStartup < towerSpawn.startTimer) {
				towerSpawn.progressBar.GetComponent<Renderer>().material.mainTextureOffset = new Vector2((OS_GameplayClass.Time.time() - delayStartup) / 0.1f / ((towerSpawn.startTimer / 0.1f)) - 0.945f, 1);
				return;
				}
			else {
				if (towerSpawn.startTimer > 0) {
					towerSpawn.startTimer = 0;
					if (towerSpawn.progressRoot != null)
						towerSpawn.progressRoot.SetActive(false);
					forcesSel.activeSelectTowerInStart = false;
					if (mainBody.GetComponent<AudioSource>()) {
						mainBody.GetComponent<AudioSource>().playOnAwake = OS_GameplayClass.SFX_Manager.soundPlaying;
						if (!OS_GameplayClass.SFX_Manager.soundPlaying) mainBody.GetComponent<AudioSource>().Stop();
						}
					mainBody.SetActive(true);
					}
				}
			}
		else {
			delayStartup = OS_GameplayClass.Time.time();
			forcesSel.activeSelectTowerInStart = true;
			return;
			}
		}
	
	/*
	 *		Tower Startup End
	 */
	

			
	if (healthM.destroyNPC && !destroyNPC) {
		StopAllCoroutines();
		
		int      nUP = Mathf.FloorToInt(forcesSel.upgrade_body_ID / 2);
		if (upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew.Length > 0) {
			if (upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew[forcesSel.towerUpgradeType] != null) {
				upgradeManage.changeTowerManager.dynamicBody.gameObject.SetActive(false);
				upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew[forcesSel.towerUpgradeType].gameObject.SetActive(false);
				}
			}
		else
			mainBody.SetActive(false);
		
		healthM.healthSheld.SetActive(false);
		targetM.GetComponent<Collider2D>().enabled = false;
		
		healthM.destroyTowers = true;
		forcesSel.towerDestroyReport = true;
		repairTimer = OS_GameplayClass.Time.time();
		
		forcesSel.tapCounter = 0;
		destroyNPC = true;
		return;
		}
	else {
		if (forcesSel.towerDestroyReport) {
			// Repair starts 12.5 s after destruction, or sooner once the tower has been tapped
			// more than once.
			if ((OS_GameplayClass.Time.time() - repairTimer) >= 12.5f || forcesSel.tapCounter > 1) {
				forcesSel.towerRepairReport = true;
				forcesSel.towerDestroyReport = false;
				
				forcesSel.tapCounter = 0;
				repairTimer = OS_GameplayClass.Time.time();
				}
			}
		
		// Repair restores full health, the collider and the tier body, and clears every destroy
		// flag.
		if (forcesSel.towerRepairReport) {
			targetM.GetComponent<Collider2D>().enabled = true;
			healthM.destroyTowers = false;
			forcesSel.towerDestroyReport = false;
			forcesSel.towerRepairReport = false;
			
			destroyNPC = false;
			healthM.health = healthM.maxHealth;
			healthM.destroyTrans.SetActive(false);
			healthM.healthSheld.SetActive(false);
			
			int      nUP = Mathf.FloorToInt(forcesSel.upgrade_body_ID / 2);
			
			if (upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew.Length > 0) {
				if (upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew[forcesSel.towerUpgradeType] != null) {
					upgradeManage.changeTowerManager.dynamicBody.gameObject.SetActive(false);
					upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew[forcesSel.towerUpgradeType].gameObject.SetActive(true);
					}
				}
			else
				mainBody.SetActive(true);
			}
		}
	
	// A target whose collider was turned off is dropped, and the tower skips firing this frame.
	if (setMainTarget != null && setMainTarget.GetComponent<Collider2D>() != null && !setMainTarget.GetComponent<Collider2D>().enabled) {
		RestartFind();
		return;
		}
	else
		TankAiming2();
	}
	}
	
	
	
	/// <summary>
	/// Does nothing unless a shot was set up; otherwise puts the main and extra bullets back and
	/// clears the shot flags.
	/// </summary>
	void RestartShooting() {
	if (startShootingOne) {
		if (tankManagment.particleOnBullet != null) {
			tankManagment.particleRootOnBullet.gameObject.SetActive(true);
			tankManagment.particleOnBullet.Stop();
			tankManagment.particleOnBullet.gameObject.SetActive(false);
			}
		if (tankManagment.bulletTarget != null) tankManagment.bulletTarget.gameObject.SetActive(false);
		if (tankManagment.bulletSplash != null && !addRocketBullet && tankManagment.particleOnBullet == null) tankManagment.bulletSplash.gameObject.SetActive(false);
		
		
		// A normal bullet returns to the body's position; a rocket returns to local (0, 0.7, 0).
		// The machine-gun bullet is not moved.
		if (!machinegunMode) {
			if (!addRocketBullet) {
				tankManagment.bullet.position = tankManagment.body.position;
				} 
			else { 
				tankManagment.bullet.localPosition = new Vector3(0, 0.7f, 0);
				}
			}
			
		if (tankManagment.bullet.gameObject.GetComponent<Renderer>())
			tankManagment.bullet.gameObject.GetComponent<Renderer>().enabled = true;
		
		if (tankManagment.extraBullet.Length > 0) {
			RestartExtraBullet(0);
			RestartExtraBullet(1);
			
			tankManagment.extraBullet[0].position = tankManagment.body.position;
			tankManagment.extraBullet[1].position = tankManagment.body.position;
			
			tankManagment.extraBullet[0].gameObject.GetComponent<Renderer>().enabled = true;
			tankManagment.extraBullet[1].gameObject.GetComponent<Renderer>().enabled = true;
			
			tankManagment.extraBullet[0].gameObject.SetActive(false);
			tankManagment.extraBullet[1].gameObject.SetActive(false);
			}
		
		tankManagment.bullet.gameObject.SetActive(false);
	
		// An upgrade's replacement bullet takes over here, so the next shot uses it.
		if (changeBullet != null) {
			tankManagment.bullet = changeBullet;
			tankManagment.bullet.gameObject.SetActive(false);
			}
			
		if (tankManagment.restartTransformBullet) {
			tankManagment.bullet.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
			tankManagment.bullet.localPosition = new Vector3(0, 0, 0);
			}
		
		startShootingOne = false;
		bulletEnabled = false;
		bulletHit = false;
		
		if (machinegunMode) {
			if (tankManagment.towerShooting != null) {
				tankManagment.towerShooting.GetComponent<Animator>().enabled = false;
				tankManagment.towerShooting.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}
	}

	/// <summary>
	/// Each frame it checks the reload gate, checks the target and its facing, sets up a shot once
	/// and starts the per-frame bullet steps.
	/// </summary>
	void TankAiming2 () {
	extraSpeedRot = 1;
	
	// The target collider keeps its current target while a shot is in flight; this is set again at
	// the end after the state may change.
	if (!machinegunMode) targetM.stayInExitCollider = startShootingV2;
	
	if (towerTargetDispaly && !aimingWait)
		StartCoroutine(WT_TankAiming());

	
	if (!startShootingV2) {
		if (!machinegunMode) {
			// Until delayReload has passed since the last shot (1.2 s, for example), the bullet is
			// held reset and no shot starts. A machine gun resets on every idle frame.
			if (OS_GameplayClass.Time.time() - delayReloadTime <= tankManagment.delayReload) {
				RestartShooting();
				return;
				}
			}
		else {
			RestartShooting();
			}
		}
		else
			delayReloadTime = OS_GameplayClass.Time.time();
		
	if (setMainTarget != null) {
		
		if (!lastTargetSupport)
			storeTarget = setMainTarget;
		
		// Extra targets whose enemy body has become inactive are released and their bullets
		// hidden.
		if (tankManagment.extraBullet.Length > 0) {
			if (targetM.extraTarget[0] != null && !(targetM.extraTarget[0].gameObject.GetComponent<EnemyScript>().mainBody.activeSelf)) {
				targetM.extraTarget[0] = null;
				tankManagment.extraBullet[0].gameObject.SetActive(false);
				}
			if (targetM.extraTarget[1] != null && !(targetM.extraTarget[1].gameObject.GetComponent<EnemyScript>().mainBody.activeSelf)) {
				targetM.extraTarget[1] = null;
				tankManagment.extraBullet[1].gameObject.SetActive(false);
				}
			}
		// A target whose enemy body is inactive is dropped when idle. This frame returns either
		// way, leaving an in-flight shot to its coroutine.
		if (!lastTargetSupport && setMainTarget.gameObject.GetComponent<EnemyScript>() && !(setMainTarget.gameObject.GetComponent<EnemyScript>().mainBody.activeSelf)) {
			if (!startShootingV2) {
				storeTarget = null;
				setMainTarget = null;
				RestartShooting();
				}
			return;
			}
		
		if (!addRocketBullet) {
			// A shot fires only when the body faces within minAngle of the target and the tower is
			// not destroyed. A rocket ignores the angle. An extra bullet in flight keeps an
			// existing shot alive.
			if (tankManagment.GetTargetSight(tankManagment.body, setMainTarget) <= tankManagment.minAngle) startShootingV2 = !forcesSel.towerDestroyReport;
				else {
					if (!checkExtraBullet)
						startShootingV2 = false;
					}
			}
		else {
			startShootingV2 = !forcesSel.towerDestroyReport;
			}
			
		if (startShootingV2) {
			
			// One-time setup for this shot: marker, bullet swap, sound, beam length, extra
			// bullets, particles and animation.
			if (!startShootingOne) {
				if (bulletTargetActive)
					tankManagment.bulletTarget.gameObject.SetActive(true);
				
				if (tankManagment.bulletSplash != null && tankManagment.particleOnBullet == null) {
					tankManagment.bulletSplash.gameObject.SetActive(false);
					}
				delayReloadTime = OS_GameplayClass.Time.time();
				if (changeBullet != null) {
					tankManagment.bullet = changeBullet;
					}
				tankManagment.bullet.gameObject.SetActive(true);
				
				if (tankManagment.bullet.GetComponent<AudioSource>()) {
						tankManagment.bullet.GetComponent<AudioSource>().playOnAwake = OS_GameplayClass.SFX_Manager.soundPlaying;
						if (!OS_GameplayClass.SFX_Manager.soundPlaying) tankManagment.bullet.GetComponent<AudioSource>().Stop();
						}
				// The beam length is set to the distance from the tower to the target.
				if (particleRender != null) particleRender.lengthScale = Vector3.Distance(transform.position, setMainTarget.position);
				if (tankManagment.extraBullet.Length > 0) {
					tankManagment.extraBullet[0].gameObject.SetActive(true);
					tankManagment.extraBullet[1].gameObject.SetActive(true);
					}
				
				if (tankManagment.bullet.gameObject.GetComponent<Renderer>())
					tankManagment.bullet.gameObject.GetComponent<Renderer>().enabled = true;
				
				startShootingOne = true;
				bulletEnabled = true;
				
				if (tankManagment.particleOnBullet != null) {
					tankManagment.particleRootOnBullet.gameObject.SetActive(false);
					tankManagment.particleOnBullet.gameObject.SetActive(true);
					tankManagment.particleOnBullet.Stop();
					tankManagment.particleOnBullet.Play();
					}
				
				if (tankManagment.towerShooting != null) {
					if (machinegunMode) {
						tankManagment.towerShooting.GetComponent<Animator>().enabled = true;
						tankManagment.towerShooting.transform.localScale = new Vector3(1, 1, 1);
						}
					tankManagment.towerShooting.GetComponent<Animator>().Play(0);
					if (tankManagment.towerMuzzle != null) {
						// The muzzle flash plays below level 4; Cannon and Slow play it at every
						// level. Other types hide it from level 4.
						if (forcesSel.upgrade_body_ID < 4 || defenseType == OS_GameplayClass.forces.Cannon || defenseType == OS_GameplayClass.forces.Slow) {
							tankManagment.towerMuzzle.GetComponent<ParticleSystem>().Play();
							}
						else {
							tankManagment.towerMuzzle.SetActive(false);
							}
						}
					// A Slow tower above level 3 switches to its upgraded muzzle and shooting
					// animation. The _up fields are then nulled, so the switch happens once.
					if ((tankManagment.towerShooting_up != null) && (forcesSel.upgrade_body_ID > 3) && (defenseType == OS_GameplayClass.forces.Slow)) {
						tankManagment.towerMuzzle.SetActive(false);
						tankManagment.towerMuzzle = tankManagment.towerMuzzle_up;
						tankManagment.towerMuzzle.SetActive(true);
						tankManagment.towerShooting.GetComponent<Animator>().enabled = false;
						tankManagment.towerShooting.transform.localScale = new Vector3(1, 1, 1);
						tankManagment.towerShooting = tankManagment.towerShooting_up;
						tankManagment.towerShooting.GetComponent<Animator>().enabled = true;
						tankManagment.towerShooting.SetActive(true);
						tankManagment.towerShooting_up = null;
						tankManagment.towerMuzzle_up = null;
						}
					}
				}
		
			// Started every frame during a shot; each run does one step and yields, so the bullet
			// advances once per frame.
			StartCoroutine(BulletShooting2());
			if (tankManagment.extraBullet.Length > 0) StartCoroutine(ExtraBulletShooting());
			}
		}
	else {
		if (!machinegunMode) {
			if (!startShootingV2) {
				// With no target, shot coroutines are stopped and the extra bullets reset. A shot
				// already in flight falls back once to storeTarget before it is given up.
				StopCoroutine("BulletShooting");
				if (tankManagment.extraBullet.Length > 0) {
					RestartExtraBullet(0);
					RestartExtraBullet(1);
					StopCoroutine("ExtraBulletShooting");
					}
				if (!checkExtraBullet)
					startShootingV2 = false;
				}
			else {
				if (storeTarget != null) {
					setMainTarget = storeTarget;
					storeTarget = null;
					return;
					}
				else
					startShootingV2 = false;
				}
			}
		else {
			StopCoroutine("BulletShooting2");
			if (tankManagment.extraBullet.Length > 0) {
				RestartExtraBullet(0);
				RestartExtraBullet(1);
				StopCoroutine("ExtraBulletShooting");
				}
			startShootingV2 = false;
			}
		}
	
	if (!machinegunMode) targetM.stayInExitCollider = startShootingV2;
	}
	
	/// <summary>
	/// Applies the global sound setting to the bullet's AudioSource only on the frame the setting
	/// changes.
	/// </summary>
	void TowerSoundManager() {
	if (OS_GameplayClass.SFX_Manager.soundPlaying) {
		if (!sfxConA) {
			if (tankManagment.bullet.GetComponent<AudioSource>()) {
				tankManagment.bullet.GetComponent<AudioSource>().playOnAwake = true;
				}
			sfxConA = true;
			sfxConB = false;
			}
		}
	else {
		if (!sfxConB) {
			if (tankManagment.bullet.GetComponent<AudioSource>()) {
				tankManagment.bullet.GetComponent<AudioSource>().playOnAwake = false;
				tankManagment.bullet.GetComponent<AudioSource>().Stop();
				}
			sfxConA = false;
			sfxConB = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// One step of the main shot: it moves the bullet, applies a hit flagged on the previous step,
	/// then tests for a hit or for leaving range.
	/// </summary>
	IEnumerator BulletShooting2 () {
	Debug.DrawLine(tankManagment.body.position, setMainTarget.position);
	if (bulletTargetActive && setMainTarget != null) {
		tankManagment.bulletTarget.position = new Vector3(setMainTarget.position.x, setMainTarget.position.y, -2f);
		}
	if (!machinegunMode) {
		if (addRocketBullet && tankManagment.bullet == changeBullet) {
			// The rocket moves along its own up axis at two thirds of bulletSpeed and turns toward
			// the target.
			tankManagment.bullet.Translate(tankManagment.bullet.transform.up * (tankManagment.bulletSpeed / 1.5f * OS_GameplayClass.Time.deltaTime()), Space.World);
			Vector3 relativePos = setMainTarget.transform.position - tankManagment.bullet.transform.position;
			Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
			
			
			if (followTarget) {
				// Within 3 units of the body, a homing rocket's turn rate is 0 and other rockets
				// use 1, so the rocket leaves fairly straight. The homing rate is later clamped to
				// 1.5 to 15.
				if (!speedUp) {
					float distA = Vector3.Distance(tankManagment.body.position, tankManagment.bullet.position);
					if (distA < 3) rocketRotSpeed = 0;
					else speedUp = true; 
					}
				else {
					rocketRotSpeed = Mathf.Clamp(rocketRotSpeed, 1.5f, 15f);
					}
				}
			else {
				if (!speedUp) {
					float distA = Vector3.Distance(tankManagment.body.position, tankManagment.bullet.position);
					if (distA < 3) rocketRotSpeed = 1;
					else speedUp = true; 
					}
				}
			// A non-homing rocket aimed at the frozen point is dropped once it is more than 20
			// units from the tower.
			if (Vector3.Distance(transform.position, tankManagment.bullet.transform.position) > 20 && speedUp && !followTarget && setMainTarget == lastTargetTrans) {
				setMainTarget = null;
				yield break;
				}
			tankManagment.bullet.transform.rotation = Quaternion.Slerp(tankManagment.bullet.transform.rotation, rotation, (rocketRotSpeed * OS_GameplayClass.Time.deltaTime()));
			// The x and y parts of the rotation are zeroed, leaving only the z part.
			tankManagment.bullet.transform.rotation = new Quaternion (0, 0, tankManagment.bullet.transform.rotation.z, tankManagment.bullet.transform.rotation.w);
			
			}
		else {
			// A plain bullet moves along the body's facing at bulletSpeed.
			tankManagment.bullet.Translate(tankManagment.body.transform.up * (tankManagment.bulletSpeed * OS_GameplayClass.Time.deltaTime()), Space.World);
			}
		}
	if (bulletHit) {
		if (tankManagment.bulletTarget != null) tankManagment.bulletTarget.gameObject.SetActive(false);
		
		if (!machinegunMode) {
			// A Cannon deals no direct damage here. Slow also applies its slow to the target.
			if (defenseType != OS_GameplayClass.forces.Cannon) { 
				OS_GameplayClass.NpcClass.SetTotalForces(setMainTarget.gameObject, 1, tankManagment.damageAmount);
				if ((defenseType == OS_GameplayClass.forces.Slow)){
					OS_GameplayClass.NpcClass.SetSlowTowers(gameObject, setMainTarget.gameObject);
					}
				}
			}
		else {
			if (particleRender != null && setMainTarget != null) {
				if (!particleRender.gameObject.activeSelf) particleRender.gameObject.SetActive(true);
				particleRender.lengthScale = Vector3.Distance(transform.position, setMainTarget.position);
				}
			// Machine-gun damage is scaled per frame: damage 10 at deltaTime 0.02 gives 10 * 0.02
			// * 55 = 11, about 550 per second.
			OS_GameplayClass.NpcClass.SetTotalForces(setMainTarget.gameObject, 1, (((tankManagment.damageAmount * OS_GameplayClass.Time.deltaTime()) * 55)));
			}
	
		if (tankManagment.bulletSplash != null) {
			tankManagment.bulletSplash.position = setMainTarget.position + new Vector3(0f, 0f, -0.25f);
			tankManagment.bulletSplash.gameObject.SetActive(true);
			}
		
		bulletHit = false;
		}
	
	
	if (!machinegunMode) {
		if (!bulletHit && bulletEnabled) {
			float distA = Vector3.Distance(tankManagment.body.position, tankManagment.bullet.position); 
			// distB is the target distance less 0.5, the hit threshold. distC is 1.5 times
			// bulletDistance: 3 gives 4.5, and 6.75 while an extra bullet flies.
			float distB = Vector3.Distance(tankManagment.body.position, setMainTarget.position) - 0.5f;
			
			float distC = tankManagment.bulletDistance + (tankManagment.bulletDistance / 2);
			
			if (addRocketBullet && tankManagment.bullet == changeBullet) {
				float distD = Vector3.Distance(setMainTarget.position, tankManagment.bullet.position);
				
				// Turning sharpens as the rocket closes: at 3 units the rate is 5, at 1 unit it is
				// 15. Within 0.425 units the rocket counts as a hit and the shot ends.
				rocketRotSpeed = 15 / distD;
				if (distD <= 0.425f) {
					if (tankManagment.bulletTarget != null) tankManagment.bulletTarget.gameObject.SetActive(false);
					bulletHit = true;
					speedUp = false;
					if (tankManagment.bulletSplash != null) {
						tankManagment.bulletSplash.position = setMainTarget.position + new Vector3(0f, 0f, -0.25f);
						tankManagment.bulletSplash.gameObject.SetActive(true);
						}
						
					if (tankManagment.restartTransformBullet) {
						tankManagment.bullet.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
						tankManagment.bullet.localPosition = new Vector3(0, 0.7f, 0);
						}
					tankManagment.bullet.gameObject.SetActive(false);
					delayReloadTime = OS_GameplayClass.Time.time();
					startShootingV2 = false;
					
					rocketRotSpeed = 0f;
					targetM.extraTarget[0] = null;
					targetM.extraTarget[1] = null;
					targetM.TargetSupport(1);
					}
				} 
			else {
				// The hit fires once, because the hidden renderer fails this test on later steps;
				// damage follows on the next step.
				if (tankManagment.bullet.gameObject.GetComponent<Renderer>() != null && distA >= distB && tankManagment.bullet.gameObject.GetComponent<Renderer>().enabled) {
					if (tankManagment.bulletTarget != null) tankManagment.bulletTarget.gameObject.SetActive(false);
					if (tankManagment.bulletSplash != null && tankManagment.particleOnBullet == null) tankManagment.bulletSplash.gameObject.SetActive(false);
					
					tankManagment.bullet.gameObject.GetComponent<Renderer>().enabled = false;
					targetM.TargetSupport(1);
					bulletHit = true;
					}
					
				// Past range the shot is torn down and reloading starts. While an extra bullet
				// flies, that waits until 1.5 times the range.
				if (distA >= distC) {
					
					if (tankManagment.bulletTarget != null) tankManagment.bulletTarget.gameObject.SetActive(false);
					if (tankManagment.bulletSplash != null && tankManagment.particleOnBullet == null) tankManagment.bulletSplash.gameObject.SetActive(false);
					
					if (!checkExtraBullet || (distA >= (distC * 1.5f))) {
						if (tankManagment.extraBullet.Length > 0) {
							RestartExtraBullet(0);
							RestartExtraBullet(1);
							}
						if (tankManagment.bullet.gameObject.GetComponent<Renderer>())
							tankManagment.bullet.gameObject.GetComponent<Renderer>().enabled = true;
					
						if (tankManagment.restartTransformBullet) {
							tankManagment.bullet.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
							tankManagment.bullet.localPosition = new Vector3(0, 0, 0);
							}
						tankManagment.bullet.gameObject.SetActive(false);
						if (changeBullet != null) {
							tankManagment.bullet = changeBullet;
							tankManagment.bullet.gameObject.SetActive(false);
							}
						delayReloadTime = OS_GameplayClass.Time.time();
						startShootingV2 = false;
						targetM.extraTarget[0] = null;
						targetM.extraTarget[1] = null;
						}
					targetM.TargetSupport(1);
					}
				}
			}
		}
	else
		bulletHit = true;
	
	
	yield return new WaitForSeconds(0f);
	}
	
	
	/// <summary>
	/// Moves extra bullet 0, then bullet 1 on a later frame. A null target at index 0 resets that
	/// bullet and ends the run before index 1.
	/// </summary>
	IEnumerator ExtraBulletShooting () {
	int nb = 0;
	while (nb < 2) {
		if (targetM.extraTarget[nb] == null) {
			RestartExtraBullet(nb);
			yield break;
			}
		if (targetM.extraTarget[nb] != null && setMainTarget != null) {
			
			if (startShootingV2 && tankManagment.extraBullet[nb].gameObject.activeSelf) {
				Debug.DrawLine(tankManagment.body.position, targetM.extraTarget[nb].position);
				
				tankManagment.extraBullet[nb].position = Vector3.MoveTowards(tankManagment.extraBullet[nb].position, targetM.extraTarget[nb].position, tankManagment.bulletSpeed * OS_GameplayClass.Time.deltaTime());
				checkExtraBullet = true;
				if (!machinegunMode) {
					float distA_0 = Vector3.Distance(tankManagment.body.position, tankManagment.extraBullet[nb].position); 
					float distB_0 = Vector3.Distance(tankManagment.body.position, targetM.extraTarget[nb].position) - 0.5f;
					// The hit needs a splash object; it deals full damage, plus slow for Slow, and
					// frees the slot.
					if (distA_0 >= distB_0 && tankManagment.bulletSplash != null) {
						checkExtraBullet = false;
						tankManagment.bulletSplash.transform.position = tankManagment.extraBullet[nb].transform.position + new Vector3(0f, 0f, -0.25f);
						tankManagment.bulletSplash.gameObject.SetActive(true);
						tankManagment.extraBullet[nb].gameObject.GetComponent<Renderer>().enabled = false;
						tankManagment.extraBullet[nb].localPosition = new Vector3(0, 0, 0);
						tankManagment.extraBullet[nb].gameObject.SetActive(false);
						OS_GameplayClass.NpcClass.SetTotalForces(targetM.extraTarget[nb].gameObject, 1, tankManagment.damageAmount);
						if ((defenseType == OS_GameplayClass.forces.Slow)){
							OS_GameplayClass.NpcClass.SetSlowTowers(gameObject, targetM.extraTarget[nb].gameObject);
							}

						targetM.extraTarget[nb] = null;
						}
					}
				}
			else {
				RestartExtraBullet(nb);
				}
			}
		
		yield return new WaitForSeconds(0f);
		nb++;
		} 
	}
	
	/// <summary>
	/// Puts one extra bullet back on the body, hidden, frees its target and clears
	/// checkExtraBullet.
	/// </summary>
	void RestartExtraBullet (int nb) {
	checkExtraBullet = false;
	tankManagment.extraBullet[nb].localPosition = new Vector3(0, 0, 0);
	tankManagment.extraBullet[nb].gameObject.GetComponent<Renderer>().enabled = false;
	tankManagment.extraBullet[nb].gameObject.SetActive(false);
	targetM.extraTarget[nb] = null;
	}
	
	
	/// <summary>
	/// Clears the request flag first so Update does not start it again, then waits a frame before
	/// reading tier data.
	/// </summary>
	public IEnumerator UpgradeManagerUpdate () {
	forcesSel.towerUpgradeReport = false;
	yield return new WaitForSeconds(0f);
	
	OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.renderUpgrade.GetComponent<Renderer>().material.mainTexture = OS_ProcessorStatic.mainUpgradeIcon;
	
	// Tier is half the level, rounded down: levels 4 and 5 both use tier 2.
	int      nUP = Mathf.FloorToInt(forcesSel.upgrade_body_ID / 2);
	
	// At odd levels, when a next tier exists, its splash radii are copied into nextRadius: level 1
	// previews tier 1.
	if (upgradeManage.changeTowerManager.upgradeTrans.Length > (nUP + 1) && OS_GameplayClass.IsEven(Mathf.FloorToInt(forcesSel.upgrade_body_ID + 1))) {
		int count = -1;
		foreach (eOption eop in upgradeManage.changeTowerManager.upgradeTrans[nUP + 1].extraOption) {
			count++;
			forcesSel.nextRadius[count] = eop.areaSplash;
			}
		}
	
	// Options come from the current tier's entry for the chosen branch towerUpgradeType; zero
	// values keep the current radius, explosion size and fire rate.
	if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption.Length > 0) {
		targetM.exteraTargetSupport = upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].exteraTargetSupport;
		addRocketBullet =  upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].addRocketBullet;
		towerTargetDispaly =  upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].towerTargetDispaly;
		bulletTargetActive =  upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].bulletTargetActive;
		followTarget =  upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].followTarget;
		
		
		if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].changeBullet != null) {
			changeBullet = upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].changeBullet;
			}	
		if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].bulletSplash != null) {
			if (tankManagment.bulletSplash != null) tankManagment.bulletSplash.gameObject.SetActive(false);
			tankManagment.bulletSplash = upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].bulletSplash;
			}
		if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].areaSplash > 0) {
			forcesSel.mainRadius = upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].areaSplash;
			}
		
		if (expBullet != null) {
			if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].expAreaDamage > 0) {
				expBullet.gameObject.GetComponent<CircleCollider2D>().radius = upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].expAreaDamage;
				}
			}
		
		if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].rateFire > 0) {
			tankManagment.delayReload = upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].rateFire;
			}
		}
		
	 // dynamic bodies
	if (upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew.Length > 0) {
		if (upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew[forcesSel.towerUpgradeType] != null) {
			upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew[forcesSel.towerUpgradeType].GetComponent<Renderer>().material.mainTexture = upgradeManage.changeTowerManager.upgradeTrans[nUP].userTexture[forcesSel.towerUpgradeType];
			upgradeManage.changeTowerManager.dynamicBody.gameObject.SetActive(false);
			upgradeManage.changeTowerManager.upgradeTrans[nUP].dynamicBodyNew[forcesSel.towerUpgradeType].gameObject.SetActive(true);
			}
		}
	else {
		if (upgradeManage.changeTowerManager.dynamicBody.GetComponent<Renderer>()) {
			upgradeManage.changeTowerManager.dynamicBody.GetComponent<Renderer>().material.mainTexture = upgradeManage.changeTowerManager.upgradeTrans[nUP].userTexture[forcesSel.towerUpgradeType];
			}
		}
	// dynamic bodies
	
	// Explosion extra damage
	if (expBullet != null) {
		// Example: base 20, level 2, step 4 and damage 31 give 20 + 8 + 11 = 39.
		float currentDmg = Mathf.Max(0, tankManagment.damageAmount - lastAreaDamage);
		expBullet.areaDamage = Mathf.Abs(lastAreaDamage + forcesSel.upgrade_body_ID * tankManagment.upgradeID + currentDmg);
		}
	// explosion extra damage
	
	if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption.Length > 0) {
		// A particle beam option replaces the bullet with the beam's transform.
		if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].particleRender != null) {
			particleRender = upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].particleRender;
			tankManagment.bullet.gameObject.SetActive(false);
			tankManagment.bullet = particleRender.transform;
			}
		}
	
	upgradeManage.changeTowerManager.staticBody.transform.localScale = new Vector3( lastStaticBodyScale.x + (nUP * 0.1f),  lastStaticBodyScale.y + (nUP * 0.1f) , 1f);
	
	// Bullet range and collider follow the radius, which may have just changed.
	tankManagment.bulletDistance = forcesSel.mainRadius / 2;
	tankManagment.body.GetComponent<CircleCollider2D>().radius = tankManagment.bulletDistance;
	
	int      mainUpgradeID = 0;
	int 	   needToUpgradeID = 0;
	int		   type = 0;
	if ((int)defenseType == 0) {
		mainUpgradeID = OS_GameplayClass.Upgrade.Tanks.mainUpgradeID;
		needToUpgradeID = OS_GameplayClass.Upgrade.Tanks.GetUpgradeDicInt("NeedToUpgradeID");
		type = 1;
		}
	if (defenseType == OS_GameplayClass.forces.Machinegun) {
		mainUpgradeID = OS_GameplayClass.Upgrade.Machinegun.mainUpgradeID;
		needToUpgradeID = OS_GameplayClass.Upgrade.Machinegun.GetUpgradeDicInt("NeedToUpgradeID");
		type = 3;
		}
	if (defenseType == OS_GameplayClass.forces.Cannon) {
		mainUpgradeID = OS_GameplayClass.Upgrade.Cannon.mainUpgradeID;
		needToUpgradeID = OS_GameplayClass.Upgrade.Cannon.GetUpgradeDicInt("NeedToUpgradeID");
		type = 4;
		}
	if (defenseType == OS_GameplayClass.forces.Slow) {
		mainUpgradeID = OS_GameplayClass.Upgrade.Slow.mainUpgradeID;
		needToUpgradeID = OS_GameplayClass.Upgrade.Slow.GetUpgradeDicInt("NeedToUpgradeID");
		type = 2;
		}
	
	// The panel is updated only while the tower stands. At or past the type's top level the cost
	// is hidden and the lock shown; at level 3 the second option is shown locked too.
	if (!healthM.destroyTowers) {
		if (mainUpgradeID <= forcesSel.upgrade_body_ID) {
			OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter.text = string.Empty;
			OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter.UpdateText();
			OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.mainUpgradeRoot.SetActive(false);
			OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.lockRender.SetActive(true);
			if (forcesSel.upgrade_body_ID == 3f) {
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.rootUpgrade.SetActive(true);
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.textCounter.text = string.Empty;
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.textCounter.UpdateText();
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.mainUpgradeRoot.SetActive(false);
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.lockRender.SetActive(true);
				}
			else {
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.mainUpgradeRoot.SetActive(false);
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.lockRender.SetActive(false);
				}
			}
		else {
            up_body = needToUpgradeID;

            // Above level 0 the price comes from the table for the next level; at level 0 it is
            // the type's base price.
            if (forcesSel.upgrade_body_ID > 0)
                up_body = GetNeedCoinsToUpgrade(type, forcesSel.upgrade_body_ID);
            else
                up_body = needToUpgradeID;

            if (tankManagment.loadUpgradeData) {
				forcesSel.upgrade_id = up_body;
				// Sell value is floor(base * (level + 1) / 2.25): base 90 at level 2 gives 120.
				forcesSel.sellForces_id = Mathf.FloorToInt(needToUpgradeID * (forcesSel.upgrade_body_ID+1)/2.25f);
			    forcesSel.repairForces_id = repair_body;
				}
			
			OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.lockRender.SetActive(false);
			OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.lockRender.SetActive(false);
			OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.mainUpgradeRoot.SetActive(true);
			OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.mainUpgradeRoot.SetActive(true);
			// Apart from level 3, only option A is shown. At level 3 both branch options are shown
			// with their new icons. Each is dimmed when the score is below the price.
			if (forcesSel.upgrade_body_ID != 3) {
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.rootUpgrade.SetActive(false);
				if (OS_ListScores.GetGlobalLvlScore() < forcesSel.upgrade_id)
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.offRender.SetActive(true);
				else
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.offRender.SetActive(false);
				
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter.text = string.Empty + "" + forcesSel.upgrade_id;
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter.UpdateText();
				}
			else {
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.rootUpgrade.SetActive(true);
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.renderUpgrade.GetComponent<Renderer>().material.mainTexture = upgradeManage.upManage_a.newUpIcon;
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.renderUpgrade.GetComponent<Renderer>().material.mainTexture = upgradeManage.upManage_b.newUpIcon;
				if (OS_ListScores.GetGlobalLvlScore() < forcesSel.upgrade_id)
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.offRender.SetActive(true);
				else
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.offRender.SetActive(false);
				if (OS_ListScores.GetGlobalLvlScore() < forcesSel.upgrade_id)
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.offRender.SetActive(true);
				else
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.offRender.SetActive(false);
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter.text = string.Empty + "" + forcesSel.upgrade_id;
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter.UpdateText();
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.textCounter.text = string.Empty + "" + forcesSel.upgrade_id;
				OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.textCounter.UpdateText();
				}
			}
		}
	
	// Repeated outside the panel block so prices stay current while destroyed or at the top level.
	if (tankManagment.loadUpgradeData) {
		forcesSel.upgrade_id = up_body;
		forcesSel.sellForces_id = Mathf.FloorToInt(needToUpgradeID * (forcesSel.upgrade_body_ID+1)/2.25f);
		forcesSel.repairForces_id = repair_body;
		}
	OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.textCounter.text = string.Empty + "" + forcesSel.sellForces_id;
	OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.textCounter.UpdateText();

    // Handles a confirmed upgrade once. At even levels it sets the explosion's extra damage,
    // (level - 3) * 0.2, so 0.2 at level 4, and a pending damage bonus.
    if (forcesSel.forcesUp) {
        forcesSel.forcesUp = false;
        if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption.Length > 0 && !OS_GameplayClass.IsEven(Mathf.FloorToInt(forcesSel.upgrade_body_ID + 1))) {
            if (expBullet != null && targetM.exteraTargetSupport && forcesSel.upgrade_body_ID > 3)
                expBullet.extraDamage = (forcesSel.upgrade_body_ID - 3) * 0.2f;

            if (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].extraDamage > 0 || upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].extraDamage < 0)
                extraDamageOn = (upgradeManage.changeTowerManager.upgradeTrans[nUP].extraOption[forcesSel.towerUpgradeType].extraDamage - tankManagment.upgradeID);

        }


        // With loaded data, TowerUpgradeStart raises damage and charges; otherwise the previous
        // level's price is charged.
        if (tankManagment.loadUpgradeData)
            TowerUpgradeStart(forcesSel.upgrade_body_ID);
        else {
            if (forcesSel.upgrade_body_ID > 1)
                forcesSel.olderUpgrade_id = GetNeedCoinsToUpgrade(type, forcesSel.upgrade_body_ID - 1);
            else
                forcesSel.olderUpgrade_id = forcesSel.upgrade_id;

            print(forcesSel.upgrade_body_ID);

            OS_ListScores.SetGlobalLvlScore(-forcesSel.olderUpgrade_id);
        }

        if (defenseType == OS_GameplayClass.forces.Cannon)
            lastTargetSupport = !followTarget;

        // Re-runs itself so the panel shows the new level.
        StartCoroutine(UpgradeManagerUpdate());
    }
	
	forcesSel.selectItemsEnable = false;
	}
	
	
	/// <summary>
	/// After the frame ends, points rollTrans straight at the target and eases the body's z angle
	/// toward it. Speed 5 at deltaTime 0.02 closes a tenth of the gap per frame.
	/// </summary>
	IEnumerator WT_TankAiming () {
	aimingWait = true;
	yield return new WaitForEndOfFrame();
	if (setMainTarget != null) {
		Vector3 relativePos = setMainTarget.position- tankManagment.rollTrans.transform.position;
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
		tankManagment.rollTrans.transform.rotation = rotation;
		
		roll = Mathf.LerpAngle(roll, tankManagment.rollTrans.transform.eulerAngles.z, tankManagment.speedRot * extraSpeedRot * OS_GameplayClass.Time.deltaTime());
		tankManagment.body.transform.eulerAngles = new Vector3(0f, 0f, roll);
		}
	aimingWait = false;
	}
	
	
	/// <summary>
	/// Drops the current target and stops aiming; Update reads a fresh target from targetM on the
	/// next frame.
	/// </summary>
	void RestartFind () {
	StopCoroutine("BulletShooting");
	StopCoroutine("WT_TankAiming");
	
	setMainTarget = null;
	}
	}
