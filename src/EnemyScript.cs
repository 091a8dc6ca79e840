/*
 * Runs one enemy fish per frame. It steers the fish along a path node or toward the player, lets
 * it brawl with warriors that lure it, and cycles timed powers: cloning, shield, speed bursts,
 * vanishing, eating small fish and two-beam shooting. It also freezes the fish under the ice power
 * and handles scoring, after-death spawns and respawn. Update drives the frame: it calls
 * ProcessorManager for the power state machines and ResetEnemy for respawn, and starts the
 * EnemyPos, BulletShooting, WizardController and DamageColor coroutines, each guarded by a busy
 * flag the coroutine sets before its first yield. The powers share timestamps from
 * OS_GameplayClass.Time.time(), which ResetPowerSpecial rebases on enable and respawn, and they
 * share the iceActive and pauseTimer flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EnemyScript : MonoBehaviour
{
	public int enemyID = 1;
	/// <summary>
	/// When true, EnemyPos moves the enemy straight to a random map point on each step instead of
	/// steering toward a path node.
	/// </summary>
	public bool enemyInAquarium;
	public bool enemyBossType;
	/// <summary>
	/// Alpha written to the body's _TintColor in the resting state; Start, the end of a vanish and
	/// DamageColor all put it back.
	/// </summary>
	public float depthWaterOFishs = -0.2f;
	public HealthManager healthM;
	public ColliderManager targetM;
	public PathScript pathM;
	/// <summary>
	/// Shared by every enemy instance; the first Start to find it unset fills it from
	/// NpcClass.mainPlayer, and EnemyPos steers toward it when no path node applies.
	/// </summary>
	public static Transform player;
	public Transform damageTime;
	public Transform mainEnemy;
	public GameObject mainBody;
	public GameObject mainBodyFight;
	public GameObject iceSystem;
	public bool destroyEnemy;
	public enyEventA enemyController;
	public sfxMan sfxManager;
	/// <summary>
	/// Set once Update's death branch has run or the enemy has hit the player, so scoring and
	/// after-death spawning happen once per life; cleared again on respawn.
	/// </summary>
	bool enemyDamage;	
	float timerToDamage;
	/// <summary>
	/// 0 means the ice power may freeze this enemy; 1 means the freeze was applied or is being
	/// skipped. WarriorIceCube returns it to 0 only when the ice power ends, so setting it to 1
	/// with iceActive false (OnEnable, vanishing) leaves the enemy unfrozen for the rest of the
	/// current ice spell.
	/// </summary>
	int iceHideActive;
	public bool iceActive;
	/// <summary>
	/// True while an EnemyPos step is pending; Update starts a new step only when it is false.
	/// </summary>
	public bool processComplated;
	public bool processComplated2;
	public Transform pathfinding;
	/// <summary>
	/// While non-null the enemy fights this warrior; Update clears it when the enemy is in depth or
	/// cannot eat meat, and EnemyPos clears it once the warrior is destroyed.
	/// </summary>
	public Transform warriorFight;
	public bool readyToDamage;
	public bool speedUpExtraSpeed;
	bool vanishRunning;
	bool vanishOnce;
	float vanishTimer;
	public float speedUpExtraSpeedTimer;
	bool wizardWaitTime;
	float wizardTimer;
	float timerShooting;
	bool shieldWaitTime;
	float shieldTimer;
	bool eatingWaitTime;
	/// <summary>
	/// When false, Update clears warriorFight every frame, so the enemy is never drawn into a
	/// warrior fight.
	/// </summary>
	public bool canEatingMeats = true;
	bool eatingFishNow;
	float eatingTimer;
	bool warriorFightActive;
	bool warriorFightRunning;
	float enemyDamageTimer;
	bool speedUpAfterDamage;
	bool enemyWizardActive;
	/// <summary>
	/// Shared by the wizard and shield charge windows: it is set during the waiting phase while the
	/// enemy is fighting or frozen, and while set, entering the final two seconds keeps the charge
	/// effect hidden and does not restart the countdown.
	/// </summary>
	bool pauseTimer;
	/// <summary>
	/// Subtracted from the global moveSpeed in every turn rate and forward speed in EnemyPos; read
	/// from the challenge upgrade in Start and OnEnable.
	/// </summary>
	float speedDown;
	/// <summary>
	/// Multiplier on forward speed and body particle playback; 2 during a 7.5 s eating or damage
	/// burst, otherwise 1.
	/// </summary>
	float extraSpeed = 1f;
	/// <summary>
	/// Count of clones spawned so far; in step-by-step mode it picks the next clone prefab, and it
	/// is part of each clone's name.
	/// </summary>
	int enemySpSmallCounter;
	bool sfxConA;
	bool sfxConB;
    /// <summary>
    /// Returns the angle in degrees, 0 to 180, between the body's up axis and the direction to
    /// target, ignoring z; 99 stands for no target. Example: a body facing (0,1) with the target
    /// straight to its right gives 90.
    /// </summary>
    public float GetTargetSight(Transform body, Transform target)
    {
        float angle = 99f;
        if (target)
        {
            Vector3 dir = target.position - body.position;
            Vector3 forward = body.transform.up;
            angle = Vector2.Angle(new Vector2(dir.x, dir.y), new Vector2(forward.x, forward.y));
        }
        return angle;
    }
    /// <summary>
    /// True once delay seconds of game time have passed since timerToDamage; with timerToDamage 10
    /// and delay 2 it turns true at time 12.
    /// </summary>
    public bool GetDamageTimer(float delay)
    {
        bool r = false;
        if (OS_GameplayClass.Time.time() - timerToDamage >= delay)
        {
            r = true;
        }
        return r;
    }
    void Start()
	{
		speedDown = OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.speedDownEnemiesChallenge; 
		if (enemyBossType) 
		{ 
			OS_GameplayClass.NpcClass.enemyBossType = true; 
		}
		if (!player)
		{
			player = OS_GameplayClass.NpcClass.mainPlayer.transform;
		}
		mainBody.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.00F, 0.00F, 0.00F, depthWaterOFishs));
	}
	/// <summary>
	/// Deactivation ends this enemy: any SetActive(false) on this object, including those in
	/// ResetEnemy and forceRestart, destroys it.
	/// </summary>
	void OnDisable()
    {
        Destroy(gameObject);
    }
	/// <summary>
	/// Runs before Start on first activation; it shows the body again, clears the movement flags
	/// and rebases every power timer through ResetPowerSpecial.
	/// </summary>
	void OnEnable()
	{
		speedDown = OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.speedDownEnemiesChallenge; 
		if (enemyBossType)
		{
			OS_GameplayClass.NpcClass.enemyBossType = true;
		}
		mainEnemy.gameObject.SetActive(true);
		processComplated = false;
		processComplated2 = false;
		ResetPowerSpecial();
		// An enemy that appears while the ice power is already on is marked as handled but not
		// frozen, so it keeps moving until that spell ends.
		if (OS_GameplayClass.Upgrade.Powers.IceCube.iceActive)
		{
			iceActive = false;
			iceHideActive = 1;
		}
		// Only enemies with clone prefabs take part in the wizard cycle in ProcessorManager.
		if (enemyController.enemySpecial.wizardCloneTrans.Length > 0 )
		{
			enemyWizardActive = true;
		}
		else
		{
			enemyWizardActive = false;
		}
	}
	/// <summary>
	/// Switches the shield in one step: the wait flag, the health manager's shield flag and the
	/// shield visual all follow act, and the shield timer restarts from now either way, so
	/// ShieldController counts its next cycle from this call.
	/// </summary>
	public void EnemyShieldRestart(bool act)
	{
		shieldWaitTime = act;
		healthM.shieldHealth = act;
		shieldTimer = OS_GameplayClass.Time.time();
		enemyController.enemySpecial.shieldTrans.gameObject.SetActive(act);
	}
	/// <summary>
	/// Alternates a rest with a short hunt, both timed from eatingTimer: the targeting collider
	/// turns on once more than 5 s have passed and off again at 8 s. Example: with eatingTimer 10
	/// the hunt runs from just after 15 to 18, then the timer restarts and the next hunt runs from
	/// 23 to 26.
	/// </summary>
	void EatingFish()
	{
		if (enemyController.enemySpecial.canEatingFish)
		{
			// Fighting or freezing keeps pushing the timer forward, so a resting cycle cannot
			// reach its hunt and an ongoing hunt does not reach its 8 s limit.
			if (warriorFightActive || iceActive)
			{
				eatingTimer = OS_GameplayClass.Time.time();
			}
			if (eatingWaitTime == true)
			{
                if (targetM.GetComponent<Collider2D>().enabled)
				{
					if (OS_GameplayClass.Time.time() - eatingTimer >= 8)
					{
						eatingWaitTime = false;
						targetM.GetComponent<Collider2D>().enabled = false;
						eatingTimer = OS_GameplayClass.Time.time();
					}
					if (targetM.target)
					{
						EnemyScript targetS = targetM.target.GetComponent<EnemyScript>();
						// Prey must not be an eater itself and its CircleCollider2D radius must be
						// at most 0.5; otherwise the hunt goes on with the collider still enabled.
						// Every target needs a CircleCollider2D for this check.
						if (targetS.enemyController.enemySpecial.canEatingFish || targetS.gameObject.GetComponent<CircleCollider2D>().radius > 0.5f) return;
						speedUpExtraSpeed = true;
						speedUpExtraSpeedTimer = OS_GameplayClass.Time.time();
						enemyController.enemySpecial.speedUpTrans.gameObject.SetActive(true);
						// eatingFishNow makes the prey's Update skip its kill score. The eater
						// passes the prey's health, negated, to its own NPCDamage and applies
						// SetTotalForces to the prey with 1 and 9999f, then ends the hunt and
						// restarts the rest timer.
						targetS.eatingFishNow = true;
						healthM.NPCDamage(-targetS.healthM.health, 0);
						OS_GameplayClass.NpcClass.SetTotalForces(targetM.target.gameObject, 1, 9999f);
						targetM.GetComponent<Collider2D>().enabled = false;
						eatingTimer = OS_GameplayClass.Time.time();
						eatingWaitTime = false;
						targetM.target = null;
					}
				}
			}
			else
			{
				if (OS_GameplayClass.Time.time() - eatingTimer > 5)
				{
					eatingWaitTime = true;
					targetM.GetComponent<Collider2D>().enabled = true;
				}
			}
		}
	}
	/// <summary>
	/// For shield enemies, repeats a cycle of length wizardTime: a charge effect in the last 2 s,
	/// then a shield with its special collider from wizardTime to wizardTime + 1.5 s, after which
	/// EnemyShieldRestart(false) restarts the count. Example with wizardTime 10: effect at 8 s,
	/// shield from 10 to 11.5 s, next effect at 19.5 s.
	/// </summary>
	void ShieldController()
	{
		if (enemyController.enemySpecial.shieldEnemys == true)
		{
			if (OS_GameplayClass.Time.time() - shieldTimer >= enemyController.enemySpecial.wizardTime - 2 && shieldWaitTime == false)
			{
                enemyController.enemySpecial.specialEffect.gameObject.SetActive(!pauseTimer);

				// Fighting or freezing inside the charge window restarts the countdown, so no
				// shield is raised then.
				if (warriorFightActive || iceActive)
				{
					if (!pauseTimer)
					{
						shieldTimer = OS_GameplayClass.Time.time();
						enemyController.enemySpecial.specialEffect.Stop();
						enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
					}
                }
            }
            else
            {
                pauseTimer = false;
				if (warriorFightActive || iceActive)
				{
                    pauseTimer = true;
				}
            }
			// This block is skipped while frozen, so a shield that is already up stays up until
			// the ice ends.
			if (OS_GameplayClass.Time.time() - shieldTimer >= enemyController.enemySpecial.wizardTime && !iceActive)
			{   
                enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);

                if (iceActive)
				{
					EnemyShieldRestart(false);
					enemyController.enemySpecial.enemySpecialScript.GetComponent<Collider2D>().enabled = false;
				}
				else if (shieldWaitTime == false)
				{
					shieldWaitTime = true;
					enemyController.enemySpecial.shieldTrans.gameObject.SetActive(true);
					enemyController.enemySpecial.enemySpecialScript.GetComponent<Collider2D>().enabled = true;
				}
				else
				{
					// Keeps the shield particles in step with the game speed while the shield is
					// up.
					enemyController.enemySpecial.shieldTrans.gameObject.GetComponent<ParticleSystem>().playbackSpeed = OS_GameplayClass.Time.timeScale;
					if (!iceActive && shieldWaitTime)
					{
						if (OS_GameplayClass.Time.time() - shieldTimer >= enemyController.enemySpecial.wizardTime + 1.5f)
						{
							EnemyShieldRestart(false);
							enemyController.enemySpecial.enemySpecialScript.GetComponent<Collider2D>().enabled = false;
						}
					}
				}
			}
		}
		else
		{
			// Enemies without the shield power can still be shielded through
			// EnemyShieldRestart(true); such a shield lasts 6 s and drops at once when the enemy
			// is frozen.
			if (shieldWaitTime)
			{
				if (iceActive)
				{
					EnemyShieldRestart(false);
				}
				else
				{
					enemyController.enemySpecial.shieldTrans.gameObject.GetComponent<ParticleSystem>().playbackSpeed = OS_GameplayClass.Time.timeScale;
					if (OS_GameplayClass.Time.time() - shieldTimer >= 6)
					{
						EnemyShieldRestart(false);
					}
				}
			}
		}
	}
	/// <summary>
	/// After the frame ends, spawns each non-null prefab in enemySpawnAfterDie at this enemy's
	/// spot, shifted on x by SetStaticMovement and on z by 0.5, with the same z rotation and a copy
	/// of this enemy's path progress, so the spawns continue its route. Spawns come 0.5 s divided
	/// by the game speed apart (0.25 s at speed 2) and are flagged not to respawn.
	/// </summary>
	private IEnumerator SpawnEnemyAfterDieController() 
	{
		yield return new WaitForEndOfFrame();
		if (enemyController.enemySpecial.enemySpawnAfterDie.Length > 0)
        {
            for (int i = 0; i < enemyController.enemySpecial.enemySpawnAfterDie.Length; i++)
            {
                Transform enemyPref = enemyController.enemySpecial.enemySpawnAfterDie[i];
                if (enemyPref)
                {
                    Transform enyTrans = Instantiate(enemyPref, transform.position, transform.rotation) as Transform;
                    enyTrans.position += new Vector3(OS_GameplayClass.EnemyPathManager.SetStaticMovement(), 0f, 0.5f);
                    enyTrans.localEulerAngles = new Vector3(0f, 0f, transform.localEulerAngles.z);
                    enyTrans.gameObject.GetComponent<EnemyScript>().pathfinding = pathfinding;
                    enyTrans.gameObject.GetComponent<PathScript>().currentPathTrans = pathM.currentPathTrans;
                    enyTrans.gameObject.GetComponent<PathScript>().currentPath = pathM.currentPath;
                    enyTrans.gameObject.GetComponent<PathScript>().pathID = pathM.pathID;
                    enyTrans.gameObject.GetComponent<HealthManager>().respawnEnemy = false;
					yield return new WaitForSeconds(0.5f / OS_GameplayClass.Time.timeScale);
                }
            }
        }
	}
	/// <summary>
	/// Spawns clones from wizardCloneTrans 0.25 s, divided by game speed, apart. In step-by-step
	/// mode it spawns one clone per cycle from index enemySpSmallCounter clamped to the last entry:
	/// with three prefabs the cycles spawn index 0, 1 and 2, then index 2 every time after.
	/// Otherwise it spawns the whole list from index 0, stopping early if the enemy freezes or
	/// dies. Every exit clears wizardWaitTime, restarts wizardTimer and hides the charge effect, so
	/// the next cycle begins wizardTime later.
	/// </summary>
	IEnumerator WizardController()
	{
		// Set before the first yield so ProcessorManager cannot start a second run while this one
		// is in progress.
		wizardWaitTime = true;
		yield return new WaitForEndOfFrame();
			if (enemyController.enemySpecial.wizardCloneTrans.Length > 0)
			{
				int getN = 0;
				if (enemyController.enemySpecial.wizardStepToStepSpawn)
				{
                    getN = enemySpSmallCounter;
                    if (getN >= enemyController.enemySpecial.wizardCloneTrans.Length - 1)
					{
						getN = enemyController.enemySpecial.wizardCloneTrans.Length - 1;
					}
				}
				for (int i = getN; i < enemyController.enemySpecial.wizardCloneTrans.Length; i++)
				{
					if (!healthM.destroyNPC)
					{
						Transform wizTrans = Instantiate(enemyController.enemySpecial.wizardCloneTrans[i], transform.position, transform.rotation) as Transform;
                        enemySpSmallCounter ++;

                        // Names join the parent, the prefab and the running count, for example
                        // Parent__Clone_3.
                        wizTrans.gameObject.name = gameObject.name + "__" + enemyController.enemySpecial.wizardCloneTrans[i].gameObject.name + "_" + enemySpSmallCounter;
                        wizTrans.position += new Vector3(OS_GameplayClass.EnemyPathManager.SetStaticMovement(), 0f, 0.5f);
                        wizTrans.localEulerAngles = new Vector3(0f, 0f, transform.localEulerAngles.z);
						wizTrans.gameObject.GetComponent<EnemyScript>().pathfinding = pathfinding;
						wizTrans.gameObject.GetComponent<PathScript>().currentPathTrans = pathM.currentPathTrans;
						wizTrans.gameObject.GetComponent<PathScript>().currentPath = pathM.currentPath;
						wizTrans.gameObject.GetComponent<PathScript>().pathID = pathM.pathID;
						wizTrans.gameObject.GetComponent<HealthManager>().respawnEnemy = false;
						// Clones never respawn and start with a respawn count of 0.
						wizTrans.gameObject.GetComponent<HealthManager>().respawnCount = 0;
						yield return new WaitForSeconds(0.25f / OS_GameplayClass.Time.timeScale);
						if (iceActive || enemyController.enemySpecial.wizardStepToStepSpawn)
						{
							wizardWaitTime = false;
							wizardTimer = OS_GameplayClass.Time.time();
							enemyController.enemySpecial.specialEffect.Stop();
							enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);

							yield break;
						}
					}
					else
					{
						wizardWaitTime = false;
						wizardTimer = OS_GameplayClass.Time.time();
						enemyController.enemySpecial.specialEffect.Stop();
						enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);

						yield break;
					}
                }
			}
			 
			wizardWaitTime = false;
			wizardTimer = OS_GameplayClass.Time.time();
			enemyController.enemySpecial.specialEffect.Stop();
			enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
	}
	/// <summary>
	/// Handles two kinds of speed burst. The one-off burst starts the first time health drops below
	/// max on enemies with canSpeedupAfterDamage, and eating also starts one; on enemies without
	/// canSpeedUp it doubles extraSpeed for 7.5 s. Enemies with canSpeedUp run a repeating cycle on
	/// speedUpExtraSpeedTimer instead.
	/// </summary>
	void SpeedUpController()
	{

		// speedUpAfterDamage keeps this from firing again after the first hit.
		if (enemyController.enemySpecial.canSpeedupAfterDamage && !speedUpExtraSpeed && !speedUpAfterDamage)
		{
			if (healthM.health < healthM.maxHealth)
			{
				speedUpExtraSpeed = true;
				speedUpAfterDamage = true;
				speedUpExtraSpeedTimer = OS_GameplayClass.Time.time();
				enemyController.enemySpecial.speedUpTrans.gameObject.SetActive(true);
			}
		}


		if (!enemyController.enemySpecial.canSpeedUp)
		{
			// While frozen this check is skipped but the clock keeps running, so a burst older
			// than 7.5 s ends on the first unfrozen frame.
			if (speedUpExtraSpeed && !iceActive)
			{
				if (OS_GameplayClass.Time.time() - speedUpExtraSpeedTimer <= 7.5f)
				{
					extraSpeed = 2f;
				}
				else
				{
					speedUpExtraSpeed = false;
					extraSpeed = 1f;
					enemyController.enemySpecial.speedUpTrans.gameObject.SetActive(false);
				}
			}
			return; 
        }
		// Cycle with wizardTime 10: charge effect from 8 s, burst shown from 10 s, everything
		// reset at 14 s. Fighting or freezing from 8 s onward restarts the cycle.
		if (OS_GameplayClass.Time.time() - speedUpExtraSpeedTimer >= enemyController.enemySpecial.wizardTime - 2 && enemyController.enemySpecial.specialEffect)
		{
			if (!speedUpExtraSpeed)
			{
				enemyController.enemySpecial.specialEffect.gameObject.SetActive(true);
			}
			if (warriorFightActive || iceActive)
			{
				speedUpExtraSpeedTimer = OS_GameplayClass.Time.time();
				enemyController.enemySpecial.specialEffect.Stop();
				enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
			}
		}

		if (OS_GameplayClass.Time.time() - speedUpExtraSpeedTimer >= enemyController.enemySpecial.wizardTime && !iceActive)
		{
			// Keeps the burst particles at game speed; the Stop before Play restarts them from the
			// beginning when a burst starts.
			enemyController.enemySpecial.speedUpTrans.gameObject.GetComponent<ParticleSystem>().playbackSpeed = OS_GameplayClass.Time.timeScale;
			if (!speedUpExtraSpeed)
			{
				enemyController.enemySpecial.specialEffect.Stop();
				enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
				speedUpExtraSpeed = true;
				enemyController.enemySpecial.speedUpTrans.gameObject.SetActive(true);
				enemyController.enemySpecial.speedUpTrans.gameObject.GetComponent<ParticleSystem>().Stop();
				enemyController.enemySpecial.speedUpTrans.gameObject.GetComponent<ParticleSystem>().Play();
			}
		}
		if (OS_GameplayClass.Time.time() - speedUpExtraSpeedTimer >= enemyController.enemySpecial.wizardTime + 4)
		{
			speedUpExtraSpeedTimer = OS_GameplayClass.Time.time();
			enemyController.enemySpecial.specialEffect.Stop();
			enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
			enemyController.enemySpecial.speedUpTrans.gameObject.GetComponent<ParticleSystem>().Stop();
			enemyController.enemySpecial.speedUpTrans.gameObject.SetActive(false);
			speedUpExtraSpeed = false;
		}
	}
	/// <summary>
	/// Fades the enemy out after it is damaged. A plain vanisher fades once until its next enable
	/// or respawn: the first hit dims the body, after 0.75 s healthM.vanishRunning is set and any
	/// freeze is lifted, and after 8 s the normal look returns. A big vanisher repeats: a hit
	/// starts a fade only if wizardTime has passed since wizardTimer, and the end of each 8 s fade
	/// rearms vanishOnce and restarts wizardTimer.
	/// </summary>
	void VanishController()
	{
		if (!enemyController.enemySpecial.canBigVanish)
		{
			if (enemyController.enemySpecial.canVanish)
			{
				if (!iceActive)
				{
					if (healthM.damageOn && !vanishOnce)
					{
						vanishOnce = true;
						vanishRunning = true;
						vanishTimer = OS_GameplayClass.Time.time();
						mainBody.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1.0f, 1.0f, 0.3f);
						mainBody.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.00F, 0.00F, 0.00F, -0.85f));
					}
					if (vanishRunning)
					{
						if (OS_GameplayClass.Time.time() - vanishTimer >= 0.75f)
						{
							// Marking the ice as handled makes WarriorIceCube skip this enemy for
							// the current spell, and WarriorIceCube also ignores ice while
							// healthM.vanishRunning is set.
							healthM.vanishRunning = true;
							iceActive = false;
							iceHideActive = 1;
						}
						if (OS_GameplayClass.Time.time() - vanishTimer >= 8)
						{
							vanishRunning = false;
							healthM.vanishRunning = false;
							iceActive = false;
							iceHideActive = 1;
							mainBody.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1.0f, 1.0f, 1f);
							mainBody.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.00F, 0.00F, 0.00F, depthWaterOFishs));
						}
					}
				}
			}
		}
		else
		{
			if (!iceActive)
			{
				if (healthM.damageOn && !vanishOnce)
				{
					// Uses wizardTimer, which the clone cycle also uses, so on an enemy with both
					// powers each one restarts the other's wait.
					if (OS_GameplayClass.Time.time() - wizardTimer >= enemyController.enemySpecial.wizardTime)
					{
						vanishOnce = true;
						vanishRunning = true;
						vanishTimer = OS_GameplayClass.Time.time();
						mainBody.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1.0f, 1.0f, 0.2f);
						mainBody.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.00F, 0.00F, 0.00F, -0.9f));
					}
				}
				if (vanishRunning)
				{
					if (OS_GameplayClass.Time.time() - vanishTimer >= 0.75f)
					{
						healthM.vanishRunning = true;
						iceActive = false;
						iceHideActive = 1;
					}
					if (OS_GameplayClass.Time.time() - vanishTimer >= 8)
					{
						vanishRunning = false;
						healthM.vanishRunning = false;
						vanishOnce = false;
						wizardTimer = OS_GameplayClass.Time.time();
						vanishTimer = OS_GameplayClass.Time.time();
						iceActive = false;
						iceHideActive = 1;
						mainBody.GetComponent<ParticleSystem>().startColor = new Color(1, 1f, 1f, 1f);
						mainBody.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.00F, 0.00F, 0.00F, depthWaterOFishs));
					}
				}
			}
		}
	}
	/// <summary>
	/// Applies the global ice power. On the first frame it sees the power with iceHideActive at 0,
	/// it pauses the body particles and shows the ice visual if the body is active and the enemy is
	/// not vanishing. A destroyed enemy is thawed at once. When the power ends, iceActive clears
	/// and the visuals are undone once, which sets iceHideActive back to 0 for the next spell.
	/// </summary>
	void WarriorIceCube()
	{
		if (OS_GameplayClass.Upgrade.Powers.IceCube.iceActive && !healthM.vanishRunning)
		{
				if (iceHideActive == 0)
				{
					if (mainEnemy.gameObject.activeSelf)
					{
						iceHideActive = 1;
						iceActive = true;
						mainBody.GetComponent<ParticleSystem>().Pause();
						iceSystem.SetActive(true);
					}
				}
				if (healthM.destroyNPC)
				{
					iceActive = false;
					iceHideActive = 1;
					mainBody.GetComponent<ParticleSystem>().Play();
					iceSystem.SetActive(false);
				}
		}
		else
		{
			iceActive = false;
			if (iceHideActive == 1)
			{
				iceHideActive = 0;
				mainBody.GetComponent<ParticleSystem>().Play();
				iceSystem.SetActive(false);
			}
		}
	}
	/// <summary>
	/// WarriorIceCube runs first so that iceActive is current for the vanish, speed and eating
	/// steps in the same frame. Those four steps run even for dead or respawning enemies; the
	/// wizard and shield steps run only for a live one.
	/// </summary>
	void ProcessorManager()
	{
		WarriorIceCube();
		VanishController();
		SpeedUpController();
		EatingFish();
		// On respawn or death the clone cycle is cancelled, its timer restarts and the shield step
		// is skipped.
		if (healthM.respawnNPCActive)
		{
			if (enemyWizardActive)
			{
				wizardWaitTime = false;
				wizardTimer = OS_GameplayClass.Time.time();
				enemyController.enemySpecial.specialEffect.Stop();
				enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
				StopCoroutine("WizardController");
			}
			return;
		}
		if (healthM.destroyNPC)
		{
			if (enemyWizardActive)
			{
				wizardWaitTime = false;
				wizardTimer = OS_GameplayClass.Time.time();
				enemyController.enemySpecial.specialEffect.Stop();
				enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
				StopCoroutine("WizardController");
			}
			return;
		}

		if (enemyWizardActive)
        {
			if (enemyController.enemySpecial.specialEffect && !wizardWaitTime)
			{
				// Clone cycle with wizardTime 10: charge effect from 8 s, and WizardController
				// starts at 10 s unless the enemy is frozen. Fighting or freezing in the charge
				// window restarts the countdown, as in ShieldController.
				if (OS_GameplayClass.Time.time() - wizardTimer >= enemyController.enemySpecial.wizardTime - 2)
				{
					enemyController.enemySpecial.specialEffect.gameObject.SetActive(!pauseTimer);

					if (warriorFightActive || iceActive)
					{
						if (!pauseTimer)
                        {
							wizardWaitTime = false;
							wizardTimer = OS_GameplayClass.Time.time();
							enemyController.enemySpecial.specialEffect.Stop();
							enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
						}
					}
				}
				else
				{
					pauseTimer = false;

					if (warriorFightActive || iceActive)
					{
						pauseTimer = true;
					}
				}

			}
			if (!wizardWaitTime)
			{
				if (OS_GameplayClass.Time.time() - wizardTimer >= enemyController.enemySpecial.wizardTime)
				{
					if (!iceActive)
					{
						StartCoroutine(WizardController());
					}
				}				
			}
		}
		ShieldController();
	}
	/// <summary>
	/// Acts only when the global sound flag changes: sfxConA and sfxConB record which state was
	/// last applied, so the beam AudioSources are switched once per change rather than every frame.
	/// Turning sound off also stops any beam sound already playing. A non-empty bulletCheck must
	/// hold at least two entries, because both index 0 and index 1 are used.
	/// </summary>
	void TowerSoundManager()
	{
		if (OS_GameplayClass.SFX_Manager.soundPlaying)
		{
			if (sfxConA == false)
			{
                if (enemyController.shootingManager.bulletCheck.Length > 0)
                {
                    if (enemyController.shootingManager.bulletCheck[0].bullets.GetComponent<AudioSource>())
                        enemyController.shootingManager.bulletCheck[0].bullets.GetComponent<AudioSource>().playOnAwake = true;
                    if (enemyController.shootingManager.bulletCheck[1].bullets.GetComponent<AudioSource>())
                        enemyController.shootingManager.bulletCheck[1].bullets.GetComponent<AudioSource>().playOnAwake = true;

                }
                sfxConA = true;
				sfxConB = false;
			}
		}
		else
		{
			if (sfxConB == false)
			{
                if (enemyController.shootingManager.bulletCheck.Length > 0)
                {
                    if (enemyController.shootingManager.bulletCheck[0].bullets.GetComponent<AudioSource>())
                    {
                        enemyController.shootingManager.bulletCheck[0].bullets.GetComponent<AudioSource>().playOnAwake = false;
                        enemyController.shootingManager.bulletCheck[0].bullets.GetComponent<AudioSource>().Stop();
                    }
                    if (enemyController.shootingManager.bulletCheck[1].bullets.GetComponent<AudioSource>())
                    {
                        enemyController.shootingManager.bulletCheck[1].bullets.GetComponent<AudioSource>().playOnAwake = false;
                        enemyController.shootingManager.bulletCheck[1].bullets.GetComponent<AudioSource>().Stop();
                    }
                }
                sfxConA = false;
				sfxConB = true;
			}
		}
	}
	/// <summary>
	/// Per-frame order: level end, death tagging, pause, sound, warrior engagement, power
	/// controllers, one-time death handling, respawn handling, movement and shooting for a live
	/// enemy, then rotation cleanup and the damage flash.
	/// </summary>
	void Update()
	{
		if (OS_GameplayClass.levelIsCompleted)
		{
			StopAllCoroutines();
			Destroy(gameObject);
			return;
		}
		if (healthM.destroyNPC)
		{
			gameObject.tag = "Untagged"; 
		}
		// With the game paused, every coroutine on this enemy is cancelled and the rest of the
		// frame is skipped.
		if (OS_GameplayClass.Time.timeScale <= 0)
		{
			StopAllCoroutines();
			return;
		}
		TowerSoundManager();
		// An enemy in depth or unable to eat meat cannot be lured into a fight.
		if (healthM.enemyInDepth || !canEatingMeats) warriorFight = null;
		if (warriorFight)
		{
			if (!warriorFightActive) warriorFightActive = true;
			// Contact range is the larger of 1.5 and 1.5 times the body particle size, so with
			// startSize 2 the fight starts within 3 units. Starting the fight puts the warrior
			// into meat-mode shooting and starts the 1 s attack clock that EnemyPos uses.
			if (warriorFightActive && !warriorFightRunning && Vector3.Distance(transform.position, warriorFight.position) < Mathf.Max(1.5f, mainBody.GetComponent<ParticleSystem>().startSize * 1.5f))
            {
				warriorFightRunning = true;
				if (warriorFight.GetComponent<WarriorsScript>())
					warriorFight.GetComponent<WarriorsScript>().startShootingInMeatMode = true;
				enemyDamageTimer = OS_GameplayClass.Time.time();
			}
		}
		else
        {
            if (warriorFightActive || healthM.enemyInDepth)
            {
				warriorFightActive = false;
				warriorFightRunning = false;
			}				
        }
		ProcessorManager();
		// Runs once per death because of enemyDamage. No score is given if the enemy reached the
		// player, was eaten or the level is over; otherwise destroyScore is scaled by
		// collectCoinsPercent floored at 1 and truncated, so 10 with 1.55 gives 15 and 10 with 0.5
		// gives 10.
		if (healthM.destroyNPC)
		{
			if (!enemyDamage)
			{
				if (!healthM.scoreStatusDisable && !OS_GameplayClass.levelIsCompleted && !eatingFishNow)
				{
					if (!OS_GameplayClass.NpcClass.IgnoreCollectCoins)
					{
						OS_ListScores.SetGlobalLvlScore((int)(enemyController.destroyScore * Mathf.Max(1f, OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.collectCoinsPercent)));
					}
				}
				
				// Coroutines are stopped first so that the after-death spawner is the only one
				// left; the body is then hidden and the frame ends.
				StopAllCoroutines();
				StartCoroutine(SpawnEnemyAfterDieController());
				mainEnemy.gameObject.SetActive(false);
				enemyDamage = true;
				// These two flags apply only to this death, so they are cleared for the next life.
				healthM.scoreStatusDisable = false;
				eatingFishNow = false;
				return;
			}

		}
		ResetEnemy();
		// Movement and shooting run only for a live enemy that is not respawning, not removed at
		// the player and not hit by an explosion.
		if (!healthM.respawnNPCActive && !healthM.scoreStatusDisable && !healthM.explosionDmg && !healthM.destroyNPC)
		{
			if (processComplated == false) StartCoroutine(EnemyPos());
			if (!shootingWait)
			{
				// Beam cycle of 24 s: the targeting collider and BulletShooting run from 22 s to
				// 24 s, then both beams are hidden and the cycle restarts. Freezing keeps
				// restarting the timer and shuts the beams off at once.
				if (targetM && enemyController.shootingManager.bulletCheck.Length > 0)
				{
					if (iceActive)
					{
						timerShooting = OS_GameplayClass.Time.time();
						if (targetM.GetComponent<Collider2D>().enabled)
						{
							shootingWait = false;
							targetM.GetComponent<Collider2D>().enabled = false;
							enemyController.shootingManager.bulletCheck[0].bullets.gameObject.SetActive(false);
							enemyController.shootingManager.bulletCheck[1].bullets.gameObject.SetActive(false);
							StopCoroutine("BulletShooting");
						}
					}
					if (OS_GameplayClass.Time.time() - timerShooting >= 22)
					{
						targetM.GetComponent<Collider2D>().enabled = true;
						StartCoroutine(BulletShooting());
					}
					if (OS_GameplayClass.Time.time() - timerShooting >= 24)
					{
						timerShooting = OS_GameplayClass.Time.time();
						targetM.GetComponent<Collider2D>().enabled = false;
						shootingWait = false;
						enemyController.shootingManager.bulletCheck[0].bullets.gameObject.SetActive(false);
						enemyController.shootingManager.bulletCheck[1].bullets.gameObject.SetActive(false);
					}
				}
			}
		}
		// Facing rotations are built from 3D vectors, so the x and y tilt is dropped here to keep
		// the enemy flat in the 2D plane.
		transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
		// damageColor is a request flag; DamageColor restores the tint after a short delay, and a
		// request made while a flash is pending is dropped.
		if (damageColor == true)
        {
			damageColor = false;
			if (damageColorWait == false)
			{
				StartCoroutine(DamageColor());
			}
				
		}
	}
	public bool damageColor;
	public bool damageColorWait;

	/// <summary>
	/// After 0.075 s divided by game speed, sets the tint back to the resting alpha, or to -0.7
	/// while a vanish is running.
	/// </summary>
	IEnumerator DamageColor()
    {
		damageColorWait = true;
		yield return new WaitForSeconds(0.075f / OS_GameplayClass.Time.timeScale);
		float alpha = depthWaterOFishs;
		if (vanishRunning)
		{
			alpha = -0.7f;
		}
		mainBody.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.00F, 0.00F, 0.00F, alpha));
		damageColorWait = false;
	}
	float rndPath;
	bool shootingWait;
	/// <summary>
	/// Does one movement step, then waits for the end of the frame before clearing
	/// processComplated, so Update starts at most one step per frame. The target is the player
	/// unless a path node is set and no path switch is in progress.
	/// </summary>
	IEnumerator EnemyPos()
	{
		processComplated = true;		
		pathfinding = player;
		Vector3 target = pathfinding.position;
			if (pathM.currentPathTrans && !pathM.runningNextPath)
			{
				pathfinding = pathM.currentPathTrans;

				// rndPath is picked once, while it is still zero, as GetStaticMovement divided by
				// jammingEnemyAmount, and then reused, so the enemy keeps a fixed sideways lane
				// along the path: 0.6 over 2 puts the target 0.3 units along the node's local x.
				// An amount of zero forces the lane to 0.
				if (Mathf.Abs(rndPath) <= 0)
				{
					rndPath = OS_GameplayClass.EnemyPathManager.GetStaticMovement() / enemyController.enemySpecial.jammingEnemyAmount;
				}
				if (enemyController.enemySpecial.jammingEnemyAmount == 0)
				{
					rndPath = 0f;
				}
				if (!enemyInAquarium)
                {
					target = pathfinding.transform.TransformPoint(new Vector3(rndPath, 0, 0));
				}
                else
                {
					// Aquarium enemies ignore the node position: each step moves them straight to
					// a random point in the map range, widened by 0.5 on x.
					target = new Vector3(Random.Range(-OS_GameplayClass.EnemyPathManager.mapRangeX - 0.5f, OS_GameplayClass.EnemyPathManager.mapRangeX + 0.5f), Random.Range(-OS_GameplayClass.EnemyPathManager.mapRangeY, OS_GameplayClass.EnemyPathManager.mapRangeY), transform.position.z);
					transform.position = target;
				}
			}

		if (!iceActive)
		{
			if (!warriorFightActive)
			{
				Vector3 relativePos = target - transform.position;
				Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
				// Turn rate grows with speed: moveSrars 1, moveSpeed 3 and speedDown 1 give a Lerp
				// fraction of 5 times deltaTime per step.
				transform.rotation = Quaternion.Lerp(transform.rotation, rotation, enemyController.moveSrars * (OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.moveSpeed - speedDown) * 2.5f * OS_GameplayClass.Time.deltaTime());
			}
			// Under the slow effect, hideCount divides forward speed and body particle playback
			// drops from timeScale/1.5 to timeScale/2; both are scaled by extraSpeed.
			float hideCount = 1;
			if (healthM.slowSystemActive)
			{
				mainBody.GetComponent<ParticleSystem>().playbackSpeed = (OS_GameplayClass.Time.timeScale / 2f) * extraSpeed;
				hideCount = healthM.slowSystemSpeed;
			}
			else
			{
				mainBody.GetComponent<ParticleSystem>().playbackSpeed = (OS_GameplayClass.Time.timeScale / 1.5f) * extraSpeed;
			}
			if (!warriorFightActive)
			{
				// Forward step is moveSrars × (moveSpeed − speedDown) × deltaTime ÷ hideCount ×
				// extraSpeed; with 1, 3, 1 and 0.02, no slow and a burst (extraSpeed 2), that is
				// 0.08 units.
				transform.Translate(transform.up * ((enemyController.moveSrars * (OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.moveSpeed - speedDown) * OS_GameplayClass.Time.deltaTime()) / hideCount) * extraSpeed, Space.World);
			}
			else
            {
                
                // In a fight the enemy turns sharply toward the warrior and closes in until within
                // 1.25 units, ignoring the slow and burst factors.
                if (warriorFight && Vector3.Distance(transform.position, warriorFight.transform.position) > 1.25f)
                {										   
					Vector3 relativePos = warriorFight.position - transform.position;
					Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
					transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 50f * OS_GameplayClass.Time.deltaTime());
					transform.Translate(transform.up * (enemyController.moveSrars * (OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.moveSpeed - speedDown) * OS_GameplayClass.Time.deltaTime()) * 1f, Space.World);
				}
				// Each second of contact plays the warrior's hit effect and sound and applies
				// SetTotalForces to the warrior with 0 and warriorDamage; a warrior that is then
				// flagged destroyed is dropped.
				if (warriorFightRunning && OS_GameplayClass.Time.time() - enemyDamageTimer >= 1)
				{
					if (warriorFight)
					{
						enemyDamageTimer = OS_GameplayClass.Time.time();
						warriorFight.GetComponent<HealthManager>().scoreTime.SetActive(true);
						warriorFight.GetComponent<HealthManager>().scoreTime.GetComponent<ParticleSystem>().Stop(true);
						warriorFight.GetComponent<HealthManager>().scoreTime.GetComponent<ParticleSystem>().Play(true);
						OS_GameplayClass.SFX_Manager.SFX_Lose_Play(warriorFight.GetComponent<HealthManager>().sfxManager.destroy);
						OS_GameplayClass.NpcClass.SetTotalForces(warriorFight.gameObject, 0, enemyController.warriorDamage);
						if (warriorFight.gameObject.GetComponent<HealthManager>().destroyNPC)
						{
							warriorFight = null;
						}
					}
				}
			}
        }
		// Forces z to 0 on every step, which also removes the 0.5 z offset given to new spawns
		// once they take their first step.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		yield return new WaitForEndOfFrame();
		processComplated = false;
	}
	#region Bullets___Shooting
	/// <summary>
	/// Aims up to two beams. Beam 0 runs from the targeting object to targetM.target, and beam 1 is
	/// chained from that main target to extraTarget[0]. Each active beam is placed, turned toward
	/// its target, stretched to the distance, and applies SetTotalForces with 0 and 3 × deltaTime
	/// to that target; a beam with no target is hidden. shootingWait stays set until after one
	/// yield, so Update cannot start an overlapping pass.
	/// </summary>
	IEnumerator BulletShooting()
	{
		shootingWait = true;
		Transform setMainTarget = null;
		Vector3 shootingVector = new Vector3(0, 0, 0);
				if (!targetM.target)
				{
					enemyController.shootingManager.bulletCheck[0].bullets.gameObject.SetActive(false);
				}
				
				if (!targetM.extraTarget[0])
				{
					enemyController.shootingManager.bulletCheck[1].bullets.gameObject.SetActive(false);
				}
			if (targetM.target)
			{
				for (int i = 0; i < enemyController.shootingManager.bulletCheck.Length; i++)
				{
					
					shootingVector = targetM.transform.position;
					if (i == 0)
					{
							setMainTarget = targetM.target;
					}

					//Extra Bullet

					if (i == 1)
					{
							if (targetM.extraTarget[0])
							{
								setMainTarget = targetM.extraTarget[0];
								if (targetM.target)
								{
									shootingVector = targetM.target.position;
								}
							}
							else
							{
								enemyController.shootingManager.bulletCheck[i].bullets.gameObject.SetActive(false);
								continue;
							}
					}
					if (setMainTarget)
					{
						enemyController.shootingManager.bulletCheck[i].bullets.gameObject.SetActive(true);
						enemyController.shootingManager.bulletCheck[i].bullets.transform.position = shootingVector; //emitter vector value
						Vector3 relativePos = setMainTarget.position - enemyController.shootingManager.bulletCheck[i].bullets.transform.position;
						Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
						enemyController.shootingManager.bulletCheck[i].bullets.transform.rotation = rotation;
						// Keeps only the z and w parts of the aim rotation so the beam turns
						// within the 2D plane.
						enemyController.shootingManager.bulletCheck[i].bullets.transform.rotation = new Quaternion(0f, 0f, enemyController.shootingManager.bulletCheck[i].bullets.transform.rotation.z, enemyController.shootingManager.bulletCheck[i].bullets.transform.rotation.w);
						if (enemyController.shootingManager.bulletCheck[i].bulletsSplash) enemyController.shootingManager.bulletCheck[i].bulletsSplash.transform.position = setMainTarget.transform.position + new Vector3(0, 0, -0.25f);

						float distX = Vector3.Distance(shootingVector, setMainTarget.position);

						// Setting lengthScale to the distance makes the stretched particles reach
						// the target: at 4 units apart the scale is 4.
						enemyController.shootingManager.bulletCheck[i].particleRender.lengthScale = distX;
						OS_GameplayClass.NpcClass.SetTotalForces(setMainTarget.gameObject, 0, 3f * OS_GameplayClass.Time.deltaTime());
					}
					else
					{
						enemyController.shootingManager.bulletCheck[i].bullets.gameObject.SetActive(false);
					}
				}
			}
		yield return new WaitForSeconds(0f);
		shootingWait = false;
	}
    #endregion
	/// <summary>
	/// Ends or restarts this enemy. Coroutines are stopped and per-life flags are cleared; then the
	/// object is deactivated, and so destroyed through OnDisable, unless it can respawn, in which
	/// case RespawnManage handles the body.
	/// </summary>
	void forceRestart()
	{
		StopAllCoroutines();
		enemyDamage = false;
		processComplated = false;
		if (!healthM.respawnEnemy)
		{
			gameObject.SetActive(false);
		}
		else
		{
			healthM.RespawnManage(mainEnemy.gameObject);
		}
		if (healthM.scoreStatusDisable)
		{
			mainEnemy.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Returns every power to idle: beams and targets are cleared (extraTarget needs two slots),
	/// the vanish is undone, effects are hidden and any burst ends. All power timers are set to
	/// now, so each power waits its full period after an enable or respawn.
	/// </summary>
	void ResetPowerSpecial()
	{
		shootingWait = false;
		if (targetM && enemyController.shootingManager.bulletCheck.Length > 0)
		{
			targetM.target = null;
			targetM.extraTarget[0] = null;
			targetM.extraTarget[1] = null;
			enemyController.shootingManager.bulletCheck[0].bullets.gameObject.SetActive(false);
			enemyController.shootingManager.bulletCheck[1].bullets.gameObject.SetActive(false);
		}
		healthM.damageOn = false;
		vanishOnce = false;
		healthM.vanishRunning = false;
		vanishRunning = false;
		mainBody.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 1f);
		if (enemyController.enemySpecial.specialEffect)
		{
			enemyController.enemySpecial.specialEffect.Stop();
			enemyController.enemySpecial.specialEffect.gameObject.SetActive(false);
		}
		speedUpExtraSpeedTimer = OS_GameplayClass.Time.time();
		wizardTimer = OS_GameplayClass.Time.time();
		shieldTimer = OS_GameplayClass.Time.time();
		eatingTimer = OS_GameplayClass.Time.time();
		timerShooting = OS_GameplayClass.Time.time();
		if (enemyController.enemySpecial.speedUpTrans)
		{
			enemyController.enemySpecial.speedUpTrans.gameObject.GetComponent<ParticleSystem>().Stop();
			enemyController.enemySpecial.speedUpTrans.gameObject.SetActive(false);
		}
		speedUpExtraSpeed = false;
		extraSpeed = 1f;
	}
	/// <summary>
	/// On respawn, powers are reset, coroutines stopped and path progress set back to path 0; then
	/// either the body is respawned or the object is deactivated and so destroyed. An enemy removed
	/// at the player keeps its body hidden.
	/// </summary>
	void ResetEnemy()
	{
		if (healthM.respawnNPCActive)
		{
			ResetPowerSpecial();
			StopAllCoroutines();
			enemyDamage = false;
			processComplated = false;
			pathM.currentPath = 0;
			pathM.currentPathTrans = null;
			pathM.runningNextPath = false;
			if (!healthM.respawnEnemy)
			{
				gameObject.SetActive(false);
			}
			else
			{
				healthM.RespawnManage(mainEnemy.gameObject);
			}
		}
		if (healthM.scoreStatusDisable)
		{
			mainEnemy.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// A warrior collider with displayCollider set is switched off on first contact and its
	/// extraTrans shown. Reaching the player kills the enemy with no score: enemyDamage and
	/// scoreStatusDisable are set before the lethal NPCDamage, so Update's death branch gives no
	/// points.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.CompareTag("warriors"))
		{
			ColliderManager warriorCollider = collision.gameObject.GetComponent<ColliderManager>();
			if (warriorCollider)
			{
				if (!warriorCollider.displayCollider) return;
				warriorCollider.GetComponent<Collider2D>().enabled = false;
				if (warriorCollider.extraTrans)
				{
					warriorCollider.extraTrans.gameObject.SetActive(true);
				}
			}
		}
		if (collision.CompareTag("player"))
		{
			enemyDamage = true;
			healthM.scoreStatusDisable = true;
			healthM.NPCDamage(100000000f, 1);
			if (OS_OnlineClass.ArenaMode.arenaFightMode != 1)
			{
				// Outside arena mode 1 the stored castle health drops by damageToTowers and is
				// clamped at 0: a health of 20 hit for 25 is written as -5, then rewritten as 0.
				int castleHealth = OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth");
				castleHealth -= healthM.damageToTowers;
				OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", castleHealth.ToString());
				if (OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth") <= 0)
				{
					OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", "0");
				}
			}
		}
	}
}
