/*
 * Lets the user drag target along one axis with the mouse: y when verticalTrue is false, x when it
 * is true. A press records the mouse world point and target position; each drag frame sets the
 * wanted coordinate dargVectorMain to that position plus the mouse offset. Update eases the shown
 * coordinate dargVectorFinal toward it, clamping to startEndVector once dragging stops, and writes
 * it into target. The shared flag OS_GameplayClass.Upgrade.GameInfo.scrollBarActive lets a drag
 * begun elsewhere drive this bar when connectToChild is set.
 */
using UnityEngine;

public class ScrollBarManager : MonoBehaviour
{
public GameObject target;
public bool verticalTrue = false;
/// <summary>
/// Lower and upper bounds of the scrolled coordinate; invertStart chooses which bound the target
/// starts at.
/// </summary>
public Vector2 startEndVector = new Vector2(0.0F,15.0F);

public bool invertStart = false;
public bool fixedTimer = false;
public bool connectToChild = false;
    public bool forceRunning = false;

    public bool onlyFixedScreen = false;

    public Camera scrollCamera;
    public float screenWidth = 13.3f;

    private Vector3 dargStartVector= new Vector3();
    private Vector3 dargStartVector2 = new Vector3();
    private Vector3 dargVector = new Vector3();

public float dargVectorMain = 0.0f;
    private float dargVectorFinal = 0.0f;

    private bool dragBool = false;
    private bool scrollDragAct = false;

Vector3 lastTargetPos = new Vector3(0.0F, 0.0F, 0.0F);

// Use this for initialization
void Start ()
{
        if (scrollCamera) {
            scrollCamera.aspect = (16.0F / screenWidth);
        }
}

    bool extraUpDownBool = false;
    float extraUpDown = 0.0f;

void OnEnable ()
{
        if (onlyFixedScreen) return;

        // The first enable stores the target position and later ones restore it; a target sitting
        // exactly at the origin counts as not stored yet.
        if (lastTargetPos == Vector3.zero) {
            lastTargetPos = target.transform.position;
        }
        else
        {
            target.transform.position = lastTargetPos;
        }

    if (!invertStart) {

        if (!verticalTrue) {
            target.transform.position = new Vector3(target.transform.position.x, startEndVector.x, target.transform.position.z);
        }
        else{
            target.transform.position = new Vector3(startEndVector.x, target.transform.position.y, target.transform.position.z);
        }

        dargVectorMain = startEndVector.x;
        dargVectorFinal = startEndVector.x;
        
    }else{
        
        if (!verticalTrue) {
            target.transform.position = new Vector3(target.transform.position.x, startEndVector.y, target.transform.position.z);
        }
        else{
            target.transform.position = new Vector3(startEndVector.y, target.transform.position.y, target.transform.position.z);
        }

        dargVectorMain = startEndVector.y;
        dargVectorFinal = startEndVector.y;
    }

    RestartDrag();


}

    public bool stopScrolBar = false;

    /// <summary>
    /// Re-anchors a drag at the current mouse point and target position, also syncing
    /// dargVectorFinal to the target so the next frame does not jump.
    /// </summary>
    void RestartDrag()
    {
        dargStartVector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        dargStartVector2 = target.transform.position;

        if (!verticalTrue) {
            dargVectorFinal = dargStartVector2.y;
        }else{
            dargVectorFinal = dargStartVector2.x;
        }
    }


// Update is called once per frame
void Update ()
{
        if (scrollCamera) {
            scrollCamera.aspect = (16.0F / screenWidth);
        }

        if (onlyFixedScreen) return;

        if (OS_ProcessorStatic.MessageManager.msgActive && !forceRunning) return;

        if (!OS_GameplayClass.Upgrade.GameInfo.scrollBarActive) {
            scrollDragAct = false;
        }

        if (stopScrolBar)
            return;

        // When the shared flag turns on, a drag session starts from the current mouse point and is
        // followed each frame through MouseDrag until the flag goes off.
        if (OS_GameplayClass.Upgrade.GameInfo.scrollBarActive && scrollDragAct==false && connectToChild == true) {
            scrollDragAct = true;
            RestartDrag();
        }

        if (OS_GameplayClass.Upgrade.GameInfo.scrollBarActive && scrollDragAct == true) {
            MouseDrag();
        }

        // Without a drag this frame, the wanted value is clamped to the range and the shown value
        // eases toward it: with deltaTime 0.02 the factor is 0.1, closing a tenth of the gap per
        // frame.
        if (dragBool == false) {
            dargVectorMain = Mathf.Clamp (dargVectorMain, startEndVector.x, startEndVector.y);

            float speed = (5.0F * Time.deltaTime);

            if (fixedTimer) {
                speed = (10.0F * Time.fixedDeltaTime);
            }

            dargVectorFinal = Mathf.Lerp (dargVectorFinal, dargVectorMain, speed);

        }else{
        }

        if (!verticalTrue) {
            target.transform.position = new Vector3(target.transform.position.x, dargVectorFinal, target.transform.position.z);
        }else{
            target.transform.position = new Vector3(dargVectorFinal, target.transform.position.y, target.transform.position.z);
        }

        // Cleared every frame, so easing and clamping resume as soon as MouseDrag stops setting
        // it.
        dragBool = false;

        // Adds the fling amount to the wanted value once after each drag frame; MouseDrag
        // recomputes the wanted value while dragging, so only the last addition lasts, pushing the
        // bar on release before clamping pulls it back into range.
        if (!scrollDragAct && !extraUpDownBool) {

            dargVectorMain += extraUpDown;
            extraUpDownBool = true;
        }

}

void OnMouseDown ()
{
        if (stopScrolBar)
            return;

        OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = false;

        scrollDragAct = false;

        RestartDrag();
}
void OnMouseDrag ()
{
        if (stopScrolBar)
            return;

        MouseDrag();
}

    void MouseDrag()
    {
        if (OS_ProcessorStatic.MessageManager.msgActive && !forceRunning) return;

        extraUpDownBool = false;

        dargVector = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - dargStartVector);
        if (!verticalTrue) {
            dargVectorMain = (dargStartVector2.y + dargVector.y);
        }
        else
        {
            dargVectorMain = (dargStartVector2.x + dargVector.x);
        }

        float speed = (18.0F * Time.deltaTime);

        if (fixedTimer) {
            speed = (18.0F * Time.fixedDeltaTime);
        }

        dargVectorFinal = Mathf.Lerp (dargVectorFinal, dargVectorMain, speed);

        dragBool = true;

        float distanceMove = 0.05f;

        // When the shown value lags the wanted one by more than 0.05, the whole offset since the
        // press, not just this frame's movement, becomes the fling amount; otherwise it is zero.
        // For example a 3-unit drag still lagging gives a 3-unit fling.
        if (Mathf.Abs (Mathf.Abs (dargVectorMain) - Mathf.Abs (dargVectorFinal)) > distanceMove) {
            extraUpDown = dargVector.y;

            if (invertStart && verticalTrue) {
                extraUpDown = dargVector.x;
            }

        } else {
            extraUpDown = 0.0f;
        }
    }

}
