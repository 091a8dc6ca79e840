/*
 * Tracks health for enemies and other NPCs and drives their death and restart cycle. NPCDamage
 * applies damage, heals (negative amounts) and forced kills (mode 2). It clamps health and scales
 * the bar, and at zero it marks the object destroyed and updates counters, score and effects, or
 * swaps it for a spawned explosion. Update then calls ResetForces, which after 1.5 s either
 * destroys the object or runs WaitToRestart. RestartNPC, run on enable and from RespawnManage,
 * restores full health and clears effect state. Update also drives the timed slow damage and the
 * explosion knockback.
 */
using System.Collections;
using UnityEngine;

public class HealthManager : MonoBehaviour
{
	public bool damageOn;

	public bool destroySystem;

	public bool towersSupport;

	public bool destroyOnClone;

	public float maxHealth = 2f;

	public float health = 2f;

	public int damageToTowers = 1;

	public GameObject healthSheld;

	public GameObject healthBar;

	public GameObject scoreTime;

	public GameObject destroyTrans;

	public GameObject slowSystem;

	public sfxMan sfxManager;

	public bool destroyNPC;

	public bool respawnNPC;

	public bool respawnNPCActive;

	public bool scoreStatusDisable;

	private float delayReloadTime;

	public bool displayHealth = true;

	public bool respawnEnemy = true;

	private Vector3 respawnPoint;

	public int respawnCount;

	public float spawnAgainDelay = 1f;

	public bool explosionDmg;

	private bool explosionDmgWait;

	public float slowSystemSpeed = 2.1f;

	public bool slowSystemActive;

	public float slowSystemDamageAmount = 0.001f;

	public bool expEffectActive = true;

	public float expEffect = 1f;

	public Vector3 expVector;

	private Vector3 expVector2;

	public bool poisonIsDeactive;

	public float extraHP = 1f;

	private bool enemiesPoisonActive;

	public float slowSystemTimer;

	public float slowSystemMaxTime = 3f;

	private bool onceRunMaxHelath;

	private bool waitToRestart;

	public bool vanishRunning;

	public bool destroyTowers;

	public bool shieldHealth;

	public bool bossExtraHealthSupport = true;

	public bool enemyInDepth;

	public Vector3 lastPosition;

	private void Start()
	{
		// Start runs after the first OnEnable, so the first RestartNPC still sees a zero
		// respawnPoint, and the x check there leaves the position alone.
		respawnPoint = base.gameObject.transform.position;
	}

	private void OnEnable()
	{
		// Because the global flag is copied here, an object enabled while poison is already on is
		// not passed to SetGlobalPoison by Update.
		enemiesPoisonActive = OS_GameplayClass.Upgrade.Powers.IceCube.enemiesPoisonActive;
		RestartNPC();
	}

	private void AudioMan(GameObject source)
	{
		if ((bool)source.GetComponent<AudioSource>())
		{
			source.GetComponent<AudioSource>().playOnAwake = OS_GameplayClass.SFX_Manager.soundPlaying;
			if (!OS_GameplayClass.SFX_Manager.soundPlaying)
			{
				source.GetComponent<AudioSource>().Stop();
			}
		}
	}

	private IEnumerator ExplosionDamage()
	{
		yield return new WaitForEndOfFrame();
		// Each pass moves at most 4 × deltaTime, away from the blast point expVector on both axes.
		// Once the object is more than 0.15 / expEffect from lastPosition, knockback ends;
		// otherwise Update starts another pass.
		float num = UnityEngine.Random.Range(0.15f, 0.3f) / expEffect;
		expVector2.x = ((!(base.transform.position.x > expVector.x)) ? (0f - num) : num);
		expVector2.y = ((!(base.transform.position.y > expVector.y)) ? (0f - num) : num);
		// Moves toward an offset from the enemy on the far side from the blast.
		base.transform.position = Vector3.MoveTowards(base.transform.position, base.transform.position + expVector2, 4f * OS_GameplayClass.Time.deltaTime());
		if (Vector3.Distance(base.transform.position, lastPosition) > 0.15f / expEffect)
		{
			explosionDmg = false;
		}
		Debug.DrawLine(base.transform.position, lastPosition);
		explosionDmgWait = false;
	}

	private void SlowSystemDamage()
	{
		// Deals slowSystemDamageAmount per second in mode 1 for slowSystemMaxTime after
		// slowSystemTimer. The duration is cut to 0.5 s when poison is deactivated.
		if (poisonIsDeactive)
		{
			slowSystemMaxTime = 0.5f;
		}
		if (OS_GameplayClass.Time.time() - slowSystemTimer < slowSystemMaxTime)
		{
			NPCDamage(slowSystemDamageAmount * OS_GameplayClass.Time.deltaTime(), 1);
		}
		else
		{
			slowSystemActive = false;
			slowSystem.SetActive(value: false);
		}
	}

