/*
 * Serializable data containers for towers, their upgrades, bullet options and sounds. reEvent also
 * computes how far a tower body is from facing its target. upgradeForcesX groups an upManager with
 * two forcesUpStatus entries. upManager holds an array of upObject entries, and each of those
 * pairs replacement transforms with eOption settings and textures.
 */
using UnityEngine;
using System;

	[Serializable]
	public class upManager
	{
		public Transform staticBody;
		public Transform dynamicBody;
		public Texture repairIcon;
		public upObject[] upgradeTrans;
	}	
	
	[Serializable]
	public class upObject
	{
		public Transform[] dynamicBodyNew;
		public eOption[] extraOption;
		public Texture[] userTexture;
	}
	
	
[Serializable]
public class sEngine
{
	public AudioClip Shooting;
	public bool loop;
}
	
[Serializable]
public class eOption
{
	public bool towerTargetDispaly = true;
	public bool exteraTargetSupport;
	public bool addRocketBullet;
	public bool followTarget;
	public bool bulletTargetActive;
	public Transform changeBullet;
	public Transform bulletSplash;
	public ParticleSystemRenderer particleRender;
	
	public float areaSplash;
	public float expAreaDamage;
	public float extraDamage;
	public float rateFire;
}


[Serializable]
public class reEvent
{
	public bool restartTransformBullet = true;
	public Transform rollTrans;
	public Transform body;
	public Transform bullet;
	
	public ParticleSystem particleOnBullet;
	public Transform particleRootOnBullet;
	
	public Transform[] extraBullet;
	public Transform bulletSplash;
	public Transform bulletTarget;
	
	public float moveSpeed = 0.5f;
	public float speedRot = 10.0f;
	public float minAngle = 6f;
	public float bulletDistance = 5f;
	public float bulletSpeed = 10.0f;
	
	public float delayReload = 1.5f;
	public bool loadUpgradeData = true; //For Level Ups
	
	public bool explosionBullet;
	public bool multiDamage;
	public float damageAmount = 0.5f;
	
	public float upgradeID = 0.01f;
	public bool targetAfterShooting = true;
	public bool shooting;
	public GameObject towerShooting;
	public GameObject towerMuzzle;
	
	public GameObject towerShooting_up;
	public GameObject towerMuzzle_up;
		
	/// <summary>
	/// Returns the angle in degrees between the body's up axis and the direction to the target,
	/// measured only in the x-y plane, so z differences are ignored. With no target it returns 99.
	/// A target straight along up gives 0, and one directly to the side gives 90.
	/// </summary>
	public float GetTargetSight(Transform body, Transform target)
	{
		//direct to closest agents enemy
		float returnSight = 99f;
		if(target)
		{
			//Initial
			Vector3 relativePos = target.position - body.position;
			Vector3 c = body.transform.up;
			//Get Current Angle
			returnSight = Vector2.Angle(new Vector2(relativePos.x, relativePos.y), new Vector2(c.x, c.y));
			//Check With Small Enemy Angle
			if(returnSight > 7f && Vector3.Distance(body.position, target.position) <= 1.25f)
			{
				returnSight = 0;
			}
		}
		return returnSight;
	}
}
	
[Serializable]
public class upgradeForcesX
{
	public upManager changeTowerManager;
	public forcesUpStatus upManage_a;
	public forcesUpStatus upManage_b;
}

[Serializable]
public class forcesUpStatus
{
	public Texture newUpIcon;
}

[Serializable]
public class towerSt
{
	public float startTimer = 2f;
	public GameObject progressRoot;
	public GameObject progressBar;
	public int towerRepairInUpgradeID = -1;
}
