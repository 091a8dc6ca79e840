/*
 * Turns the object it sits on into a clickable menu button, slot or toggle whose behaviour is
 * picked by the integer id set in the scene, with number, mode, valveNumber, itemType and strExtra
 * as per-id parameters and target, selectItem and target2 as the objects it acts on. Start caches
 * the rest scale and position, then refreshes tool counters and sound toggles. Each frame Update
 * handles the escape key, the press-and-release squash animation, answers read back from the
 * shared message manager and deferred counter refreshes. OnMouseDown, OnMouseDrag and OnMouseUp
 * track one press, decide whether it became a scroll or a drag, and on release EventByMouse
 * dispatches on id. Much of the state is static and game-wide (message manager flags, upgrade,
 * arena and drag data), so a flag set by one instance is often read by another instance in a later
 * frame.
 */
using System.Collections;
using System.IO;
using System.Net;
using UnityEngine;

/// <summary>
/// One instance per button; the same Inspector fields change meaning with id, for example number is
/// a tool slot for id 600 but a profile index for ids 1860 and 1861, so check every branch for an
/// id before reusing a field.
/// </summary>
public class ItemsSelectionScript : MonoBehaviour
{
	/// <summary>
	/// When true, most ids play the error clip and return without acting, and OnMouseDrag will not
	/// move the object.
	/// </summary>
	public bool locked;
	/// <summary>
	/// Main object acted on: shown, hidden, destroyed or searched for a component such as
	/// ArenaManager, HighscoreManager or OnlineEnergyManager. GemRequestInTime expects a
	/// ParticleSystem on it, and RestoryGems replaces it.
	/// </summary>
	public GameObject target;
	/// <summary>
	/// Secondary object: the highlight that SelectManager reparents, a GridBox to select, or a
	/// panel shown once an action succeeds.
	/// </summary>
	public GameObject selectItem;
	/// <summary>
	/// Read only by id 3001, which resets its GridBox to entry 0.
	/// </summary>
	public GameObject target2;
	/// <summary>
	/// Label refreshed by UpdateForTools, by the id 600 purchase and every frame for id 300.
	/// </summary>
	public PersianTextFixed textMan;
	/// <summary>
	/// Passed to the message box by id 2200.
	/// </summary>
	public Texture[] texturePack;
	/// <summary>
	/// Source of the select and error clips; each play is skipped when that clip is unassigned.
	/// </summary>
	public sfxMan_items sfxManager;
	/// <summary>
	/// Text parameter whose use depends on id: a link for 410 and 2120, a '|'-separated record for
	/// 7200 and 7300, a list key for 7150 and 7400. Id 500 overwrites it.
	/// </summary>
	public string strExtra = string.Empty;
	/// <summary>
	/// Dispatch key compared throughout Update, EventByMouse, UpdateLastPosition, OnMouseDown and
	/// AddTroops.
	/// </summary>
	public int id = 1;
	/// <summary>
	/// A negative value keeps the object from becoming the drag selection unless the arena shop tab
	/// is 0.
	/// </summary>
	public int itemsID = -1;
	public int number = 1;
	/// <summary>
	/// For ids 5020 to 5034 the index passed on is mode - 99, so mode 101 selects index 2. Mode 10
	/// makes ExitToMenu quit the application.
	/// </summary>
	public int mode;
	/// <summary>
	/// Per-id value: the pending-confirmation marker for id 1861 (set to id, cleared to 0), the
	/// opponent score for 7000, a level id for 920 and a blue gem amount for -301.
	/// </summary>
	public int valveNumber = 1;
	/// <summary>
	/// Only the value 50 is checked, by id 3.
	/// </summary>
	public int valveType;
	public Vector4 extraValve;
	/// <summary>
	/// Lets the escape handling of ids 200, 203, 207 and 1865 be switched off for one instance.
	/// </summary>
	public bool escapeKey = true;
	/// <summary>
	/// Enables the squash-and-bounce scale animation in Update.
	/// </summary>
	public bool clickTools;
	/// <summary>
	/// Holds the latest log message captured by HandleLog; stack holds its stack trace.
	/// </summary>
	public string output = string.Empty;
	public string stack = string.Empty;
	/// <summary>
	/// Checked by id 206 (999 reopens target) and id 2997 (45 resets the scroll bar instead of
	/// hiding it).
	/// </summary>
	public int mainItemID;
	/// <summary>
	/// Value 120 makes the vote dialogs save _VoteOfGame; for 7300, 0 sells and 1 buys; 7310 and
	/// 7410 pass it on as a tab type.
	/// </summary>
	public int itemType;

	/// <summary>
	/// Camera used to map the pointer while dragging; when unassigned, ObjectDrag does nothing and
	/// EventByMouse skips the drag-finish step.
	/// </summary>
	public Camera camDraging;

	/// <summary>
	/// World point under the pointer at press time; OnMouseDrag measures the drag distance from it,
	/// and ObjectDrag overwrites it with the current point.
	/// </summary>
	private Vector3 lastMouseTarget = default(Vector3);

	/// <summary>
	/// Rest scale from Start; the squash targets are computed from it, not from the current scale,
	/// so repeated presses do not compound.
	/// </summary>
	private Vector3 lastScaleVec = default(Vector3);

	/// <summary>
	/// Position the object snaps back to when a drag is refused; its z also sets the depth used
	/// while dragging.
	/// </summary>
	public Vector3 lastPosition = default(Vector3);

	/// <summary>
	/// -1 when idle; 0 or 1 means AddExteraEnergyA or AddExteraEnergyB found too little energy, and
	/// Update calls it again once MessageManager.activeMode turns true.
	/// </summary>
	private int activeMode = -1;

	/// <summary>
	/// Stretch factors for the release bounce: x widens and y shrinks the object.
	/// </summary>
	private Vector2 clickToolsEffect = default(Vector2);

	/// <summary>
	/// Distance in world units moved since the press; above 0.3 the press becomes a scroll.
	/// </summary>
	private float mouseDragAct;

	/// <summary>
	/// 1 while the pointer is held (set in OnMouseDown); 0 after release or once a scroll starts.
	/// </summary>
	private int clickMode;

	/// <summary>
	/// Latched true by the first press so the release bounce keeps running after clickMode returns
	/// to 0; this class never clears it.
	/// </summary>
	private bool startClickMode;

	/// <summary>
	/// Id of the instance that raised the exit question, so only that instance reacts to the answer
	/// in Update.
	/// </summary>
	private int msgCode;

	/// <summary>
	/// Slot 0 is the time of the last troop add, slot 1 the time repeated adding began.
	/// </summary>
	private float[] lastTime = new float[2];

	/// <summary>
	/// False until AddTroops has stamped both lastTime slots for the current press.
	/// </summary>
	private bool lastTimeAct;

	/// <summary>
	/// A disabled 502 button resets the drag strength of the ScrollBarManager on target to 15; id
	/// 2997 sets a scroll bar to 0.
	/// </summary>
	private void OnDisable()
	{
		if (id == 502)
		{
			target.GetComponent<ScrollBarManager>().dargVectorMain = 15f;
		}
	}

	/// <summary>
	/// The scale must be captured before any press can alter it; UpdateLastPosition then records
	/// the resting position and syncs the sound toggles.
	/// </summary>
	private void Start()
	{
		lastScaleVec = base.transform.localScale;
		UpdateForTools();
		UpdateLastPosition();
	}

