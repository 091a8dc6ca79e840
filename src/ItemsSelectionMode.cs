/*
 * Handles clicks and drags on an item: pressing squeezes it, releasing makes it bounce back, and
 * dragging moves it and may drop it into a selection slot. OnMouseDown records the press point.
 * Once OnMouseDrag sees the pointer move far enough, it sets the shared scrollBarActive flag.
 * After that, further drags move the item. OnMouseUp either finishes the drag or runs the action
 * chosen by id. The static state in OS_GameplayClass (scrollBarActive, DragItems) connects this
 * component to the rest of the game.
 */
using UnityEngine;

public class ItemsSelectionMode : MonoBehaviour
{
    public int id = 1;
    public int itemsID = -1;
    public bool locked;
    public GameObject target;
    public GameObject target2;

    public sfxMan_items sfxManager;

    /// <summary>
    /// Only read by the id 1890 click, where it sets the message offset.
    /// </summary>
    public int mode = 0;

    private Vector3 lastMouseTarget = new Vector3();
    /// <summary>
    /// Rest scale captured in Start; every scale target below is derived from it.
    /// </summary>
    private Vector3 lastScaleVec = new Vector3();
    /// <summary>
    /// Position restored when a drop is refused; its z also fixes the drag depth.
    /// </summary>
    public Vector3 lastPosition = new Vector3();
    public bool clickTools = false;
    private Vector2 clickToolsEffect = new Vector2();
    public Camera camDraging;
    private float mouseDragAct = 0;
    /// <summary>
    /// 1 while the mouse is held on the item, 0 otherwise.
    /// </summary>
    private int clickMode = 0;

	void Start ()
    {
        lastScaleVec = transform.localScale;
        UpdateLastPosition();
	}

    public void UpdateLastPosition()
    {
        lastPosition = transform.position;
    }