	public void RestartNPC()
	{
		// Each restart spends one respawn. When the count reaches zero or below, respawnEnemy
		// turns off and the count is held at 1.
		respawnCount--;
		if (respawnCount <= 0)
		{
			respawnEnemy = false;
			respawnCount = 1;
		}
		respawnNPCActive = false;
		respawnNPC = false;
		if (!destroyOnClone)
		{
			destroyTrans.SetActive(value: false);
		}
		float healthReduction = 0f;
		// Scaling runs once per object, so respawns do not compound it. For example, maxHealth 2,
		// extraHP 1 and global factor 1.5 give 3, and a 10% reduction then gives 2.7.
		if (!onceRunMaxHelath && bossExtraHealthSupport)
		{
			onceRunMaxHelath = true;
			maxHealth = maxHealth * extraHP * OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHP;
			healthReduction = OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalExtraEnemiesHPPercent * maxHealth;
			maxHealth -= healthReduction;
		}
		health = maxHealth;
		healthSheld.SetActive(value: false);
		delayReloadTime = OS_GameplayClass.Time.time();
		damageOn = false;
		destroyNPC = false;
		if ((bool)GetComponent<Collider2D>())
		{
			GetComponent<Collider2D>().enabled = true;
		}
		if (Mathf.Abs(respawnPoint.x) > 0f)
		{
			base.transform.position = respawnPoint;
		}
		expVector = Vector3.zero;
		explosionDmg = false;
		explosionDmgWait = false;
		slowSystemActive = false;
		if ((bool)slowSystem)
		{
			slowSystem.SetActive(value: false);
		}
		StopCoroutine("ExplosionDamage");
	}

	private void Update()
	{
		// A paused game stops all coroutines, including the shield-hide, knockback and restart
		// timers.
		if (OS_GameplayClass.Time.timeScale <= 0f)
		{
			StopAllCoroutines();
		}
		else
		{
			// At level completion every enemy is killed with mode 2, which skips the destroy
			// counter and scoring.
			if (OS_GameplayClass.levelIsCompleted && base.gameObject.tag == "enemy")
			{
				NPCDamage(0f, 2);
			}
			if (OS_GameplayClass.Upgrade.Powers.IceCube.enemiesPoisonActive)
			{
				// The local flag makes SetGlobalPoison run once per object for each poison
				// activation.
				if (!enemiesPoisonActive && base.gameObject.tag == "enemy")
				{
					enemiesPoisonActive = true;
					OS_GameplayClass.NpcClass.SetGlobalPoison(base.gameObject);
				}
			}
			else
			{
				enemiesPoisonActive = false;
			}
			if (slowSystemActive)
			{
				SlowSystemDamage();
			}
			if (explosionDmg && !explosionDmgWait)
			{
				explosionDmgWait = true;
				StartCoroutine("ExplosionDamage");
			}
			if (destroyNPC)
			{
				ResetForces();
			}
		}
	}

	/// <summary>
	/// Hides the shield 2.5 / timeScale seconds after the last hit. NPCDamage restarts it on every
	/// hit, so the shield stays up under continued damage.
	/// </summary>
	private IEnumerator HealthFrameUpdate()
	{
		yield return new WaitForSeconds(2.5f / OS_GameplayClass.Time.timeScale);
		healthSheld.SetActive(value: false);
	}