	/// <summary>
	/// Writes the stored count for one tool slot into textMan. GetAllExtraTools is called first so
	/// the reads see stored values. Slots are 0 ExtraHealth, 1 GlobalMeats, 2 EnemiesPoison, 3
	/// GlobalRainOfFire and 5 GlobalBomb; only id 600 also has slot 4, shown as current/total
	/// helicopter bullets, while id 45 shows current bullets alone. Without a label nothing is
	/// done.
	/// </summary>
	public void UpdateForTools()
	{
		if ((bool)textMan)
		{
			if (id == 44)
			{
				OS_GameplayClass.Upgrade.GameExtraTools.GetAllExtraTools();
				if (number == 0)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("ExtraHealth");
				}
				if (number == 2)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("EnemiesPoison");
				}
				if (number == 1)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalMeats");
				}
				if (number == 3)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalRainOfFire");
				}
				if (number == 5)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalBomb");
				}
			}
			// Id 45 ignores number and always shows the current helicopter bullets.
			if (id == 45)
			{
				OS_GameplayClass.Upgrade.GameExtraTools.GetAllExtraTools();
				textMan.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent());
			}
			if (id == 600)
			{
				OS_GameplayClass.Upgrade.GameExtraTools.GetAllExtraTools();
				if (number == 0)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("ExtraHealth");
				}
				if (number == 2)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("EnemiesPoison");
				}
				if (number == 1)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalMeats");
				}
				if (number == 3)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalRainOfFire");
				}
				if (number == 5)
				{
					textMan.text = string.Empty + OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalBomb");
				}
				if (number == 4)
				{
					// Both numbers go through GetNumberOnStringDollar, so 1500 current and 3000
					// total read as the two formatted values joined by "/".
					textMan.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent()) + "/" + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GameExtraTools.GetHelicopterTotalAmmo());
				}
			}
			// canUpdate must be set before UpdateText or the new text may not be redrawn.
			textMan.canUpdate = true;
			textMan.UpdateText();
		}
	}

	/// <summary>
	/// Public so a caller can re-record the rest position after moving the object. For ids 3330 and
	/// 3331 it also syncs the toggle with the saved option.
	/// </summary>
	public void UpdateLastPosition()
	{
		lastPosition = base.transform.position;
		if (id == 3330)
		{
			bool sfxAct = false;
			// A saved 1 shows target and passes false to the playing flag; any other value hides
			// target and passes true.
			sfxAct = OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("_Option_Sound", 0) == 1;
			target.SetActive(sfxAct);
			SoundManager(!sfxAct);
		}
		if (id == 3331)
		{
			bool sfxAct2 = false;
			sfxAct2 = OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("_Option_Music", 0) == 1;
			target.SetActive(sfxAct2);
			SoundManager(!sfxAct2);
		}
	}

	/// <summary>
	/// Id 3330 drives the sound flag and 3331 the music flag; other ids change nothing.
	/// </summary>
	private void SoundManager(bool sfxAct)
	{
		if (id == 3330)
		{
			OS_GameplayClass.SFX_Manager.soundPlaying = sfxAct;
		}
		if (id == 3331)
		{
			OS_GameplayClass.SFX_Manager.musicPlaying = sfxAct;
		}
	}

	/// <summary>
	/// Log callback that keeps only the most recent message and stack trace, overwriting earlier
	/// ones.
	/// </summary>
	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		output = logString;
		stack = stackTrace;
	}

	/// <summary>
	/// Order matters: while a message is in its active mode the energy retry runs and the frame
	/// ends early, so escape handling, animation and confirmation checks all wait.
	/// </summary>
	private void Update()
	{
		// Pressing S registers the log callback and prints the last captured log entry.
		if (Input.GetKeyDown("s"))
		{
			Application.RegisterLogCallback(HandleLog);
			Debug.Log(output + " , " + stack);
		}
		if (OS_ProcessorStatic.MessageManager.activeMode)
		{
			if (activeMode == 0)
			{
				AddExteraEnergyA();
			}
			if (activeMode == 1)
			{
				AddExteraEnergyB();
			}
			return;
		}
		// Escape closes target for id 200 only when no message, shop or tools panel is open, and
		// restores time scale 1 so a paused game resumes.
		if (id == 200 && !OS_ProcessorStatic.MessageManager.msgActive && !OS_ProcessorStatic.MessageManager.shopActive && Input.GetKeyDown("escape") && !OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive && escapeKey && (bool)target)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.select);
			}
			target.SetActive(false);
			Time.timeScale = 1f;
		}
		// Id 203 opens target on escape instead of closing it, and leaves the time scale alone.
		if (id == 203 && !OS_ProcessorStatic.MessageManager.msgActive && !OS_ProcessorStatic.MessageManager.shopActive && Input.GetKeyDown("escape") && !OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive && escapeKey && (bool)target)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.select);
			}
			target.SetActive(true);
		}
		// Id 204 closes an open message on escape; vote dialogs (itemType 120) save -5, while the
		// click path saves -4.
		if (id == 204 && OS_ProcessorStatic.MessageManager.msgActive && !OS_ProcessorStatic.MessageManager.shopActive && Input.GetKeyDown("escape"))
		{
			OS_ProcessorStatic.MessageManager.msgActive = false;
			OS_ProcessorStatic.MessageManager.msgTrue = false;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
			}
			if (itemType == 120)
			{
				OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_VoteOfGame", -5);
			}
			target.SetActive(false);
		}
		// Id 205 closes the shop and clears every message flag.
		if (id == 205 && OS_ProcessorStatic.MessageManager.shopActive && Input.GetKeyDown("escape"))
		{
			OS_ProcessorStatic.MessageManager.msgActive = false;
			OS_ProcessorStatic.MessageManager.msgTrue = false;
			OS_ProcessorStatic.MessageManager.shopActive = false;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			target.SetActive(false);
		}
		// Id 207 opens target like 203 and also resets the time scale to 1.
		if (id == 207 && !OS_ProcessorStatic.MessageManager.msgActive && !OS_ProcessorStatic.MessageManager.shopActive && Input.GetKeyDown("escape") && !OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive && escapeKey && (bool)target)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.select);
			}
			target.SetActive(true);
			Time.timeScale = 1f;
		}
		// While the shop or a window is open, a 1865 instance skips the rest of its Update,
		// including the animation and the exit-answer check.
		if (id == 1865 && (OS_ProcessorStatic.MessageManager.shopActive || OS_ProcessorStatic.MessageManager.windowsOpen))
		{
			return;
		}
		if (id == 1865 && !OS_ProcessorStatic.MessageManager.msgActive && !OS_ProcessorStatic.MessageManager.shopActive && !OS_ProcessorStatic.MessageManager.windowsOpen && Input.GetKeyDown("escape") && !OS_GameplayClass.Upgrade.GameExtraTools.ToolsActive && escapeKey)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.select);
			}
			ExitToMenuQuestion();
		}
		// Squash animation: while held, the scale moves toward the rest scale divided by 1.05 (1.2
		// becomes about 1.143) at 2 × max(1, x/1.2) units per second. After release the stretch
		// factors fall by 10 per second but are clamped to 1..1.5, so the target starts at x ×
		// 1.5, y / 1.5 and settles to the rest scale in about 0.05 s.
		if (clickTools)
		{
			// A press that turned into a scroll stops squashing.
			if (OS_GameplayClass.Upgrade.GameInfo.scrollBarActive)
			{
				clickMode = 0;
			}
			if (clickMode == 1)
			{
				startClickMode = true;
			}
			if (startClickMode)
			{
				if (clickMode == 1)
				{
					base.transform.localScale = Vector3.MoveTowards(base.transform.localScale, new Vector3(lastScaleVec.x / 1.05f, lastScaleVec.y / 1.05f, lastScaleVec.z), 2f * Mathf.Max(1f, lastScaleVec.x / 1.2f) * Time.deltaTime);
					clickToolsEffect = new Vector2(2.25f, 2f);
				}
				else
				{
					clickToolsEffect.x -= 10f * Time.deltaTime;
					clickToolsEffect.y -= 10f * Time.deltaTime;
					clickToolsEffect.x = Mathf.Clamp(clickToolsEffect.x, 1f, 1.5f);
					clickToolsEffect.y = Mathf.Clamp(clickToolsEffect.y, 1f, 1.5f);
					base.transform.localScale = Vector3.MoveTowards(base.transform.localScale, new Vector3(lastScaleVec.x * clickToolsEffect.x, lastScaleVec.y / clickToolsEffect.y, lastScaleVec.z), 2.5f * Mathf.Max(1f, lastScaleVec.x / 1.2f) * Time.deltaTime);
				}
			}
		}
		// Negative collectGemsNumber values are refresh signals for id 600 slots: -1 slot 1, -2
		// slot 2, -3 slot 3, -4 slot 4, -5 slot 0, -6 slot 5. The matching instance refreshes and
		// resets the value to 0, so only one instance consumes it; with no match the value stays
		// negative.
		if (OS_OnlineClass.ArenaMode.collectGemsNumber < 0 && id == 600)
		{
			if (OS_OnlineClass.ArenaMode.collectGemsNumber == -1 && number == 1)
			{
				UpdateForTools();
				OS_OnlineClass.ArenaMode.collectGemsNumber = 0;
			}
			if (OS_OnlineClass.ArenaMode.collectGemsNumber == -2 && number == 2)
			{
				UpdateForTools();
				OS_OnlineClass.ArenaMode.collectGemsNumber = 0;
			}
			if (OS_OnlineClass.ArenaMode.collectGemsNumber == -3 && number == 3)
			{
				UpdateForTools();
				OS_OnlineClass.ArenaMode.collectGemsNumber = 0;
			}
			if (OS_OnlineClass.ArenaMode.collectGemsNumber == -5 && number == 0)
			{
				UpdateForTools();
				OS_OnlineClass.ArenaMode.collectGemsNumber = 0;
			}
			if (OS_OnlineClass.ArenaMode.collectGemsNumber == -6 && number == 5)
			{
				UpdateForTools();
				OS_OnlineClass.ArenaMode.collectGemsNumber = 0;
			}
			if (OS_OnlineClass.ArenaMode.collectGemsNumber == -4 && number == 4)
			{
				UpdateForTools();
				OS_OnlineClass.ArenaMode.collectGemsNumber = 0;
			}
		}
		// Handles a yes answer to the exit question raised by this instance: it clears every
		// message flag first, so no other handler reacts to the same answer, then leaves for the
		// menu.
		if (msgCode == id && OS_ProcessorStatic.MessageManager.msgTrue)
		{
			msgCode = 0;
			OS_ProcessorStatic.MessageManager.msgTrue = false;
			OS_ProcessorStatic.MessageManager.activeMode = false;
			OS_ProcessorStatic.MessageManager.shopActive = false;
			OS_ProcessorStatic.MessageManager.msgActive = false;
			ExitToMenu();
		}
		// Id 300 with number -50 rewrites both labels every frame, so they track bullet count and
		// price changes made elsewhere.
		if (id == 300 && number == -50)
		{
			textMan.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent());
			selectItem.GetComponent<PersianTextFixed>().text = string.Empty + OS_GameplayClass.Upgrade.Powers.Helicopter.bulletGemsNeed;
			selectItem.GetComponent<PersianTextFixed>().UpdateText();
			textMan.UpdateText();
		}
		// Completes the profile deletion asked for by the 1861 click. valveNumber equals id only
		// between the question and the answer, and setting it to 0 makes the deletion run once.
		if (id == 1861 && valveNumber == id && OS_ProcessorStatic.MessageManager.msgTrue)
		{
			Debug.Log("delete total profile content");
			OS_GameplayClass.Upgrade.GameInfo.DeleteProfile(number);
			OS_ProcessorStatic.MessageManager.msgTrue = false;
			OS_ProcessorStatic.MessageManager.msgRoot.SetActive(false);
			selectItem.GetComponent<ProfileScript>().checkingStatus = false;
			valveNumber = 0;
			target.SetActive(true);
		}
		else if (id == 511 && number == 3 && (OS_Purchase.gemsByVideoAdRefresh && OS_OnlineClass.getNetworkReachability))
		{
			OS_Purchase.gemsByVideoAdRefresh = false;
		}
	}

	/// <summary>
	/// Records this id as the asker before showing the question, so Update can match the answer.
	/// </summary>
	private void ExitToMenuQuestion()
	{
		msgCode = id;
		OS_ProcessorStatic.MessageManager.ShowMessage(2, 191, 155, 0);
	}

	/// <summary>
	/// Sets CurrentLevel to "-2" with fast loading on before leaving; mode 10 quits the application
	/// and any other mode loads the LoadingMenu scene.
	/// </summary>
	private void ExitToMenu()
	{
		OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", "-2");
		OS_GameplayClass.Upgrade.LevelsStatus.fastLoading = true;
		OS_GameplayClass.Upgrade.LevelsStatus.fastGaming = false;
		if (mode == 10)
		{
			Debug.Log("Quit");
			Application.Quit();
		}
		else
		{
			Application.LoadLevel("LoadingMenu");
		}
	}

	/// <summary>
	/// Unity calls this only when the release happens over the collider that was pressed.
	/// </summary>
	private void OnMouseUp()
	{
		EventByMouse();
	}

	/// <summary>
	/// Click dispatcher. Sound toggles, debug ids and drag completion run first, even for a press
	/// that became a scroll. Next clickMode is cleared, and if a scroll was in progress the flag is
	/// consumed and nothing else runs. After that, id selects one branch; most branches end with
	/// return, and those that do not fall through into later id checks.
	/// </summary>
	private void EventByMouse()
	{
		// Flips the saved option: a stored 1 becomes 0, target is hidden and the playing flag set
		// true; otherwise 1 is stored, target shown and the flag set false, matching what
		// UpdateLastPosition applies.
		if (id == 3330)
		{
			bool sfxAct2 = false;
			if (OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("_Option_Sound", 0) == 1)
			{
				sfxAct2 = true;
				OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_Option_Sound", 0);
			}
			else
			{
				sfxAct2 = false;
				OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_Option_Sound", 1);
			}
			target.SetActive(!sfxAct2);
			SoundManager(sfxAct2);
		}
		if (id == 3331)
		{
			bool sfxAct = false;
			if (OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("_Option_Music", 0) == 1)
			{
				sfxAct = true;
				OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_Option_Music", 0);
			}
			else
			{
				sfxAct = false;
				OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_Option_Music", 1);
			}
			target.SetActive(!sfxAct);
			SoundManager(sfxAct);
		}
		// Deletes every PlayerPrefs key and reloads the current scene.
		if (id == -100)
		{
			PlayerPrefs.DeleteAll();
			print("Delete Save game!");
			Application.LoadLevel(Application.loadedLevel);
		}
		if (id == -300)
		{
			// Integer Random.Range excludes the maximum, so this grants 500 to 2999 red gems plus
			// 5 blue gems.
			OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(UnityEngine.Random.Range(500, 3000));
			OS_OnlineClass.ArenaMode.BlueGemsEntry(5);
		}
		if (id == -301)
		{
			OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(number);
			OS_OnlineClass.ArenaMode.BlueGemsEntry(valveNumber);
		}
		// Ids -302 and -303 open target as a ChallengeBuilder in mode 1 or 2 with number levels
		// unlocked, then stop.
		if (id == -302)
		{
			target.SetActive(true);
			target.GetComponent<ChallengeBuilder>().modeLevels = 1;
			target.GetComponent<ChallengeBuilder>().levelsUnlock = number;
			target.GetComponent<ChallengeBuilder>().unlockAllLevels = true;
			return;
		}
		else if (id == -303)
		{
			target.SetActive(true);
			target.GetComponent<ChallengeBuilder>().modeLevels = 2;
			target.GetComponent<ChallengeBuilder>().levelsUnlock = number;
			target.GetComponent<ChallengeBuilder>().unlockAllLevels = true;
			return;
		}
		else if (id == -550)
		{
			// Points CurrentLevel at "14" in level mode 5 and unlocks level 5 through
			// GameStarsManager.
			target.SetActive(true);
			OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", "14");
			OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 5;
			target.GetComponent<GameStarsManager>().UnlockLevel(5, 0, true);
		}
		// Ends a drag. The object stays the drag selection only on shop tab 0 or with a
		// non-negative itemsID; otherwise it snaps back to its rest position.
		if ((bool)camDraging)
		{
			OS_GameplayClass.DragItems.finishDraging = true;
			if (OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber == 0 || itemsID >= 0)
			{
				OS_GameplayClass.DragItems.selectItem = base.gameObject;
			}
			else
			{
				base.transform.position = lastPosition;
			}
		}
		clickMode = 0;
		// The scroll flag was raised by OnMouseDrag; consuming it here makes the release after a
		// scroll do nothing below.
		if (OS_GameplayClass.Upgrade.GameInfo.scrollBarActive)
		{
			OS_GameplayClass.Upgrade.GameInfo.scrollBarActive = false;
			return;
		}
		// Highlights this sub-level and records it and its number as the selection.
		if (id == 2 && !locked)
		{
			SelectManager(top: false);
			OS_GameplayClass.Upgrade.LevelsStatus.subLevelSelectionTrans = base.gameObject;
			OS_GameplayClass.Upgrade.LevelsStatus.selectSubLevelID = number;
			return;
		}
		if (id == 10 && !locked)
		{
			OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans = base.gameObject;
			if ((bool)selectItem)
			{
				selectItem.GetComponent<GridBox>().SelectGrid(number);
			}
			return;
		}
		if (id == 12 && !locked)
		{
			SelectManager(top: true);
			OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans = base.gameObject;
			return;
		}
		// valveType 50 shows a message even when unlocked. Otherwise the level is selected with
		// challenge id 19 + number, so number 3 gives 22, and target opens.
		if (id == 3 && (bool)target)
		{
			if (valveType == 50)
			{
				if ((bool)sfxManager.error)
				{
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
				}
				OS_ProcessorStatic.MessageManager.ShowMessage(1, 19, 27, 1);
				return;
			}
			if (locked)
			{
				if ((bool)sfxManager.error)
				{
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
				}
				return;
			}
			OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("SelectLevelID", number.ToString());
			OS_GameplayClass.Upgrade.LevelsStatus.selectChallengeID = 19 + number;
			OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = mode;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			target.SetActive(true);
			return;
		}
		if (id == 26 && (bool)target)
		{
			if (locked)
			{
				if ((bool)sfxManager.error)
				{
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
				}
				return;
			}
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			target.SetActive(true);
			return;
		}
		// No return here, so the click goes on to the later checks.
		if (id == 44 && (bool)target && number == -1)
		{
			target.GetComponent<ToolsManager>().UpAndDownManager(false);
		}
		if (id == 101)
		{
			OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans = base.gameObject;
			if ((bool)target)
			{
				target.SetActive(true);
			}
		}
		if (id == 198)
		{
			if (locked)
			{
				if ((bool)sfxManager.error)
				{
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
				}
				return;
			}
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			OS_GameplayClass.Upgrade.LevelsStatus.SelectSeasonNumber = number;
			target.SetActive(true);
		}
		// Resumes normal time and destroys target.
		if (id == 2500)
		{
			Time.timeScale = 1f;
			Object.Destroy(target);
			return;
		}
		// Buys one unit of a tool for red gems. Fixed prices per slot: 0 costs 350, 1 costs 150, 2
		// costs 80, 3 costs 200, 5 costs 450, each capped at 999. Slot 4 uses the helicopter
		// bullet price, caps at total ammo and adds 1000 to the total. Tools are stored even when
		// the purchase is refused, and the label shows the count read after the attempt.
		if (id == 600)
		{
			if (locked)
			{
				if ((bool)sfxManager.error)
				{
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
				}
				return;
			}
			int num = 0;
			if (number == 0)
			{
				if (GemRequestInTime(350, OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("ExtraHealth"), 999))
				{
					OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("ExtraHealth", 1);
				}
				num = OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("ExtraHealth");
			}
			if (number == 2)
			{
				if (GemRequestInTime(80, OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("EnemiesPoison"), 999))
				{
					OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("EnemiesPoison", 1);
				}
				num = OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("EnemiesPoison");
			}
			if (number == 1)
			{
				if (GemRequestInTime(150, OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalMeats"), 999))
				{
					OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalMeats", 1);
				}
				num = OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalMeats");
			}
			if (number == 3)
			{
				if (GemRequestInTime(200, OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalRainOfFire"), 999))
				{
					OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalRainOfFire", 1);
				}
				num = OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalRainOfFire");
			}
			if (number == 5)
			{
				if (GemRequestInTime(450, OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalBomb"), 999))
				{
					OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalBomb", 1);
				}
				num = OS_GameplayClass.Upgrade.GameExtraTools.GetToolsDicInt("GlobalBomb");
			}
			if (number == 4)
			{
				// GemRequestInTime refuses when current equals total, so a full helicopter is not
				// charged.
				if (GemRequestInTime(OS_GameplayClass.Upgrade.Powers.Helicopter.bulletGemsNeed, OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent(), OS_GameplayClass.Upgrade.GameExtraTools.GetHelicopterTotalAmmo()))
				{
					OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting(OS_GameplayClass.Upgrade.GameExtraTools.HelicopterTotalAmmo + 1000);
				}
				num = OS_GameplayClass.Upgrade.GameExtraTools.GetBulletHelicopterCurrent();
				textMan.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(num) + "/" + OS_GameplayClass.Upgrade.GetNumberOnStringDollar(OS_GameplayClass.Upgrade.GameExtraTools.GetHelicopterTotalAmmo());
			}
			OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
			// Slot 4 already wrote its current/total text above; the other slots show the plain
			// count.
			if (number != 4)
			{
				textMan.text = OS_GameplayClass.Upgrade.GetNumberOnStringDollar(num);
			}
			textMan.UpdateText();
		}
		// The next branches are exclusive: at most one of 200, 204, 214, 205, 206, 207, 299, 410
		// and 301 runs.
		if (id == 200 && (bool)target)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.select);
			}
			target.SetActive(false);
			Time.timeScale = 1f;
		}
		else if (id == 204)
		{
			OS_ProcessorStatic.MessageManager.msgActive = false;
			OS_ProcessorStatic.MessageManager.msgTrue = false;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
			}
			if (itemType == 120)
			{
				OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_VoteOfGame", -4);
			}
			target.SetActive(false);
		}
		else if (id == 214)
		{
			OS_ProcessorStatic.MessageManager.msgActive = false;
			OS_ProcessorStatic.MessageManager.msgTrue = false;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
			}
			// Number 921 also opens the gem shop on red gems with its scroll at 20.
			if (number == 921)
			{
				OS_GameplayClass.Upgrade.GemManager.gemsType = 0;
				if ((bool)OS_ListScores.mainShopGemsTrans)
				{
					OS_ListScores.mainShopGemsTrans.gameObject.GetComponent<ShopController>().valueScroll = 20f;
					OS_ListScores.mainShopGemsTrans.SetActive(true);
				}
			}
			target.SetActive(false);
		}
		else if (id == 205)
		{
			OS_ProcessorStatic.MessageManager.msgActive = false;
			OS_ProcessorStatic.MessageManager.msgTrue = false;
			OS_ProcessorStatic.MessageManager.shopActive = false;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			target.SetActive(false);
		}
		else if (id == 206)
		{
			OS_ProcessorStatic.MessageManager.msgActive = false;
			OS_ProcessorStatic.MessageManager.msgTrue = false;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			OS_OnlineClass.ArenaMode.RevengeManager.revengeIgnore = true;
			if (mainItemID != 999)
			{
				target.SetActive(false);
			}
			else
			{
				target.SetActive(true);
			}
		}
		else if (id == 207 && (bool)target)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.select);
			}
			target.SetActive(true);
		}
		else if (id == 299 && (bool)target)
		{
			if (!locked)
			{
				if ((bool)sfxManager.select)
				{
					OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.select);
				}
				target.SetActive(true);
			}
			else if ((bool)sfxManager.error)
			{
				OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.error);
			}
		}
		else if (id == 410)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
			}
			OS_ProcessorStatic.MessageManager.msgActive = false;
			OS_ProcessorStatic.MessageManager.msgTrue = true;
			OS_ProcessorStatic.MessageManager.gemNumber = number;
			OS_OnlineClass.ArenaMode.purchaseEnegy = true;
			if (strExtra != string.Empty)
			{
				if (itemType == 120)
				{
					OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_VoteOfGame", -9999);
				}
				Application.OpenURL(strExtra);
				target.SetActive(false);
			}
		}
		else if (id == 301 && (bool)target)
		{
			Debug.Log("Reconnect");
			if ((bool)target.GetComponent<HighscoreManager>())
			{
				target.GetComponent<HighscoreManager>().ReloadConnect();
			}
			if ((bool)target.GetComponent<ArenaManager>())
			{
				target.GetComponent<ArenaManager>().RloadStaticConnection();
			}
		}
		if (id == 980 && (bool)selectItem)
		{
			selectItem.GetComponent<GridBox>().SelectGrid(number);
		}
		// Second exclusive chain: 1820, 1821, 9999, and then everything else in the final block.
		if (id == 1820)
		{
			target.SetActive(true);
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
		}
		else if (id == 1821)
		{
			target.SetActive(true);
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			OS_OnlineClass.ArenaMode.RevengeManager.revengeIgnore = false;
			OS_OnlineClass.ArenaMode.RevengeManager.revengeActive = true;
		}
		else if (id == 9999)
		{
			OS_GameplayClass.Upgrade.HighscoreList.highscoreActive = true;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
		}
		else
		{
			// Mode 1, 2 or 3 selects which message is shown; other modes only play the error clip.
			if (id == 1890)
			{
				if ((bool)sfxManager.error)
				{
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
				}
				if (mode == 1)
				{
					OS_ProcessorStatic.MessageManager.ShowMessage(0, 18, 101, 1);
				}
				if (mode == 2)
				{
					OS_ProcessorStatic.MessageManager.ShowMessage(0, 19, 101, 2);
				}
				if (mode == 3)
				{
					OS_ProcessorStatic.MessageManager.ShowMessage(0, 20, 101, 3);
				}
				return;
			}
			if (id == 7100)
			{
				AddExteraEnergyA();
				return;
			}
			if (id == 7101)
			{
				AddExteraEnergyB();
				return;
			}
			// Number 0 steps the revenge page back and 1 steps it forward, clamped to 0..10, then
			// the list is reloaded.
			if (id == 7150)
			{
				if (number == 0)
				{
					OS_OnlineClass.ArenaMode.revID--;
				}
				if (number == 1)
				{
					OS_OnlineClass.ArenaMode.revID++;
				}
				OS_OnlineClass.ArenaMode.revID = Mathf.Clamp(OS_OnlineClass.ArenaMode.revID, 0, 10);
				target.GetComponent<HighscoreManager>().RevengeList(0, strExtra, OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStorePlayer(), OS_GameplayClass.Upgrade.ProfileStatus.profileID, false);
				OS_OnlineClass.ArenaMode.RevengeManager.revengeActive = false;
				return;
			}
			// Chooses an arena opponent. The choice is refused when it is already the selected
			// rank or its score (valveNumber) is more than 50 below the player's: with 400 stored,
			// 340 is refused and 360 accepted. The child loop only sets a field when a child with
			// that name exists; rank and score come from this component's fields and the name from
			// the child's text.
			if (id == 7000)
			{
				if (!target)
				{
					return;
				}
				if (OS_OnlineClass.ArenaMode.selectMainRank == number || valveNumber < OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStorePlayer() - 50)
				{
					if ((bool)sfxManager.error)
					{
						OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
					}
					return;
				}
				ArenaManager component = target.GetComponent<ArenaManager>();
				Transform[] componentsInChildren = base.gameObject.GetComponentsInChildren<Transform>(includeInactive: true);
				foreach (Transform transform in componentsInChildren)
				{
					if (transform.gameObject.name == "_HSRank")
					{
						component.startFight.playerRank = number;
					}
					if (transform.gameObject.name == "_HSPlayerName")
					{
						component.startFight.playerName = transform.GetComponent<PersianTextFixed>().text;
					}
					if (transform.gameObject.name == "_Highscore")
					{
						component.startFight.playerHighscore = valveNumber;
					}
				}
				// The opponent's profile id is carried in mode, and it is also stored as the
				// revenge profile id below.
				component.startFight.playerID = mode;
				target.GetComponent<ArenaManager>().startFight.updatePlayer = true;
				target.GetComponent<ArenaManager>().startFight.updatePlayerCheck = false;
				if ((bool)sfxManager.select)
				{
					OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
				}
				if ((bool)selectItem)
				{
					selectItem.SetActive(true);
					// Places the selection marker 2.7 units to the left of this row and slightly
					// nearer in z.
					selectItem.transform.localPosition = base.transform.localPosition + new Vector3(-2.7f, 0f, -0.005f);
				}
				// The opponent's score replaces the stored highscore value.
				OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(component.startFight.playerHighscore);
				OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeProfileID", mode.ToString());
				OS_OnlineClass.ArenaMode.RevengeManager.UpdateRevenge();
			}
			else
			{
				if (id == 7400)
				{
					if ((bool)sfxManager.select)
					{
						OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
					}
					SelectRevengePlayer();
					return;
				}
				// Buys an item. strExtra becomes newline-separated and is read in fixed order:
				// MainItemID, ItemUserNumber, GemsNumber, PowerID, ItemType, PercentNumber,
				// GemsType, then percentType, so "12|1|300|4|0|25|1|a" fills them in turn. A
				// shorter record makes ReadLine return null for the missing fields.
				if (id == 7200)
				{
					if (locked)
					{
						if ((bool)sfxManager.error)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
						}
						return;
					}
					ArenaManager component2 = target.GetComponent<ArenaManager>();
					if ((bool)component2)
					{
						component2.equipmentsShop.fullCapacity.SetActive(false);
						SelectManager(top: true);
						if ((bool)sfxManager.select)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
						}
						// strExtra is overwritten with the converted text; a second click finds no
						// '|' left and parses the same lines.
						strExtra = strExtra.Replace("|", "\n");
						string arg = string.Empty;
						StringReader stringReader = new StringReader(strExtra);
						arg = stringReader.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("MainItemID", arg);
						arg = stringReader.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("ItemUserNumber", arg);
						arg = stringReader.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("GemsNumber", arg);
						arg = stringReader.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("PowerID", arg);
						arg = stringReader.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("ItemType", arg);
						arg = stringReader.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("PercentNumber", arg);
						arg = stringReader.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("GemsType", arg);
						arg = stringReader.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.percentType = arg;
						component2.ExtraPowerOption();
					}
				}
				else if (id == 7300)
				{
					ArenaManager component3 = target.GetComponent<ArenaManager>();
					if ((bool)component3)
					{
						strExtra = strExtra.Replace("|", "\n");
						string arg2 = string.Empty;
						StringReader stringReader2 = new StringReader(strExtra);
						arg2 = stringReader2.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("MainItemID", arg2);
						arg2 = stringReader2.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("GemsNumber", arg2);
						arg2 = stringReader2.ReadLine();
						OS_OnlineClass.ArenaMode.ItemsManager.SetItemsDic("GemsType", arg2);
						component3.equipmentsShop.fullCapacity.SetActive(false);
						if (itemType == 0)
						{
							component3.SellTools();
						}
						if (itemType == 1)
						{
							component3.PurchaseTools();
						}
					}
				}
				else if (id == 7310)
				{
					SelectShopOnArena(itemType, number);
				}
				else if (id == 7410)
				{
					SelectPlayersTypeOnArena(itemType, number);
				}
				else if (id == 1860)
				{
					OS_GameplayClass.Upgrade.Achievements.buildAchievements = false;
					if (number > 0)
					{
						OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID = number - 1;
					}
					if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
					{
						OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = "TestPlayer";
						OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA.Replace("-pc", string.Empty);
						OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB = "بازیکن دوم";
						Debug.Log(OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
						Debug.Log(OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA);
					}
					string text = string.Empty;
					if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 0)
					{
						text = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA;
					}
					if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 1)
					{
						text = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB;
					}
					if (text != string.Empty && text != " " && text != "--")
					{
						OS_GameplayClass.Upgrade.GameInfo.SaveProfile();
						OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", "-1");
						OS_GameplayClass.Upgrade.LevelsStatus.fastLoading = true;
						Debug.Log("Email: " + GoogleGameSave._mainGoogleGameSave.GetEmail() + "Name: " + OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + " ID: " + OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID);
						Application.LoadLevel("LoadingMenu");
					}
					else
					{
						if ((bool)target)
						{
							target.SetActive(true);
						}
						if ((bool)selectItem)
						{
							selectItem.SetActive(true);
						}
						if (text != string.Empty && text != " " && text != "--" && (bool)selectItem)
						{
							selectItem.SetActive(false);
						}
						if ((bool)sfxManager.select)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
						}
					}
				}
				else if (id == 1861)
				{
					// Profiles 0 and 1 show their user name in the delete question, any other
					// number shows "Empty!"; setting valveNumber to id arms the confirmation
					// branch in Update.
					string text2 = "Empty!";
					if (number == 0)
					{
						text2 = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA;
					}
					if (number == 1)
					{
						text2 = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB;
					}
					OS_ProcessorStatic.MessageManager.ShowMessage(2, text2, OS_GameplayClass.LanguagesTextAssets.GetText(188), 0);
					valveNumber = id;
				}
				else if (id == 1865)
				{
					ExitToMenuQuestion();
				}
				else if (id == 18651)
				{
					OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting(2000);
					OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
				}
				else
				{
					if (id == 7320)
					{
						ArenaManager component4 = target.GetComponent<ArenaManager>();
						if ((bool)component4)
						{
							// RefreshListShop's result only chooses between the select and error
							// clips.
							if (component4.RefreshListShop(7, 0))
							{
								if ((bool)sfxManager.select)
								{
									OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
								}
							}
							else if ((bool)sfxManager.error)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							}
						}
						return;
					}
					// Runs only while forceUpdateID is below 5. The stored highscore restarts at
					// 100 and the saved scores _ArenaPro1 to _ArenaPro19 are added (the loop stops
					// before 20); then the arena table and its saved profile id are loaded.
					if (id == 8000 && OS_OnlineClass.ServerUpdate.forceUpdateID < 5)
					{
						OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(100);
						for (int j = 1; j < 20; j++)
						{
							string key = "_ArenaPro" + j;
							OS_GameplayClass.Upgrade.ProfileStatus.AddCurrentHighscoreSafeStore(OS_GameplayClass.Upgrade.GameInfo.GetDispalyScoreInfo(key, 0));
						}
						OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable = "arenamode_list";
						OS_GameplayClass.Upgrade.ProfileStatus.profileID = OS_GameplayClass.Upgrade.GameInfo.LoadNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, 0);
						Debug.Log(OS_GameplayClass.Upgrade.ProfileStatus.profileID + " , " + OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore());
						OS_OnlineClass.ArenaMode.arenaDayNumber = 1;
						target.SetActive(true);
					}
				}
				// This check runs after the chain above, for ids that did not return.
				if (id == 920)
				{
					if (locked)
					{
						if ((bool)sfxManager.error)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
						}
						return;
					}
					if ((bool)sfxManager.select)
					{
						OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
					}
					// Selects challenge level valveNumber with challenge id number - 1 in mode 5;
					// the highscore table name is "challenge_" plus the formatted number, and the
					// stored highscore restarts at 50.
					OS_GameplayClass.Upgrade.HighscoreList.SetHighscores();
					OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("SelectLevelID", valveNumber.ToString());
					OS_GameplayClass.Upgrade.LevelsStatus.selectChallengeID = number - 1;
					OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 5;
					OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable = "challenge_" + OS_GameplayClass.Upgrade.GetNumberOnString(number);
					OS_OnlineClass.ArenaMode.arenaLevelNumber = number;
					OS_OnlineClass.ArenaMode.startForceFight = false;
					OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(50);
					OS_GameplayClass.Upgrade.ProfileStatus.profileID = OS_GameplayClass.Upgrade.GameInfo.LoadNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, 0);
					Debug.Log(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable + " , " + OS_GameplayClass.Upgrade.ProfileStatus.profileID);
					if ((bool)selectItem)
					{
						selectItem.GetComponent<ArenaManager>().CheckingNewItemsOnShop();
					}
					target.SetActive(true);
				}
				else
				{
					// Energy is spent and tool use begins before the game starts.
					if (id == 930)
					{
						TouchManagment component5 = target.GetComponent<TouchManagment>();
						if ((bool)component5)
						{
							OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.ReduceEnergy();
							OS_GameplayClass.Upgrade.ProfileStatus.profileID = OS_GameplayClass.Upgrade.GameInfo.LoadNumber(OS_GameplayClass.Upgrade.ProfileStatus.highscoreTable, 0);
							Debug.Log("Start ID: " + OS_GameplayClass.Upgrade.ProfileStatus.profileID);
							OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.StartUsingTools();
							OS_GameplayClass.Upgrade.GameInfo.SaveNumber("ArenaHelp", 1);
							component5.StartGemeManager(hunterMode: false);
						}
						return;
					}
					if (id == 970)
					{
						Debug.Log(OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(12));
						Debug.Log(OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(9));
						DragItems component6 = target.GetComponent<DragItems>();
						if ((bool)component6)
						{
							// Shows the capacity purchase offer for capacity + 1, with
							// PurchaseCapacity supplying the last message argument; checkStatus 1
							// marks a pending answer for DragItems.
							OS_ProcessorStatic.MessageManager.ShowMessage(OS_GameplayClass.LanguagesTextAssets.GetText(5), OS_GameplayClass.LanguagesTextAssets.GetText(139), " ** " + (component6.capacity + 1) + " ^^ ", component6.PurchaseCapacity());
							component6.checkStatus = 1;
						}
						return;
					}
					// Starts an endless run. ChangeName sets the host name as the profile name
					// before its first yield, and mode is 1 only for the duration of
					// ReloadConnect.
					if (id == 888)
					{
						HighscoreManager component7 = target.GetComponent<HighscoreManager>();
						if ((bool)component7)
						{
							OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = 5;
							OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("SelectLevelID").ToString());
							OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(50);
							OS_OnlineClass.ArenaMode.OtherPlayerFighting.playerFight = string.Empty;
							OS_ListScores.HighscoreInTime.SetLastEndlessHighscore();
							StartCoroutine(ChangeName());
							component7.mode = 1;
							component7.ReloadConnect();
							component7.mode = 0;
						}
						return;
					}
					if (id == 889)
					{
						HighscoreManager component8 = target.GetComponent<HighscoreManager>();
						if ((bool)component8)
						{
							OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(50);
							OS_GameplayClass.Upgrade.ProfileStatus.profileID = 0;
							component8.mode = 1;
							component8.ReloadConnect();
							component8.mode = 0;
						}
						return;
					}
					// Acts only when collectGemsNumber is positive, so the negative refresh
					// signals used by id 600 never reach here. Mode 0 runs daily box 0; mode 1
					// adds the gems as blue gems and opens target.
					if (id == 1010)
					{
						if ((bool)sfxManager.select)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
						}
						if (OS_OnlineClass.ArenaMode.collectGemsNumber > 0)
						{
							if (mode == 0)
							{
								target.GetComponent<DailyBonus>().DailyBonusBoxRun(0);
								return;
							}
							if (mode == 1)
							{
								OS_OnlineClass.ArenaMode.BlueGemsEntry(OS_OnlineClass.ArenaMode.collectGemsNumber);
							}
							target.SetActive(true);
						}
						return;
					}
					if (id == 1011)
					{
						if ((bool)sfxManager.select)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
						}
						// Highlights this box, then runs the daily box at index number.
						SelectManager(top: true);
						target.GetComponent<DailyBonus>().DailyBonusBoxRun(number);
						return;
					}
					// Opens the link in strExtra and closes the message.
					if (id == 2120)
					{
						Application.OpenURL(strExtra);
						OS_ProcessorStatic.MessageManager.msgActive = false;
						OS_ProcessorStatic.MessageManager.msgTrue = false;
						if ((bool)sfxManager.select)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.select);
						}
						target.SetActive(false);
						return;
					}
					// Opens a prefilled mail to the studio contact with the profile name, an ID of
					// 22222 plus the saved arena value (21 less: 22221 when none is saved, since
					// the default is -1), the market name and version, copying the player's
					// account email.
					if (id == 1995)
					{
						int num2 = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1);
						Application.OpenURL("mailto:info@studio.example?subject=Name: " + OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + " ID: " + (22222 + num2) + " Market: " + MarketManager.getMarketName + "_" + OS_ProcessorStatic.GameVersion + "&body=Description&cc=" + GoogleGameSave._mainGoogleGameSave.GetEmail());
						return;
					}
					if (id == 1996)
					{
						Application.OpenURL("http://studio.example/contact");
						return;
					}
					// Ids 1997 and 1994 also hide target and zero _ServerMSG_FB_ID before opening
					// their fixed page.
					if (id == 1997)
					{
						if ((bool)target)
						{
							target.SetActive(false);
							OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_ServerMSG_FB_ID", 0);
						}
						Application.OpenURL("https://www.facebook.com/ExampleGamePage");
						return;
					}
					if (id == 1994)
					{
						if ((bool)target)
						{
							target.SetActive(false);
							OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_ServerMSG_FB_ID", 0);
						}
						Application.OpenURL("instagram://user?username=examplegame");
						return;
					}
					if (id == 1993)
					{
						Application.OpenURL("https://telegram.me/examplegame");
						return;
					}
					if (id == 1998)
					{
						if ((bool)target)
						{
							target.SetActive(false);
						}
						MarketManager.RunMarketApp();
						return;
					}
					// Opens the gem shop on red gems; number 100 resets its scroll and hides
					// target, number 200 switches it to gem type 2.
					if (id == 1999)
					{
						OS_GameplayClass.Upgrade.GemManager.gemsType = 0;
						if ((bool)OS_ListScores.mainShopGemsTrans)
						{
							if (number == 100)
							{
								OS_ListScores.mainShopGemsTrans.gameObject.GetComponent<ShopController>().valueScroll = 0f;
								target.SetActive(false);
							}
							if (number == 200)
							{
								OS_GameplayClass.Upgrade.GemManager.gemsType = 2;
							}
							OS_ListScores.mainShopGemsTrans.SetActive(true);
						}
						else
						{
							Debug.Log("Shop is not found!");
						}
					}
					// Red gems for mode 1, blue otherwise; nothing is bought in test mode.
					if (id == 500)
					{
						strExtra = "RedGems";
						if (mode == 1)
						{
							strExtra = "RedGems";
						}
						else
						{
							strExtra = "BlueGems";
						}
						if (!OS_GameplayClass.gameTest)
						{
							OS_Purchase.PurchaseCrystal(strExtra, number);
						}
					}
					else if (id == 511)
					{
						if (!OS_OnlineClass.getNetworkReachability)
						{
							return;
						}
						if (OS_GameplayClass.gameTest)
						{
							return;
						}
						if (number == 1 && OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalza", 0) > 0)
						{
							if ((bool)sfxManager.error)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							}
							MarketManager.RunMarketApp();
						}
						else if (number == 2 && OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalzb", 0) > 0)
						{
							if ((bool)sfxManager.error)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							}
							Application.OpenURL("instagram://user?username=examplegame");
						}
						else if (number == 3 && !MarketManager.checkingVideoIsAvailable)
						{
							if ((bool)sfxManager.error)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							}
						}
						else if (number == 4 && OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalzc", 0) > 0)
						{
							if ((bool)sfxManager.error)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							}
							Application.OpenURL("https://telegram.me/examplegame");
						}
						else if (number == 99)
						{
							if (OS_OnlineClass.getNetworkReachability)
							{
								OS_GameplayClass.Upgrade.ProfileStatus.editCodeAward = true;
								OS_GameplayClass.TextBoxField.keyboard = TouchScreenKeyboard.Open(OS_GameplayClass.TextBoxField.orgText, TouchScreenKeyboardType.Default, autocorrection: true, multiline: false, secure: false, alert: true, OS_GameplayClass.LanguagesTextAssets2.GetText(64));
								OS_GameplayClass.TextBoxField.keyboard.text = string.Empty;
							}
							else if ((bool)sfxManager.error)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							}
						}
						else
						{
							OS_Purchase.GetFreeGems(number);
						}
					}
					else if (id == 512)
					{
						if (OS_GameplayClass.gameTest)
						{
							return;
						}
						if ((bool)sfxManager.error)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
						}
						// Number 0 opens the app page the first time and the comment page once
						// _rateX is -999, then stores -999; other numbers store a random -5 to -1.
						if (number == 0)
						{
							if (OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_rateX", 0) == -999)
							{
								MarketManager.RunMarketComment();
							}
							else
							{
								MarketManager.RunMarketApp();
							}
							OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_rateX", -999);
						}
						else
						{
							OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_rateX", UnityEngine.Random.Range(-5, 0));
						}
						target.SetActive(false);
					}
					else if (id == 513)
					{
						if (OS_GameplayClass.gameTest)
						{
							return;
						}
						if ((bool)sfxManager.error)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
						}
						// Number 4 claims free gems and opens the gem shop on type 2.
						if (number == 4)
						{
							OS_Purchase.GetFreeGems(number);
							if ((bool)OS_ListScores.mainShopGemsTrans)
							{
								OS_GameplayClass.Upgrade.GemManager.gemsType = 2;
								OS_ListScores.mainShopGemsTrans.SetActive(true);
							}
						}
						target.SetActive(false);
					}
					else if (id == 501)
					{
						if ((bool)sfxManager.select)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
						}
						PurchaseType();
					}
					else if (id == 599)
					{
						if ((bool)sfxManager.select)
						{
							OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
						}
						RestoryGems(0);
					}
					else
					{
						if (id == 2200)
						{
							if ((bool)sfxManager.error)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							}
							string[] arg3 = new string[2]
							{
								OS_OnlineClass.ServerUpdate.playersOnline.ToString(),
								OS_OnlineClass.ServerUpdate.totalSeverPlayers.ToString()
							};
							OS_ProcessorStatic.MessageManager.ShowMessage(1, 5, 153, texturePack, arg3, 0);
						}
						else if (id == 5010)
						{
							Debug.Log(OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCollectEnergyOnlyCheck() + " , " + OS_OnlineClass.ServerUpdate.AquariumManager.startPickupEnergy + " , " + OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentEnergy() + " , " + OS_OnlineClass.ServerUpdate.AquariumManager.GetTotalEnergy());
							if (OS_OnlineClass.ServerUpdate.AquariumManager.GetCurrentCollectEnergyOnlyCheck() > 0 && !OS_OnlineClass.ServerUpdate.AquariumManager.startPickupEnergy)
							{
								if ((bool)sfxManager.select)
								{
									OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
								}
								target.GetComponent<OnlineEnergyManager>().CollectEnergyByDig();
							}
							else if ((bool)sfxManager.error)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
							}
						}
						else if (id == 5020)
						{
							OnlineEnergyManager component7 = target.GetComponent<OnlineEnergyManager>();
							if ((bool)component7)
							{
								if (locked)
								{
									if ((bool)sfxManager.error)
									{
										OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
									}
									if (mode >= 99)
									{
										component7.SelectTroops(0, 0, mode - 99, 1);
									}
									return;
								}
								if ((bool)sfxManager.select)
								{
									OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
								}
								component7.SelectTroops(0, 0, mode - 99, 0);
							}
						}
						else if (id == 5030)
						{
							if ((bool)sfxManager.select)
							{
								OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
							}
							if ((bool)target)
							{
								// Moves target 3.75 above this object and 1.7 nearer in z, and
								// cycles it off and on so its enable handling runs again.
								target.transform.position = base.transform.position + new Vector3(0f, 3.75f, -1.7f);
								target.SetActive(value: false);
								target.SetActive(value: true);
							}
						}
						else if (id == 5031)
						{
							OnlineEnergyManager component10 = target.GetComponent<OnlineEnergyManager>();
							if ((bool)component10)
							{
								if ((bool)sfxManager.select)
								{
									OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
								}
								// The coroutine runs on this component, so disabling this object
								// stops it.
								StartCoroutine(component10.StartUpgradeByEnergy(0, 0, mode - 99));
							}
						}
						else if (id == 5033)
						{
							OnlineEnergyManager component11 = target.GetComponent<OnlineEnergyManager>();
							if ((bool)component11)
							{
								if ((bool)sfxManager.select)
								{
									OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
								}
								StartCoroutine(component11.FinishUpgradeByBlueGems(0, 0, mode - 99));
							}
						}
						else if (id == 5034)
						{
							OnlineEnergyManager componentA = target.GetComponent<OnlineEnergyManager>();
							if ((bool)componentA)
							{
								if ((bool)sfxManager.select)
								{
									OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
								}
								StartCoroutine(componentA.StartUpgradeByEnergy(0, 0, mode - 99));
							}
						}
						// Ends a troop press: for id 5032, AddTroops with timer 0 stamps fresh
						// times and adds one troop at once.
						lastTimeAct = false;
						AddTroops(0f);
						if (id == 2996)
						{
							if (target.GetComponent<HunterModeManager>().GetHunterModeUnlock())
							{
								selectItem.SetActive(true);
							}
						}
						else if (id == 2997)
						{
							target.SetActive(true);
							if ((bool)selectItem)
							{
								if (mainItemID == 45)
								{
									selectItem.GetComponent<ScrollBarManager>().dargVectorMain = 0f;
								}
								else
								{
									selectItem.SetActive(false);
								}
							}
						}
						else if (id == 2998)
						{
							target.GetComponent<HunterModeItems>().BuyTime();
						}
						else if (id == 2995)
						{
							target.GetComponent<HunterModeItems>().BuyUnlockNextMaps();
						}
						else if (id == 2999)
						{
							hunterValue hunter = selectItem.GetComponent<HunterModeItems>().setNewHunterOnLevels();
							target.GetComponent<TouchManagment>().StartHunterGame(hunter);
						}
						else if (id == 3001)
						{
							if (locked)
							{
								return;
							}
							if ((bool)selectItem)
							{
								selectItem.GetComponent<GridBox>().SelectGrid(number);
							}
							if ((bool)target2)
							{
								target2.GetComponent<GridBox>().SelectGrid(0);
							}
							if (number == 0)
							{
								target.GetComponent<HunterModeManager>().LuanchHunterMode(1);
							}
							if (number == 1)
							{
								target.GetComponent<HunterModeManager>().LuanchHunterMode(0);
							}
							if (number == 2)
							{
								target.GetComponent<HunterModeManager>().LuanchHunterMode(2);
							}
							GetComponent<InfoTabScript>().TabManager();
						}
						else if (id == 3002)
						{
							if (locked)
							{
								return;
							}
							if ((bool)selectItem)
							{
								selectItem.GetComponent<GridBox>().SelectGrid(number);
							}
							// Number 0 launches hunter mode 2 and 1 launches 3.
							if (number == 0)
							{
								target.GetComponent<HunterModeManager>().LuanchHunterMode(2);
							}
							if (number == 1)
							{
								target.GetComponent<HunterModeManager>().LuanchHunterMode(3);
							}
							GetComponent<InfoTabScript>().TabManager();
						}
						else if (id == 3003)
						{
							GoogleGameSave._mainGoogleGameSave.DoAchievementUI();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds troops for id 5032 only. A drag calls it with 0.06, so after the press-time stamp (and
	/// another stamp on the first drag call) the first repeat waits 0.5 s and later ones come no
	/// faster than every 0.06 s. Release calls it with 0, adding one troop, so a tap adds one.
	/// </summary>
	private void AddTroops(float timer)
	{
		if (id != 5032)
		{
			return;
		}
		float num = 0f;
		if (timer > 0f)
		{
			num = 0.5f;
		}
		if (!lastTimeAct)
		{
			lastTime[0] = Time.time;
			lastTimeAct = true;
			lastTime[1] = Time.time;
		}
		if (!(Time.time - lastTime[0] >= timer && Time.time - lastTime[1] >= num))
		{
			return;
		}
		OnlineEnergyManager component = target.GetComponent<OnlineEnergyManager>();
		if ((bool)component)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			component.AddTroopsToCamps(0, 0, mode - 99, number, 0);
			// Only slot 0 advances, so the 0.5 s wait is counted once from the start of the press.
			lastTime[0] = Time.time;
		}
	}

	public void SelectRevengePlayer()
	{
		if ((bool)target && (bool)selectItem)
		{
			selectItem.SetActive(true);
			// Places the marker 0.35 units to the right of this row and slightly nearer in z, then
			// reloads the revenge list.
			selectItem.transform.localPosition = base.transform.localPosition + new Vector3(0.35f, 0f, -0.005f);
			target.GetComponent<HighscoreManager>().RevengeList(0, strExtra, OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStorePlayer(), OS_GameplayClass.Upgrade.ProfileStatus.profileID, false);
			OS_OnlineClass.ArenaMode.RevengeManager.revengeActive = true;
		}
	}

	/// <summary>
	/// Switches the arena tools shop to tab iType and highlights entry num.
	/// </summary>
	public void SelectShopOnArena(int iType, int num)
	{
		ArenaManager component = target.GetComponent<ArenaManager>();
		if ((bool)component)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			component.equipmentsShop.fullCapacity.SetActive(false);
			component.SelectToolsShops(iType);
			if ((bool)selectItem)
			{
				selectItem.GetComponent<GridBox>().SelectGrid(num);
			}
		}
	}

	public void SelectPlayersTypeOnArena(int iType, int num)
	{
		HighscoreManager component = target.GetComponent<HighscoreManager>();
		if ((bool)component)
		{
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
			}
			if ((bool)selectItem)
			{
				selectItem.GetComponent<GridBox>().SelectGrid(num);
			}
		}
	}

	/// <summary>
	/// Points target at the shared gem purchase window, so later clicks act on it. tp 0 asks the
	/// server for the device id; other values push the saved gem codes and store them.
	/// </summary>
	public void RestoryGems(int tp)
	{
		target = Messages.gemsPurchaseServer;
		if (!target)
		{
			return;
		}
		target.SetActive(true);
		if (tp == 0)
		{
			target.GetComponent<GemsPurchaseList>().GetDeviceIDFromServer();
			return;
		}
		int num = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_0", 0);
		int num2 = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_1", 0);
		target.GetComponent<GemsPurchaseList>().redGems = num;
		target.GetComponent<GemsPurchaseList>().blueGems = num2;
		target.GetComponent<GemsPurchaseList>().firstRunCode = false;
		target.GetComponent<GemsPurchaseList>().StroeAndUpdatePlayersDetail_public();
	}

	/// <summary>
	/// Highlights this option, then cycles target off and on so it rebuilds for the new purchase
	/// type.
	/// </summary>
	public void PurchaseType()
	{
		SelectManager(top: false);
		target.SetActive(false);
		target.SetActive(true);
	}

	/// <summary>
	/// Prepares a fight's energy cost. With no opponent chosen, target is restarted unless a forced
	/// fight is pending. Enough energy opens selectItem; too little records activeMode 0 and shows
	/// the energy message, and Update calls this again when the message enters its active mode. The
	/// flags are cleared on entry so each retry runs once.
	/// </summary>
	private void AddExteraEnergyA()
	{
		OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.currentReduceEnergy = OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.energyForAnyFightSupport;
		OS_OnlineClass.ArenaMode.RevengeManager.revengeStartFight = false;
		OS_ProcessorStatic.MessageManager.activeMode = false;
		activeMode = -1;
		bool flag = false;
		if (!OS_OnlineClass.ArenaMode.OtherPlayerFighting.selectThePlayer)
		{
			if (!OS_OnlineClass.ArenaMode.startForceFight)
			{
				target.SetActive(false);
				target.SetActive(true);
			}
			flag = OS_OnlineClass.ArenaMode.startForceFight;
		}
		else
		{
			flag = true;
		}
		if (flag)
		{
			if (!OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.CheckingFoundEnergy(OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.energyForAnyFightSupport))
			{
				activeMode = 0;
				OS_OnlineClass.ArenaMode.purchaseEnegy = true;
				OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.currentReduceEnergy = OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.energyForAnyFightSupport;
				Debug.Log(OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.currentReduceEnergy + " , " + OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.NeedEnergyNumber());
				OS_ProcessorStatic.MessageManager.ShowMessage(0, 5, 101, OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.NeedEnergyNumber());
			}
			else
			{
				selectItem.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Revenge version: charges the revenge cost and, when energy suffices, loads the revenge
	/// opponent's score and id before opening selectItem; otherwise it waits like the fight version
	/// with activeMode 1.
	/// </summary>
	private void AddExteraEnergyB()
	{
		OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.currentReduceEnergy = OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.energyForAnyRevengeSupport;
		OS_OnlineClass.ArenaMode.RevengeManager.revengeStartFight = true;
		OS_ProcessorStatic.MessageManager.activeMode = false;
		activeMode = -1;
		if (!OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.CheckingFoundEnergy(OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.energyForAnyRevengeSupport))
		{
			activeMode = 1;
			OS_OnlineClass.ArenaMode.purchaseEnegy = true;
			OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.currentReduceEnergy = OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.energyForAnyRevengeSupport;
			OS_ProcessorStatic.MessageManager.ShowMessage(0, 5, 101, OS_OnlineClass.ArenaMode.OtherPlayerFighting.EnergyClass.NeedEnergyNumber());
		}
		else
		{
			OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeHighscore"));
			OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeProfileID", OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengePlayerID").ToString());
			OS_OnlineClass.ArenaMode.RevengeManager.UpdateRevenge();
			selectItem.SetActive(true);
		}
	}

	/// <summary>
	/// Sets the device host name as the profile name for the rest of this frame plus 0.4 s, then
	/// restores user name A.
	/// </summary>
	private IEnumerator ChangeName()
	{
		OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = Dns.GetHostName();
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.4f);
		OS_GameplayClass.Upgrade.ProfileStatus.profileSelection = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA;
	}

	/// <summary>
	/// Reparents the highlight under this object and centres it. Top puts it at z -0.002 with unit
	/// scale; otherwise it goes to z +0.002, scaled 1.05 by 1.15.
	/// </summary>
	public void SelectManager(bool top)
	{
		if ((bool)selectItem)
		{
			float num = 0f;
			selectItem.transform.parent = base.transform;
			if (!top)
			{
				num = 0.002f;
				selectItem.transform.localScale = new Vector3(1.05f, 1.15f, 1f);
			}
			else
			{
				num = -0.002f;
				selectItem.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			selectItem.SetActive(true);
			selectItem.transform.localPosition = new Vector3(0f, 0f, num);
		}
	}

	/// <summary>
	/// Charges gem red gems only when the item is not full and the player can pay. current == total
	/// with both non-negative counts as full, such as 999 of 999; a balance of 200 against a price
	/// of 350 is refused, while 500 leaves 150. Success replays the particles on target and returns
	/// true, refusal stops them, hides target and returns false.
	/// </summary>
	public bool GemRequestInTime(int gem, int current, int total)
	{
		Debug.Log("Than you for purchasing :) " + current + " , " + total);
		if (current == total && current >= 0 && total >= 0)
		{
			target.GetComponent<ParticleSystem>().Stop(withChildren: true);
			target.SetActive(false);
			if ((bool)sfxManager.error)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
			}
			return false;
		}
		OS_GameplayClass.Upgrade.GemManager.gemsEntry = true;
		if (OS_GameplayClass.Upgrade.GemManager.GetRedGems() < gem)
		{
			target.GetComponent<ParticleSystem>().Stop(withChildren: true);
			target.SetActive(false);
			if ((bool)sfxManager.error)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.error);
			}
			Debug.Log("Gems is not enough!");
			return false;
		}
		// The absolute value makes a price passed as negative still deduct.
		OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-Mathf.Abs(gem));
		target.GetComponent<ParticleSystem>().Stop(withChildren: true);
		target.SetActive(true);
		target.GetComponent<ParticleSystem>().Play(withChildren: true);
		if ((bool)sfxManager.select)
		{
			OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
		}
		Debug.Log("Than you for purchasing :) " + current + " , " + total);
		return true;
	}

	/// <summary>
	/// Starts a press: clears drag state, marks the button held and records the press point. Ids
	/// 1850 and 1851 open a keyboard for the name or email of the selected profile, filled with its
	/// current value.
	/// </summary>
	private void OnMouseDown()
	{
		lastTimeAct = false;
		OS_GameplayClass.DragItems.finishDraging = false;
		OS_GameplayClass.DragItems.selectItem = null;
		clickMode = 1;
		if ((bool)Camera.main)
		{
			lastMouseTarget = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		if (id == 1850)
		{
			OS_GameplayClass.TextBoxField.TextFieldMesh = base.gameObject.GetComponent<PersianTextFixed>();
			OS_GameplayClass.Upgrade.ProfileStatus.editProfile = true;
			OS_GameplayClass.Upgrade.ProfileStatus.editProfileType = 0;
			OS_GameplayClass.TextBoxField.keyboard = TouchScreenKeyboard.Open(OS_GameplayClass.TextBoxField.orgText, TouchScreenKeyboardType.Default, autocorrection: true, multiline: false, secure: false, alert: true, "Please enter your name");
			if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 0)
			{
				OS_GameplayClass.TextBoxField.keyboard.text = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA;
			}
			if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 1)
			{
				OS_GameplayClass.TextBoxField.keyboard.text = OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB;
			}
		}
		if (id == 1851)
		{
			OS_GameplayClass.TextBoxField.TextFieldMesh = base.gameObject.GetComponent<PersianTextFixed>();
			OS_GameplayClass.Upgrade.ProfileStatus.editProfile = true;
			OS_GameplayClass.Upgrade.ProfileStatus.editProfileType = 1;
			OS_GameplayClass.TextBoxField.keyboard = TouchScreenKeyboard.Open(OS_GameplayClass.TextBoxField.orgText, TouchScreenKeyboardType.EmailAddress, autocorrection: true, multiline: false, secure: false, alert: true, "Please enter your email");
			if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 0)
			{
				OS_GameplayClass.TextBoxField.keyboard.text = OS_GameplayClass.Upgrade.ProfileStatus.profileEmailA;
			}
			if (OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID == 1)
			{
				OS_GameplayClass.TextBoxField.keyboard.text = OS_GameplayClass.Upgrade.ProfileStatus.profileEmailB;
			}
		}
	}

	/// <summary>
	/// Each drag frame may add troops. Until a scroll starts, a move of more than 0.3 world units
	/// from the press point raises the shared scroll flag; after that, unlocked objects follow the
	/// pointer.
	/// </summary>
	private void OnMouseDrag()
	{
		AddTroops(0.06f);
		if (!OS_GameplayClass.Upgrade.GameInfo.scrollBarActive)
		{
			if (!Camera.main)
			{
				return;
			}
			mouseDragAct = Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), lastMouseTarget);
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

	/// <summary>
	/// Pulls the object toward a point 1.5 units above the pointer and 0.1 nearer than its rest
	/// depth; a lerp factor of 20 × deltaTime covers about a third of the gap per frame at 60 fps.
	/// </summary>
	private void ObjectDrag()
	{
		if (!camDraging)
		{
			return;
		}
		OS_GameplayClass.DragItems.finishDraging = false;
		if (OS_OnlineClass.ArenaMode.ItemsManager.shopTabNumber == 0 || itemsID >= 0)
		{
			OS_GameplayClass.DragItems.selectItem = base.gameObject;
		}
		lastMouseTarget = camDraging.ScreenToWorldPoint(Input.mousePosition);
		base.transform.position = Vector3.Lerp(base.transform.position, new Vector3(lastMouseTarget.x, lastMouseTarget.y + 1.5f, lastPosition.z - 0.1f), 20f * Time.deltaTime);
	}
}
