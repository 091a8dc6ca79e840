/*
 * Holds game-wide UI state in static fields and drives the in-game message panel and the tower
 * build and upgrade menus. BuildMessage must run first: it walks a message prefab once and caches
 * its child objects by name. After that, the ShowMessage overloads, ShowMessageLink and
 * LoadingMessageBar switch and fill those cached objects. Every show path calls StopAnimator
 * first, which hides the three reward icons and clears link data on the buttons; it then picks one
 * panel and restarts msgRoot by deactivating and reactivating it. The AllTowersStation coroutine
 * fills the TowerManager statics from two menu hierarchies while the loading bar is up, and three
 * hash properties combine the server key, device and profile values.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Security.Cryptography;

/// <summary>
/// Has no instance members; every field is static, so each value lives for the whole session and is
/// shared by every caller.
/// </summary>
public class OS_ProcessorStatic
{
	// Game Settings
	public static bool debugLog = false;
	public static int towersPointsLevelID = 1;
	public static Vector2 snowflakeVector = new Vector2(-0.25f,0.25f);
	
	/// <summary>
	/// Root of the tower-point menu, set by AllTowersStation from its first argument.
	/// </summary>
	public static GameObject towerPointSelect;
	/// <summary>
	/// Root of the tower-selection menu, set by AllTowersStation from its second argument; the
	/// _tower_up child found beneath it is moved directly under it.
	/// </summary>
	public static GameObject towerSelect;
	
	/// <summary>
	/// Two font and material pairs side by side, one with an _en suffix; nothing in this class
	/// chooses between them, and languageID starts at 0.
	/// </summary>
	public class Fonts
	{
		//رنگ تکست
		public static Font publicFont;
		public static Material publicMaterial;
		
		//رنگ تکست
		public static Font publicFont_en;
		public static Material publicMaterial_en;
		
		public static int languageID = 0;
	}
	
	public class TextureStore
	{
		public static Texture lockTexture;
	}
	
	/// <summary>
	/// Static references into the tower menus, filled by name lookup in AllTowersStation; they stay
	/// null until that coroutine has run with both roots present.
	/// </summary>
	public class TowerManager
	{
		/// <summary>
		/// Children of the tower-point menu. radiusSupport also serves as the loaded marker:
		/// AllTowersStation scans this hierarchy only while it is null.
		/// </summary>
		public class TowerPoint
		{
			/// <summary>
			/// Filled from the objects named radius, main_radius, radius_true, _spawn_towers_true,
			/// _spawn_towers, _tower_up and _towers, in field order except spawnTower and
			/// towerUpRadius.
			/// </summary>
			public static GameObject radiusSupport;
			public static GameObject mainRadiusSupport;
			public static GameObject towersRadius;
			public static GameObject spawnRadiusTrue;
			public static GameObject spawnTrue;
			public static GameObject spawnTower;
			public static GameObject towerUpRadius;
			
			// -- Tank Tower
			public class TankTowerOption
			{
				/// <summary>
				/// The four option classes share one shape and differ only in towerType, which is
				/// fixed here rather than by the lookup; the other fields come from children named
				/// with the tank, cannon, mgun or slow prefix.
				/// </summary>
				public static OS_GameplayClass.forces towerType = OS_GameplayClass.forces.Tanks;
				public static GameObject towerRoot;
				public static GameObject towerOff;
				public static GameObject towerLock;
				public static PersianTextFixed towerCounter;
			}
			// -- Tank Tower
			
			// -- Cannon Tower
			public class CannonTowerOption
			{
				public static OS_GameplayClass.forces towerType = OS_GameplayClass.forces.Cannon;
				public static GameObject towerRoot;
				public static GameObject towerOff;
				public static GameObject towerLock;
				public static PersianTextFixed towerCounter;
			}
			// -- Cannon Tower
			
			// -- Machinegun Tower
			public class MachinegunTowerOption
			{
				public static OS_GameplayClass.forces towerType = OS_GameplayClass.forces.Machinegun;
				public static GameObject towerRoot;
				public static GameObject towerOff;
				public static GameObject towerLock;
				public static PersianTextFixed towerCounter;
			}
			// -- Machinegun Tower
			
			// -- SlowTowerOption
			public class SlowTowerOption
			{
				public static OS_GameplayClass.forces towerType = OS_GameplayClass.forces.Slow;
				public static GameObject towerRoot;
				public static GameObject towerOff;
				public static GameObject towerLock;
				public static PersianTextFixed towerCounter;
			}
			// -- SlowTowerOption
		}
		
		/// <summary>
		/// Children of the tower-selection menu, scanned by AllTowersStation only while
		/// radiusSupport here is null; unlike TowerPoint it has no spawnTower field.
		/// </summary>
		public class TowerSelection
		{
			/// <summary>
			/// Same object names as in TowerPoint, except spawnTrue comes from
			/// _upgrade_towers_true.
			/// </summary>
			public static GameObject radiusSupport;
			public static GameObject mainRadiusSupport;
			public static GameObject towersRadius;
			public static GameObject spawnRadiusTrue;
			public static GameObject spawnTrue;
			public static GameObject towerUpRadius;
			
			// -- Tower Upgrade A
			public class TowerUpgradeManagerA
			{
				// -:: Object
				public static GameObject rootUpgrade;
				/// <summary>
				/// Filled from upgrade_body_root_a, main_up_tower_a, upgrade_body_a,
				/// upa_upgrade_off, upa_upgrade_lock and upa_upgrade_count; TowerUpgradeManagerB
				/// mirrors this with the b and upb names.
				/// </summary>
				public static GameObject mainUpgradeRoot;
				public static GameObject renderUpgrade;
				public static GameObject offRender;
				public static GameObject lockRender;
				public static PersianTextFixed textCounter;
				// -:: Object
			}
			// -- Tower Upgrade A
			
			// -- Tower Upgrade B
			public class TowerUpgradeManagerB
			{
				// -:: Object
				public static GameObject rootUpgrade;
				public static GameObject mainUpgradeRoot;
				public static GameObject renderUpgrade;
				public static GameObject offRender;
				public static GameObject lockRender;
				public static PersianTextFixed textCounter;
				// -:: Object
			}
			// -- Tower Upgrade B
			
			// -- Tower Upgrade Repair
			public class TowerRepairManager
			{
				// -:: Object
				public static GameObject rootRepair;
				/// <summary>
				/// Repair has no lock object, only an off render; its children are
				/// repair_body_root, main_re_towers, repair_body, repair_off and repair_count.
				/// </summary>
				public static GameObject mainRepairRoot;
				
				public static GameObject renderRepair;
				public static GameObject offRender;
				
				public static PersianTextFixed textCounter;
				// -:: Object
			}
			// -- Tower Upgrade Repair
			
			// -- Tower Upgrade Sell
			public class TowerSell
			{
				// -:: Object
				public static GameObject rootUpgrade;
				/// <summary>
				/// Sell has only a root, a body and a count text, taken from sell_body_root,
				/// sell_body and sell_count.
				/// </summary>
				public static GameObject renderUpgrade;
				public static PersianTextFixed textCounter;
				// -:: Object
			}
			// -- Tower Upgrade Sell
		}
	}
	
	/// <summary>
	/// One shared message panel with a small variant (title, text, button sets, up to three reward
	/// icons), a big variant (text, custom icon, link button) and a loading bar; after any show
	/// call at most one of the three is active.
	/// </summary>
	public class MessageManager
	{
		/// <summary>
		/// Top object toggled off and on by each show call; BuildMessage searches beneath it.
		/// </summary>
		public static GameObject msgRoot;
		/// <summary>
		/// Object carrying the Animator that StopAnimator enables or freezes.
		/// </summary>
		public static GameObject msgRootMan;
		public static GameObject smallMessageRoot;
		
		/// <summary>
		/// Private cached children, null until BuildMessage finds a child with the matching name.
		/// The show methods use most of them without null checks, so the prefab must contain each
		/// one.
		/// </summary>
		private static PersianTextFixed msgDescription;
		private static PersianTextFixed titleDescription;
		
		private static PersianTextFixed msgTrueTitle;
		private static PersianTextFixed msgTrueNumber;
		private static GameObject msgTrueIcon;
		
		private static GameObject msgFalseButton;
		private static GameObject msgTrueButton;
		
		private static GameObject msgOKButton;
		private static GameObject msgOKIcon;
		private static PersianTextFixed msgOKTitle;
		private static PersianTextFixed msgOKNumber;
		
		/// <summary>
		/// Slots A and B show two rewards side by side and slot C shows one reward alone;
		/// StopAnimator hides all three before any show.
		/// </summary>
		private static GameObject msgIconA;
		private static PersianTextFixed msgIconAText;
		private static GameObject msgIconB;
		private static PersianTextFixed msgIconBText;
		
		private static GameObject msgIconC;
		private static PersianTextFixed msgIconCText;
		
		public static GameObject bigMessageRoot;
		/// <summary>
		/// Custom icon in the big panel; its texture and scale are set by the big-message
		/// ShowMessage.
		/// </summary>
		public static GameObject iconCastomize;
		private static PersianTextFixed bigMsgDescription;
		private static PersianTextFixed titleDescriptionBig;
		private static PersianTextFixed bigMsgOKTitle;
		private static PersianTextFixed bigMsgOKNumber;
		/// <summary>
		/// Link button of the big panel; its strExtra receives the URL passed to the big-message
		/// ShowMessage.
		/// </summary>
		private static ItemsSelectionScript bigMsgURLIcon;
		
		private static GameObject loadingMessage;
		
		public static bool shopActive = false;
		/// <summary>
		/// Set true by every ShowMessage and ShowMessageLink; nothing in this class sets it back to
		/// false.
		/// </summary>
		public static bool msgActive = false;
		public static bool msgTrue = false;
		
		/// <summary>
		/// Static value read by ShowMessageLink and the big-message ShowMessage, which have no
		/// gemNumber parameter; the other overloads take a parameter of the same name that hides
		/// this field.
		/// </summary>
		public static int gemNumber = 0;
		
		public static bool activeMode = false;
		public static bool windowsOpen = false;
		/// <summary>
		/// Tracks whether the loading bar is showing: LoadingMessageBar sets it to its argument,
		/// and every other show call clears it.
		/// </summary>
		public static bool msgLoadingActive = false;
		
		/// <summary>
		/// Clip played on each show and when the loading bar opens; set only by BuildMessage.
		/// </summary>
		private static AudioClip displayAudio;
		public static bool allowMessageShow=false;
		
		/// <summary>
		/// Caches the panel's parts by exact object name. GetComponentsInChildren with true
		/// includes inactive children and msgGm itself, so hidden parts are found too. If two
		/// children share a name the last one visited wins, and an absent name leaves its field
		/// unchanged. Must run before any show call.
		/// </summary>
		public static void BuildMessage (GameObject msgGm,AudioClip displayS)
		{
			// starter
			
			msgRoot = msgGm;
			displayAudio = displayS;
			
			Transform[] getRoot = msgGm.GetComponentsInChildren<Transform> (true);
			foreach (Transform root in getRoot) {
				
				// Each name is tested with its own if, so an object fills only the field matching
				// the name it carries.
				if(root.gameObject.name == "_MSG_Manager")
				{
					msgRootMan = root.gameObject;
				}
				
				if(root.gameObject.name == "_SmallMessage")
				{
					smallMessageRoot = root.gameObject;
				}
				
				// Message
				if(root.gameObject.name == "_msgDescription")
				{
					msgDescription = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_titleDescription")
				{
					titleDescription = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_msg_true_title")
				{
					msgTrueTitle = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_msg_true_icon")
				{
					msgTrueIcon = root.gameObject;
				}
				
				if(root.gameObject.name == "hud_msg_true")
				{
					msgTrueButton = root.gameObject;
				}
				
				if(root.gameObject.name == "hud_msg_false")
				{
					msgFalseButton = root.gameObject;
				}
				
				if(root.gameObject.name == "hud_msg_ok")
				{
					msgOKButton = root.gameObject;
				}
				
				if(root.gameObject.name == "_msg_ok_title")
				{
					msgOKTitle = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_msg_ok_icon")
				{
					msgOKIcon = root.gameObject;
				}
				
				if(root.gameObject.name == "_msg_ok_number")
				{
					msgOKNumber = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_msg_true_number")
				{
					msgTrueNumber = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_MSGIconA")
				{
					msgIconA = root.gameObject;
				}
				
				if(root.gameObject.name == "_MSGIconAText")
				{
					msgIconAText = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_MSGIconB")
				{
					msgIconB = root.gameObject;
				}
				
				if(root.gameObject.name == "_MSGIconBText")
				{
					msgIconBText = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_MSGIconC")
				{
					msgIconC = root.gameObject;
				}
				
				if(root.gameObject.name == "_MSGIconCText")
				{
					msgIconCText = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_BigMessage")
				{
					bigMessageRoot = root.gameObject;
				}
				
				if(root.gameObject.name == "_iconCastomize")
				{
					iconCastomize = root.gameObject;
				}
				
				if(root.gameObject.name == "_bigMsgDescription")
				{
					bigMsgDescription = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_titleDescriptionBig")
				{
					titleDescriptionBig = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_bigmsg_ok_title")
				{
					bigMsgOKTitle = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "_bigmsg_ok_number")
				{
					bigMsgOKNumber = root.gameObject.GetComponent<PersianTextFixed>();
				}
				
				if(root.gameObject.name == "hud_bigmsg_url")
				{
					bigMsgURLIcon = root.gameObject.GetComponent<ItemsSelectionScript>();
				}
				
				if(root.gameObject.name == "_LoadingMessage")
				{
					loadingMessage = root.gameObject;
				}
				// Message
			}
			
			// Starts with no loading bar reported, whatever state an earlier panel left behind.
			msgLoadingActive = false;
		}
		
		/// <summary>
		/// Resets shared panel state before every show. Icons A to C are hidden so an earlier
		/// reward row does not carry over, and TrueButtonSTR wipes link data. The icon and Animator
		/// work is skipped when msgRootMan was not found, but TrueButtonSTR still runs.
		/// </summary>
		private static void StopAnimator()
		{
			if(msgRootMan)
			{
				if(msgIconA)
				{
					msgIconA.SetActive(false);;
				}
				
				if(msgIconB)
				{
					msgIconB.SetActive(false);;
				}
				
				if(msgIconC)
				{
					msgIconC.SetActive(false);;
				}
				
				// An Animator in its default update mode does not advance while timeScale is 0. So
				// while the game is paused it is switched off and the panel is set to scale 1.2 by
				// hand. Once time runs again the Animator is re-enabled.
				if(Time.timeScale <= 0)
				{
					msgRootMan.GetComponent<Animator>().enabled = false;
					msgRootMan.transform.localScale = new Vector3(1.2f,1.2f,1.0f);
				}
				else
				{
					msgRootMan.GetComponent<Animator>().enabled = true;
				}
			}
			
			TrueButtonSTR();
		}
		
		/// <summary>
		/// Shared body of the literal-text show calls. All buttons, icons and titles are hidden
		/// first, then msgType picks the layout. 0 shows yes and no with the yes icon. 1 shows the
		/// OK button with its title. 2 shows yes and no with the yes title. 3 shows the OK button
		/// with its icon and the number. Any other value leaves no button visible.
		/// </summary>
		private static void SetMessages(int msgType, string titleText, string msgText, int gemNumber)
		{
			// populate
			bigMessageRoot.SetActive(false);
			loadingMessage.SetActive(false);
			smallMessageRoot.SetActive(true);
			
			// message
			msgDescription.textAssetID = -1;
			// textAssetID -1 goes with literal text; the ID version of SetMessages stores an ID
			// here instead and sets no text.
			titleDescription.textAssetID = -1;
			
			msgDescription.text = msgText;
			msgDescription.UpdateText();
			msgDescription.usernameSupport = true;
			msgDescription.StartCheckingUN();
			
			titleDescription.text = titleText;
			titleDescription.UpdateText();
			titleDescription.usernameSupport = true;
			titleDescription.StartCheckingUN();
			
			// The yes-side number label is filled for every layout, whether or not it is shown.
			msgTrueNumber.text = string.Empty+gemNumber;
			msgTrueNumber.UpdateText();
			
			msgTrueButton.SetActive(false);
			msgFalseButton.SetActive(false);
			msgOKButton.SetActive(false);
			
			msgTrueIcon.SetActive(false);
			msgTrueTitle.gameObject.SetActive(false);
			msgOKTitle.gameObject.SetActive(false);
			msgOKIcon.SetActive(false);
			
			if(msgType == 0)
			{
				msgTrueButton.SetActive(true);
				msgFalseButton.SetActive(true);
				msgTrueIcon.SetActive(true);
			}
			
			if(msgType == 1)
			{
				msgOKButton.SetActive(true);
				msgOKTitle.gameObject.SetActive(true);
			}
			
			if(msgType == 2)
			{
				msgTrueButton.SetActive(true);
				msgFalseButton.SetActive(true);
				msgTrueTitle.gameObject.SetActive(true);
			}
			
			if(msgType == 3)
			{
				msgOKButton.SetActive(true);
				msgOKIcon.SetActive(true);
				msgOKNumber.text = string.Empty+gemNumber;
			}
			
			// The yes button's ItemsSelectionScript receives the same number, even in OK-only
			// layouts where that button is hidden.
			msgTrueButton.GetComponent<ItemsSelectionScript>().number = gemNumber;
			
			// A gemNumber below -10 doubles as the body font size: -30 gives |-30+10| = 20 and -40
			// gives 30. Anything from -10 upward resets the size to 20. The same negative value is
			// still written to the number labels above.
			if(gemNumber < -10)
			{
				msgDescription.gameObject.GetComponent<TextMesh>().fontSize = Mathf.Abs(gemNumber + 10);
			}
			else{
				msgDescription.gameObject.GetComponent<TextMesh>().fontSize = 20;
			}
			// Message
			
			msgActive = true;
			// Deactivating then reactivating msgRoot re-runs OnDisable and OnEnable on its
			// components, so an already open panel restarts instead of keeping its state.
			msgLoadingActive = false;
			msgRoot.SetActive(false);
			msgRoot.SetActive(true);
			OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(displayAudio);
			
		}
		
		/// <summary>
		/// Literal-text overload; msgType and gemNumber follow the rules in SetMessages.
		/// </summary>
		public static void ShowMessage(int msgType, string titleText, string msgText, int gemNumber)
		{
			// Animator Stop
			StopAnimator();
			
			// The shop gem display is hidden whenever a message opens, and nothing here shows it
			// again.
			if(OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(false);
			}
			
			SetMessages(msgType,titleText,msgText,gemNumber);
		}
		
		/// <summary>
		/// Fixed two-button layout (yes, no and the yes icon) with extraStr appended directly after
		/// msgText. Unlike SetMessages, it leaves the body font size, msgOKTitle and msgOKIcon as
		/// they were.
		/// </summary>
		public static void ShowMessage(string titleText,string msgText,string extraStr,int gemNumber)
		{
			// Animator Stop
			StopAnimator();
			
			if(OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(false);
			}
			
			// populate
			bigMessageRoot.SetActive(false);
			loadingMessage.SetActive(false);
			smallMessageRoot.SetActive(true);
			
			// Hides and then reshows the same buttons; the net result is yes and no visible, the
			// OK button hidden and the yes title hidden.
			msgTrueButton.SetActive(false);
			msgFalseButton.SetActive(false);
			msgOKButton.SetActive(false);
			
			msgTrueIcon.SetActive(false);
			msgTrueTitle.gameObject.SetActive(false);
			
			msgTrueButton.SetActive(true);
			msgFalseButton.SetActive(true);
			msgTrueIcon.SetActive(true);
			
			// message
			msgDescription.textAssetID = -1;
			titleDescription.textAssetID = -1;
			
			titleDescription.text = titleText;
			titleDescription.UpdateText();
			titleDescription.usernameSupport = true;
			titleDescription.StartCheckingUN();
			
			// Adding string.Empty changes nothing, so "Cost: " with extraStr "50" becomes "Cost:
			// 50".
			msgDescription.text = msgText+string.Empty+extraStr;
			msgDescription.UpdateText();
			msgDescription.usernameSupport = true;
			msgDescription.StartCheckingUN();
			
			msgTrueNumber.text = string.Empty+gemNumber;
			msgTrueNumber.UpdateText();
			
			msgTrueButton.SetActive(true);
			msgTrueButton.GetComponent<ItemsSelectionScript>().number = gemNumber;
			// message
			
			msgActive = true;
			msgLoadingActive = false;
			msgRoot.SetActive(false);
			msgRoot.SetActive(true);
			OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(displayAudio);
			
		}
		
		/// <summary>
		/// Reward overload. iconRoot and iconText are read in pairs at index 0 and 1, so iconText
		/// needs two entries and iconRoot must be null, empty or hold at least two. The icons are
		/// set up before SetMessages runs, and SetMessages does not touch icons A to C.
		/// </summary>
		public static void ShowMessage(int msgType,string titleText,string msgText,Texture[] iconRoot,string[] iconText, int gemNumber)
		{
			// Animator Stop
			StopAnimator();
			
			if(OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(false);
			}
			
			// Zero amounts written as "+0", "-0" or "0" are blanked in the caller's own array, so
			// a zero reward shows no text and can trigger the single-icon case below.
			if(iconText[0] == "+0" || iconText[0] == "-0" || iconText[0] == "0")
			{
				iconText[0] = string.Empty;
			}
			
			if(iconText[1] == "+0" || iconText[1] == "-0" || iconText[1] == "0")
			{
				iconText[1] = string.Empty;
			}

			if(iconRoot!= null && iconRoot.Length >0)
			{
				if(iconRoot[0])
				{
					msgIconA.SetActive(true);
					
					// Labels shorter than seven characters use size 44 and longer ones 34, so
					// "+500" gets 44 and "+12,500" gets 34.
					if(iconText[0].Length < 7)
					{
						msgIconAText.GetComponent<TextMesh>().fontSize = 44;
					}else{
						msgIconAText.GetComponent<TextMesh>().fontSize = 34;
					}
					
					// Renderer.material gives this renderer its own material instance, so setting
					// its texture leaves other objects that share the material unchanged.
					msgIconA.GetComponent<Renderer>().material.mainTexture = iconRoot[0];
					msgIconAText.text = iconText[0];
				}
				if(iconRoot[1])
				{
					msgIconB.SetActive(true);
					
					if(iconText[1].Length < 7)
					{
						msgIconBText.GetComponent<TextMesh>().fontSize = 44;
					}else{
						msgIconBText.GetComponent<TextMesh>().fontSize = 34;
					}
					
					msgIconB.GetComponent<Renderer>().material.mainTexture = iconRoot[1];
					
					msgIconBText.text = iconText[1];
				}
				
				string iconStTRUE = string.Empty;
				Texture texTRUE = null;
				
				// When exactly one text is non-empty, that reward moves alone to slot C. For
				// example, texts {"+50", ""} put iconRoot[0] and "+50" in C and hide A and B. With
				// both or neither empty, texTRUE stays null and A and B remain as set above.
				if(iconText[0] != string.Empty && iconText[1] == string.Empty)
				{
					iconStTRUE = iconText[0];
					texTRUE = iconRoot[0];
				}
				
				if(iconText[1] != string.Empty && iconText[0] == string.Empty)
				{
					iconStTRUE = iconText[1];
					texTRUE = iconRoot[1];
				}
				
				// The test is on the texture, so a null texture on the chosen side also keeps A
				// and B in place.
				if(texTRUE)
				{
					msgIconA.SetActive(false);
					msgIconB.SetActive(false);
					
					msgIconC.SetActive(true);
					
					if(iconStTRUE.Length < 7)
					{
						msgIconCText.GetComponent<TextMesh>().fontSize = 44;
					}else{
						msgIconCText.GetComponent<TextMesh>().fontSize = 34;
					}
					
					msgIconC.GetComponent<Renderer>().material.mainTexture = texTRUE;
					
					msgIconCText.text = iconStTRUE;
				}
				
			}
			
			SetMessages(msgType,titleText,msgText,gemNumber);
		}
		
		/// <summary>
		/// ID overload: titleID and msgID go to PersianTextFixed as textAssetID values instead of
		/// literal text.
		/// </summary>
		public static void ShowMessage(int msgType,int titleID,int msgID, int gemNumber)
		{
			// Animator Stop
			StopAnimator();
			
			if(OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(false);
			}
			
			SetMessages(msgType,titleID,msgID,gemNumber);
		}
		
		/// <summary>
		/// Same icon handling as the literal-text reward overload, except zero amounts are not
		/// blanked here. So a "+0" label is shown as is and counts as non-empty in the single-icon
		/// test.
		/// </summary>
		public static void ShowMessage(int msgType,int titleID,int msgID,Texture[] iconRoot,string[] iconText, int gemNumber)
		{
			// Animator Stop
			StopAnimator();
			
			if(OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(false);
			}

			if(iconRoot!= null && iconRoot.Length >0)
			{
				if(iconRoot[0])
				{
					msgIconA.SetActive(true);
					
					if(iconText[0].Length < 7)
					{
						msgIconAText.GetComponent<TextMesh>().fontSize = 44;
					}else{
						msgIconAText.GetComponent<TextMesh>().fontSize = 34;
					}
					
					msgIconA.GetComponent<Renderer>().material.mainTexture = iconRoot[0];
					msgIconAText.text = iconText[0];
				}
				if(iconRoot[1])
				{
					msgIconB.SetActive(true);
					
					if(iconText[1].Length < 7)
					{
						msgIconBText.GetComponent<TextMesh>().fontSize = 44;
					}else{
						msgIconBText.GetComponent<TextMesh>().fontSize = 34;
					}
					
					msgIconB.GetComponent<Renderer>().material.mainTexture = iconRoot[1];
					
					msgIconBText.text = iconText[1];
				}
				
				string iconStTRUE = string.Empty;
				Texture texTRUE = null;
				
				if(iconText[0] != string.Empty && iconText[1] == string.Empty)
				{
					iconStTRUE = iconText[0];
					texTRUE = iconRoot[0];
				}
				
				if(iconText[1] != string.Empty && iconText[0] == string.Empty)
				{
					iconStTRUE = iconText[1];
					texTRUE = iconRoot[1];
				}
				
				if(texTRUE)
				{
					msgIconA.SetActive(false);
					msgIconB.SetActive(false);
					
					msgIconC.SetActive(true);
					
					if(iconStTRUE.Length < 7)
					{
						msgIconCText.GetComponent<TextMesh>().fontSize = 44;
					}else{
						msgIconCText.GetComponent<TextMesh>().fontSize = 34;
					}
					
					msgIconC.GetComponent<Renderer>().material.mainTexture = texTRUE;
					
					msgIconCText.text = iconStTRUE;
				}
				
			}
			
			SetMessages(msgType,titleID,msgID,gemNumber);
		}
		
		/// <summary>
		/// Twin of the literal-text SetMessages; title and body get asset IDs, and their text
		/// fields are left as they were.
		/// </summary>
		private static void SetMessages(int msgType,int titleID,int msgID, int gemNumber)
		{
			// populate
			bigMessageRoot.SetActive(false);
			loadingMessage.SetActive(false);
			smallMessageRoot.SetActive(true);
			
			// message
			msgDescription.textAssetID = msgID;
			msgDescription.UpdateText();
			msgDescription.usernameSupport = true;
			msgDescription.StartCheckingUN();
			
			titleDescription.textAssetID = titleID;
			titleDescription.UpdateText();
			titleDescription.usernameSupport = true;
			titleDescription.StartCheckingUN();
			
			msgTrueNumber.text = string.Empty+gemNumber;
			msgTrueNumber.UpdateText();
			
			msgTrueButton.SetActive(false);
			msgFalseButton.SetActive(false);
			msgOKButton.SetActive(false);
			
			msgTrueIcon.SetActive(false);
			msgTrueTitle.gameObject.SetActive(false);
			msgOKTitle.gameObject.SetActive(false);
			msgOKIcon.SetActive(false);
			
			if(msgType == 0)
			{
				msgTrueButton.SetActive(true);
				msgFalseButton.SetActive(true);
				msgTrueIcon.SetActive(true);
			}
			
			if(msgType == 1)
			{
				msgOKButton.SetActive(true);
				msgOKTitle.gameObject.SetActive(true);
			}
			
			if(msgType == 2)
			{
				msgTrueButton.SetActive(true);
				msgFalseButton.SetActive(true);
				msgTrueTitle.gameObject.SetActive(true);
			}
			
			if(msgType == 3)
			{
				msgOKButton.SetActive(true);
				msgOKIcon.SetActive(true);
				msgOKNumber.text = string.Empty+gemNumber;
			}
			
			msgTrueButton.GetComponent<ItemsSelectionScript>().number = gemNumber;
			
			if(gemNumber < -10)
			{
				msgDescription.gameObject.GetComponent<TextMesh>().fontSize = Mathf.Abs(gemNumber + 10);
			}
			else{
				msgDescription.gameObject.GetComponent<TextMesh>().fontSize = 20;
			}
			// message
			
			msgActive = true;
			msgLoadingActive = false;
			msgRoot.SetActive(false);
			msgRoot.SetActive(true);
			OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(displayAudio);
			
		}
		
		/// <summary>
		/// Like the ID overload, but it also carries link data: link goes to the yes button's
		/// strExtra and linkID to the no button's itemType. StopAnimator has already cleared both,
		/// and the next show call clears them again, so the link applies to this message only.
		/// </summary>
		public static void ShowMessageLink(int msgType,int titleID,int msgID,string link,int linkID)
		{
			// Animator Stop
			StopAnimator();
			
			if(OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(false);
			}
			
			// populate
			bigMessageRoot.SetActive(false);
			loadingMessage.SetActive(false);
			smallMessageRoot.SetActive(true);
			
			// message
			msgDescription.textAssetID = msgID;
			msgDescription.UpdateText();
			msgDescription.usernameSupport = true;
			msgDescription.StartCheckingUN();
			
			titleDescription.textAssetID = titleID;
			titleDescription.UpdateText();
			titleDescription.usernameSupport = true;
			titleDescription.StartCheckingUN();
			
			// There is no gemNumber parameter here, so the number labels and the font-size rule
			// read the static gemNumber field.
			msgTrueNumber.text = string.Empty+gemNumber;
			msgTrueNumber.UpdateText();
			
			msgTrueButton.SetActive(false);
			msgFalseButton.SetActive(false);
			msgOKButton.SetActive(false);
			
			msgTrueIcon.SetActive(false);
			msgTrueTitle.gameObject.SetActive(false);
			msgOKTitle.gameObject.SetActive(false);
			msgOKIcon.SetActive(false);
			
			if(msgTrueButton.GetComponent<ItemsSelectionScript>()){
				msgTrueButton.GetComponent<ItemsSelectionScript>().strExtra = link;
			}
			
			if(msgFalseButton.GetComponent<ItemsSelectionScript>()){
				msgFalseButton.GetComponent<ItemsSelectionScript>().itemType = linkID;
			}
			
			if(msgType == 0)
			{
				msgTrueButton.SetActive(true);
				msgFalseButton.SetActive(true);
				msgTrueIcon.SetActive(true);
			}
			
			if(msgType == 1)
			{
				msgOKButton.SetActive(true);
				msgOKTitle.gameObject.SetActive(true);
			}
			
			if(msgType == 2)
			{
				msgTrueButton.SetActive(true);
				msgFalseButton.SetActive(true);
				msgTrueTitle.gameObject.SetActive(true);
			}
			
			if(msgType == 3)
			{
				msgOKButton.SetActive(true);
				msgOKIcon.SetActive(true);
				msgOKNumber.text = string.Empty+gemNumber;
			}
			
			msgTrueButton.GetComponent<ItemsSelectionScript>().number = gemNumber;
			
			if(gemNumber < -10)
			{
				msgDescription.gameObject.GetComponent<TextMesh>().fontSize = Mathf.Abs(gemNumber + 10);
			}
			else{
				msgDescription.gameObject.GetComponent<TextMesh>().fontSize = 20;
			}
			// message
			
			msgActive = true;
			msgLoadingActive = false;
			msgRoot.SetActive(false);
			msgRoot.SetActive(true);
			OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(displayAudio);
		}
		
		/// <summary>
		/// Big-message overload: it switches to the big panel, sets title and body as literal text
		/// and shows bigMsgOKTitle, with an optional custom icon and link button. gemNumber here is
		/// the static field.
		/// </summary>
		public static void ShowMessage(string titleText,string msgText,string opURL,Texture iconFx, float iconSize)
		{
			// Animator Stop
			StopAnimator();
			
			if(OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(false);
			}
			
			// populate
			bigMsgDescription.textAssetID = -1;
			titleDescriptionBig.textAssetID = -1;
			
			bigMsgDescription.text = msgText;
			bigMsgDescription.UpdateText();
			msgDescription.usernameSupport = true;
			msgDescription.StartCheckingUN();
			
			titleDescriptionBig.text = titleText;
			titleDescriptionBig.UpdateText();
			titleDescriptionBig.usernameSupport = true;
			titleDescriptionBig.StartCheckingUN();
			
			bigMsgOKNumber.text = string.Empty+gemNumber;
			bigMsgOKNumber.UpdateText();
			
			loadingMessage.SetActive(false);
			bigMessageRoot.SetActive(true);
			smallMessageRoot.SetActive(false);
			
			// The link button starts hidden and is shown below only for a non-empty opURL;
			// iconCastomize starts shown and is hidden again when iconFx is null.
			bigMsgURLIcon.gameObject.SetActive(false);
			iconCastomize.SetActive(true);
			
			bigMsgOKTitle.gameObject.SetActive(true);
			// populate
			
			msgActive = true;
			msgLoadingActive = false;
			msgRoot.SetActive(false);
			msgRoot.SetActive(true);
			OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(displayAudio);
			
			// The icon is scaled evenly in x and y, so iconSize 0.5 gives (0.5, 0.5, 1).
			if(iconFx != null){
				iconCastomize.GetComponent<Renderer>().material.mainTexture = iconFx;
				iconCastomize.transform.localScale = new Vector3(iconSize,iconSize,1.0f);
			}
			else{
				iconCastomize.SetActive(false);
			}
			
			// The test is only against string.Empty, so a null opURL also shows the button.
			if(opURL != string.Empty){
				bigMsgURLIcon.gameObject.SetActive(true);
				bigMsgURLIcon.strExtra = opURL;
			}
		}
		
		/// <summary>
		/// Shows or hides the loading bar on its own. StopAnimator runs before the null check;
		/// without a cached smallMessageRoot nothing else happens.
		/// </summary>
		public static void LoadingMessageBar(bool display)
		{
			StopAnimator();
			
			if(!smallMessageRoot)
			{
				return;
			}
			
			// The sound plays only when the bar opens.
			if(display)
			{
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(displayAudio);
			}
			
			if(loadingMessage)
			{
				loadingMessage.SetActive(display);
			}
			
			// Both message panels are hidden in either case, so LoadingMessageBar(false) also
			// closes any message that was showing.
			if(bigMessageRoot)
			{
				bigMessageRoot.SetActive(false);
			}
			
			if(smallMessageRoot)
			{
				smallMessageRoot.SetActive(false);
			}
			
			bigMsgURLIcon.gameObject.SetActive(false);
			bigMsgOKTitle.gameObject.SetActive(false);
			
			// msgRoot ends active only when display is true; when it is true, the off-on toggle
			// restarts it as in SetMessages.
			msgRoot.SetActive(false);
			msgRoot.SetActive(display);
			msgLoadingActive = display;
		}
		
		/// <summary>
		/// Public, so callers can clear link data themselves. It resets the yes button's strExtra
		/// to empty and the no button's itemType to 0, skipping any button that is missing or lacks
		/// ItemsSelectionScript.
		/// </summary>
		public static void TrueButtonSTR()
		{
			if(msgTrueButton && msgTrueButton.GetComponent<ItemsSelectionScript>()){
				msgTrueButton.GetComponent<ItemsSelectionScript>().strExtra = string.Empty;
			}
			
			if(msgFalseButton && msgFalseButton.GetComponent<ItemsSelectionScript>()){
				msgFalseButton.GetComponent<ItemsSelectionScript>().itemType = 0;
			}
		}
	}
	
	public static string GameVersion = "1.7.01";
	
	/// <summary>
	/// Key per device and profile: Md5Sum of the server key, the device identifier and
	/// profileSelectionID joined in that order, with profileSelection appended after the hash.
	/// Changing any part, or their order, gives a different value.
	/// </summary>
	public static string getDeviceUniHash
	{
		get
		{
			string str = string.Empty;
			string hash = string.Empty;
			
			str = OS_OnlineClass.serverSecretKey + SystemInfo.deviceUniqueIdentifier + OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID;
			hash = OS_OnlineClass.Md5Sum(str) + OS_GameplayClass.Upgrade.ProfileStatus.profileSelection;
			return hash;
		}
	}
	
	/// <summary>
	/// Same hash as getDeviceUniHash without the trailing profileSelection, so the two differ only
	/// by that suffix.
	/// </summary>
	public static string getDeviceUniHashOld
	{
		get
		{
			string str = string.Empty;
			string hash = string.Empty;
			
			str = OS_OnlineClass.serverSecretKey + SystemInfo.deviceUniqueIdentifier + OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID;
			hash = OS_OnlineClass.Md5Sum(str);
			return hash;
		}
	}
	
	/// <summary>
	/// Md5Sum of profileSelection followed by the server key. The order is the reverse of the
	/// device hashes, and no device value is included.
	/// </summary>
	public static string getHashServer
	{
		get
		{
			string str = string.Empty;
			string hash = string.Empty;
			
			str = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + OS_OnlineClass.serverSecretKey;
			hash = OS_OnlineClass.Md5Sum(str);
			return hash;
		}
	}
	
	/// <summary>
	/// Applies exactly two find-and-replace pairs read from persianFixed: the first and second
	/// lines form one pair, the third and fourth the other. The second replace runs on the output
	/// of the first. The asset needs at least four lines, since ReadLine returns null past the end
	/// and calling ToString on null throws; an empty find line makes String.Replace throw
	/// ArgumentException.
	/// </summary>
	public static string ConvToPersian(TextAsset persianFixed, string orgText)
	{
		StringReader strReader = new StringReader(persianFixed.text);
		string textReader = orgText;
		for(int i = 0;i<2;i++)
		{
			string valueFind = strReader.ReadLine().ToString();
			string valueReplace = strReader.ReadLine().ToString();
			
			textReader = textReader.Replace(valueFind, valueReplace);
		}
		
		return textReader;
	}
	
	private static GameObject loadingBar;
	/// <summary>
	/// True from the start of AllTowersStation's first scan until the coroutine ends; it is not set
	/// when that scan is skipped.
	/// </summary>
	public static bool loadingBarActive = false;
	
	/// <summary>
	/// Texture of upgrade A's body, captured after the selection menu scan.
	/// </summary>
	public static Texture mainUpgradeIcon;
	
	/// <summary>
	/// Coroutine that caches both tower menus: the point menu under root, then the selection menu
	/// under root2, with a WaitForEndOfFrame yield between them and after them. Each scan runs only
	/// while its radiusSupport is still null and both roots are non-null, so later runs reuse the
	/// cached objects.
	/// </summary>
	public static IEnumerator AllTowersStation(GameObject root,GameObject root2)
	{
		
		if(!OS_ProcessorStatic.TowerManager.TowerPoint.radiusSupport && root && root2)
		{
			loadingBarActive = true;
			// Shows the loading bar, which also closes any open message; it is hidden again when
			// the coroutine finishes.
			OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
			towerPointSelect = root;
			// Includes inactive children, so menu parts that are hidden at the time are still
			// found.
			Transform[] getAllCom = towerPointSelect.GetComponentsInChildren<Transform>(true);
			foreach(Transform tPoint in getAllCom)
			{
				// Names are matched exactly and the chain stops at the first match; a later object
				// with an already matched name overwrites the earlier one.
				if(tPoint.gameObject.name == "radius")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.radiusSupport = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "main_radius")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.mainRadiusSupport = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "radius_true")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.spawnRadiusTrue = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "_spawn_towers_true")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.spawnTrue = tPoint.gameObject;
				}
				// This if is not joined to the chain above, so an object matched there is tested
				// again here; the names differ, so it cannot match twice.
				if(tPoint.gameObject.name == "_spawn_towers")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.spawnTower = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "_tower_up")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.towerUpRadius = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "_towers")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.towersRadius = tPoint.gameObject;
				}
				else
				
				// Tank Tower
				if(tPoint.gameObject.name == "tower_tank")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerRoot = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "tank_upgrade_off")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerOff = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "tank_lock")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerLock = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "tank_spawn_ID")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.TankTowerOption.towerCounter = tPoint.gameObject.GetComponent<PersianTextFixed>();
				}
				else
				// Tank Tower
				
				
				// Cannon Tower
				if(tPoint.gameObject.name == "tower_cannon")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerRoot = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "cannon_upgrade_off")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerOff = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "cannon_lock")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerLock = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "cannon_spawn_ID")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.CannonTowerOption.towerCounter = tPoint.gameObject.GetComponent<PersianTextFixed>();
				}
				else
				// Cannon Tower
				
				
				// Machinegun Tower
				if(tPoint.gameObject.name == "tower_mgun")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerRoot = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "mgun_upgrade_off")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerOff = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "mgun_lock")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerLock = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "mgun_spawn_ID")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.MachinegunTowerOption.towerCounter = tPoint.gameObject.GetComponent<PersianTextFixed>();
				}
				else
				// Machinegun Tower
				
				
				// Slow Tower
				if(tPoint.gameObject.name == "tower_slow")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerRoot = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "slow_upgrade_off")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerOff = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "slow_lock")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerLock = tPoint.gameObject;
				}
				else
				if(tPoint.gameObject.name == "slow_spawn_ID")
				{
					OS_ProcessorStatic.TowerManager.TowerPoint.SlowTowerOption.towerCounter = tPoint.gameObject.GetComponent<PersianTextFixed>();
				}
				// Slow Tower
				
			}
		}
		
		// The yield lets the frame that activated the loading bar finish rendering before the
		// second scan runs.
		yield return new WaitForEndOfFrame ();
		
		// Runs even when the point scan was skipped, as long as this menu is not cached yet;
		// loadingBarActive is then left false.
		if(!OS_ProcessorStatic.TowerManager.TowerSelection.radiusSupport && root && root2)
		{
			towerSelect = root2;
			Transform[] getAllCom = towerSelect.GetComponentsInChildren<Transform>(true);
			foreach(Transform tMain in getAllCom)
			{
				if(tMain.gameObject.name == "radius")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.radiusSupport = tMain.gameObject;
				}
				else if(tMain.gameObject.name == "main_radius")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.mainRadiusSupport = tMain.gameObject;
				}
				else if(tMain.gameObject.name == "radius_true")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.spawnRadiusTrue = tMain.gameObject;
				}
				else if(tMain.gameObject.name == "_upgrade_towers_true")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.spawnTrue = tMain.gameObject;
				}
				else if(tMain.gameObject.name == "_tower_up")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.towerUpRadius = tMain.gameObject;
					
					// _tower_up becomes a direct child of the selection root; setting
					// Transform.parent keeps its world position.
					tMain.gameObject.transform.parent = towerSelect.transform;
				}
				else if(tMain.gameObject.name == "_towers")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.towersRadius = tMain.gameObject;
				}
				else 
				
				
				// Upgrade Tower
				if(tMain.gameObject.name == "upgrade_body_root_a")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.rootUpgrade = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "main_up_tower_a")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.mainUpgradeRoot = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "upgrade_body_a")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.renderUpgrade = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "upa_upgrade_off")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.offRender = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "upa_upgrade_lock")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.lockRender = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "upa_upgrade_count")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.textCounter = tMain.gameObject.GetComponent<PersianTextFixed>();
				}
				else
				// Upgrade Tower
				
				
				// Upgrade Tower B
				if(tMain.gameObject.name == "upgrade_body_root_b")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.rootUpgrade = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "main_up_tower_b")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.mainUpgradeRoot = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "upgrade_body_b")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.renderUpgrade = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "upb_upgrade_off")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.offRender = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "upb_upgrade_lock")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.lockRender = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "upb_upgrade_count")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerB.textCounter = tMain.gameObject.GetComponent<PersianTextFixed>();
				}
				else
				// Upgrade Tower B
				
				
				// Upgrade Tower Repair
				if(tMain.gameObject.name == "repair_body_root")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerRepairManager.rootRepair = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "main_re_towers")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerRepairManager.mainRepairRoot = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "repair_body")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerRepairManager.renderRepair = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "repair_off")
				{
						OS_ProcessorStatic.TowerManager.TowerSelection.TowerRepairManager.offRender = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "repair_count")
				{
						OS_ProcessorStatic.TowerManager.TowerSelection.TowerRepairManager.textCounter = tMain.gameObject.GetComponent<PersianTextFixed>();
				}
				else
				// Upgrade Tower Repair
				
				
				// Upgrade Tower Sell
				if(tMain.gameObject.name == "sell_body_root")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.rootUpgrade = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "sell_body")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.renderUpgrade = tMain.gameObject;
				}
				else
				if(tMain.gameObject.name == "sell_count")
				{
					OS_ProcessorStatic.TowerManager.TowerSelection.TowerSell.textCounter = tMain.gameObject.GetComponent<PersianTextFixed>();
				}
				// Upgrade Tower Sell
				
			}
			
			// Requires upgrade_body_a to have been found; a missing object throws here, which ends
			// the coroutine before the loading bar is hidden.
			mainUpgradeIcon = OS_ProcessorStatic.TowerManager.TowerSelection.TowerUpgradeManagerA.renderUpgrade.GetComponent<Renderer>().material.mainTexture;
		}
		
		yield return new WaitForEndOfFrame ();
		
		// Runs even when both scans were skipped, and LoadingMessageBar(false) closes the whole
		// message root, including any message opened in the meantime.
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
		loadingBarActive = false;
	}
}
