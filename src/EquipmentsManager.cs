/*
 * Runs a repairable tower: on start it picks icon textures for the current level and scales its
 * explosion damage by upgrade and tool bonuses. Each frame it drives a repair progress bar through
 * a texture offset. When the bar fills, it may pay out a coin pickup and calls ReloadUpgrade,
 * which re-enables colliders, restarts the timer and refreshes the info tab, so the cycle repeats.
 * Upgrade requests flagged on the shared ForcesSelection are handled by UpgradeManagerUpdate. It
 * updates the shared upgrade panels, computes prices and, on a confirmed upgrade, charges score
 * and restarts the repair cycle.
 */
using UnityEngine;

[System.Serializable]
public class chnOnLvl
{
    public GameObject renderIcon;
    public Texture mainTexture;
    public Texture replaceTexture;
    public int startLevelNumber = 1;
    public int endLevelNumber = 3;
}

public class EquipmentsManager : MonoBehaviour
{
    public bool startFixed = false;
    public OS_GameplayClass.powersN towersType = OS_GameplayClass.powersN.LaserTower;
    public float repairTime = 2;
    public int maxUpgradeID = 1;
    public ForcesSelection forcesSel;
    public GameObject mainEquipment;
    public GameObject equipmentRepairRoot;
    public GameObject equipmentRepair;
    public Vector3 expDamage;
    public GameObject explosionTrans;
    public GameObject collectTrans;
    public bool startRepair;
    public bool afterStartWave;
    public bool collectCoin = false;
    public chnOnLvl[] changeOnLevels;

    bool equipmentsIsReload;
    float delayStartup;
    float delayTimeUpdate;
    int lastUpgrade_id;
    bool collectCoinIsFull;
    float blockCollectCoinTimer;
    int blockCollectCoins;

