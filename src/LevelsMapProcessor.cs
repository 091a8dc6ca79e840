/*
 * Builds the season's level map each time the panel is enabled. OnEnable restarts
 * StartLevelsUpdate, which runs one LoadLevels pass per unlocked mode, staggered 0.2 s apart. It
 * then waits for all of them before hiding the loading bar and showing the details. Each
 * LoadLevels pass walks the level buttons of its mode, reads stored star results for every
 * sub-level and switches each button's lock, started, coming-soon and star-average children to
 * match. The passes share levelNum, levelModeSelection and the avarageParent flag, which stops the
 * star or cap icons from being created again once a full update has finished.
 */
using UnityEngine;
using System.Collections;

public class LevelsMapProcessor : MonoBehaviour
{
	public GameObject displayDetail;
	public avagStars mStarsAv;
	public PersianTextFixed[] levelNum;
	public PersianTextFixed seasonText;
	public GameObject levelModeSelection;
	public ScrollBarManager scrollMan;
	public sfxMan_menu sfxManager;

	void OnEnable()
	{
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
		OS_ProcessorStatic.MessageManager.windowsOpen = true;
		// The season title text ID is offset from 55 by the selected season number.
		seasonText.text = OS_GameplayClass.LanguagesTextAssets2.GetText(55 + OS_GameplayClass.Upgrade.LevelsStatus.SelectSeasonNumber);

		displayDetail.SetActive (false);
		levelModeSelection.SetActive(false);
		// Stopping first keeps a pass left over from an earlier enable from writing to the same
		// buttons alongside the new one.
		StopAllCoroutines ();
		StartCoroutine (StartLevelsUpdate ());

	}

	void OnDisable()
	{
		OS_ProcessorStatic.MessageManager.windowsOpen = false;
	}

	private IEnumerator StartLevelsUpdate()
	{
		Coroutine load1 = StartCoroutine (LoadLevels (1));
		Coroutine load2 = null;
		Coroutine load3 = null;
		Coroutine load4 = null;

		// Each later mode starts 0.2 s after the previous one, and only when its unlock counter
		// allows it.
		yield return new WaitForSeconds (0.2f);

		if (OS_GameplayClass.Upgrade.LevelsStatus.modeStatusUnlock >= 2)
			load2 = StartCoroutine (LoadLevels (2));

		yield return new WaitForSeconds (0.2f);

		if (OS_GameplayClass.Upgrade.LevelsStatus.modeStatusUnlock >= 3)
			load3 = StartCoroutine (LoadLevels (3));

		yield return new WaitForSeconds (0.2f);

		if (OS_GameplayClass.Upgrade.LevelsStatus.modeStatusUnlockEndless>0)
			load4 = StartCoroutine (LoadLevels (4));

		yield return new WaitForSeconds (0.2f);

		// The loading bar stays up until every started pass has finished, whatever order they end
		// in.
		if (load1 != null) yield return load1;
		if (load2 != null) yield return load2;
		if (load3 != null) yield return load3;
		if (load4 != null) yield return load4;

		OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);

		displayDetail.SetActive (true);

		// A marker placed left of x = 0 scrolls to one end of the scroll range; otherwise it
		// scrolls to the other end.
		if(levelModeSelection.activeSelf)
		{
			if(levelModeSelection.transform.position.x>=0f)
				scrollMan.dargVectorMain = scrollMan.startEndVector.x;
			else
				scrollMan.dargVectorMain = scrollMan.startEndVector.y;
		}

