/*
 * Drives one allied unit (Meats, Helicopter or Robots) that takes an enemy from a ColliderManager,
 * turns and walks toward it, and fires a straight bullet, a homing rocket or a continuous
 * machine-gun beam whose damage goes through NpcClass.SetTotalForces. OnEnable scales damage and
 * health from upgrade and tool data. Each frame, Update picks a target with EnemySelection, syncs
 * sound and ammo, handles death, and then calls TankAiming2. TankAiming2 starts the aiming, moving
 * and shooting coroutines. A shot is tracked by the shared flags startShootingV2,
 * startShootingOne, bulletEnabled and bulletHit, and RestartShooting puts them back to idle so the
 * next shot can begin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WarriorsScript : MonoBehaviour {

/// <summary>
/// Chooses which upgrade formulas OnEnable applies, and whether the Helicopter skips claiming the
/// two extra targets in eat mode.
/// </summary>
public OS_GameplayClass.warriorEx itemsType;
public bool canWarriorsFight;
public bool slowDamageEnable;
/// <summary>
/// Two sibling warriors whose HealthManager.destroyNPC flags let warriors 2 and 3 fall back to the
/// main target; a missing entry counts as destroyed.
/// </summary>
public GameObject[] warriorsRoot;
public HealthManager healthM;
public ColliderManager targetM;
public PathScript pathM;
public ExplosionManager expBullet;
public GameObject mainBody;
public bool canBulletCounter;
public GameObject ammoFrame;
public PersianTextFixed bulletAmmo;
/// <summary>
/// Holds the body, bullet, extra bullets, speeds, distances and damage read throughout this class.
/// </summary>
public reEvent tankManagment;
public bool machinegunMode;
public bool bulletTargetActive;
private bool bulletEnabled;
private bool bulletHit;
/// <summary>
/// Set while a WT_TankAiming coroutine is pending, so only one runs at a time.
/// </summary>
private bool aimingWait;
private Transform target;
/// <summary>
/// Picks this warrior's slot in ColliderManager: 1 takes target, 2 takes extraTarget[0], 3 takes
/// extraTarget[1].
/// </summary>
public int warriorID=1;
/// <summary>
/// Home point that the warrior walks back to and faces when it has no target.
/// </summary>
public Vector3 lastPosition=new Vector3();
/// <summary>
/// When false and canBulletCounter is set, TankAiming2 drops the target, so the unit stops firing
/// until ammo is bought again.
/// </summary>
public bool ammoActive=true;
public int totalAmmo=500;
public bool upgradeSupport=true;
private Vector3 lerpMovment;
private bool towerTargetDispaly=true;
private bool processComplated;
private bool destroyNPC;
/// <summary>
/// Rocket turn rate, recomputed every frame from distance and then clamped in BulletShooting2.
/// </summary>
private float rocketRotSpeed=2.5f;
private bool addRocketBullet;
private bool followTarget;
private float delayReloadTime;
public ParticleSystemRenderer particleRender;
private float extraSpeedRot=1;
private bool lastTargetSupport;
public Transform setMainTarget;
private Transform saveMainTarget;
public bool startShootingInMeatMode;
private float checkpos;
private int counterBullet;
private bool warDestroyA;
private bool warDestroyB;
/// <summary>
/// True while the unit is aimed and a shot is in progress; it holds the reload clock at the current
/// time.
/// </summary>
private bool startShootingV2;
/// <summary>
/// True once the bullet objects for the current shot have been switched on; RestartShooting acts
/// only while it is set.
/// </summary>
private bool startShootingOne;
/// <summary>
/// Target saved at the start of a shot, so an in-flight shot can finish after setMainTarget is
/// lost.
/// </summary>
private Transform storeTarget;
/// <summary>
/// sfxConA and sfxConB make TowerSoundManager change the AudioSource only once per switch of the
/// global sound state.
/// </summary>
private bool sfxConA;
private bool sfxConB;
private bool speedUp;
/// <summary>
/// True while an extra bullet is flying; it keeps startShootingV2 set and stops the main bullet
/// from being reset at max range.
/// </summary>
private bool checkExtraBullet;
private bool warriorsWait;
private bool warriorsWait2;
/// <summary>
/// Shared by WT_MovingWarriors and WT_TankAiming; each writes it before use within the same frame.
/// </summary>
private Vector3 currentPosion;
Transform currentPathTrans;
private Vector3 lerpPos;
/// <summary>
/// Set while walking toward a target and cleared by WT_StartMoving 1.5 scaled seconds after the
/// target is gone; until then the unit does not head home.
/// </summary>
private bool startMoving;

private float extraRot;

//<<<<<<<<<<<<<<<<<<<<<<<<<<

public float GetTargetSight(Transform body,Transform target)
{
// 99 is returned for a null target, which lies above the 120-degree claim threshold used in
// TankAiming2.
float tar=99;
if(target)
{
Vector3 dVec=target.position-body.position;
Vector3 tra=(body).GetComponent<Transform>().up;
// Unsigned angle in the XY plane between body.up and the direction to target, from 0 to 180; a
// target straight to the right of a body facing up gives 90.
tar=Vector2.Angle(new Vector2(dVec.x,dVec.y), new Vector2(tra.x,tra.y));
// Within 1.25 units, any angle above 7 becomes 0, so a close target always counts as in sight.
if(tar>7 && Vector3.Distance(body.position,target.position)<=1.25f){tar=0;}

}

return tar;
}

void Start () {

// Pins the unit to a fixed z of -0.22, whatever depth it was placed at.
transform.position=new Vector3(transform.position.x,transform.position.y,-0.22f);
delayReloadTime=OS_GameplayClass.Time.time();
mainBody.SetActive(true);
// Random offset within ±bulletDistance/1.5, pushed out of the inner band ±bulletDistance/2.5. With
// bulletDistance 5, a roll of 1 becomes 2 and -0.5 becomes -2; exactly 0 stays 0.
checkpos=UnityEngine.Random.Range(-tankManagment.bulletDistance/1.5f,tankManagment.bulletDistance/1.5f);
if(checkpos<=tankManagment.bulletDistance/2.5f && checkpos>0){checkpos=tankManagment.bulletDistance/2.5f;}
if(checkpos>=-tankManagment.bulletDistance/2.5f && checkpos<0){checkpos=-tankManagment.bulletDistance/2.5f;}
lastPosition=transform.position;
// The ammo counter frame is shown only for units that count bullets.
if(ammoFrame){ammoFrame.SetActive(canBulletCounter);}
} 



void OnEnable(){

float powerMain=0;
// -1 means no type-specific tool bonus was selected.
int indexID=-1;
destroyNPC=false;
// Restarts the reload clock so a re-enabled unit waits delayReload before its first reset check.
delayReloadTime=OS_GameplayClass.Time.time();
(tankManagment.bullet).gameObject.SetActive(false);
(tankManagment.body).gameObject.SetActive(true);
if(tankManagment.loadUpgradeData)
{
if(itemsType==OS_GameplayClass.warriorEx.Meats && upgradeSupport)
{
// Damage is upgrade level 0 times 0.08, plus a fraction of itself; at level 5 with
// extraDamageAmount 0.25, that is 0.4 + 0.1 = 0.5.
float tow=OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(0)*0.08f;
tankManagment.damageAmount=tow+tow*OS_GameplayClass.Upgrade.Powers.Meats.extraDamageAmount;
// Health is 19 plus the upgrade level, at least 1, so never below 20; RestartNPC then applies it.
healthM.maxHealth=19f+Mathf.Max(1,OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(1));
healthM.RestartNPC();
indexID=14;
}


if(itemsType==OS_GameplayClass.warriorEx.Helicopter)
{
OS_GameplayClass.Upgrade.Achievements.PowerHelicopterAchievementsStore();
lastPosition=new Vector2(0,1);
// Damage is 0.015 plus 0.00275 for each level above 1; level 3 gives 0.0205 before the extra
// fraction.
float ppw=(0.015f+(OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(2)-1)*0.00275f);
tankManagment.damageAmount=ppw+ppw*OS_GameplayClass.Upgrade.Powers.Helicopter.extraDamageAmount;
// Level 4 gives 0.1 + 4/4 = 1.1 health.
healthM.maxHealth=0.1f+Mathf.Max(1,OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(2))/4f;

healthM.RestartNPC();
indexID=11;
}

// Runs for every unit type whenever upgrade data loads, not only for the Helicopter.
totalAmmo=OS_GameplayClass.Upgrade.GameExtraTools.GetHelicopterTotalAmmo();
if(bulletAmmo)
{
bulletAmmo.text=OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent());
bulletAmmo.UpdateText();
}

if(itemsType==OS_GameplayClass.warriorEx.Robots)
{
indexID=18;
// Robots add 5% of their current damage for each level above 1; at level 3, damage 2 becomes 2.2.
// Max keeps level 0 from reducing it.
float pow=Mathf.Max(0,(OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(4)-1)*5f)/100f*tankManagment.damageAmount;
tankManagment.damageAmount=tankManagment.damageAmount+pow;
}



// Adds the tool's percentage bonus for indexID on top of the damage above; Max stops a negative
// value from lowering it.
powerMain=Mathf.Max(0f,(float)OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(indexID))/100f*tankManagment.damageAmount;
tankManagment.damageAmount=tankManagment.damageAmount+powerMain;

if(indexID==11)
{
if(tankManagment.damageAmount>0 && expBullet)
{
// The helicopter's explosion area damage is 30 times its final damage, and it is set only when
// that damage is positive.
expBullet.areaDamage= tankManagment.damageAmount*30;
}
}




}






}


//<<<<<<<<<<<<<<<<<<<<<<<<<<<




void EnemySelection()
{

if(warriorsRoot.Length>0)
{
// Reads both roots at once; note that index 1 is read whenever the array is non-empty.
if(warriorsRoot[0]){warDestroyA=warriorsRoot[0].GetComponent<HealthManager>().destroyNPC;}else{warDestroyA=true;}
if(warriorsRoot[1]){warDestroyB=warriorsRoot[1].GetComponent<HealthManager>().destroyNPC;}else{warDestroyB=true;}
}



if(warriorID==1){setMainTarget=targetM.target;}
if(warriorID==2){setMainTarget=targetM.extraTarget[0];}
if(warriorID==3){setMainTarget=targetM.extraTarget[1];}

// Warrior 2 takes the main target when sibling A is gone but B is alive.
if(warriorID==2 && warDestroyA&&!warDestroyB){setMainTarget=targetM.target;return ;}
// Warrior 3 takes the main target only when both siblings are gone.
if(warriorID==3 && warDestroyA&&warDestroyB){setMainTarget=targetM.target;return ;}

}




void Update () {







// While loading, nothing else runs, not even death handling.
if(OS_ProcessorStatic.loadingBarActive){return;}


// With the collider display off, home follows the unit, so wherever the unit is placed becomes its
// return point.
if(!targetM.displayCollider){lastPosition=transform.position;return;}

// In this mode, a target is chosen only while the main target exists; otherwise it is cleared.
// Both inner branches call EnemySelection.
if(lastTargetSupport && !followTarget)
{




if(targetM.target)
{
if(!startShootingV2)
{
EnemySelection();
}
else
{
EnemySelection();
}
}
else
{
setMainTarget=null;
}



}else
{
EnemySelection();


}





TowerSoundManager();

// Releases the previous enemy's warriorFight link when the target is lost, so that enemy can be
// claimed again.
if(!setMainTarget && saveMainTarget){((saveMainTarget.gameObject)).gameObject.GetComponent<EnemyScript>().warriorFight=null;saveMainTarget=null; }

// Returning here skips WT_StartMoving, so its division by timeScale never sees zero.
if(OS_GameplayClass.Time.timeScale<=0){StopAllCoroutines();return;}
if(OS_GameplayClass.levelIsCompleted){StopAllCoroutines();(tankManagment.bullet).gameObject.SetActive(false);gameObject.SetActive(true);return;}

//<<<<<<<<<<<<<<<<<<<<<<Bullet Counter>>>>>>>>>>>>>>>>>>>
if(canBulletCounter)
{
// Ammo is restored and the label refreshed once bought bullets exist; clearing the global flag
// makes this run once per purchase.
if(!ammoActive || OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTotalAmmoIsActive)
{
if(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent()>0)
{
ammoActive=true;
totalAmmo=OS_GameplayClass.Upgrade.GameExtraTools.GetHelicopterTotalAmmo();
bulletAmmo.text=OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent());
bulletAmmo.UpdateText();
OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTotalAmmoIsActive=false;
}
}
}
//<<<<<<<<<<<<<<<<<<<<Destroy NPC>>>>>>>>>>>>>>>>>>>>>>>

if(healthM.destroyNPC && !destroyNPC)
{




StopAllCoroutines();
healthM.healthSheld.SetActive(false);
healthM.destroyTowers=true;
mainBody.SetActive(false);
destroyNPC=true;
return;


}


//<<<<<<<<<<<<<<<<<<<<<<Reset>>>>>>>>>>>>>>>>>

if(setMainTarget)
{
if(setMainTarget.GetComponent<Collider2D> ())
{
// A target whose collider was disabled counts as gone; RestartFind clears it, and EnemySelection
// picks again next frame.
if(!setMainTarget.GetComponent<Collider2D> ().enabled){RestartFind();return;}
}

}else
{

if(canWarriorsFight)
{
// With no target, eat mode turns off; this class only ever clears startShootingInMeatMode.
startShootingInMeatMode=false;
healthM.scoreTime.SetActive(false);
}

}






//<<<<<<<<<<<<<<<<<<<<<<<<Has Target>>>>>>>>>>>>>>>>>>>>
TankAiming2();


}



//<<<<<<<<<<<<<<<<<<<<<<<

void RestartShooting()
{
// Only a started shot is reset: the marker and splash are hidden, bullets return to the body or,
// for rockets, to the muzzle at local y 0.7, and the shot flags clear so a new shot can start.
if(startShootingOne)
{


if(tankManagment.bulletTarget){tankManagment.bulletTarget.gameObject.SetActive(false);}
if(tankManagment.bulletSplash){if(!addRocketBullet){tankManagment.bulletSplash.gameObject.SetActive(false);}}
if(!machinegunMode)
{

if(!addRocketBullet)
{
tankManagment.bullet.position=tankManagment.body.position;
}else
{
tankManagment.bullet.localPosition=new Vector3(0,0.7f,0);
}


if(particleRender){particleRender.gameObject.SetActive(false);}
}

if(tankManagment.bullet.gameObject.GetComponent<Renderer>()){tankManagment.bullet.gameObject.GetComponent<Renderer>().enabled=true;}


if(tankManagment.extraBullet.Length>0)
{
tankManagment.extraBullet[0].position=tankManagment.body.position;
tankManagment.extraBullet[1].position=tankManagment.body.position;
((tankManagment.extraBullet[0].gameObject)).gameObject.SetActive(false);
((tankManagment.extraBullet[1].gameObject)).gameObject.SetActive(false);
}

(tankManagment.bullet).gameObject.SetActive(false);

if(tankManagment.restartTransformBullet)
{
tankManagment.bullet.transform.rotation=new Quaternion(0.0f,0.0f,0.0f,0.0f);
tankManagment.bullet.localPosition=new Vector3(0,0,0);
}

startShootingOne=false;
bulletEnabled=false;
bulletHit=false;

}
}



void TankAiming2()
{
// The turn multiplier resets every frame, so any boost lasts a single frame.
extraSpeedRot=1;
if(!machinegunMode)
{
targetM.stayInExitCollider=startShootingV2;
}
//<<<<<<<<<<<<<<<<<<<<<<<<<<<revolver>>>>>>>>>>>>>>>>>>>>>
if(towerTargetDispaly)
{





// Each coroutine is started only when its guard flag is clear, so at most one of each is pending.
if(!aimingWait){StartCoroutine(WT_TankAiming());}




if(!warriorsWait){StartCoroutine(WT_MovingWarriors());}
// The return-home timer runs only while there is no target, and it is stopped as soon as one
// appears.
if(!setMainTarget){if(!warriorsWait2){StartCoroutine(WT_StartMoving());}}else{StopCoroutine("WT_StartMoving");}



}
//<<<<<<<<<<<<<<<<<<<<<<<<<<<End revolver>>>>>>>>>>>>>>>>

if(!startShootingV2)
{
if(!machinegunMode)
{
// While idle and within delayReload seconds of the last reset, the shot state is reset and the
// rest of the frame is skipped; machine guns reset every idle frame but go on.
if(OS_GameplayClass.Time.time()-delayReloadTime<=tankManagment.delayReload)
{
RestartShooting();
return;
}
}else{RestartShooting();}
}else
{
// While firing, the clock stays at the current time, so the reload delay counts from when firing
// stops.
delayReloadTime=OS_GameplayClass.Time.time();

}
//<<<<<<<<<<<<<<<<<<<<<<<<<<<Bullet Counter>>>>>>>>>>>>>
if(!ammoActive && canBulletCounter){setMainTarget=null;}
//<<<<<<<<<<<<<<<<<<<<<<<<<<<

if(setMainTarget)
{

if(!lastTargetSupport){storeTarget=setMainTarget;}

//<<<<<<<<<<<<<<<<<<<<<extra bullet>>>>>>>>>>>>>>>>>>
if(tankManagment.extraBullet.Length>0)
{
// An extra target whose enemy body is inactive is dropped and its bullet hidden.
if(targetM.extraTarget[0] && !((targetM.extraTarget[0].gameObject)).gameObject.GetComponent<EnemyScript>().mainBody.activeSelf){targetM.extraTarget[0]=null;((tankManagment.extraBullet[0].gameObject)).gameObject.SetActive(false);}
if(targetM.extraTarget[1] && !((targetM.extraTarget[1].gameObject)).gameObject.GetComponent<EnemyScript>().mainBody.activeSelf){targetM.extraTarget[1]=null;((tankManagment.extraBullet[1].gameObject)).gameObject.SetActive(false);}
}
//<<<<<<<<<<<<<<<<<<<<<extra bullet>>>>>>>>>>>>>>>>>>>>

if(setMainTarget && !healthM.destroyNPC && targetM.displayCollider)
{

//<<<<<<<<<<<<<<<<<<<<<<<EAT MEATS>>>>>>>>>>>>>>>>>>>>>>
if(canWarriorsFight && ((setMainTarget.gameObject)).gameObject.GetComponent<EnemyScript>().canEatingMeats)
{

// The enemy is the body argument here, so the check asks whether the enemy faces this warrior
// within 120 degrees; only an unclaimed enemy is claimed.
if(GetTargetSight(setMainTarget,transform)<120 && !((setMainTarget.gameObject)).gameObject.GetComponent<EnemyScript>().warriorFight){((setMainTarget.gameObject)).gameObject.GetComponent<EnemyScript>().warriorFight=transform;}
if(itemsType!= OS_GameplayClass.warriorEx.Helicopter)
{
Transform gObj;
gObj=targetM.extraTarget[0];
if(gObj && GetTargetSight(gObj,transform)<120 && !((gObj.gameObject)).gameObject.GetComponent<EnemyScript>().warriorFight){((gObj.gameObject)).gameObject.GetComponent<EnemyScript>().warriorFight=transform;}
gObj=targetM.extraTarget[1];
if(gObj && GetTargetSight(gObj,transform)<120  && !((gObj.gameObject)).gameObject.GetComponent<EnemyScript>().warriorFight){((gObj.gameObject)).gameObject.GetComponent<EnemyScript>().warriorFight=transform;}
}

}
//<<<<<<<<<<<<<<<<<<<<<<<EAT MEATS>>>>>>>>>>>>>>>>>>>>>>

saveMainTarget=setMainTarget;
}




// A dead main target is dropped at once, unless a shot is in flight; in both cases the frame ends
// here.
if(!lastTargetSupport && !((setMainTarget.gameObject)).gameObject.GetComponent<EnemyScript>().mainBody.activeSelf)
{
if(!startShootingV2)
{
storeTarget=null;
setMainTarget=null;
RestartShooting();
}
return;

}

//<<<<<<<<<<<<<<<<<<<<<<<<<<<<

if(!addRocketBullet)
{
// Fires only once the body points within minAngle of the target; otherwise it stops, unless an
// extra bullet is still flying. Rockets skip this aim check.
if((tankManagment.GetTargetSight(tankManagment.body,setMainTarget))<=tankManagment.minAngle)
{
startShootingV2=true;
}else
{
if(!checkExtraBullet)
{
startShootingV2=false;
return;
}
}
}else
{
startShootingV2=true;
}





if(startShootingV2)
{

// On the first frame of a shot, the bullet, marker and extra bullets are switched on, and the beam
// length is set to the distance to the target.
if(!startShootingOne)
{

if(bulletTargetActive){tankManagment.bulletTarget.gameObject.SetActive(true);}
if(tankManagment.bulletSplash){tankManagment.bulletSplash.gameObject.SetActive(false);}
delayReloadTime=OS_GameplayClass.Time.time();
(tankManagment.bullet).gameObject.SetActive(true);
if(particleRender){particleRender.lengthScale=Vector3.Distance(transform.position,setMainTarget.position);}
if(tankManagment.extraBullet.Length>0)
{
((tankManagment.extraBullet[0].gameObject)).gameObject.SetActive(true);
((tankManagment.extraBullet[1].gameObject)).gameObject.SetActive(true);
}
if(tankManagment.bullet.gameObject.GetComponent<Renderer>()){tankManagment.bullet.gameObject.GetComponent<Renderer>().enabled=true;}
startShootingOne=true;
bulletEnabled=true;
}



//<<<<<<<<<<<<<<<<<<bullet>>>>>>>>>>>>>>>>>>>>>>>>
if(startShootingInMeatMode){StartCoroutine(BulletShooting2());}
if(tankManagment.extraBullet.Length>0){StartCoroutine(ExtraBulletShooting());}
//<<<<<<<<<<<<<<<<<<bullet>>>>>>>>>>>>>>>>>>>>>>>>





}






}else
{
// No target: a non-shooting unit stops its coroutines, while a shooting one restores storeTarget
// once so the shot can finish. A machine gun stops immediately.
if(!machinegunMode)
{
if(!startShootingV2)
{


StopCoroutine("BulletShooting");
if(tankManagment.extraBullet.Length>0){StopCoroutine("ExtraBulletShooting");}
if(!checkExtraBullet){startShootingV2=false;}
}else
{
if(storeTarget){setMainTarget=storeTarget;storeTarget=null;return;}
else{startShootingV2=false;}

}
}else
{
StopCoroutine("BulletShooting2");
if(tankManagment.extraBullet.Length>0){StopCoroutine("ExtraBulletShooting");}
startShootingV2=false;

}

}


if(!machinegunMode){targetM.stayInExitCollider=startShootingV2;}


}

//<<<<<<<<<<<<<<<<<<<<<<<<

void TowerSoundManager()
{
// Each branch runs only on a change of soundPlaying; turning sound off also stops the bullet's
// current clip.
if(OS_GameplayClass.SFX_Manager.soundPlaying)
{
if(!sfxConA)
{
if(tankManagment.bullet.GetComponent<AudioSource>()){tankManagment.bullet.GetComponent<AudioSource>().playOnAwake=true;}
sfxConA=true;
sfxConB=false;
}

}else
{

if(!sfxConB)
{
if(tankManagment.bullet.GetComponent<AudioSource>()){tankManagment.bullet.GetComponent<AudioSource>().playOnAwake=false;tankManagment.bullet.GetComponent<AudioSource>().Stop();}
sfxConA=false;
sfxConB=true;
}

}

}





//<<<<<<<<<<<<<<<<<<<

IEnumerator BulletShooting2()
{

Debug.DrawLine(tankManagment.body.position,setMainTarget.position);


//<<<<<<<<<<<<<<<<<<<<Calculated>>>>>>>>>>>>>>>>>>>>>>


//<<<<<<<<<<<<<Add to target>>>>>>>>>>>>>>>>
if(bulletTargetActive)
{
// The marker is placed at the target with z -2.
if(setMainTarget)
{tankManagment.bulletTarget.position=new Vector3(setMainTarget.position.x,setMainTarget.position.y,-2);}
}
//<<<<<<<<<<<<<Add to target>>>>>>>>>>>>>>>>



//<<<<<<<<<<<<<<<<<<<<<Machine Gun>>>>>>>>>>>>>>>>>>>>>>
if(!machinegunMode)
{

//<<<<<<<<<<<<<<<<<Rocket>>>>>>>>>>>>>>>>> 
if(addRocketBullet)
{
// Rockets fly along their own up axis at two thirds of bulletSpeed and turn toward the target.
tankManagment.bullet.Translate(tankManagment.bullet.transform.up * (tankManagment.bulletSpeed / 1.5f) * OS_GameplayClass.Time.deltaTime(), Space.World);
Vector3 relativePos =(setMainTarget.gameObject).transform.position - tankManagment.bullet.gameObject.transform.position;

Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);



if(followTarget)
{


if(!speedUp)
{
float distA=Vector3.Distance(tankManagment.body.position,tankManagment.bullet.position);
// Within 3 units of the body the rocket flies straight; after that speedUp sticks and the turn
// rate is clamped to 1.5 to 15.
if(distA<3){rocketRotSpeed=0;}else{speedUp=true;}

}else
{
rocketRotSpeed=Mathf.Clamp(rocketRotSpeed,1.5f,15);
}




}else
{

if(!speedUp)
{
float distA=Vector3.Distance(tankManagment.body.position,tankManagment.bullet.position);
// Without followTarget, the rocket turns slowly at rate 1 near the body, and is clamped to 3 to 30
// once past 3 units.
if(distA<3){rocketRotSpeed=1;}else{speedUp=true;}

}else
{
rocketRotSpeed=Mathf.Clamp(rocketRotSpeed,3,30);
}




}

tankManagment.bullet.gameObject.transform.rotation = Quaternion.Slerp(tankManagment.bullet.gameObject.transform.rotation, rotation, rocketRotSpeed * OS_GameplayClass.Time.deltaTime());

// Zeroing x and y keeps the rocket rotating only about the z axis.
tankManagment.bullet.gameObject.transform.rotation = new Quaternion( 0, 0, tankManagment.bullet.gameObject.transform.rotation.z , tankManagment.bullet.gameObject.transform.rotation.w );

}else{tankManagment.bullet.Translate(tankManagment.body.transform.up * tankManagment.bulletSpeed * OS_GameplayClass.Time.deltaTime(), Space.World);}
//<<<<<<<<<<<<<<<<<Rocket>>>>>>>>>>>>>>>>>


}
//<<<<<<<<<<<<<<<<<<<<<Machine Gun>>>>>>>>>>>>>>>>>>>>>>




//<<<<<<<<<<<<<<<<<<<<<Machine Gun>>>>>>>>>>>>>>>>>>>>>>
if(bulletHit)
{


if(ammoActive)
{
if(bulletAmmo && canBulletCounter && Time.timeScale>0)
{
totalAmmo=OS_GameplayClass.Upgrade.GameExtraTools.GetHelicopterTotalAmmo();
// Ammo goes inactive when SetHelicopterShooting returns 0 or less.
if(OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting()<=0){ammoActive=false;}
counterBullet+=1;




// When IsEven3 accepts the current bullet count, counterBullet is sent to achievements and reset.
if(OS_GameplayClass.IsEven3(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent())){OS_GameplayClass.Upgrade.Achievements.BulletHelicopterAchievementsStore(counterBullet);counterBullet=0;}
if(OS_GameplayClass.IsEven2(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent())){OS_GameplayClass.Upgrade.GameExtraTools.StoreExtraToolsNumber("HelicopterBulletCounter",OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent()-OS_ListScores.gameIsHackID);}



bulletAmmo.text=OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent());
}
}




if(tankManagment.bulletTarget){tankManagment.bulletTarget.gameObject.SetActive(false);}

if(!machinegunMode){
 // A bullet hit applies one full damageAmount to the main target.
 OS_GameplayClass.NpcClass.SetTotalForces(setMainTarget.gameObject, 1, tankManagment.damageAmount);

//<<<<<<<<<<<<<<<<<<<<<<<EAT MEATS>>>>>>>>>>>>>>>>>>>>>>
if(canWarriorsFight)
{
if(startShootingInMeatMode)
{
// In eat mode, a single hit also damages both extra targets by the same amount.
if(targetM.extraTarget[0]){OS_GameplayClass.NpcClass.SetTotalForces(targetM.extraTarget[0].gameObject, 1, tankManagment.damageAmount);}
if(targetM.extraTarget[1]){OS_GameplayClass.NpcClass.SetTotalForces(targetM.extraTarget[1].gameObject, 1, tankManagment.damageAmount);}
}

}
//<<<<<<<<<<<<<<<<<<<<<<<EAT MEATS>>>>>>>>>>>>>>>>>>>>>>
EnemyScript ComEnemy =setMainTarget.gameObject.GetComponent<EnemyScript>();

// The slow effect applies only when the enemy body's particle startSize is 0.75 or below.
if(slowDamageEnable){if(ComEnemy.mainBody.GetComponent<ParticleSystem>().startSize<=0.75f){OS_GameplayClass.NpcClass.SetOnlySlowTowers(gameObject, setMainTarget.gameObject);}}
}else{

if(particleRender && setMainTarget)
{
if(!particleRender.gameObject.activeSelf){particleRender.gameObject.SetActive(true);}

particleRender.lengthScale=Vector3.Distance(transform.position,setMainTarget.position);

}

OS_GameplayClass.NpcClass.SetTotalForces(setMainTarget.gameObject, 1, tankManagment.damageAmount*OS_GameplayClass.Time.deltaTime()*55);

}



if(tankManagment.bulletSplash){tankManagment.bulletSplash.transform.position=setMainTarget.position+new Vector3(0,0,-0.25f);tankManagment.bulletSplash.gameObject.SetActive(true);}


// Clearing bulletHit makes the hit handling above run once for each hit.
bulletHit=false;
}
//<<<<<<<<<<<<<<<<<<<<<Machine Gun>>>>>>>>>>>>>>>>>>>>>




if(!machinegunMode)
{
if(!bulletHit && bulletEnabled)
{
float distA=Vector3.Distance(tankManagment.body.position,tankManagment.bullet.position);
// A straight bullet counts as hitting 0.5 units short of the target.
float distB=Vector3.Distance(tankManagment.body.position,setMainTarget.position)-0.5f;
// Maximum range is 1.5 times bulletDistance; bulletDistance 4 gives 6.
float distC=tankManagment.bulletDistance+(tankManagment.bulletDistance/2);

if(addRocketBullet)
{

float distD=Vector3.Distance(setMainTarget.position,tankManagment.bullet.position);
// The turn rate grows as the rocket closes in: 15 at 1 unit, 3 at 5 units, clamped next frame.
rocketRotSpeed=15/distD;

// A rocket hit ends the shot immediately and clears both extra targets.
if(distD<=0.425f)
{

if(tankManagment.bulletTarget){tankManagment.bulletTarget.gameObject.SetActive(false);}
bulletHit=true;
speedUp=false;

if(tankManagment.bulletSplash)
{
tankManagment.bulletSplash.transform.position=setMainTarget.position+new Vector3(0,0,-0.25f);
tankManagment.bulletSplash.gameObject.SetActive(true);
}
if(tankManagment.restartTransformBullet)
{
tankManagment.bullet.transform.rotation=new Quaternion(0.0f,0.0f,0.0f,0.0f);
tankManagment.bullet.localPosition=new Vector3(0,0.7f,0);
}
((tankManagment.bullet).gameObject).gameObject.SetActive(false);


delayReloadTime=OS_GameplayClass.Time.time();
startShootingV2=false;
rocketRotSpeed=0;
targetM.extraTarget[0]=null;
targetM.extraTarget[1]=null;

}

}else
{




// The renderer check makes the hit fire once; the bullet keeps flying hidden until it reaches max
// range.
if(distA>=distB){

if(((tankManagment.bullet).gameObject.GetComponent<Renderer>()).enabled)
{
if(tankManagment.bulletTarget){tankManagment.bulletTarget.gameObject.SetActive(false);}
if(tankManagment.bulletSplash){tankManagment.bulletSplash.gameObject.SetActive(false);}

((tankManagment.bullet).gameObject).gameObject.GetComponent<Renderer>().enabled=false;
bulletHit=true;}

}
// Past max range, the bullet is reset and the shot cycle ends, unless an extra bullet is still
// flying.
if(distA>=distC)
{
if(tankManagment.bulletTarget){tankManagment.bulletTarget.gameObject.SetActive(false);}
if(tankManagment.bulletSplash){tankManagment.bulletSplash.gameObject.SetActive(false);}
if(!checkExtraBullet)
{
((tankManagment.bullet).gameObject).gameObject.GetComponent<Renderer>().enabled=true;


if(tankManagment.restartTransformBullet)
{
tankManagment.bullet.transform.rotation=new Quaternion(0.0f,0.0f,0.0f,0.0f);
tankManagment.bullet.localPosition=new Vector3(0,0,0);
}
((tankManagment.bullet).gameObject).gameObject.SetActive(false);
delayReloadTime=OS_GameplayClass.Time.time();
startShootingV2=false;
targetM.extraTarget[0]=null;
targetM.extraTarget[1]=null;






}
}
}







}
}else
{
// A machine gun counts every frame as a hit, giving continuous damage.
bulletHit=true;
}

// One frame of work per coroutine start; TankAiming2 starts it again each frame.
yield return new WaitForSeconds(0);
}

//<<<<<<<<<<<<<<<<<<<

IEnumerator ExtraBulletShooting()
{

// Handles extra bullet 0, then extra bullet 1 on the following frame.
int nb=0;
//<<<<<<<<<<<<<<<<<<<<<<<<<
while(nb<2)
{

if((targetM.extraTarget[nb] && setMainTarget) && startShootingV2 && ((tankManagment.extraBullet[nb].gameObject)).gameObject.activeSelf)
{
Debug.DrawLine(tankManagment.body.position,targetM.extraTarget[nb].position);

// Extra bullets home directly on their targets at bulletSpeed.
tankManagment.extraBullet[nb].position=Vector3.MoveTowards(tankManagment.extraBullet[nb].position,targetM.extraTarget[nb].position,tankManagment.bulletSpeed * OS_GameplayClass.Time.deltaTime());
// Kept true while in flight, which holds the main shot cycle open.
checkExtraBullet=true;
if(!machinegunMode)
{
float distA_0=Vector3.Distance(tankManagment.body.position,tankManagment.extraBullet[nb].position);
float distB_0=Vector3.Distance(tankManagment.body.position,targetM.extraTarget[nb].position)-0.5f;
// A hit needs a bulletSplash object; it resets the bullet, applies full damage and frees the slot.
if(distA_0>=distB_0 && tankManagment.bulletSplash)
{

checkExtraBullet=false;tankManagment.bulletSplash.transform.position=tankManagment.extraBullet[nb].transform.position+new Vector3(0,0,-0.25f);tankManagment.bulletSplash.gameObject.SetActive(true);
tankManagment.extraBullet[nb].localPosition=new Vector3(0,0,0);
((tankManagment.extraBullet[nb].gameObject)).gameObject.SetActive(false);
OS_GameplayClass.NpcClass.SetTotalForces(targetM.extraTarget[nb].gameObject, 1, tankManagment.damageAmount);
targetM.extraTarget[nb]=null;
}
}



}

yield return new WaitForSeconds(0);
nb+=1;
}
}

//<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<Start Moving>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
IEnumerator WT_StartMoving()
{
warriorsWait2=true;
if(startMoving)
{
// Waits 1.5 divided by the gameplay timeScale; at timeScale 2 that is 0.75 seconds.
yield return new WaitForSeconds(1.5f/OS_GameplayClass.Time.timeScale);
startMoving=false;
}
warriorsWait2=false;


}



//<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<Processor>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>
IEnumerator WT_MovingWarriors()
{
warriorsWait=true;

// Runs after the frame, once the target for this frame is settled.
yield return new WaitForEndOfFrame();
if(setMainTarget)
{
// Stands at an offset of (3,3) in the target's local space, so the spot turns with the target.
currentPosion=setMainTarget.TransformPoint(new Vector3(3,3,0));
startMoving=true;

}else
{

// The unit heads home only after the startMoving delay has passed and while the collider display
// is on.
if(!startMoving && targetM.displayCollider)
{
currentPosion=lastPosition;
}

}

// Keeps the destination within x ±12 and y ±4.75.
currentPosion.x=Mathf.Clamp(currentPosion.x,-12,12);
currentPosion.y=Mathf.Clamp(currentPosion.y,-4.75f,4.75f);


transform.position = Vector3.MoveTowards(transform.position,currentPosion , tankManagment.moveSpeed * OS_GameplayClass.Time.deltaTime());
warriorsWait=false;

}





//<<<<<<<<<<<<<<<<<<<<<<<<<<<<Revolver>>>>>>>>>>>>>>>>>>>>>>>>>>>

IEnumerator WT_TankAiming()
{

aimingWait=true;
yield return new WaitForEndOfFrame();

if(setMainTarget)
{
currentPosion=setMainTarget.position;
extraRot=0;
}else
{
if(!startMoving)
{
currentPosion=lastPosition;
// When idle, extraRot drifts toward 90 at the turn speed.
extraRot=Mathf.LerpAngle(extraRot,90,tankManagment.speedRot * extraSpeedRot * OS_GameplayClass.Time.deltaTime());
}

}



Vector3 relativePos =currentPosion - transform.position;

Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
(tankManagment.body).transform.rotation = Quaternion.Slerp((tankManagment.body).transform.rotation, rotation, tankManagment.speedRot * extraSpeedRot * OS_GameplayClass.Time.deltaTime());
(tankManagment.body).transform.rotation = new Quaternion( 0, 0, (tankManagment.body).transform.rotation.z+extraRot , (tankManagment.body).transform.rotation.w );
aimingWait=false;
}
//<<<<<<<<<<<<<<<<<<<<<<<<<<<<Revolver>>>>>>>>>>>>>>>>>>>>>>>>>>>



void RestartFind()
{
// Stops the named coroutines and drops the target; Update returns right after, so selection
// happens again next frame.
StopCoroutine("BulletShooting");
StopCoroutine("WT_TankAiming");
StopCoroutine("WT_MovingWarriors`");
setMainTarget=null;
}


}