    void Start()
    {
        if (towersType == OS_GameplayClass.powersN.MaineCoins) transform.position = new Vector3(transform.position.x, transform.position.y, -0.1f);
        // The base upgrade price is read once here. UpgradeManagerUpdate multiplies it by body
        // level, so it has to be cached before upgrade_id is first changed.
        lastUpgrade_id = forcesSel.upgrade_id;
        blockCollectCoinTimer = OS_GameplayClass.Time.time();
        foreach (chnOnLvl item in changeOnLevels)
        {
            // An icon shows mainTexture when the current level lies in [startLevelNumber,
            // endLevelNumber], inclusive, and replaceTexture otherwise. With the defaults 1 and 3,
            // level 4 gets the replacement.
            if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") >= item.startLevelNumber && OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") <= item.endLevelNumber)
            {
                item.renderIcon.GetComponent<Renderer>().material.mainTexture = item.mainTexture;
            }
            else
            {
                item.renderIcon.GetComponent<Renderer>().material.mainTexture = item.replaceTexture;
            }
        }
        if (explosionTrans != null)
        {
            // toolsID stays 0 for any tower type not listed, so the boost below applies to every
            // tower that has an explosion.
            int toolsID = 0;
            if (towersType == OS_GameplayClass.powersN.MaineMaritimeTower) toolsID = 0;
            if (towersType == OS_GameplayClass.powersN.MaineMaritimeRepair2) toolsID = 1;
            if (towersType == OS_GameplayClass.powersN.BigFanTower) toolsID = 3;
            if(toolsID == 0 || toolsID == 1 || toolsID == 3)
            {
                // The boost is 5% per upgrade level of power 4 above 1. Level 3 gives 10%, raising
                // damage 20 to 22, and level 0 or 1 adds nothing.
                float helpCalc = Mathf.Max(0, (OS_GameplayClass.Upgrade.Powers.PowersClass.GetPowersClass_UpgradeID(4) - 1) * 5) / 100F * expDamage.y;
                Debug.Log("aEquipments: " + helpCalc);
                expDamage.y += helpCalc;
            }
            // The tool bonus is a percentage of the already boosted damage. expDamage packs splash
            // area in x (truncated to int), damage in y and extra damage in z.
            float extraDamage = Mathf.Max(0, OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(toolsID)) / 100F * expDamage.y;
            explosionTrans.GetComponent<ExplosionManager>().areaSplash = (int)expDamage.x;
            explosionTrans.GetComponent<ExplosionManager>().areaDamage = expDamage.y + extraDamage;
            explosionTrans.GetComponent<ExplosionManager>().extraDamage = expDamage.z;
        }
    }

    void Update()
    {
        // startFixed forces one reload cycle and skips the rest of this frame.
        if(startFixed)
        {
            startFixed = false;
            StartCoroutine(ReloadUpgrade());
            return;
        }
        if (forcesSel.towerUpgradeReport) UpgradeManagerUpdate();
        // Progress only counts while the first info-tab display is hidden and a reload is pending.
        // Otherwise the else branch pins delayStartup to now, so the bar always restarts from
        // zero.
        if (GetComponent<InfoTabScript>().displayTrans[0].activeSelf == false && equipmentsIsReload)
        {
            if(afterStartWave)
            {
                // With afterStartWave, progress stays at zero until the first wave begins.
                if (OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave") <= 0) delayStartup = OS_GameplayClass.Time.time();
                delayTimeUpdate = OS_GameplayClass.Time.time() - delayStartup;
            }
            else
            {
                delayTimeUpdate = OS_GameplayClass.Time.time() - delayStartup;
            }
            // Offset x works out to elapsed / repairTime - 0.945, since the 0.1 factors cancel.
            // With repairTime 2 it starts at -0.945 and passes 0 after about 1.89 s, which ends
            // the cycle below.
            equipmentRepair.GetComponent<Renderer>().material.mainTextureOffset = new Vector2((delayTimeUpdate / 0.1F) / (repairTime / 0.1F) - 0.945F, 1);

            // While a wave is finished, each second beyond 20 takes one coin off the next payout,
            // so 25 s gives blockCollectCoins 5. During a wave the timer follows the clock, so no
            // penalty builds up.
            if (OS_GameplayClass.Upgrade.Waves.finishWave)
            {
                if (OS_GameplayClass.Time.time() - blockCollectCoinTimer >= 20)
                    blockCollectCoins = Mathf.RoundToInt(OS_GameplayClass.Time.time() - blockCollectCoinTimer) - 20;
            }
            else blockCollectCoinTimer = OS_GameplayClass.Time.time();

            if (equipmentRepair.GetComponent<Renderer>().material.mainTextureOffset.x > 0)
            {
                equipmentsIsReload = false;

                if (collectTrans != null)
                {
                    // collectCoinIsFull blocks another payout until the pickup object has been
                    // deactivated, which is checked at the end of Update.
                    if (!collectCoinIsFull)
                    {
                        collectTrans.SetActive(true);
                        // The payout is repairTime × 1.5 × body level minus the penalty, with a
                        // floor of half the unpenalised amount. For example, repairTime 2, level 2
                        // and penalty 5 give 1, which is raised to 3. MaineCoins adds a tool bonus
                        // of at least 1% of towerCoin, truncated.
                        int towerCoin = Mathf.RoundToInt(repairTime * 1.5F * forcesSel.upgrade_body_ID) - blockCollectCoins;
                        int extraCoins = 0;
                        if(towersType == OS_GameplayClass.powersN.MaineCoins)
                        {
                            extraCoins = (int)(Mathf.Max(1, OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(15)) / 100F * towerCoin);
                        }
                        collectTrans.GetComponent<ItemsSelectionScript>().number = Mathf.Max(towerCoin + extraCoins, (int)(repairTime * 1.5F * forcesSel.upgrade_body_ID / 2));
                        blockCollectCoins = 0;
                        collectCoinIsFull = true;
                    }
                }

                StartCoroutine(ReloadUpgrade());
            }
        }
        else
        {
            delayStartup = OS_GameplayClass.Time.time();
        }
        if (collectTrans != null)
        {
            if (collectTrans.activeSelf == false && collectCoinIsFull)
            {
                collectCoinIsFull = false;
            }
        }
    }

    /// <summary>
    /// Waits for the end of the frame, then marks a reload pending, re-enables colliders, restarts
    /// the progress timer and refreshes audio and the info tab.
    /// </summary>
    public System.Collections.IEnumerator ReloadUpgrade()
    {
        yield return new WaitForEndOfFrame();
        equipmentsIsReload = true;
        if (mainEquipment != null) mainEquipment.GetComponent<Collider2D>().enabled = true;
        if (GetComponent<Collider2D>() != null) GetComponent<Collider2D>().enabled = true;
        delayStartup = OS_GameplayClass.Time.time();
        AudioMan();
        GetComponent<InfoTabScript>().TabManager();
    }

    void AudioMan()
    {
        // Matches the display's playOnAwake to the global sound setting and stops it when sound is
        // off.
        if (GetComponent<InfoTabScript>().displayTrans[0].GetComponent<AudioSource>())
        {
            GetComponent<InfoTabScript>().displayTrans[0].GetComponent<AudioSource>().playOnAwake = OS_GameplayClass.SFX_Manager.soundPlaying;
            if (!OS_GameplayClass.SFX_Manager.soundPlaying) GetComponent<InfoTabScript>().displayTrans[0].GetComponent<AudioSource>().Stop();
        }
    }

    private void UpgradeManagerUpdate()
    {
        // Handles one upgrade report against the shared tower upgrade panels. The upgrade panel is
        // locked once body level reaches maxUpgradeID.
        OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.mainUpgradeRoot.SetActive(false);
        if (forcesSel.upgrade_body_ID >= maxUpgradeID)
        {
            OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.lockRender.SetActive(true);
            OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.mainUpgradeRoot.SetActive(false);
        }
        else
        {
            OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.lockRender.SetActive(false);
            OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.mainUpgradeRoot.SetActive(true);
            // olderUpgrade_id is the amount charged for this upgrade, and upgrade_id is the next
            // price shown. With base 100 at level 1, it charges 100 and shows 200. At level 0 it
            // charges the current price and shows 100.
            if (forcesSel.upgrade_body_ID > 0) forcesSel.olderUpgrade_id = Mathf.FloorToInt(lastUpgrade_id * forcesSel.upgrade_body_ID);
            else forcesSel.olderUpgrade_id = forcesSel.upgrade_id;
            forcesSel.upgrade_id = Mathf.FloorToInt(lastUpgrade_id * (forcesSel.upgrade_body_ID + 1));
        }

        OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter.text = "" + forcesSel.upgrade_id;
        OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter.UpdateText();
        OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.textCounter.text = "" + forcesSel.sellForces_id;
        OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.textCounter.UpdateText();
        // offRender marks an upgrade that the global score cannot cover.
        if (OS_ListScores.GetGlobalLvlScore() < forcesSel.upgrade_id) OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.offRender.SetActive(true);
        else OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.offRender.SetActive(false);
        // A confirmed upgrade charges olderUpgrade_id and starts a repair cycle. The collider is
        // disabled during repair unless collectCoin is set.
        if (forcesSel.forcesUp)
        {
            forcesSel.forcesUp = false;
            equipmentsIsReload = true;
            if (GetComponent<Collider2D>() && collectCoin == false) GetComponent<Collider2D>().enabled = false;
            OS_ListScores.SetGlobalLvlScore(-forcesSel.olderUpgrade_id);
            if (equipmentRepairRoot != null) equipmentRepairRoot.SetActive(true);
            else
            {
                AudioMan();
                GetComponent<InfoTabScript>().TabManager();
            }
        }
        // Clearing both flags makes this run once per request.
        forcesSel.selectItemsEnable = false;
        forcesSel.towerUpgradeReport = false;
    }
}
