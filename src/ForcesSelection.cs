/*
 * Handles selecting a placed tower or an empty build point, plus the score trades made from the
 * selection panel. Update watches the shared OS_GameplayClass.DragItems.forcesSelectionTrans.
 * While it points here, this object counts as selected: a select sound plays once, ItemsList moves
 * the shared selector here and grows the range circle for about a second, and build points run
 * TowerPoint to refresh each tower type's lock and cost. When the selection moves away, the
 * circles shrink and the upgrade panels reset. The button methods spend or return score through
 * OS_ListScores, and SpawnForces links each new tower back to its point so a sale can show the
 * refund there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForcesSelection : MonoBehaviour
{
    /// <summary>
    /// Decides which shared UI set is driven: Points uses TowerPoint, every other value uses
    /// TowerSelection, and Towers also shows the sell and main radius objects.
    /// </summary>
    public OS_GameplayClass.selection selectionStatus;
    public bool onlyRadiusSupport;

    public float upgrade_health_ID;
    public float upgrade_body_ID;

    /// <summary>
    /// Full size of the range circle; mainRadius is shown relative to it, so 9 and 10 give a main
    /// circle scale of 0.9.
    /// </summary>
    public float radius = 10;
    public float mainRadius = 9;

    /// <summary>
    /// Score needed to upgrade; Start halves it with integer division into lastSellID, the base of
    /// the sale price.
    /// </summary>
    public int upgrade_id = 30;
    public int sellForces_id = 30;

    public int repairForces_id = 15;

    public sfxMan_items sfxManager;

    public sfxMan_items sfxManager2;

    public float[] nextRadius;

    public bool forcesUp;
    public bool selectionEnable;

    public GameObject spawnTargetDisplay;

    public GameObject spawnTarget;

    private Vector3 scaleLO = new Vector3();

    public GameObject upgradeDisplay;

    /// <summary>
    /// True while this object is the current selection; its change from true to false triggers the
    /// shrink and reset in Update.
    /// </summary>
    private bool forcesSelection;

    /// <summary>
    /// Set while an ItemsList run is pending, so Update starts at most one per frame.
    /// </summary>
    private bool waitForRefresh;

    public float lastRadius;

    public bool selectItemsEnable;

    public int towerUpgradeType;

    public bool towerUpgradeReport;

    public bool towerDestroyReport;

    public bool towerRepairReport;

    /// <summary>
    /// Counts selection attempts refused because towerDestroyReport is set.
    /// </summary>
    public int tapCounter;

    /// <summary>
    /// The build point this tower stands on, set by SpawnForces or OnTriggerEnter2D;
    /// ForcesSell_Body shows the refund through it.
    /// </summary>
    public ForcesSelection towerPointSelection;
    public GameObject earnPointInSell;
    public PersianTextFixed earnPointText;

    public GameObject autoRotate;

    /// <summary>
    /// Static, so shared by every instance: TowerPoint writes a tower type's spawn cost into it and
    /// TowerOption reads it straight back, which relies on that order. Values are kept in the form
    /// OS_ListScores.GetStrDic returns and read through GetStrDicToInt.
    /// </summary>
    private static IDictionary<string, string> needToSpawnID = new Dictionary<string, string>() {
      { "NeedToSpawnID", OS_ListScores.GetStrDic("0") },
    };
    /// <summary>
    /// Updated every frame while not selected, so it holds the moment selection began; the circle
    /// grows only during the first second after that.
    /// </summary>
    private float startRadiusTimer;

    private float extraScale = 1;

    public int olderUpgrade_id;

    public bool activeSelectTowerInStart = true;

    private bool chekingUnlockUpgrade;

    private int lastSellID;

    public static void SetUpDic(string value)
    {
      needToSpawnID["NeedToSpawnID"] = OS_ListScores.GetStrDic(value);
    }

    public static int GetUpDicInt()
    {
      return OS_ListScores.GetStrDicToInt(needToSpawnID["NeedToSpawnID"]);
    }

    private void Awake()
    {
        // Replaces whatever the inspector held with two zeroed entries.
        nextRadius = new float[2];
    }

    void Start()
    {
        lastRadius = mainRadius;

        StartCoroutine(CheckPaths());

        //tower Upgrade by id
        olderUpgrade_id = upgrade_id;

        //Sell id
        lastSellID = upgrade_id / 2;
    }

    private IEnumerator CheckPaths()
    {
        // Waits to the end of the frame so FindNearPath has run its Start and nPathn is set before
        // it is read.
        yield return new WaitForEndOfFrame();

        if (autoRotate)
        {
            if (GetComponent<FindNearPath>())
            {
                GameObject getG = GetComponent<FindNearPath>().nPathn;
                if (getG)
                {
                    Vector3 relativePos = getG.transform.position - autoRotate.transform.position;
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
                    autoRotate.transform.rotation = rotation;
                    // Keeps only the z and w components so the turn is about the z axis alone, in
                    // the 2D plane.
                    autoRotate.transform.rotation = new Quaternion(0, 0, autoRotate.transform.rotation.z, autoRotate.transform.rotation.w);
                } 
            }
            
        }
    }


    void Update()
	{
        if (OS_GameplayClass.Time.timeScale <= 0)
        {
            // While the game is paused, every coroutine of this object is stopped, including
            // ItemsList and TowerPoint.
            StopAllCoroutines();
        }
        else
        {
            if (OS_ProcessorStatic.loadingBarActive)
            {
                return;
            }

            if (OS_GameplayClass.DragItems.forcesSelectionTrans == gameObject)
            {
                // A destroyed tower drops the selection as soon as it gets it, and the refused tap
                // is counted.
                if (towerDestroyReport)
                {
                    OS_GameplayClass.DragItems.forcesSelectionTrans = null;
                    tapCounter++;
                }

            }


            if (OS_GameplayClass.DragItems.forcesSelectionTrans == gameObject && !towerDestroyReport)
            {
                // When disabled, the selection is released at once and nothing else in Update runs
                // this frame.
                if (!activeSelectTowerInStart)
                {
                    OS_GameplayClass.DragItems.forcesSelectionTrans = null;
                    return;
                }
                // Only on the first selected frame: queue the select sound, reset the unlock check
                // and raise the upgrade report.
                if(!forcesSelection)
                {
                    selectionEnable = true;
                    chekingUnlockUpgrade = false;
                    towerUpgradeReport = true;
                }
                forcesSelection = true;

                // Once per selection, when score reaches upgrade_id, the upgrade report is raised
                // again so the panel can show the unlock.
                if(OS_ListScores.GetGlobalLvlScore() >= upgrade_id && !chekingUnlockUpgrade) 
                {
                    towerUpgradeReport = true;
                    chekingUnlockUpgrade = true;
                }

                // towersPointChecking keeps a second TowerPoint run from starting before the first
                // finishes.
                if(selectionStatus == OS_GameplayClass.selection.Points && OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerRoot && !towersPointChecking)
                {
                    StartCoroutine(TowerPoint());
                }
             
            }
            else
            {
                chekingUnlockUpgrade = false;

                // Runs only on the frame the selection is lost: the circle goes back to 0.1 with
                // no overshoot, so the next selection grows from small.
                if (forcesSelection)
                {
                    scaleLO = new Vector3(0.1f, 0.1f, 1);
                    extraScale = 0;

                    if (selectionStatus == OS_GameplayClass.selection.Points)
                    {
                        OS_ProcessorStatic.TowerManager.TowerPoint.radiusSupport.transform.localScale = scaleLO;
                        OS_ProcessorStatic.TowerManager.TowerPoint.mainRadiusSupport.transform.localScale = new Vector3(mainRadius / radius, mainRadius / radius, 1);

                        OS_ProcessorStatic.TowerManager.TowerPoint.radiusSupport.SetActive(false);

                        if (!onlyRadiusSupport)
                        {
                            OS_ProcessorStatic.TowerManager.TowerPoint.towersRadius.SetActive(true);
                        }
                        else
                        {
                            OS_ProcessorStatic.TowerManager.TowerPoint.towersRadius.SetActive(false);
                        }
                    }
                    else
                    {
                        if (!onlyRadiusSupport)
                        {
                            OS_ProcessorStatic.TowerManager.TowerPoint.towersRadius.SetActive(true);
                        }
                        else
                        {
                            OS_ProcessorStatic.TowerManager.TowerPoint.towersRadius.SetActive(false);
                        }

                        OS_ProcessorStatic.TowerManager.TowerSelection.radiusSupport.transform.localScale = scaleLO;
                        OS_ProcessorStatic.TowerManager.TowerSelection.mainRadiusSupport.transform.localScale = new Vector3(mainRadius / radius, mainRadius / radius, 1);

                        OS_ProcessorStatic.TowerManager.TowerSelection.radiusSupport.SetActive(false);

                        // The upgrade panels are shown again with their lock overlays hidden,
                        // leaving them as the next selection expects.
                        OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.mainUpgradeRoot.SetActive(true);
                        OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.mainUpgradeRoot.SetActive(true);
                        OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.lockRender.SetActive(false);
                        OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.lockRender.SetActive(false);
                    }

                    selectionEnable = false;
                }

                forcesSelection = false;
            }

            if (forcesSelection)
            {
                selectItemsEnable = true;

                // A disabled collider ends the selection, both here and in the shared field.
                if (!GetComponent<Collider2D>().enabled)
                {
                    forcesSelection = false;
                    OS_GameplayClass.DragItems.forcesSelectionTrans = null;
                }

                if (!waitForRefresh)
                {
                    if (Time.time - startRadiusTimer < 1)
                    {
                        // Speed is nine times the radius per second: with radius 10 the circle
                        // grows 90 units per second, about 1.8 per frame at 50 frames per second,
                        // so it fills in about six frames.
                        StartCoroutine(ItemsList(radius * 9));
                    }
                }
            }
            else
            {
                startRadiusTimer = Time.time;
                StopCoroutine("ItemsList");
            }

            // Raised on the first selected frame and consumed here, so the sound plays once per
            // selection.
            if (selectionEnable)
            {
                OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.select);
                selectionEnable = false;
            }
        }
       
	}

    //塔機的升級和開啟狀態--------
    private bool towerActive; //當前塔機的開啟

    /// <summary>
    /// Guards TowerPoint so only one run is in progress; cleared at the end of the frame the run
    /// started in.
    /// </summary>
    private bool towersPointChecking;

    private IEnumerator TowerPoint()
    {
        towersPointChecking = true;

        // Each of the four option slots is handled only if its own towerType matches; the unlock
        // flag and cost are loaded first because TowerOption reads them.
        if(OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerType == OS_GameplayClass.forces.Tanks)
        {
            towerActive = OS_GameplayClass.Upgrade.Tanks.towerActive;
            SetUpDic(OS_GameplayClass.Upgrade.Tanks.GetUpgradeDicInt("NeedToSpawnID").ToString());
            TowerOption(OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerRoot, OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerOff, OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerLock, OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerCounter);
        }

        if(OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerType == OS_GameplayClass.forces.Machinegun)
        {
            towerActive = OS_GameplayClass.Upgrade.Machinegun.towerActive;
            SetUpDic(OS_GameplayClass.Upgrade.Machinegun.GetUpgradeDicInt("NeedToSpawnID").ToString());
            TowerOption(OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerRoot, OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerOff, OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerLock, OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerCounter);
        }


        if (OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerType == OS_GameplayClass.forces.Cannon)
        {
            towerActive = OS_GameplayClass.Upgrade.Cannon.towerActive;
            SetUpDic(OS_GameplayClass.Upgrade.Cannon.GetUpgradeDicInt("NeedToSpawnID").ToString());
            TowerOption(OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerRoot, OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerOff, OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerLock, OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerCounter);
        }

        if (OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerType == OS_GameplayClass.forces.Slow)
        {
            towerActive = OS_GameplayClass.Upgrade.Slow.towerActive;
            SetUpDic(OS_GameplayClass.Upgrade.Slow.GetUpgradeDicInt("NeedToSpawnID").ToString());
            TowerOption(OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerRoot, OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerOff, OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerLock, OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerCounter);
        }

        yield return new WaitForEndOfFrame();

        towersPointChecking = false;
    }

    private void TowerOption(GameObject towerRoot, GameObject towerOff, GameObject towerLock, PersianTextFixed towerCounter)
    {
        // Lock overlay and tower object are opposites; the off overlay shows while score is below
        // the cost just stored in the shared dictionary.
        towerLock.SetActive(!towerActive);
        towerRoot.SetActive(towerActive);

        if (OS_ListScores.GetGlobalLvlScore() >= GetUpDicInt())
        {
            towerOff.SetActive(false);
        }
        else
        {
            towerOff.SetActive(true);
        }

        towerCounter.text = string.Empty + GetUpDicInt();

    }

    public void ForcesUpgrade_Health()
    {
        // Health upgrades use a fixed threshold of 20, not upgrade_id.
        if (OS_ListScores.GetGlobalLvlScore() >= 20)
        {
            OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.upgrade);
            upgrade_health_ID += 1;
            forcesUp = true;
        }
    }

    public void ForcesUpgrade_Body(int towerType)
    {
        if (OS_ListScores.GetGlobalLvlScore() >= upgrade_id)
        {
            olderUpgrade_id = upgrade_id;
            OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.upgrade);
            upgrade_body_ID += 1;
            forcesUp = true;

            // The tower type is recorded on the first upgrade only; later calls keep it.
            if (towerUpgradeType == 0)
            {
                towerUpgradeType = towerType;
            }

            if (upgradeDisplay)
            {
                // Shown when upgrade_body_ID plus one is even: after the first upgrade 2 is even
                // so it shows, after the second 3 is odd so it hides.
                if (OS_GameplayClass.IsEven(Mathf.FloorToInt(upgrade_body_ID + 1)))
                {
                    upgradeDisplay.SetActive(true);
                }
                else
                {
                    upgradeDisplay.SetActive(false);
                }
            }
        }

        // Recomputed whether or not the upgrade went through: with lastSellID 15, one upgrade
        // gives floor(15 / 2.25) = 6 and two give floor(30 / 2.25) = 13.
        sellForces_id = Mathf.FloorToInt( (lastSellID * upgrade_body_ID) / 2.25f);
        towerUpgradeReport = true;
    }

    public void Repair_Body()
    {
        if (OS_ListScores.GetGlobalLvlScore() >= repairForces_id)
        {
            OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.upgrade);
            // The amount is passed negative here, as SpawnForces passes -id to spend. The sign
            // therefore decides whether score is added or taken.
            OS_ListScores.SetGlobalLvlScore(-repairForces_id);
            towerRepairReport = true;
            // Clearing the destroy report lets Update accept this tower as a selection again.
            towerDestroyReport = false;
        }
    }

    public void TowerError()
    {
        OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.error);
    }

    public void EarnpointForSell(int earnpoint)
    {
        // Stopped and restarted by name, so repeated sales restart the 1.5 second display instead
        // of an earlier run hiding it early.
        StopCoroutine("EarnpointForSellWhit");

        earnPointInSell.SetActive(true);
        earnPointText.text = "+" + earnpoint;

        if (sfxManager2.select) { OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager2.select); }

        StartCoroutine("EarnpointForSellWhit");
    }

    private IEnumerator EarnpointForSellWhit()
    {
        yield return new WaitForSeconds(1.5f);
        earnPointInSell.SetActive(false);
    }

    public void ForcesSell_Body()
    {
        OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.upgrade);
        // A sale adds sellForces_id as a positive amount before the tower object is destroyed.
        OS_ListScores.SetGlobalLvlScore(sellForces_id);

        if (towerPointSelection)
        {
            towerPointSelection.EarnpointForSell(sellForces_id);
        }
        
        Destroy(gameObject);
    }

    public void SpawnForces(int id, GameObject forcesPrefab)
    {
        if (OS_ListScores.GetGlobalLvlScore() >= id)
        {
            OS_ListScores.SetGlobalLvlScore(-id);
            OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.addforces);
            OS_GameplayClass.DragItems.updateReports = true;

            spawnTarget = (GameObject)Instantiate(forcesPrefab);
            // The instance id suffix gives each spawned tower a distinct name.
            spawnTarget.name = forcesPrefab.name + "_" + spawnTarget.GetInstanceID();
            spawnTarget.transform.position = transform.position;
            // Z is forced to 0 so the tower sits on the 2D plane whatever this point's depth.
            spawnTarget.transform.position = new Vector3(spawnTarget.transform.position.x, spawnTarget.transform.position.y, 0f);

            spawnTarget.GetComponent<ForcesSelection>().towerPointSelection = this;

            // This point's autoRotate is replaced by the new tower's, so the aiming below turns
            // the spawned tower toward this point's path.
            autoRotate = spawnTarget.GetComponent<ForcesSelection>().autoRotate;


            if (spawnTargetDisplay)
            {
                spawnTargetDisplay.SetActive(true);
            }

            if (autoRotate)
            {
                if (gameObject.GetComponent<FindNearPath>())
                {
                    GameObject getG = this.gameObject.GetComponent<FindNearPath>().nPathn;
                    if (getG)
                    {
                        Vector3 relativePos = getG.transform.position - autoRotate.transform.position;
                        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
                        autoRotate.transform.rotation = rotation;
                        autoRotate.transform.rotation = new Quaternion(0, 0, autoRotate.transform.rotation.z, autoRotate.transform.rotation.w);
                    } 
                }
                
            }

            // The shared spawn request is cleared only after a spawn; a refused spawn leaves it
            // set.
            OS_GameplayClass.DragItems.spawnForcesTrans = null;
        }
    }

    private IEnumerator ItemsList(float speed)
    {
        // Set before the first yield, so Update sees it as soon as StartCoroutine returns.
        waitForRefresh = true;

        if (selectionStatus == OS_GameplayClass.selection.Points)
        {
            OS_ProcessorStatic.towerPointSelect.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
        else
        {
            OS_ProcessorStatic.towerSelect.transform.position = new Vector3(transform.position.x, transform.position.y, 0);

            if(selectionStatus == OS_GameplayClass.selection.Towers)
            {
                OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.rootUpgrade.SetActive(true);
                OS_ProcessorStatic.TowerManager.TowerSelection.mainRadiusSupport.SetActive(true);
            }
            else
            {
                OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.rootUpgrade.SetActive(false);
                OS_ProcessorStatic.TowerManager.TowerSelection.mainRadiusSupport.SetActive(false);
            }
        }

        yield return new WaitForEndOfFrame();


        if (OS_GameOptimization.FXQualityLevel == 0)
        {
            // Quality level 0 animates: the circle grows by speed times delta time up to radius
            // with an overshoot of 1.5. Once full, the overshoot falls by 4 per second and is
            // clamped to 1, settling in about 0.125 seconds. Other levels snap to full size.
            scaleLO.z = 1;
            scaleLO.x += speed * Time.deltaTime;
            scaleLO.y = scaleLO.x;

            scaleLO.x = Mathf.Clamp(scaleLO.x, 0, radius);
            scaleLO.y = Mathf.Clamp(scaleLO.y, 0, radius);

            if (speed > 0)
            {
                if (scaleLO.x >= radius)
                {
                    extraScale -= (4 * Time.deltaTime);
                }
                else { extraScale = 1.5f; }
            }


            extraScale = Mathf.Clamp(extraScale, 1, 2);
        }
        else
        {
            if (speed > 0)
            {
                extraScale = 1;
                scaleLO = new Vector3(radius, radius, 1);
            }
            else
            {
                extraScale = 0;
                scaleLO = new Vector3(0, 0, 0);
            }
        }

        if (!onlyRadiusSupport)
        {
            OS_ProcessorStatic.TowerManager.TowerPoint.towersRadius.SetActive(true);
        }
        else
        {
            OS_ProcessorStatic.TowerManager.TowerPoint.towersRadius.SetActive(false);
        }

        if (selectionStatus == OS_GameplayClass.selection.Points)
        {
            // Scales are written only while Unity's time scale is above zero.
            if (Time.timeScale > 0)
            {
                OS_ProcessorStatic.TowerManager.TowerPoint.radiusSupport.transform.localScale = scaleLO * extraScale;
                OS_ProcessorStatic.TowerManager.TowerPoint.mainRadiusSupport.transform.localScale = new Vector3(mainRadius / radius, mainRadius / radius, 1);
            }

            if (scaleLO.x > 0)
            {
                OS_ProcessorStatic.TowerManager.TowerPoint.radiusSupport.SetActive(true);
            }
            else
            {
                OS_ProcessorStatic.TowerManager.TowerPoint.radiusSupport.SetActive(false);
            }
        }
        else
        {
            if (Time.timeScale > 0)
            {
                OS_ProcessorStatic.TowerManager.TowerSelection.radiusSupport.transform.localScale = scaleLO * extraScale;
                OS_ProcessorStatic.TowerManager.TowerSelection.mainRadiusSupport.transform.localScale = new Vector3(mainRadius / radius, mainRadius / radius, 1);
            }

            // At zero width the circle is hidden and the upgrade panels reset as on deselection.
            if (scaleLO.x > 0)
            {
                OS_ProcessorStatic.TowerManager.TowerSelection.radiusSupport.SetActive(true);
            }
            else
            {
                OS_ProcessorStatic.TowerManager.TowerSelection.radiusSupport.SetActive(false);
                OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.mainUpgradeRoot.SetActive(true);
                OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.mainUpgradeRoot.SetActive(true);
                OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.lockRender.SetActive(false);
                OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.lockRender.SetActive(false);
            }
        }

        waitForRefresh = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("towerpoints"))
        {
            if (Vector3.Distance(collision.gameObject.transform.position, transform.position) <= 1.5f)
            {
                // A tower overlapping a towerpoints collider within 1.5 units adopts it as its
                // build point.
                towerPointSelection = collision.gameObject.GetComponent<ForcesSelection>();
            }
        }
    }
}
