/*
 * Drives one power button: it charges over time, then spends a shared warrior count either on a
 * click or by spawning a prefab copy that the player drags and drops. OnEnable loads cost and
 * charge time for the power type and restarts the charge clock. Each frame, Update runs the
 * TimeToReady coroutine once at a time until the charge is full, and switches the full and sign
 * visuals as the shared count rises above or falls below the cost. OnMouseDown spawns the dragged
 * copy, Update moves it, and Update places or destroys it on release; WarriorUser pays the cost
 * and restarts the charge.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class dragMan
{
    /// <summary>
    /// When true, a click never spawns a copy, so only the IceCube path in OnMouseDown can act.
    /// </summary>
    public bool onlyClick;
    /// <summary>
    /// When true, Update neither moves nor drops a spawned copy.
    /// </summary>
    public bool onlyInstantiate;
    public PersianTextFixed power;
    public GameObject progress;
    public GameObject fullTrans;
    public GameObject signTrans;
    /// <summary>
    /// Cost subtracted from the shared warrior count on use, and the minimum count needed before
    /// the power shows as ready.
    /// </summary>
    public int powerCount = 60;
    /// <summary>
    /// Seconds the charge takes to fill, measured from timeReadyProgress.
    /// </summary>
    public float timeReady = 3;
}

public class DragScript : MonoBehaviour
{
    public OS_GameplayClass.powersN powersType;
    public GameObject weapons;
    public dragMan dragManager;
    public sfxMan_menu sfxManager;
    /// <summary>
    /// The spawned copy being dragged; null when nothing is held, and the drag code in Update only
    /// runs while it is set.
    /// </summary>
    GameObject Cr_weapons;
    /// <summary>
    /// Time stamp the charge is measured from; each restart of the charge resets it.
    /// </summary>
    float timeReadyProgress;
    /// <summary>
    /// True while a TimeToReady run is pending, so Update never starts a second one.
    /// </summary>
    bool timeReadyProgressWait;
    bool timeReadyProgressFull;

    void OnEnable()
    {
        // Re-enabling drops any pending TimeToReady and clears its wait flag, which could otherwise
        // stay true and stall the charge check in Update.
        StopAllCoroutines();
        timeReadyProgressWait = false;

        // These three checks read cost and delay from the upgrade settings; types after RainOfFire
        // in the enum get the fixed values below instead.
        if (powersType == OS_GameplayClass.powersN.Robots)
        {
            dragManager.powerCount = OS_GameplayClass.Upgrade.Powers.Robots.powerNumber;
            dragManager.timeReady = OS_GameplayClass.Upgrade.Powers.Robots.chargeDelay;
        }

        if (powersType == OS_GameplayClass.powersN.IceCube)
        {
            dragManager.powerCount = OS_GameplayClass.Upgrade.Powers.IceCube.powerNumber;
            dragManager.timeReady = OS_GameplayClass.Upgrade.Powers.IceCube.chargeDelay;
        }

        if (powersType == OS_GameplayClass.powersN.RainOfFire)
        {
            dragManager.powerCount = OS_GameplayClass.Upgrade.Powers.RainOfFire.powerNumber;
            dragManager.timeReady = OS_GameplayClass.Upgrade.Powers.RainOfFire.chargeDelay;
        }

        if (powersType > OS_GameplayClass.powersN.RainOfFire)
        {
            dragManager.powerCount = 5;
            dragManager.timeReady = 2.0f;
        }
        else
        {
            // Only charged types restart the clock and hide the full visual here; later types are
            // treated as ready at once by Update.
            timeReadyProgress = OS_GameplayClass.Time.time();
            dragManager.fullTrans.SetActive(false);
        }
        // The label shows the cost, e.g. "60" with the default powerCount.
        dragManager.power.text = "" + dragManager.powerCount;
    }

    IEnumerator TimeToReady()
    {
        timeReadyProgressWait = true;
        yield return new WaitForEndOfFrame();
        // Elapsed charge, clamped to 0..timeReady so the bar and test below never go past full.
        float timeRdy = OS_GameplayClass.Time.time() - timeReadyProgress;
        timeRdy = Mathf.Clamp(timeRdy, 0, dragManager.timeReady);
        if (dragManager.progress.GetComponent<Renderer>())
        {
            // The divisions by 0.1 cancel, so the offset is timeRdy / timeReady - 0.945: with
            // timeReady 3 and 1.5 s elapsed it is 0.5 - 0.945 = -0.445, running from -0.945 when
            // empty to 0.055 when full.
            dragManager.progress.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(timeRdy / 0.1f / (dragManager.timeReady / 0.1f) - 0.945f, 1);
        }

        if (timeRdy >= dragManager.timeReady)
        {
            // Once set, the flag stops new TimeToReady runs until WarriorUser clears it.
            timeReadyProgressFull = true;
            // The full visual and sound only appear if the shared count also covers the cost;
            // otherwise Update shows the sign until it does.
            if (OS_GameplayClass.DragItems.addWarriorsCount >= dragManager.powerCount)
            {
                dragManager.fullTrans.SetActive(true);
                if (sfxManager.select != null)
                {
                    OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
                }
                dragManager.signTrans.SetActive(false);
            }
        }
        timeReadyProgressWait = false;
    }

    void Update()
    {
        if (OS_GameplayClass.levelIsCompleted)
        {
            StopAllCoroutines();
            return;
        }
        // While the wave counter is 0 the clock keeps being reset, so charging only starts once
        // the first wave begins.
        if (powersType <= OS_GameplayClass.powersN.RainOfFire)
        {
            if (OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") == 0)
            {
                timeReadyProgress = OS_GameplayClass.Time.time();
                return;
            }
            if (!timeReadyProgressWait && !timeReadyProgressFull)
            {
                StartCoroutine("TimeToReady");
            }
            else
            if (OS_GameplayClass.DragItems.addWarriorsCount < dragManager.powerCount)
            {
                if (!dragManager.signTrans.activeSelf)
                {
                    dragManager.fullTrans.SetActive(false);
                    dragManager.signTrans.SetActive(true);
                }
            }
            else if (dragManager.signTrans.activeSelf)
            {
                // Count now covers the cost and the charge time has passed, so swap the sign for
                // the full visual and play the select sound.
                if (OS_GameplayClass.Time.time() - timeReadyProgress >= dragManager.timeReady)
                {
                    dragManager.fullTrans.SetActive(true);
                    if (sfxManager.select != null)
                    {
                        OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
                    }
                    dragManager.signTrans.SetActive(false);
                }
            }
        }
        else
        {
            // Types after RainOfFire skip charging and are always ready; only the count limits
            // them.
            timeReadyProgressFull = true;
        }
        if (Cr_weapons && !dragManager.onlyInstantiate)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 screenMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The copy is held 2.5 units above the pointer, at z -1.2, so it is not hidden
                // under the finger.
                screenMousePosition.z = -1.0f;
                Cr_weapons.transform.position = screenMousePosition + new Vector3(0, 2.5f, -0.2f);
            }

            if (Input.GetMouseButtonUp(0))
            {
                ColliderManager manager = Cr_weapons.GetComponent<ColliderManager>();
                EquipmentsManager manager2 = Cr_weapons.GetComponent<EquipmentsManager>();
                TowerDefenseScript manager3 = Cr_weapons.GetComponent<TowerDefenseScript>();
                MortarBomb manager4 = Cr_weapons.GetComponent<MortarBomb>();

                // A ColliderManager with a target counts as a valid drop: the copy is set to seek
                // enemies and the cost is paid; with no target the copy is destroyed.
                if (manager)
                {
                    if (manager.target)
                    {
                        Cr_weapons.transform.position = new Vector3(Cr_weapons.transform.position.x, Cr_weapons.transform.position.y, -0.2f);

                        manager.tagName = "enemy";
                        manager.target = null;
                        manager.extraTarget[0] = null;
                        manager.extraTarget[1] = null;
                        manager.displayCollider = true;
                        OS_GameplayClass.Upgrade.Achievements.PowerMeatsAchievementsStore();
                        WarriorUser();
                        Cr_weapons = null;
                    }
                    else
                    {
                        Destroy(Cr_weapons);
                        Cr_weapons = null;
                    }
                }

                // Mortar copies are always placed and start throwing; the cost is paid and the
                // charge restarts.
                if (manager4)
                {
                    Cr_weapons.transform.position = new Vector3(Cr_weapons.transform.position.x, Cr_weapons.transform.position.y, -0.2f);
                    manager4.startThrowing = true;
                    OS_GameplayClass.Upgrade.Achievements.RainOfFireAchievementsStore();
                    WarriorUser();
                    Cr_weapons = null;
                }

                if (manager2)
                {
                    // For equipment, the target check uses the ColliderManager on its
                    // mainEquipment, and this branch does not call WarriorUser, so no count is
                    // spent and the charge is not reset here.
                    manager = manager2.mainEquipment.GetComponent<ColliderManager>();
                    if (manager.target)
                    {
                        Cr_weapons.transform.position = new Vector3(Cr_weapons.transform.position.x, Cr_weapons.transform.position.y, -0.2f);

                        manager2.startFixed = true;

                        manager.tagName = "enemy";
                        manager.target = null;
                        manager.extraTarget[0] = null;
                        manager.extraTarget[1] = null;
                        manager.displayCollider = true;
                        Cr_weapons = null;
                    }
                    else
                    {
                        Destroy(Cr_weapons);
                        Cr_weapons = null;
                    }
                }

                // Uses the manager found above on the copy or, if an equipment branch ran, on its
                // mainEquipment.
                if (manager3)
                {
                    if (manager.target)
                    {
                        Cr_weapons.transform.position = new Vector3(Cr_weapons.transform.position.x, Cr_weapons.transform.position.y, -0.2f);
                        manager.tagName = "enemy";
                        manager.target = null;
                        manager.extraTarget[0] = null;
                        manager.extraTarget[1] = null;
                        manager.displayCollider = true;
                        OS_GameplayClass.Upgrade.Achievements.PowerMeatsAchievementsStore();
                        WarriorUser();
                        Cr_weapons = null;
                    }
                    else
                    {
                        Destroy(Cr_weapons);
                        Cr_weapons = null;
                    }
                }
            }
        }
    }

    void WarriorUser()
    {
        // Pays the cost from the shared count and restarts the charge, so Update and TimeToReady
        // begin refilling from zero.
        OS_GameplayClass.DragItems.addWarriorsCount -= dragManager.powerCount;
        OS_GameplayClass.DragItems.addWarriorsCountStart = false;

        timeReadyProgressFull = false;
        timeReadyProgress = OS_GameplayClass.Time.time();
        dragManager.fullTrans.SetActive(false);
    }

    void OnMouseDown()
    {
        Debug.Log(timeReadyProgressFull);
        // A click only acts when charged and the shared count covers the cost, e.g. count 50 with
        // cost 60 does nothing.
        if (!timeReadyProgressFull) { return; }
        if (OS_GameplayClass.DragItems.addWarriorsCount < dragManager.powerCount) { return; }

        OS_GameplayClass.DragItems.updateReports = false;
        OS_GameplayClass.DragItems.warriorObject = null;

        if (powersType == OS_GameplayClass.powersN.IceCube)
        {
            // IceCube spends the cost and starts its effect only when at least one object tagged
            // enemy exists.
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
            if (enemies.Length > 0)
            {
                WarriorUser();
                OS_GameplayClass.Upgrade.Powers.IceCube.IceCubeStart();
            }
        }

        if (!dragManager.onlyClick)
        {
            Vector3 screenMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Cr_weapons = Instantiate(weapons, screenMousePosition, transform.rotation) as GameObject;
            Cr_weapons.name = weapons.name;

            // The new copy is parked far off screen at y -20 until Update moves it to the pointer
            // while the button is held.
            Cr_weapons.transform.position = new Vector3(0, -20, 0);
            OS_GameplayClass.DragItems.warriorObject = weapons;
        }
    }
}
