/*
 * Runs a slide-out tools panel that pauses the game while open, plus a helicopter cooldown bar and
 * a low-ammo pulse. A click or UpAndDownManager sets the open state, shows pauseBg and sets
 * Time.timeScale to 0 or 1; Update then slerps the panel between y -8 and -1.5 using
 * fixedDeltaTime, which timeScale does not change, so it moves while paused. State is shared
 * through OS_GameplayClass.Upgrade.GameExtraTools: ToolsActive keeps Update animating and
 * HelicopterTimerAfterExplosion feeds the bar.
 */
using UnityEngine;

public class ToolsManager : MonoBehaviour
{

public GameObject markTrans;
public GameObject pauseBg;
public GameObject HUDprocess;
public GameObject helicopterSelect;

public GameObject[] animationItems;

public GameObject progressBar;
public GameObject[] prefabTrans;
public GameObject[] unlockTrans;

public float speed = 3.0F;

    private bool toolsActive = false;

    private float upAndDownRun = 0;

    private float[] scaleSe = new float[2];

    private Vector3 lerpVec = new Vector3();
    private Vector3 lerpVecStatic = new Vector3();
    private Vector2 upAndDown = new Vector2(-8.0F,-1.5F);

    private bool startProgressbar = false;
    private float lastTimeProgressBar = 0.0f;

    // Use this for initialization
    void Start ()
    {
        lerpVec = transform.position;
        lerpVecStatic = lerpVec;

        OS_GameplayClass.Upgrade.GameExtraTools.GetAllExtraTools();

        bool helicopterID = OS_GameplayClass.Upgrade.GameExtraTools.HelicopterIsActive;

        helicopterSelect.SetActive(helicopterID);

        // Slot 0 shows while the helicopter is not active, every other slot while it is.
        for (int i = 0; i < unlockTrans.Length; i++)
        {
            if (i == 0)
            {
                unlockTrans[i].SetActive(!helicopterID);
            }
            else
            {
                unlockTrans[i].SetActive(helicopterID);
            }
        }

    }

    // Update is called once per frame
    void Update ()
    {

        if (OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTimerAfterExplosion > 0.0f)
        {
            // The timer's value when it first turns positive is kept as the bar's full length.
            if (!startProgressbar)
            {
                startProgressbar = true;
                lastTimeProgressBar = OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTimerAfterExplosion;
                animationItems[1].SetActive(startProgressbar);
            }
        }

        else if (startProgressbar)
        {
            startProgressbar = false;
            animationItems[1].SetActive(startProgressbar);
        }

        if (startProgressbar)
        {
            OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTimerAfterExplosion -= (1.0f * OS_GameplayClass.Time.deltaTime());

            // The 0.1 divisions cancel, leaving timer / (start × 1.1): a 10-second timer at 5
            // gives 0.4545, and even at the start the ratio is only 0.909.
            float hpVectorX = (OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTimerAfterExplosion / 0.1f) / ((lastTimeProgressBar * 1.1f) / 0.1f);

            progressBar.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(-hpVectorX, 1);

            // Pulse scale stays between 0.65 and 1.15 per axis; the x axis adds 90 radians of
            // phase so it differs from y.
            scaleSe[1] += 5 * Time.fixedDeltaTime;

            animationItems[1].transform.localScale = Vector3.Lerp(
            animationItems[1].transform.localScale,
            new Vector3(Mathf.Abs(Mathf.Cos(scaleSe[1] + 90) / 2) + 0.65f,
            Mathf.Abs(Mathf.Cos(scaleSe[1]) / 2) + 0.65f, 1),
            3f * Time.fixedDeltaTime);
        }

        // Once ToolsActive is false nothing below runs, so the panel stays where it came to rest
        // and the ammo pulse freezes.
        if (OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive)
        {
            if (Input.GetKeyDown("escape"))
            {
                UpAndDownManager(false);
            }
        }
        else
        {
            return;
        }

        if (animationItems[0])
        {
            // The pulse shows at 500 bullets or fewer.
            if (OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent () <= 500) {
                animationItems[0].SetActive (true);
            } else {
            animationItems[0].SetActive(false);
            }

            if (animationItems[0].activeSelf)
            {
                scaleSe[0] += 5 * Time.fixedDeltaTime;

                animationItems[0].transform.localScale = Vector3.Lerp(
                animationItems[0].transform.localScale,
                new Vector3(Mathf.Abs(Mathf.Cos(scaleSe[0]) / 2) + 0.65f,
                Mathf.Abs(Mathf.Cos(scaleSe[0]) / 2) + 0.65f, 1),
                3f * Time.fixedDeltaTime);
            }

        }

        if (toolsActive == false)
        {
            upAndDownRun = upAndDown.x;
        }
        else
        {
            upAndDownRun = upAndDown.y;
        }

        lerpVec = Vector3.Slerp(lerpVec, new Vector3(lerpVecStatic.x, upAndDownRun, lerpVecStatic.z), speed * Time.fixedDeltaTime);
        transform.position = lerpVec;

        // Within 0.2 units the panel snaps to its target, and ToolsActive and the HUD take the
        // open state, which after closing stops these updates.
        if (Vector3.Distance(transform.position, new Vector3(lerpVecStatic.x, upAndDownRun, lerpVecStatic.z)) <= 0.2f)
        {
            transform.position = new Vector3(lerpVecStatic.x, upAndDownRun, lerpVecStatic.z);
            OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive = toolsActive;
            HUDprocess.SetActive(toolsActive);
        }

    }

    void OnMouseUp()
    {

        if (toolsActive == false)
        {
            UpAndDownManager(true);
        }
        else
        {
            UpAndDownManager(false);
        }
    }
    
    /// <summary>
    /// ToolsActive and HUDprocess are forced on in both directions so Update keeps moving the panel
    /// until it arrives; markTrans is turned 180 degrees while open.
    /// </summary>
    public void UpAndDownManager(bool updown)
    {
        toolsActive = updown;
        OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive = true;
        HUDprocess.SetActive(true);
        pauseBg.SetActive(updown);

        if (updown == false)
        {
            markTrans.transform.eulerAngles = new Vector3(0, 0, 0);
            Time.timeScale = 1;
        }
        else
        {
            markTrans.transform.eulerAngles = new Vector3(0, 0, 180);
            Time.timeScale = 0;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Any pause or resume of the application closes the panel and restores timeScale 1.
        UpAndDownManager(false);
    }

}