	/// <summary>
	/// Modes 0 and 1 subtract damageAmount, and a negative amount heals; mode 2 zeroes health. A
	/// mode 1 death flags a respawn and may score, and a mode 2 death flags a respawn without
	/// touching DestroyCurrentEnemys. A mode 0 death leaves respawnNPC false, so WaitToRestart
	/// deactivates the object.
	/// </summary>
	public void NPCDamage(float damageAmount, int mode)
	{
		if (destroyNPC)
		{
			return;
		}
		damageOn = true;
		StopCoroutine("HealthFrameUpdate");
		if (mode < 2)
		{
			health -= damageAmount;
		}
		else
		{
			health = 0f;
		}
		if (displayHealth)
		{
			healthSheld.gameObject.SetActive(value: true);
			StartCoroutine("HealthFrameUpdate");
		}
		health = Mathf.Clamp(health, 0f, maxHealth);
		if (healthBar.activeSelf)
		{
			// The bar width is health / maxHealth, since the 0.1 factors cancel; 1 of 2 gives 0.5.
			// The 1E-05 floor keeps the scale nonzero.
			healthBar.transform.localScale = new Vector3(Mathf.Max(1E-05f, health) / 0.1f / (maxHealth / 0.1f), healthBar.transform.localScale.y, healthBar.transform.localScale.z);
		}
		if (health <= 0f)
		{
			health = 0f;
			destroyNPC = true;
			delayReloadTime = OS_GameplayClass.Time.time();
			StopCoroutine("HealthFrameUpdate");
			healthSheld.SetActive(value: false);
			// Objects with towersSupport keep their collider after death.
			if (!towersSupport)
			{
				GetComponent<Collider2D>().enabled = false;
			}
			if (mode < 2)
			{
				OS_GameplayClass.NpcClass.DestroyCurrentEnemys--;
				if (mode == 1)
				{
					respawnNPC = true;
					if (!scoreStatusDisable)
					{
						if (base.gameObject.tag == "enemy")
						{
							AchievementUpdate(base.gameObject);
							if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID > 3)
							{
								OS_ListScores.HighscoreInTime.SetScoreInTime(damageToTowers);
							}
						}
						if ((bool)scoreTime)
						{
							scoreTime.SetActive(value: true);
						}
						OS_GameplayClass.SFX_Manager.SFX_Destroy_Play(sfxManager.lose);
					}
					else if (!destroyOnClone)
					{
						if (OS_OnlineClass.ArenaMode.arenaFightMode != 1 && (bool)destroyTrans)
						{
							AudioMan(destroyTrans);
							destroyTrans.SetActive(value: true);
						}
						OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.destroy);
					}
					else if ((bool)destroyTrans)
					{
						// With destroyOnClone, the object is replaced by a copy of the explosion
						// and destroyed at once, skipping the restart path.
						GameObject explosionClone = (GameObject)Object.Instantiate(destroyTrans, base.transform.position, base.transform.rotation);
						if ((bool)GetComponent<WarriorsScript>() && GetComponent<WarriorsScript>().canBulletCounter)
						{
							OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTimerAfterExplosion = 57f;
						}
						explosionClone.SetActive(value: true);
						UnityEngine.Object.Destroy(base.gameObject);
						return;
					}
				}
				else if (!destroyOnClone)
				{
					if (OS_OnlineClass.ArenaMode.arenaFightMode != 1 && (bool)destroyTrans)
					{
						AudioMan(destroyTrans);
						destroyTrans.SetActive(value: true);
					}
					OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.lose);
				}
				else if ((bool)destroyTrans)
				{
					GameObject explosionClone = (GameObject)Object.Instantiate(destroyTrans, base.transform.position, base.transform.rotation);
					if ((bool)GetComponent<WarriorsScript>() && GetComponent<WarriorsScript>().canBulletCounter)
					{
						OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTimerAfterExplosion = 57f;
					}
					explosionClone.SetActive(value: true);
					UnityEngine.Object.Destroy(base.gameObject);
					return;
				}
			}
			else
			{
				respawnNPC = true;
			}
			StopAllCoroutines();
		}
	}

	private IEnumerator WaitToRestart()
	{
		// waitToRestart keeps ResetForces from starting this again during the wait. Afterwards,
		// unless towersSupport is set, the object is deactivated, or only flagged respawnNPCActive
		// when a respawn was requested.
		waitToRestart = true;
		yield return new WaitForSeconds(spawnAgainDelay / OS_GameplayClass.Time.timeScale);
		waitToRestart = false;
		destroyNPC = false;
		scoreStatusDisable = false;
		if ((bool)scoreTime)
		{
			scoreTime.SetActive(value: false);
		}
		if (!towersSupport)
		{
			if (!respawnNPC)
			{
				base.gameObject.SetActive(value: false);
			}
			else
			{
				respawnNPCActive = true;
			}
		}
	}

	private void ResetForces()
	{
		// Nothing restarts until more than 1.5 s after death, and the shield is kept hidden
		// meanwhile. Objects with destroySystem set are destroyed instead of restarted.
		if (OS_GameplayClass.Time.time() - delayReloadTime > 1.5f)
		{
			if (!waitToRestart)
			{
				if (!destroySystem)
				{
					StartCoroutine("WaitToRestart");
				}
				else
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
		}
		else
		{
			healthSheld.SetActive(value: false);
		}
	}

	public void RespawnManage(GameObject npc)
	{
		// Health is restored first, then npc is activated and this object is returned to its spawn
		// point.
		RestartNPC();
		npc.SetActive(value: true);
		base.transform.position = respawnPoint;
	}

	private void AchievementUpdate(GameObject stuff)
	{
		OS_GameplayClass.Upgrade.Achievements.EnemiesAchievementsStore(stuff);
	}
}