		// From here on, LoadLevels skips looking for and creating the star-average or cap icon on
		// each button.
		avarageParent = true;
	}

	private bool avarageParent;
	/// <summary>
	/// Updates every ItemsSelectionScript whose mode equals the given mode, one button per frame,
	/// and numbers them from the season's base level.
	/// </summary>
	private IEnumerator LoadLevels(int mode)
	{
		Transform levelLock = null;
		Transform levelStarted = null;
		Transform bestScoreFrame = null;
		PersianTextFixed levelMode = null;
		Transform comingSoonLvl = null;

		int starsPickup = 0;
		int unlockNextLevelID = 0;
		GameObject[] avarageStars = new GameObject[3];

		ItemsSelectionScript[] GetAllMapLevels = base.gameObject.GetComponentsInChildren<ItemsSelectionScript>(true);

		// Each season holds five levels per mode. Season 1 starts at 0 and season 3 starts at 10.
		int countLevelsSeason = OS_GameplayClass.Upgrade.LevelsStatus.SelectSeasonNumber*5-5;

		int countLevels = 0;

		int countMode = 0;

		// Chooses which mode's current level gets the levelModeSelection marker. Later checks
		// override earlier ones, and a mission counter of 20 or more gives 0, which matches no
		// mode.
		int modeLvL = 1;
		if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode")>=20)
			modeLvL = 2;
		if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockHardMode")>=20)
			modeLvL = 3;
		if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockMissionMode")>=20)
			modeLvL =0;

		foreach (ItemsSelectionScript gallML in GetAllMapLevels)
		{
			countMode ++;

			if(mode != gallML.mode)
				continue;

			// The copy is named after its prefab so that this Find detects it on later passes.
			if(!avarageParent && gallML.transform.Find(mode<4 ? mStarsAv.mainStarsAvarage.name : mStarsAv.capIcon.name) == null)
			{
				GameObject mainStarsAvarageTrans = null;
				if(mode<4)
				{
					mainStarsAvarageTrans = (GameObject)Instantiate(mStarsAv.mainStarsAvarage);
					mainStarsAvarageTrans.name = mStarsAv.mainStarsAvarage.name;
				}
				else
				{
					mainStarsAvarageTrans = (GameObject)Instantiate(mStarsAv.capIcon);
					mainStarsAvarageTrans.name = mStarsAv.capIcon.name;
					Debug.Log("Endless");
				}
				mainStarsAvarageTrans.SetActive(true);
				mainStarsAvarageTrans.transform.parent = gallML.gameObject.transform;
				mainStarsAvarageTrans.transform.localPosition = Vector3.zero;
			}

			countLevels++;
			starsPickup = 0;

			Transform[] GetAllChildinLevels = gallML.gameObject.GetComponentsInChildren<Transform>(true);

			// Waiting for the end of the frame spreads the buttons over several frames.
			yield return new WaitForEndOfFrame();

			foreach (Transform gChild in GetAllChildinLevels)
			{
				if(gChild.gameObject.name == "_LevelLock")
				{
					levelLock = gChild;
				}
				if(gChild.gameObject.name == "_LevelStarted")
				{
					levelStarted = gChild;
				}
				if(gChild.gameObject.name == "_LevelMode")
				{
					levelMode = gChild.gameObject.GetComponent<PersianTextFixed>();
					levelMode.textAssetID = 21+mode;
				}
				if(gChild.gameObject.name == "StarsRoot")
				{
					bestScoreFrame = gChild;
				}
				if(gChild.gameObject.name == "capRoot")
				{
					bestScoreFrame = gChild;
				}
				if(gChild.gameObject.name == "starsAvarage_1")
				{	
					avarageStars[0] = gChild.gameObject;
				}
				if(gChild.gameObject.name == "starsAvarage_2")
				{	
					avarageStars[1] = gChild.gameObject;
				}
				if(gChild.gameObject.name == "starsAvarage_3")
				{	
					avarageStars[2] = gChild.gameObject;
				}
				if(gChild.gameObject.name == "_ComingSoon")
				{
					comingSoonLvl = gChild;
				}
			}
			// levelNum is indexed by position within the mode, so every mode pass writes the same
			// labels. In season 2, the third button shows 5 + 3 = 8.
			levelNum[countLevels-1].text =  OS_GameplayClass.LanguagesTextAssets.GetText(28)+" "+(countLevelsSeason+countLevels);
			gallML.number = countLevelsSeason+countLevels;
			gallML.valveType=0;
			
			// Modes 1 and 2 have three sub-levels per button. Modes 3 and 4 have one.
			int sublvl = 3;
			
			if(mode>2)
				sublvl = 1;
			
			for(int i=0;i<sublvl;i++){
				OS_GameplayClass.Upgrade.LevelsStatus.GetStoreLevelStatus(mode, countLevelsSeason+countLevels, i+1);
				// A sub-level counts as open if it has stars. In mode 4 it is also open once
				// normal mode has reached 5 and the season is within the endless unlock.
				if(OS_GameplayClass.Upgrade.LevelsStatus.unlockLevelStar > 0 || (mode == 4 && OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode")>=5 && OS_GameplayClass.Upgrade.LevelsStatus.SelectSeasonNumber<=OS_GameplayClass.Upgrade.LevelsStatus.modeStatusUnlockEndless)){			
					gallML.locked = false;
					levelLock.gameObject.SetActive(false);
					levelStarted.gameObject.SetActive(true);
					starsPickup+=OS_GameplayClass.Upgrade.LevelsStatus.unlockLevelStar;
					bestScoreFrame.gameObject.SetActive(true);
					levelMode.gameObject.SetActive(true);

					// Only stars on the last sub-level advance unlockNextLevelID past this level.
					// Otherwise the marker moves onto this button.
					if(OS_GameplayClass.Upgrade.LevelsStatus.unlockLevelStar > 0 && i == sublvl-1)
					{
						unlockNextLevelID = countLevelsSeason+countLevels+1;
						if(mode== modeLvL)
							levelModeSelection.SetActive(false);
					}
					else if(mode == modeLvL)
					{

						levelModeSelection.SetActive(true);
						levelModeSelection.transform.position = gallML.transform.position;
					}

					// Once progress reaches level 22, modes 3 and 4 show coming soon instead of
					// lock or stars.
					if(comingSoonLvl && unlockNextLevelID>=22 && mode>2)
					{
						gallML.locked = true;
						levelStarted.gameObject.SetActive(false);
						levelLock.gameObject.SetActive(false);
						levelMode.gameObject.SetActive(false);
						bestScoreFrame.gameObject.SetActive(false);
						comingSoonLvl.gameObject.SetActive(true);
					}
					else if(comingSoonLvl)
					{
						comingSoonLvl.gameObject.SetActive(false);
					}	
				}
				else
				{	
					// An unplayed sub-level discards stars collected from earlier sub-levels of
					// the same button.
					starsPickup = 0;
					// Beyond season 1, when no stars have set the next level yet, it falls back to
					// the stored unlock counter of this mode plus one.
					if(unlockNextLevelID<1 && countLevelsSeason>0)
					{
						if(mode==1)
							unlockNextLevelID = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode")+1;
						if(mode==2)
							unlockNextLevelID = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockHardMode")+1;
						if(mode==3)
							unlockNextLevelID = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockMissionMode")+1;
						if(mode==4)
							unlockNextLevelID = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockEndlessMode")+1;
					}
					// With nothing played, unlockNextLevelID is 0, so Mathf.Max keeps level 1 open
					// and locks level 2 and above.
					if(countLevelsSeason+countLevels > Mathf.Max(1,unlockNextLevelID))
					{
						levelLock.gameObject.SetActive(true);
						levelStarted.gameObject.SetActive(false);
						bestScoreFrame.gameObject.SetActive(false);
						levelMode.gameObject.SetActive(true);
						gallML.locked = true;
					}
					else
					{
						if(mode== modeLvL)
						{
							levelModeSelection.SetActive(true);
							levelModeSelection.transform.position = gallML.transform.position;
						}
						
						levelLock.gameObject.SetActive(false);
						levelStarted.gameObject.SetActive(true);
						bestScoreFrame.gameObject.SetActive(true);
						levelMode.gameObject.SetActive(true);
						gallML.locked = false;
					}

					if(comingSoonLvl && unlockNextLevelID>=22 && mode==3)
					{
						Debug.Log("Okey "+mode);
						gallML.locked = true;
						levelStarted.gameObject.SetActive(false);
						levelLock.gameObject.SetActive(false);
						levelMode.gameObject.SetActive(false);
						bestScoreFrame.gameObject.SetActive(false);
						comingSoonLvl.gameObject.SetActive(true);
					}
					else if(comingSoonLvl)
					{
						comingSoonLvl.gameObject.SetActive(false);
					}					

				}
				
			}
			if(mode<4)
			{
				int avgStars = 0;
				// Modes 1 and 2 average over three sub-levels, so 7 stars truncate to 2. Mode 3
				// has a single sub-level, so its stars are used directly.
				if(mode<3)
					avgStars = (int)(starsPickup/3f);
				else
					avgStars = starsPickup;

				for(int i=0;i<3;i++)
				{
					if(avgStars>i){
						avarageStars[i].GetComponent<Renderer>().material.mainTexture = mStarsAv.startsIconPick;
					}else
					{
						avarageStars[i].GetComponent<Renderer>().material.mainTexture = mStarsAv.startsIconEmpty;
					}
				}
			}
			gallML.gameObject.SetActive(true);
		}
	}

}
