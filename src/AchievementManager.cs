/*
 * Builds and fills an achievement panel. Start raises the loading bar and hides achieveRoot; every
 * OnEnable replays the effect, plays a sound, marks a window as open and starts the
 * LoadAchievement coroutine, and OnDisable clears that flag. On its first run in list mode the
 * coroutine instantiates one achievePrefab per achievement under achieveRoot in a grid. It then
 * walks each ItemsSelectionScript child, finds its parts by object name and fills them from
 * OS_GameplayClass.Upgrade.Achievements. When receivedItems is set, every entry shows the single
 * achievement receivedItemsID, and at the end achieveRoot is revealed and the loading bar lowered.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class achieveMan
{
    public string name;
    public GameObject achievePrefab;
}

public class AchievementManager : MonoBehaviour 
{
    public GameObject achieveRoot;
    /// <summary>
    /// Template cloned once per achievement slot by LoadAchievement.
    /// </summary>
    public GameObject achievePrefab;
    /// <summary>
    /// Indexed by GetStatus_CollectID for each entry's icon; a negative ID hides the icon instead
    /// of reading this array.
    /// </summary>
    public Texture[] achievementTextures;
    /// <summary>
    /// Receives "count/36", where count is the number of entries whose elapsed points reached their
    /// maximum.
    /// </summary>
    public PersianTextFixed achievePickText;

    /// <summary>
    /// Switches the panel to single-achievement mode: no loading bar in Start, no grid building,
    /// every entry shows receivedItemsID, and the earn-point number's visibility follows the
    /// collect ID.
    /// </summary>
    public bool receivedItems;
    /// <summary>
    /// Achievement index used by every entry when receivedItems is true; -1 until set.
    /// </summary>
    public int receivedItemsID = -1;
    public sfxMan_items sfxManager;
    public GameObject effect;

    void Start () 
    {
        // In single-achievement mode the bar is not raised here, yet LoadAchievement still lowers
        // it at the end.
        if(!receivedItems)
        {
            OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
        }

        if(achieveRoot)
        {
            // Kept hidden until LoadAchievement has filled every entry.
            achieveRoot.SetActive(false);
        }
    }

    void OnEnable ()
    {
        if(effect)
        {
            effect.SetActive(false);
            effect.SetActive(true);
        }

        if(sfxManager.select)
        {
            OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
        }
        // Stays true for as long as this panel is enabled; OnDisable resets it.
        OS_ProcessorStatic.MessageManager.windowsOpen = true;
        // Runs on every enable, so the texts are refreshed from current achievement state each
        // time the panel opens.
        StartCoroutine(LoadAchievement());
    }

    void OnDisable ()
    {
        OS_ProcessorStatic.MessageManager.windowsOpen = false;
    }

    /// <summary>
    /// Set on the first list-mode run so the grid of prefabs is built once per component lifetime,
    /// even though OnEnable restarts the coroutine each time.
    /// </summary>
    bool checkupAchieve;
    IEnumerator LoadAchievement ()
    {
        // These references are declared outside the per-entry loop, so an entry lacking one of the
        // named children keeps the reference found in an earlier entry.
        Transform earnpointIcon = null;
        // Slot 0 holds the completion star, slot 1 the progress bar object and slot 2 the bar
        // scaled by progress.
        Transform[] mainStar = new Transform[3];

        PersianTextFixed textTitle = null;
        PersianTextFixed achieveCounter = null;
        PersianTextFixed earnpointNumber = null;
        PersianTextFixed achieveText = null;
        PersianTextFixed achieveTitleText = null;

        // Starts at -1 so the first increment in list mode yields index 0.
        int achieveN = -1;
        
        // rowCg counts rows and sets y; rowCg2 counts cells in the current row and sets the x
        // offset.
        int rowCg = 0;
        int rowCg2 = 0;

        // Number of achievements whose elapsed points reached their maximum, shown in the "n/36"
        // total.
        int achievePick = 0;
        
        if(!checkupAchieve && !receivedItems)
        {
            yield return new WaitForEndOfFrame();
            checkupAchieve = true;
            // One slot more than achieveCounter, so indices run from 0 through achieveCounter.
            achieveMan[] achievementController = new achieveMan[OS_GameplayClass.Upgrade.Achievements.achieveCounter + 1];
            for(int i=0; i<achievementController.Length; i++)
            {
                achievementController[i] = new achieveMan();
                achievementController[i].achievePrefab = GameObject.Instantiate(achievePrefab) as GameObject;
                // Parented under achieveRoot, so the localPosition set below is relative to it.
                achievementController[i].achievePrefab.transform.parent = achieveRoot.transform;
                // When IsEven3FM is true for the 1-based index, a new row starts: rowCg rises, the
                // column count resets and x stays at the clone's x. For example, the first such
                // row has y = 3 - 6.25 * 1 = -3.25, and the next two cells sit 8.5 and 17 units to
                // the right at that same y.
                if(OS_GameplayClass.IsEven3FM(i+1))
                {
                    rowCg++;
                    rowCg2 = 0;
                    achievementController[i].achievePrefab.transform.localPosition = new Vector3(achievementController[i].achievePrefab.transform.position.x, 3-6.25f * rowCg, 0);
                }
                else
                {
                    rowCg2++;
                    achievementController[i].achievePrefab.transform.localPosition = new Vector3(achievementController[i].achievePrefab.transform.position.x + rowCg2 * 8.5f, 3-6.25f * rowCg, 0);
                }
            }
        }

        if(receivedItems)
        {
            // Single-achievement mode skips grid building but still waits one frame end before
            // reading children.
            yield return new WaitForEndOfFrame();
        }

        // Includes inactive children, so hidden entries are filled too; in list mode the order of
        // this array decides which achievement index each entry gets.
        ItemsSelectionScript[] GetAchieve = gameObject.GetComponentsInChildren<ItemsSelectionScript>(true);
        foreach(ItemsSelectionScript gsh in GetAchieve)
        {
            if(!receivedItems)
            {
                achieveN++;
            }
            else
            {
                // Every entry shows the same achievement in this mode.
                achieveN = receivedItemsID;
            }

            Transform[] GetAllChildinAchieve = gsh.gameObject.GetComponentsInChildren<Transform>(true);
            // Yields once per entry, so filling takes one frame per entry.
            yield return new WaitForEndOfFrame();
            foreach(Transform gChild in GetAllChildinAchieve)
            {
                if(gChild.gameObject.name == "_EarnpointIcon")
                {
                    earnpointIcon = gChild;
                }

                if(gChild.gameObject.name == "main_star_a")
                {
                    mainStar[0] = gChild;
                }

                if(gChild.gameObject.name == "progressBar")
                {
                    mainStar[1] = gChild;
                }

                if(gChild.gameObject.name == "elapsePoint")
                {
                    mainStar[2] = gChild;
                }

                if(gChild.gameObject.name == "_TextTitle")
                {
                    // The title is picked up only in list mode, so in single-achievement mode
                    // textTitle stays null and no title is written.
                    if(!receivedItems)
                    {
                        textTitle = gChild.gameObject.GetComponent<PersianTextFixed>();
                    }
                }

                if(gChild.gameObject.name == "_AchieveCounter")
                {
                    achieveCounter = gChild.gameObject.GetComponent<PersianTextFixed>();
                }

                if(gChild.gameObject.name == "_EarnpointNumber")
                {
                    earnpointNumber = gChild.gameObject.GetComponent<PersianTextFixed>();
                }

                if(gChild.gameObject.name == "_AchieveText")
                {
                    achieveText = gChild.gameObject.GetComponent<PersianTextFixed>();
                }

                if(gChild.gameObject.name == "_TitleAchieve") 
                {
                    achieveTitleText = gChild.gameObject.GetComponent<PersianTextFixed>();
                }
            }

            if(earnpointIcon)
            {
                // A non-negative collect ID selects the icon texture; otherwise the icon is hidden
                // and the description text is shown in its place.
                if(OS_GameplayClass.Upgrade.Achievements.GetStatus_CollectID(achieveN) >= 0)
                {
                    // Reading Renderer.material gives this renderer its own material instance, so
                    // changing mainTexture affects only this icon.
                    earnpointIcon.gameObject.GetComponent<Renderer>().material.mainTexture = achievementTextures[OS_GameplayClass.Upgrade.Achievements.GetStatus_CollectID(achieveN)];
                }
                else
                {
                    earnpointIcon.gameObject.SetActive(false);
                    if(achieveText)
                    {
                        achieveText.gameObject.SetActive(true);
                    }
                }
            }

            if(textTitle)
            {
                // Texts are grouped three per achievement: index*3 is the title, +1 the
                // description and +2 the second title; for achievement 4 these are texts 12, 13
                // and 14.
                textTitle.text = "" + OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.GetText(achieveN * 3);
            }

            if(achieveTitleText)
            {
                achieveTitleText.text = "" + OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.GetText(achieveN * 3 + 2);
            }

            if(achieveText)
            {
                if(!receivedItems)
                {
                    achieveText.text = "" + OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.GetText(achieveN * 3 + 1);
                }
                else
                {
                    // In single-achievement mode the description field shows the +2 text instead
                    // of the +1 description.
                    achieveText.text = "" + OS_GameplayClass.Upgrade.Achievements.LanguagesTextAssets.GetText(achieveN * 3 + 2);
                }
            }
            
            // Elapsed points so far; compared with GetStatus_Maxpoint below and shown as the
            // counter's numerator.
            int pickStars = OS_GameplayClass.Upgrade.Achievements.GetStatus_ElapsePoint(achieveN);

            if(!receivedItems)
            {
                // Reaching or passing the maximum shows the completion star and counts toward the
                // "n/36" total.
                if(pickStars >= OS_GameplayClass.Upgrade.Achievements.GetStatus_Maxpoint(achieveN))
                {
                    mainStar[0].gameObject.SetActive(true);
                    achievePick++;
                }
                else
                {
                    mainStar[0].gameObject.SetActive(false);
                }
            }
            else
            {
                // Only a collect ID of exactly 0 shows the earn-point number in this mode.
                if(OS_GameplayClass.Upgrade.Achievements.GetStatus_CollectID(achieveN) == 0)
                {
                    earnpointNumber.gameObject.SetActive(true);
                }
                else
                {
                    earnpointNumber.gameObject.SetActive(false);
                }
            }

            if(mainStar[1])
            {
                bool rPoint = OS_GameplayClass.Upgrade.Achievements.GetStatus_ReceivedPoint(achieveN);
                bool pBar = OS_GameplayClass.Upgrade.Achievements.GetStatus_ProgressBar(achieveN);

                // The progress bar object is visible only while GetStatus_ProgressBar is true and
                // GetStatus_ReceivedPoint is false.
                if(pBar)
                {
                    if(!rPoint)
                    {
                        mainStar[1].gameObject.SetActive(true);
                    }
                    else
                    {
                        mainStar[1].gameObject.SetActive(false);
                    }
                }
                else
                {
                    mainStar[1].gameObject.SetActive(false);
                }
            }

            if(mainStar[2])
            {
                // The two 0.1 divisors cancel, so the x scale is elapsed over maximum: 3 of 10
                // gives 0.3. Zero elapsed points become 0.00001, so the scale never reaches
                // exactly zero; y and z are kept.
                mainStar[2].localScale = new Vector3(Mathf.Max(0.00001f, pickStars) / 0.1f / (OS_GameplayClass.Upgrade.Achievements.GetStatus_Maxpoint(achieveN) / 0.1f), mainStar[2].localScale.y, mainStar[2].localScale.z);
            }

            if(earnpointNumber)
            {
                earnpointNumber.text = "+" + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.Achievements.GetStatus_Earnpoint(achieveN));
            }

            if(achieveCounter)
            {
                achieveCounter.text = pickStars + "/" + OS_GameplayClass.Upgrade.Achievements.GetStatus_Maxpoint(achieveN);
            }

            // UpdateText is called after the text fields are assigned, and only for the title,
            // earn-point number and description; the counter and second title get no such call
            // here.
            if(textTitle)
            {
                textTitle.UpdateText();
            }

            if(earnpointNumber)
            {
                earnpointNumber.UpdateText();
            }

            if(achieveText)
            {
                achieveText.UpdateText();
            }
		}
        
        if(achievePickText)
        {
            // The denominator is fixed at 36 regardless of how many entries were filled.
            achievePickText.text = achievePick + "/36";
        }

        if(achievePickText)
        {
            achievePickText.UpdateText();
        }

        if(achieveRoot)
        {
            achieveRoot.SetActive(true);
        }
        // Runs in both modes, closing the bar raised in Start.
        OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
	}
}
