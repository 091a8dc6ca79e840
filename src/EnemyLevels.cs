/*
 * Declares serializable, logic-free data holders for enemy setup: laser objects, per-enemy score
 * and multipliers, bullet objects with shared speeds, and special-ability settings that Unity can
 * edit and save.
 */
using UnityEngine;
using ArabicSupport;
using BelveniaDataClass;

[System.Serializable]
public class laserMan
{
	public GameObject laserTrans;
	public GameObject laserTransMain;
}

[System.Serializable]
public class enyEventA
{
	public buManager shootingManager;
	public eSpecial enemySpecial;
	public int destroyScore = 3;
	public float moveSrars = 1;
	public float armorStars = 0.25f;
	public float warriorDamage = 1;
	public int campSpace = 1;
}

[System.Serializable]
public class buManager 
{
	/// <summary>
	/// Each entry pairs a bullet object with its particle renderer and splash object. The speed and
	/// rotation speed below apply to every entry.
	/// </summary>
	public bCheck[] bulletCheck;
	public float bulletSpeed = 3f;
	public float bulletRotSpeed = 2;
}

[System.Serializable]
public class bCheck 
{ 
	public GameObject bullets;
	public ParticleSystemRenderer particleRender;
	public GameObject bulletsSplash;
	public bool bulletMoving;
}

[System.Serializable]
public class eSpecial 
{ 
	public ParticleSystem specialEffect;
	public EnemySpecialScript enemySpecialScript;
	public bool canVanish;
	public float jammingEnemyAmount = 1;
	public bool addHelathPower;
	public bool canEatingFish;
	public bool canSpeedupAfterDamage;

	public bool canSpeedUp;
	/// <summary>
	/// Used together with the canSpeedUp flag above.
	/// </summary>
	public Transform speedUpTrans;

	public float wizardTime = 10;
	public bool wizardStepToStepSpawn;
	public Transform[] wizardCloneTrans;

	public bool shieldEnemys;
	public Transform shieldTrans;

	public bool canBigVanish;

	/// <summary>
	/// Transforms listed here belong to the death-time spawn settings of the enemy.
	/// </summary>
	public Transform[] enemySpawnAfterDie;
}
