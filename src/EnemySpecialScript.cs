/*
 * An aura carried by a special enemy that buffs other objects staying in its trigger. It skips its
 * own root and acts only on objects tagged tagName. Depending on type, it gives them a timed
 * speed-up, a small per-frame heal that also heals the root, or a shield restart. With blackPower
 * set, only the heal case runs, at a fixed rate and without the warrior-fight, ice and vanish
 * checks.
 */
using UnityEngine;

public class EnemySpecialScript : MonoBehaviour
{
	public OS_GameplayClass.enemySpec type;

	public GameObject root;

	public bool blackPower;

	public string tagName = "enemy";

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerStay2D(Collider2D collision)
	{
		if (root != null && root == collision.gameObject)
		{
			return;
		}
		if (collision.gameObject.CompareTag(tagName))
		{
			EnemyScript enemy = collision.gameObject.GetComponent<EnemyScript>();
			HealthManager enemyHealth = collision.gameObject.GetComponent<HealthManager>();
			if (!blackPower)
			{
				if (enemy.warriorFight || enemy.iceActive)
				{
					return;
				}
				if (type == OS_GameplayClass.enemySpec.SpeedUp)
				{
					// Only enemies that lack the speed-up special themselves and are not already
					// boosted get the extra speed.
					if (!enemy.enemyController.enemySpecial.canSpeedUp && !enemy.speedUpExtraSpeed)
					{
						enemy.speedUpExtraSpeed = true;
						enemy.speedUpExtraSpeedTimer = OS_GameplayClass.Time.time();
						enemy.enemyController.enemySpecial.speedUpTrans.gameObject.SetActive(value: true);
					}
				}
				else if (type == OS_GameplayClass.enemySpec.AddHealthPower)
				{
					if (!enemy.enemyController.enemySpecial.addHelathPower && !enemy.healthM.vanishRunning)
					{
						float healAmount = 0f;
						// NPCDamage with a negative amount heals, at 1% of healAmount per second.
						// For example, maxHealth 2 gives max(50, 40) = 50, so about 0.5 health per
						// second.
						healAmount = Mathf.Max(50f, 20f * enemyHealth.maxHealth);
						enemy.healthM.NPCDamage(-(0.01f * OS_GameplayClass.Time.deltaTime() * healAmount), 0);
						enemy.healthM.health = Mathf.Clamp(enemy.healthM.health, 0f, enemy.healthM.maxHealth);
						HealthManager rootHealth = root.gameObject.GetComponent<HealthManager>();
						// The root heals at 1% of half the target's maxHealth per second.
						rootHealth.NPCDamage(-(0.01f * OS_GameplayClass.Time.deltaTime() * (enemyHealth.maxHealth / 2f)), 0);
					}
				}
				else if (type == OS_GameplayClass.enemySpec.ShieldEnemies && !enemy.warriorFight && !enemy.iceActive && !enemy.enemyController.enemySpecial.shieldEnemys && !enemy.healthM.vanishRunning)
				{
					enemy.EnemyShieldRestart(act: true);
				}
			}
			else if (type == OS_GameplayClass.enemySpec.AddHealthPower)
			{
				// The black-power heal is a fixed 0.5 health per second, whatever the target's
				// maxHealth.
				enemy.healthM.NPCDamage(-(0.01f * OS_GameplayClass.Time.deltaTime() * 50f), 0);
				enemy.healthM.health = Mathf.Clamp(enemy.healthM.health, 0f, enemy.healthM.maxHealth);
			}
		}
	}
}