    void Update()
    {
        if (clickTools)
        {
            // A scroll or drag in progress cancels the squeeze, so the item springs back instead.
            if (OS_GameplayClass.Upgrade.GameInfo.scrollBarActive)
            {
                clickMode = 0;
            }

            if (clickMode == 1)
            {
                // Shrinks x and y toward rest/1.15 while held. The speed grows with width: a rest
                // x of 3 gives 2*max(1,2)=4 units per second.
                transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(lastScaleVec.x/1.15f,
                    lastScaleVec.y/1.15f, lastScaleVec.z), 2.0f*Mathf.Max(1,lastScaleVec.x/1.5f) * Time.fixedDeltaTime);
                // Primes the release bounce to start at 2.25x the width and half the height.
                clickToolsEffect = new Vector2(2.25f, 2);
            }
            else
            {
                // Decays the bounce by 10 per second down to 1. From 2.25 this takes 0.125 s,
                // after which the target equals the rest scale.
                clickToolsEffect.x -= 10 * Time.fixedDeltaTime;
                clickToolsEffect.y -= 10 * Time.fixedDeltaTime;
                if (clickToolsEffect.x <= 1)
                {
                    clickToolsEffect.x = 1;
                }
                if (clickToolsEffect.y <= 1)
                {
                    clickToolsEffect.y = 1;
                }
                transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(lastScaleVec.x*clickToolsEffect.x,
                    lastScaleVec.y/clickToolsEffect.y, lastScaleVec.z), 2.5f*Mathf.Max(1,lastScaleVec.x/1.5f) * Time.fixedDeltaTime);
            }
        }

        // Pauses the game, shows target and hides this object on its first Update.
        if (id == 999)
        {
            Time.timeScale = 0.0f;

            if (target)
            {
                target.SetActive(true);
            }

            gameObject.SetActive(false);
        }
    }

    void OnMouseUp()
    {
        if (camDraging)
        {
            OS_GameplayClass.DragItems.finishDraging = true;
            // A drop is accepted on shop tab 0 or for a real item id; any other drop snaps back.
            if (OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber == 0 || itemsID >= 0)
            {
                OS_GameplayClass.DragItems.selectItem = gameObject;
            }
            else
            {
                transform.position = lastPosition;
            }
        }

        clickMode = 0;
        // A release that ends a scroll or drag clears the flag and skips the id action.
        if (OS_GameplayClass.Upgrade.GameInfo.scrollBarActive)
        {
            OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = false;
            return;
        }

        if (id == 1890)
        {
            if (sfxManager.error)
            {
                OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
            }
            // Message index is 21 + (157 - mode); for example, a mode of 150 gives 28.
            OS_ProcessorStatic.MessageManager.ShowMessage(1,21 + (157-mode), mode, 0);
        }
        else if (id == 5)
        {
            Time.timeScale = 0.0f;
            OS_GameplayClass.Upgrade.GameInfo.displayInfoGame = transform.root.gameObject;
            // Both components must exist on the root object, or this throws.
            transform.root.gameObject.GetComponent<InGameNewInfoFrame>().StopAllTimer();
            transform.root.gameObject.GetComponent<InfoTabScript>().TabManager();
        }
        else if (id == 1000)
        {
            Debug.Log("Click!");
            OS_GameplayClass.TextBoxField.TextFieldMesh = gameObject.GetComponent<PersianTextFixed>();
            OS_GameplayClass.Upgrade.ProfileStatus.editProfile = true;
            OS_GameplayClass.TextBoxField.keyboard = TouchScreenKeyboard.Open(OS_GameplayClass.TextBoxField.orgText, 
                TouchScreenKeyboardType.Default, true, false, false, true, "Please enter your name");
            OS_GameplayClass.TextBoxField.keyboard.text = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA;
        }
        else if (id == 1001)
        {
            Debug.Log("Loading!");
            // int.Parse throws if the text isn't an integer.
            int Get = int.Parse(target2.GetComponent<PersianTextFixed>().text);
            // Stores |22222 - input|; an input of 22225 gives 3.
            OS_Memebers.playerID = Mathf.Abs(22222 - Get);
            target.GetComponent<MembersManagers>().GetMembersDetailsFromServer(OS_Memebers.playerID);
        }
        else if (id == 1002)
        {
            Debug.Log("Loading for donate!");
            // Without a '|', the previously stored donateMem is sent unchanged.
            if (target2.GetComponent<PersianTextFixed>().text.Contains("|"))
            {
                OS_Memebers.donateMem = target2.GetComponent<PersianTextFixed>().text;
            }
            target.GetComponent<MembersManagers>().SetDonateMembersPublic(OS_Memebers.playerID, OS_Memebers.donateMem);
        }
    }

    void OnMouseDown()
    {
        OS_GameplayClass.DragItems.finishDraging = false;
        OS_GameplayClass.DragItems.selectItem = null;
        clickMode = 1;
        if (Camera.main)
        {
            lastMouseTarget = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    void OnMouseDrag()
    {
        if (!OS_GameplayClass.Upgrade.GameInfo.scrollBarActive)
        {
            if (!Camera.main)
            {
                return;
            }

            mouseDragAct = Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition),lastMouseTarget);
            // Movement of more than 0.3 world units from the press point turns the gesture into a
            // scroll or drag.
            if (mouseDragAct > 0.3f)
            {
                OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = true;
            }
        }
        else if (!locked)
        {
            ObjectDrag();
        }
    }

    void ObjectDrag()
    {
        if (!camDraging)
        {
            return;
        }

        OS_GameplayClass.DragItems.finishDraging = false;
        if (OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber == 0 || itemsID >= 0)
        {
            OS_GameplayClass.DragItems.selectItem = gameObject;
        }
        lastMouseTarget = camDraging.ScreenToWorldPoint(Input.mousePosition);
        // Eases toward a point 1.5 units above the pointer, just in front of lastPosition's depth.
        transform.position = Vector3.Lerp(transform.position,new Vector3(lastMouseTarget.x,lastMouseTarget.y+1.5f,lastPosition.z-0.1f),20*Time.deltaTime);
    }

}
