/*
 * Three unrelated components sit here: a challenge builder, a text mirror and a daily bonus
 * screen. ChallengeBuilder fills challenge groups with random line spans, and on a key press it
 * walks through level objects, unlocking every sub-level and parsing each level's challenge text
 * into storeChallenge before reloading the scene. CopyTextScript copies one TextMesh into another
 * on every physics step. DailyBonus starts a server date request, then compares the returned date
 * with the saved claim date to decide whether to show today's slot. It saves the streak when the
 * screen is shown, schedules a reminder notification, and grants gems or tools when a box is
 * picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class chellengeN
{
	/// <summary>
	/// BuildChallengeRandom sets totalLine to endLine - startLine + 1, which is the inclusive count
	/// of lines in the span.
	/// </summary>
	public int totalLine;
	public int startLine;
	public int endLine = 10;
}

[Serializable]
public class enyGroups
{
	public chellengeN[] challengeLines;
	public string       name = "Challenge 001";
}

public class ChallengeBuilder : MonoBehaviour
{
	public enyGroups[]           enemyChallenge;
	public bool                  startBuildRandom;
	public lvlSubs[]             challengeGroups;
	/// <summary>
	/// Reused by GetChallengeStrings, which replaces it once for the counting pass and once for the
	/// parsing pass.
	/// </summary>
	private System.IO.StringReader strReader;
	private System.IO.StringReader strReader2;
	/// <summary>
	/// Overwritten for each parsed block, so after a call only the last block's count and entries
	/// remain.
	/// </summary>
	private int                  challengeNumber;
	private challengeMode[]      challengeIDs;
	public int                   modeLevels = 1;
	public bool                  unlockAllLevels;
	public int                   levelsUnlock = 20;
	/// <summary>
	/// One slot per block index; text is appended and never cleared, so blocks from repeated parses
	/// pile up, and a text with more than 40 blocks runs past the array.
	/// </summary>
	private string[]             storeChallenge = new string[40];
	/// <summary>
	/// Block number used in the stored headers; it keeps counting across every call and is never
	/// reset.
	/// </summary>
	private int                  chi;
	private int                  lvlcc = -1;

	private void Start()
	{
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
		// The inspector flag works as a one-shot trigger and is cleared before the build runs.
		if (startBuildRandom)
		{
			startBuildRandom = false;
			BuildChallengeRandom(0);
		}
		if (Input.GetKeyDown("u") || unlockAllLevels)
		{
			// Both the "u" key and the flag act only in play mode, and the flag is reset only
			// here.
			if (Application.isPlaying)
			{
				OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID = this.modeLevels;
				unlockAllLevels = false;
				StartCoroutine(PickTotalGemsLevels(levelsUnlock, 1));
			}
		}
	}

	/// <summary>
	/// Replaces group n's lines with nine new spans. Unity's integer Random.Range excludes its
	/// maximum, so for lineIndex 0 the length is always 5 (totalLine 6), while for lineIndex 4 it
	/// falls between 5 and 16.
	/// </summary>
	private void BuildChallengeRandom(int n)
	{
		enemyChallenge[n].challengeLines = new chellengeN[9];
		int lineIndex = 0;
		while (lineIndex < enemyChallenge[n].challengeLines.Length)
		{
			enemyChallenge[n].challengeLines[lineIndex] = new chellengeN();
			enemyChallenge[n].name = "Level Challenge 0" + (n + 1);
			enemyChallenge[n].challengeLines[lineIndex].startLine = UnityEngine.Random.Range(2000, 3000);
			int lineLength = UnityEngine.Random.Range(0, 3 * lineIndex) + 5;
			enemyChallenge[n].challengeLines[lineIndex].endLine = enemyChallenge[n].challengeLines[lineIndex].startLine + lineLength;
			enemyChallenge[n].challengeLines[lineIndex].totalLine = lineLength + 1;
			lineIndex++;
		}
	}

	/// <summary>
	/// For each level 1..n whose "_gui_level_&lt;i&gt;" object exists, runs sub-levels 1..3. Each
	/// sub-level sets the current level and sub-level, refills castle health, unlocks the level,
	/// sets the wave to the total and, in mode 1, scores through "_StartLevelComplete". Finally it
	/// parses the challenge text. Levels with no object are skipped without a log.
	/// </summary>
	private IEnumerator PickTotalGemsLevels(int n, int mode)
	{
		GameObject lvlCom = null;
		if (mode == 1)
		{
			lvlCom = GameObject.Find("_StartLevelComplete");
		}
		int counterT = 0;
		lvlcc++;
		Debug.Log("Start Search");
		for (int i = 0; i < n; i++)
		{
			string lvlName = "_gui_level_" + (i + 1);
			GameObject getLevels = GameObject.Find(lvlName);
			if (getLevels)
			{
				for (int j = 0; j < 3; j++)
				{
					counterT++;
					OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel", (i + 1).ToString());
					OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel", (j + 1).ToString());
					OS_GameplayClass.Upgrade.TowerHealth.SetCastleHealthDic("CurrentCastleHealth", OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("TotalCastleHealth").ToString());
					getLevels.GetComponent<GameStarsManager>().UnlockLevel(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID, j + 1, false);
					yield return new WaitForSeconds(0.05f);
					OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave", OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves").ToString());
					if (mode == 1)
					{
						lvlCom.GetComponent<LevelCompleteManager>().ScoreCalculator();
						yield return new WaitForSeconds(0.05f);
					}
					// The bool cast on a Unity object is true only while the object exists, and
					// otherwise the plain challengeSpecialText string is parsed.
					if ((bool)OS_GameplayClass.Challenges.challengeText)
					{
						GetChallengeStrings(OS_GameplayClass.Challenges.challengeText.text);
					}
					else
					{
						GetChallengeStrings(OS_GameplayClass.Challenges.challengeSpecialText);
					}
					Debug.Log("Level " + (i + 1) + "-" + (j + 1));
					if (mode == 0)
					{
						yield return new WaitForEndOfFrame();
					}
				}
			}
		}
		// Each stored block is logged one frame apart.
		foreach (string st in storeChallenge)
		{
			if (st != null)
			{
				Debug.Log(st);
				yield return new WaitForEndOfFrame();
			}
		}
		Debug.Log("Enemnies Group : " + counterT);
		Debug.Log("Pick " + OS_ListScores.GetGlobalLvlScore() + " Gems on " + n + " Levels!");
		// Reloading the current scene ends the run and rebuilds all scene objects.
		Application.LoadLevel(Application.loadedLevel);
	}

	public string GetChallengeLines(int chlNum, int totalN, int start, int end)
	{
		System.IO.StringReader STReader2 = new System.IO.StringReader(storeChallenge[0]);
		string lineStr = STReader2.ReadLine();
		int lineMain = 0;
		string lstr = string.Empty;
		lstr = lstr + "///////////////////////////////////////// Special Challenge 0" + chlNum + "\n";
		lstr = lstr + "Groups Number = [" + totalN + "]\n";
		int ie;
		for (ie = 0; ie < end; ie++)
		{
			lineStr = STReader2.ReadLine();
			if (lineStr == null)
			{
				break;
			}
			lineMain++;
			if (lineMain >= start)
			{
				lstr = lstr + lineStr.ToString() + "\n";
			}
		}
		STReader2.Close();
		return lstr;
	}

	/// <summary>
	/// The expected text is a series of blocks: a discarded line, a "Groups Number = [k]" line, k
	/// group lines, and one separator line. The first pass counts at most 500 lines. Problems with
	/// enemy type, upgrade time or path are only logged as errors and never stop the parse.
	/// </summary>
	private void GetChallengeStrings(string strText)
	{
		strReader = new System.IO.StringReader(strText);
		string lineStr = string.Empty;
		int totalLinesNumber = 0;
		int f;
		for (f = 0; f < 500; f++)
		{
			lineStr = strReader.ReadLine();
			if (lineStr == null)
			{
				break;
			}
			totalLinesNumber++;
		}
		strReader.Close();
		strReader = new System.IO.StringReader(strText);
		// d counts blocks, not lines. The bound is the line count, but the loop really ends when
		// the separator read returns null.
		for (int d = 0; d < totalLinesNumber; d++)
		{
			// The first read skips the block's leading line, and the second read gets the group
			// count line.
			lineStr = strReader.ReadLine();
			lineStr = strReader.ReadLine();
			challengeNumber = GetLineInt(lineStr.ToString(), "Groups Number = [");
			challengeIDs = new challengeMode[challengeNumber + 1];
			chi++;
			storeChallenge[d] = storeChallenge[d] + "///////////////////////////////////////// Special Challenge 0" + chi + "\n";
			storeChallenge[d] = storeChallenge[d] + "Groups Number = [" + challengeNumber + "]\n";
			for (f = 0; f < challengeNumber; f++)
			{
				lineStr = strReader.ReadLine();
				storeChallenge[d] = storeChallenge[d] + lineStr.ToString() + "\n";
				challengeIDs[f] = new challengeMode();
				// GetLineIntTwo fields 1 to 5 are enemy type, group size, upgrade time, path and
				// upgrade value, in that order.
				challengeIDs[f].enemyTypeEx = OS_GameplayClass.Upgrade.GetLineIntTwo(lineStr.ToString(), 1);
				if (challengeIDs[f].enemyTypeEx < 1 || challengeIDs[f].enemyTypeEx > 24)
				{
					Debug.LogError("Enemy type is not found! ,enemy id: " + challengeIDs[f].enemyTypeEx + " line: " + d);
				}
				challengeIDs[f].totalEnemiesInGroup = OS_GameplayClass.Upgrade.GetLineIntTwo(lineStr.ToString(), 2);
				challengeIDs[f].upgradeTime = OS_GameplayClass.Upgrade.GetLineIntTwo(lineStr.ToString(), 3);
				// Upgrade times 9 and above 10 are logged, so 10 passes and negative values are
				// not flagged.
				if (challengeIDs[f].upgradeTime == 9 || challengeIDs[f].upgradeTime > 10)
				{
					Debug.LogError("Enemy upgrade time is not found! ,upgrade id: " + challengeIDs[f].upgradeTime + " line: " + d);
				}
				// Line length decides whether the optional fourth and fifth fields are read at
				// all.
				if (lineStr.Length > 6)
				{
					challengeIDs[f].pathID = OS_GameplayClass.Upgrade.GetLineIntTwo(lineStr.ToString(), 4);
					// Paths of 1 or below, or exactly 11, pass without a log, and every other
					// value is reported.
					if ((challengeIDs[f].pathID > 1 && challengeIDs[f].pathID < 11) || challengeIDs[f].pathID > 11)
					{
						Debug.LogError("Enemy path is not found! ,path id: " + challengeIDs[f].pathID + " line: " + d);
					}
					if (lineStr.Length > 8)
					{
						float upgradeValue = OS_GameplayClass.Upgrade.GetLineIntTwo(lineStr.ToString(), 5);
						// Only values above 1 receive the challenge HP bonus, and the result is
						// then clamped to zero or more.
						if (upgradeValue > 1f)
						{
							upgradeValue += OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.addEnemyHPOnChallenges;
						}
						challengeIDs[f].enemyUpgradeType = Mathf.Max(0f, upgradeValue);
					}
				}
			}
			// A null separator means the text has ended.
			lineStr = strReader.ReadLine();
			storeChallenge[d] = storeChallenge[d] + "\n";
			if (lineStr == null)
			{
				break;
			}
		}
		strReader.Close();
	}

	/// <summary>
	/// Removes every occurrence of mainStr, cuts the string at the first "]" and parses what is
	/// left. For example, "Groups Number = [7]" becomes "7]", which becomes "7", which gives 7. If
	/// there is no "]", IndexOf returns -1 and Remove throws.
	/// </summary>
	public int GetLineInt(string lnStr, string mainStr)
	{
		lnStr = lnStr.Replace(mainStr, string.Empty);
		int endIndex = lnStr.IndexOf("]", 0);
		lnStr = lnStr.Remove(endIndex);
		return int.Parse(lnStr.Substring(0, endIndex));
	}
}

public class CopyTextScript : MonoBehaviour
{
	public TextMesh copyText;

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		// Looks up the component again on every physics step, so the copy follows changes to its
		// own TextMesh.
		copyText.text = GetComponent<TextMesh>().text;
	}
}

/// <summary>
/// One day slot on the bonus board.
/// </summary>
[Serializable]
public class dBonus
{
	public string     name = string.Empty;
	public GameObject root;
	/// <summary>
	/// Turned on for every day the streak has reached.
	/// </summary>
	public GameObject checkBonus;
	public Texture    bonusIcon;
	public int        bonusType;
	public PersianTextFixed bonusTitle;
	/// <summary>
	/// Shown as the slot title, and collected when this slot is the current day.
	/// </summary>
	public int        gemsNumber = 15;
}

public class DailyBonus : MonoBehaviour
{
	public GameObject          rootBonus;
	public int                 daysCounter;
	public GameObject          earnpointTrans;
	public RuntimeAnimatorController animDaily;
	public RuntimeAnimatorController animDailyBox;
	public GameObject          collectRoot;
	public PersianTextFixed    collectText;
	public dBonus[]            dailyBonus;
	public dBonusTex[]         dailyBonusBoxTexture;
	public sfxMan_items        sfxManager;
	public GameObject          arenaDailyBonusAlarm;
	public string[]            dailyBTextNotiTitle;
	public string              dailyBTextNoti;
	/// <summary>
	/// Holds the server date string, or the sentinel "Error".
	/// </summary>
	private string             dateTimeNowCheck;
	/// <summary>
	/// Copied to MessageManager.allowMessageShow when the component is disabled.
	/// </summary>
	private bool               dailyB;
	public bool                restartData;
	/// <summary>
	/// Prefix for the saved keys _Date, _Days and _DaysActive.
	/// </summary>
	public string              dailyName = "_DailyBonus_Campaign";

	private void Start()
	{
		dailyB = true;
		// When the stored value is the literal string "null", the bonus is skipped and message
		// showing is switched off when the component is disabled.
		if (OS_GameplayClass.Upgrade.GameInfo.GetDispalyGameInfo("_MenuHelp12") == "null")
		{
			dailyB = false;
			base.gameObject.SetActive(false);
		}
		else
		{
			rootBonus.SetActive(false);
			// Both coroutines start in the same frame. DailyBonusCheck waits for the shared
			// request that GetDateFromServer starts before it reads the date.
			StartCoroutine(GetDateFromServer());
			StartCoroutine(DailyBonusCheck());
		}
	}

	private void OnDisable()
	{
		OS_ProcessorStatic.MessageManager.allowMessageShow = dailyB;
		rootBonus.SetActive(false);
	}

	private IEnumerator DailyBonusCheck()
	{
		// Yielding an object Unity doesn't recognise only waits one frame.
		yield return "http://game-server.example";
		yield return new WaitForSeconds(0.5f);
		yield return OS_OnlineClass.ServerUpdate.WWWUrlx;
		yield return new WaitForEndOfFrame();
		// The date comes from the shared ServerUpdate state, not from this class's own request
		// handler.
		dateTimeNowCheck = OS_OnlineClass.ServerUpdate.lastUpdateDateServerStr;
		yield return new WaitForSeconds(0.2f);
		if (dateTimeNowCheck == "Error")
		{
			rootBonus.SetActive(false);
			base.gameObject.SetActive(false);
		}
		else
		{
			string lastDateCheckArena = OS_GameplayClass.Upgrade.GameInfo.LoadString("_DailyBonus_Arena_Date", string.Empty);
			string getRemainingTime = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(lastDateCheckArena, 1), true);
			// The arena alarm turns on when the arena timer is empty or has ended.
			if (getRemainingTime == string.Empty || getRemainingTime == "EndTime")
			{
				if ((bool)arenaDailyBonusAlarm)
				{
					arenaDailyBonusAlarm.SetActive(true);
				}
			}
			Debug.Log("getRemainingTime: " + getRemainingTime);
			string lastDateCheck = OS_GameplayClass.Upgrade.GameInfo.LoadString(dailyName + "_Date", string.Empty);
			int checkTime = OS_GameplayClass.Upgrade.GameInfo.LoadNumber(dailyName + "_DaysActive", 0);
			// With no saved date, the current date is used and checkTime is cleared, so the bonus
			// is shown as day 1.
			if (lastDateCheck == string.Empty)
			{
				lastDateCheck = dateTimeNowCheck;
				checkTime = 0;
			}
			Debug.Log(dateTimeNowCheck + "   ,    " + lastDateCheck);
			float getHour = OS_OnlineClass.GetTotalHour(OS_OnlineClass.GetConvertDateStringToDateTime(dateTimeNowCheck), OS_OnlineClass.GetConvertDateStringToDateTime(lastDateCheck));
			Debug.Log(getHour + " , " + getHour * 60f * 60f);
			// The reminder is scheduled once per process through the static flag. Its delay is the
			// seconds left until 24 hours, with a minimum of 5. For example, getHour 20 gives
			// 86400 - 72000 = 14400 s, and getHour 30 gives 5 s.
			if (!OS_GameplayClass.dailyNotification)
			{
				OS_GameplayClass.dailyNotification = true;
				StopCoroutine("NotiUpdate");
				StartCoroutine(NotiUpdate(OS_GameplayClass.Upgrade.GameInfo.LoadNumber(dailyName + "_Days", 0) + 1, Mathf.Max(5, 86400 - (int)(getHour * 60f * 60f))));
			}
			// A gap of more than 47 hours resets the streak and re-dates it to now. A gap of more
			// than 24 hours keeps the streak but clears the claimed flag.
			if (getHour > 47f)
			{
				OS_GameplayClass.Upgrade.GameInfo.SaveNumber(dailyName + "_Days", 0);
				OS_GameplayClass.Upgrade.GameInfo.SaveString(dailyName + "_Date", dateTimeNowCheck);
				getHour = 0f;
				checkTime = 0;
			}
			else if (getHour > 24f)
			{
				checkTime = 0;
			}
			// Because of the previous step, this hides the screen only when today is already
			// claimed and getHour is at most 24.
			if (getHour < 25f && checkTime == 1)
			{
				rootBonus.SetActive(false);
				base.gameObject.SetActive(false);
				yield break;
			}
			Debug.Log(getHour + " , " + checkTime + " , " + dateTimeNowCheck + " , " + lastDateCheck);
			daysCounter = OS_GameplayClass.Upgrade.GameInfo.LoadNumber(dailyName + "_Days", 0);
			daysCounter++;
			// Day equals the saved days plus one, kept between 1 and 6, so a saved 6 stays at 6.
			daysCounter = Mathf.Clamp(daysCounter, 1, 6);
			rootBonus.SetActive(true);
			StopCoroutine("NotiUpdate");
			StartCoroutine(NotiUpdate(daysCounter, 86400));
			GameManager.reSaveToGoogle = true;
			if ((bool)sfxManager.select)
			{
				OS_GameplayClass.SFX_Manager.SFX_Destroy_Play(sfxManager.select);
			}
			int collectGems = 0;
			// Slots 0 to daysCounter-1 are checked, one per frame. collectGems ends as the last
			// reached slot's gemsNumber, not a sum; with daysCounter 3 it is
			// dailyBonus[2].gemsNumber.
			for (int i = 0; i < dailyBonus.Length; i++)
			{
				dailyBonus[i].bonusTitle.text = "+" + dailyBonus[i].gemsNumber;
				if ((bool)dailyBonus[i].bonusIcon)
				{
					dailyBonus[i].root.GetComponent<Renderer>().material.mainTexture = dailyBonus[i].bonusIcon;
				}
				if (i <= daysCounter - 1)
				{
					collectGems = dailyBonus[i].gemsNumber;
					dailyBonus[i].checkBonus.SetActive(true);
				}
				else
				{
					dailyBonus[i].checkBonus.SetActive(false);
				}
				yield return new WaitForEndOfFrame();
			}
			if ((bool)animDaily)
			{
				// Adds a new Animator to today's slot every time the board is shown.
				dailyBonus[daysCounter - 1].root.AddComponent<Animator>();
				dailyBonus[daysCounter - 1].root.GetComponent<Animator>().runtimeAnimatorController = animDaily;
			}
			// Passed through shared statics to DailyBonusBoxRun.
			OS_OnlineClass.ArenaMode.collectGemsNumber = collectGems;
			OS_OnlineClass.ArenaMode.dayNumber = daysCounter;
			// The claim is saved as soon as the board appears, before any box is picked, so a
			// relaunch within 24 hours hides it.
			OS_GameplayClass.Upgrade.GameInfo.SaveString(dailyName + "_Date", dateTimeNowCheck);
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber(dailyName + "_Days", daysCounter);
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber(dailyName + "_DaysActive", 1);
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_DailyBonusFailed", 1);
			if ((bool)OS_ListScores.mainShopGemsTrans)
			{
				OS_ListScores.mainShopGemsTrans.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Uses the profile number plus one as the notification id. Sending, cancelling and sending
	/// again leaves a single pending reminder for that profile.
	/// </summary>
	private IEnumerator NotiUpdate(int day, int maxTime)
	{
		if (day <= 0)
		{
			day = 1;
		}
		int proID = OS_GameplayClass.Upgrade.ProfileStatus.profileSelectionID + 1;
		LocalNotification.SendNotification(proID, maxTime, "Daily Bonus!", "Today was a bonus!", new Color32(byte.MaxValue, 68, 68, byte.MaxValue), true, false, false, "app_icon");
		yield return new WaitForEndOfFrame();
		LocalNotification.CancelNotification(proID);
		yield return new WaitForEndOfFrame();
		LocalNotification.SendNotification(proID, maxTime, "Daily Bonus!", "Today was a bonus!", new Color32(byte.MaxValue, 68, 68, byte.MaxValue), true, false, false, "app_icon");
	}

	public void DailyBonusBoxRun(int selectionBox)
	{
		if ((bool)dailyBonus[daysCounter - 1].bonusIcon)
		{
			earnpointTrans.GetComponent<Renderer>().material.mainTexture = dailyBonus[daysCounter - 1].bonusIcon;
		}
		// Days 1, 2 and 4 pay the fixed gems from the slot and skip the random box.
		if (daysCounter <= 2 || daysCounter == 4)
		{
			OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(OS_OnlineClass.ArenaMode.collectGemsNumber);
			collectText.text = "+" + OS_OnlineClass.ArenaMode.collectGemsNumber;
			collectRoot.SetActive(true);
			rootBonus.SetActive(false);
			return;
		}
		// The chosen box decides the texture and the bonusCollect x..y range that the amount is
		// drawn from.
		int boxIndex = OS_ListScores.getRandomRange(0, dailyBonusBoxTexture.Length - 1);
		Debug.Log("rndXX: " + boxIndex);
		int bonusAmount = OS_ListScores.getRandomRange((int)dailyBonusBoxTexture[boxIndex].bonusCollect.x, (int)dailyBonusBoxTexture[boxIndex].bonusCollect.y);
		earnpointTrans.GetComponent<Renderer>().material.mainTexture = dailyBonusBoxTexture[boxIndex].bonusTexture;
		// With eight boxes, for example, index 6 multiplies the roll by 500 (a roll of 2 gives
		// 1000) and index 7 multiplies it by 50.
		if (boxIndex == dailyBonusBoxTexture.Length - 2)
		{
			bonusAmount *= 500;
		}
		if (boxIndex >= dailyBonusBoxTexture.Length - 1)
		{
			bonusAmount *= 50;
		}
		collectText.text = "+" + bonusAmount;
		// Boxes 0 to 4 each add one tool and replace the gem count with a negative code for that
		// kind, yet the label still shows bonusAmount.
		if (boxIndex == 0)
		{
			OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("ExtraHealth", 1);
			OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
			OS_OnlineClass.ArenaMode.collectGemsNumber = -5;
		}
		if (boxIndex == 1)
		{
			OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalMeats", 1);
			OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
			OS_OnlineClass.ArenaMode.collectGemsNumber = -1;
		}
		if (boxIndex == 2)
		{
			OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalRainOfFire", 1);
			OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
			OS_OnlineClass.ArenaMode.collectGemsNumber = -3;
		}
		if (boxIndex == 3)
		{
			OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("ExtraHealth", 1);
			OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
			OS_OnlineClass.ArenaMode.collectGemsNumber = -5;
		}
		if (boxIndex == 4)
		{
			OS_GameplayClass.Upgrade.GameExtraTools.SetToolsDicAddInt("GlobalBomb", 1);
			OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
			OS_OnlineClass.ArenaMode.collectGemsNumber = -6;
		}
		if (boxIndex == 5)
		{
			// Box 5 grants bonusAmount as helicopter shooting instead of a single item.
			OS_GameplayClass.Upgrade.GameExtraTools.SetHelicopterShooting(bonusAmount);
			OS_GameplayClass.Upgrade.GameExtraTools.StoreAllExtraTools();
			OS_OnlineClass.ArenaMode.collectGemsNumber = -4;
		}
		// Only box indices 6 and above pay gems.
		if (boxIndex >= 6)
		{
			OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(bonusAmount);
			collectText.text = "+" + bonusAmount;
		}
		collectRoot.SetActive(true);
		rootBonus.SetActive(false);
	}

	/// <summary>
	/// Stores the response text on success, and otherwise the sentinel "Error" that DailyBonusCheck
	/// tests for.
	/// </summary>
	public IEnumerator ConnectingToServerProcessor(WWW WWWUrl)
	{
		yield return WWWUrl;
		if (WWWUrl.error == null)
		{
			Debug.Log(string.Empty + WWWUrl.text);
			dateTimeNowCheck = WWWUrl.text;
		}
		else
		{
			Debug.LogWarning("Error: " + WWWUrl.error);
			dateTimeNowCheck = "Error";
		}
	}

	/// <summary>
	/// Flags the shared updater and posts a form whose hash field comes from Md5Sum. The request
	/// goes to ServerUpdate's processor, and one frame later its date check starts.
	/// </summary>
	private IEnumerator GetDateFromServer()
	{
		OS_OnlineClass.ServerUpdate.startServerUpdate = true;
		yield return "http://game-server.example";
		string hostName = "http://game-server.example";
		string adrLinkUrl = hostName + "/battlefishtd/highscores/members/mbv2/getDateServer.php";
		WWWForm form = new WWWForm();
		string hash = OS_OnlineClass.Md5Sum(OS_OnlineClass.serverSecretKey);
		form.AddField("hash", hash);
		WWW WWWUrl = new WWW(adrLinkUrl, form);
		OS_OnlineClass.ServerUpdate.checkingTime = false;
		StartCoroutine(OS_OnlineClass.ServerUpdate.ConnectingToServerProcessor(WWWUrl));
		yield return new WaitForEndOfFrame();
		StartCoroutine(OS_OnlineClass.ServerUpdate.ChackingDateUpdate(false));
	}

	/// <summary>
	/// The "s" key or the inspector flag clears the saved date, days and claimed flag, so the next
	/// check treats the player as new.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown("s") || restartData)
		{
			restartData = false;
			OS_GameplayClass.Upgrade.GameInfo.SaveString(dailyName + "_Date", string.Empty);
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber(dailyName + "_Days", 0);
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber(dailyName + "_DaysActive", 0);
		}
	}
}
