/*
 * Drives a hunter-mode screen in two modes, a leaderboard (optionally a league) and a list of
 * hunter levels. Both are fed by one form POST. LuanchHunterMode resets shared state, starts
 * ConnectingToServerProcessor and then one loader coroutine. The loader polls
 * lastUpdateDateServerStr until the response lands and uses getDateTimeStepToStep to tell success
 * from failure. It then parses the line-based reply and builds rows one per frame. Update turns
 * the error state into a retry or a close, counts down the league timer, and refreshes the level
 * label when updateFX is set.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class HunterModeManager : MonoBehaviour
{
	/// <summary>
	/// Set by LoadHunterLevels after each row; Update copies OS_HunterGameMode.allHunterLevel into
	/// the label and clears it.
	/// </summary>
	public bool updateFX;

	/// <summary>
	/// True while a league board (serverID 2 or higher) is shown; it switches parsing, medal count,
	/// spacing and the timer in Update.
	/// </summary>
	public bool leaugeChallange;

	public Texture[] playerTrophy;

	public GameObject hunterRoot;

	public ScrollBarManager scrollOfLen;

	public GameObject menuRoot;

	public GameObject hunterItem;

	/// <summary>
	/// Rows of the level list, online hunters first and local ones after; kept between loads when
	/// the count is unchanged.
	/// </summary>
	private GameObject[] hunterItemClone;

	public TextMesh totalCups;

	public PersianTextFixed allHunterLevel;

	public GameObject playerMedals;

	public GameObject playerClass;

	public GameObject leaderboadrRoot;

	public GameObject leaugeInfoRoot;

	public TextMesh leaugeInfoTimer;

	public GameObject warningTimer;

	/// <summary>
	/// Read from the player's leaderboard line and sent back in the next request's troghyID field.
	/// </summary>
	private int trophyID;

	/// <summary>
	/// Set by ErrorInConnecting; Update then waits for the message to be answered.
	/// </summary>
	private bool errorInConnect;

	/// <summary>
	/// Gates the league timer in Update until leaugeManager has been filled by LoadLeaderboard.
	/// </summary>
	private bool finalLoaded;

	private int leaugeID;

	/// <summary>
	/// Latches the low-time warning so the animator and warning object are switched on once per
	/// load.
	/// </summary>
	private bool remainingHour;

	/// <summary>
	/// Raw server reply; the empty string means "still waiting", so it must be reset before each
	/// request.
	/// </summary>
	private string lastUpdateDateServerStr = string.Empty;

	/// <summary>
	/// Bonus line kept from LoadHunterLevels and consumed by SetAwardRank.
	/// </summary>
	private string leaugeAwardRank = string.Empty;

	private static WWW WWWUrl;

	/// <summary>
	/// Request state: 0 pending, 1 reply usable, 2 network or "Error" reply, 3 reply containing
	/// "error : 100".
	/// </summary>
	private int getDateTimeStepToStep;

	private GameObject[] otherPlayerClone;

	private GameObject[] playersMedalClone;

	/// <summary>
	/// Index 0 and 1 hold the two league descriptions, in the order of the reply's first two lines.
	/// </summary>
	private leaugeM[] leaugeManager;

	/// <summary>
	/// Count of locally generated hunters appended after the online ones; recomputed in OnEnable.
	/// </summary>
	public int offlineHunter = 3;

	private int allHunter = 10;

	private void OnDisable()
	{
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
	}

	/// <summary>
	/// Each enable clears old level rows and reloads the level list (serverID 1).
	/// </summary>
	public void OnEnable()
	{
		errorInConnect = false;
		int normalMode = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode");
		// The thresholds map progress to local hunter count: 3 or less gives 1, 5 to 10 gives 3,
		// above 10 gives 4; exactly 4 matches no branch and keeps the previous value.
		if (normalMode <= 3)
		{
			offlineHunter = 1;
		}
		if (normalMode > 4 && normalMode <= 10)
		{
			offlineHunter = 3;
		}
		if (normalMode > 10)
		{
			offlineHunter = 4;
		}
		if (hunterItemClone != null)
		{
			foreach (GameObject item in hunterItemClone)
			{
				UnityEngine.Object.Destroy(item);
			}
			hunterItemClone = null;
		}
		LuanchHunterMode(1);
		if (!OS_GameplayClass.gameTest)
		{
			MarketManager.BannerSupport(false, 0);
		}
	}

	private void Update()
	{
		// While an error message is up, a confirm re-runs OnEnable as a retry, and a dismissal
		// closes the hunter screen.
		if (errorInConnect)
		{
			if (OS_ProcessorStatic.MessageManager.msgTrue)
			{
				OS_ProcessorStatic.MessageManager.msgTrue = false;
				OS_ProcessorStatic.MessageManager.msgActive = false;
				errorInConnect = false;
				OnEnable();
				return;
			}
			if (!OS_ProcessorStatic.MessageManager.msgActive)
			{
				errorInConnect = false;
				hunterRoot.SetActive(false);
			}
		}
		else if (getDateTimeStepToStep == 3 && !OS_ProcessorStatic.MessageManager.msgTrue && !OS_ProcessorStatic.MessageManager.msgActive)
		{
			getDateTimeStepToStep = 0;
			hunterRoot.SetActive(false);
		}
		if (leaugeChallange && finalLoaded)
		{
			// Recomputed every frame against the selected league's award time so the countdown
			// text stays live.
			timerValue totalServerTimerForUpgradesAlarm = OS_OnlineClass.GetTotalServerTimerForUpgradesAlarm(leaugeManager[leaugeID].timerToAward, true);
			leaugeInfoTimer.text = totalServerTimerForUpgradesAlarm.timer;
			if (totalServerTimerForUpgradesAlarm.loaded)
			{
				// Once the timer's remainingHour drops under 14400, the warning starts; the latch
				// stops it from being re-triggered each frame.
				if (totalServerTimerForUpgradesAlarm.remainingHour < 14400 && totalServerTimerForUpgradesAlarm.loaded && !remainingHour)
				{
					remainingHour = true;
					leaugeInfoTimer.gameObject.GetComponent<Animator>().enabled = true;
					warningTimer.SetActive(true);
				}
			}
		}
		if (updateFX)
		{
			allHunterLevel.text = "+" + OS_HunterGameMode.allHunterLevel;
			updateFX = false;
		}
	}

	/// <summary>
	/// Logs the progress value and four text entries, shows message 49/51, and returns false
	/// whatever the progress is.
	/// </summary>
	public bool GetHunterModeUnlock()
	{
		bool result = false;
		int normalMode = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode");
		Debug.Log("normalMode: " + normalMode);
		Debug.Log(OS_GameplayClass.LanguagesTextAssets2.GetText(49));
		Debug.Log(OS_GameplayClass.LanguagesTextAssets2.GetText(50));
		Debug.Log(OS_GameplayClass.LanguagesTextAssets2.GetText(51));
		Debug.Log(OS_GameplayClass.LanguagesTextAssets2.GetText(52));
		OS_ProcessorStatic.MessageManager.ShowMessage(1, OS_GameplayClass.LanguagesTextAssets2.GetText(49), OS_GameplayClass.LanguagesTextAssets2.GetText(51), 0);
		return false;
	}

	/// <summary>
	/// A reply with "error : 100" shows the server's own text with the marker stripped; any other
	/// failure shows the generic texts 53/54.
	/// </summary>
	private void ErrorInConnecting()
	{
		errorInConnect = true;
		if (lastUpdateDateServerStr.Contains("error : 100"))
		{
			OS_ProcessorStatic.MessageManager.ShowMessage(1, OS_GameplayClass.LanguagesTextAssets2.GetText(52), lastUpdateDateServerStr.Replace("error : 100", string.Empty), 0);
		}
		else
		{
			OS_ProcessorStatic.MessageManager.ShowMessage(2, OS_GameplayClass.LanguagesTextAssets2.GetText(53), OS_GameplayClass.LanguagesTextAssets2.GetText(54), 0);
		}
	}

	/// <summary>
	/// serverID 0 is the plain leaderboard and 1 the level list; 2 selects league 0 and any higher
	/// value selects league 1.
	/// </summary>
	public void LuanchHunterMode(int serverID)
	{
		if (serverID >= 2)
		{
			leaugeChallange = true;
			if (serverID == 2)
			{
				leaugeID = 0;
			}
			else
			{
				leaugeID = 1;
			}
		}
		else
		{
			leaugeChallange = false;
		}
		// Cancelling earlier coroutines keeps an older loader from consuming the new reply.
		StopAllCoroutines();
		leaderboadrRoot.SetActive(false);
		menuRoot.SetActive(false);
		scrollOfLen.startEndVector.y = 0f;
		WWWUrl = null;
		// Must be emptied before the request so the loaders wait for this reply rather than a
		// stale one.
		lastUpdateDateServerStr = string.Empty;
		getDateTimeStepToStep = 0;
		Debug.Log("Start..." + serverID);
		string url = "http://game-server.example/battlefishtd/highscores/members/mbv2/hunterMode.php";
		WWWForm form = new WWWForm();
		form.AddField("playerID", "#-1#");
		form.AddField("plyname", OS_GameplayClass.Upgrade.ProfileStatus.profileSelection);
		form.AddField("highscore", "#" + OS_HunterGameMode.totalCups + "#");
		form.AddField("troghyID", "#" + trophyID + "#");
		form.AddField("hash", OS_ProcessorStatic.getHashServer);
		form.AddField("udevice", OS_ProcessorStatic.getDeviceUniHashOld);
		form.AddField("gameVersion", OS_ProcessorStatic.GameVersion);
		form.AddField("serverID", serverID);
		WWWUrl = new WWW(url, form);
		StopCoroutine("ConnectingToServerProcessor");
		StartCoroutine(ConnectingToServerProcessor(WWWUrl));
		if (serverID == 0 || serverID >= 2)
		{
			StartCoroutine(LoadLeaderboard());
		}
		else
		{
			StartCoroutine(LoadHunterLevels());
		}
	}

	/// <summary>
	/// Always leaves a non-empty reply string and a step code on completion (given a non-empty
	/// body); the loaders branch only on the step code.
	/// </summary>
	public IEnumerator ConnectingToServerProcessor(WWW WWWUrl)
	{
		getDateTimeStepToStep = 0;
		yield return WWWUrl;
		if (WWWUrl.error == null)
		{
			Debug.Log(string.Empty + WWWUrl.text);
			if (WWWUrl.text != "Error")
			{
				lastUpdateDateServerStr = WWWUrl.text;
				getDateTimeStepToStep = 1;
				// A readable reply can still be a server-side error, marked by this substring.
				if (lastUpdateDateServerStr.Contains("error : 100"))
				{
					getDateTimeStepToStep = 3;
				}
			}
			else
			{
				lastUpdateDateServerStr = "Error";
				getDateTimeStepToStep = 2;
			}
		}
		else
		{
			Debug.LogWarning("Error: " + WWWUrl.error);
			lastUpdateDateServerStr = "Error";
			getDateTimeStepToStep = 2;
		}
	}

	/// <summary>
	/// Expected reply: in league mode two league lines, then one ignored line; otherwise three
	/// ignored lines. Next comes the player's own line, then one line per ranked player. Fields
	/// inside a line are separated by "|||".
	/// </summary>
	private IEnumerator LoadLeaderboard()
	{
		finalLoaded = false;
		remainingHour = false;
		leaugeInfoTimer.gameObject.GetComponent<Animator>().enabled = false;
		leaugeInfoTimer.color = Color.white;
		warningTimer.SetActive(false);
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
		leaugeInfoRoot.SetActive(leaugeChallange);
		// Polled each frame; ConnectingToServerProcessor fills the string when the request
		// finishes.
		while (lastUpdateDateServerStr == string.Empty)
		{
			yield return new WaitForEndOfFrame();
		}
		if (getDateTimeStepToStep != 1)
		{
			ErrorInConnecting();
			yield break;
		}
		Debug.Log("Start List...");
		StringReader strReader = new StringReader(lastUpdateDateServerStr);
		if (leaugeChallange)
		{
			leaugeManager = new leaugeM[2];
			// GetLeaugeInfo throws on a missing or malformed line, which ends the coroutine with
			// the loading bar still shown.
			leaugeManager[0] = GetLeaugeInfo(strReader.ReadLine());
			leaugeManager[1] = GetLeaugeInfo(strReader.ReadLine());
			strReader.ReadLine();
		}
		else
		{
			strReader.ReadLine();
			strReader.ReadLine();
			strReader.ReadLine();
		}
		string oneLine = strReader.ReadLine();
		oneLine = oneLine.Replace("|||", "\n");
		StringReader strReaderX = new StringReader(oneLine);
		Debug.Log(oneLine);
		playerRankValue playerValue;
		playerValue = default(playerRankValue);
		// The player's line gives rank, id, name, score, trophy id and the number of listed
		// players.
		playerValue.rank = int.Parse(strReaderX.ReadLine());
		playerValue.id = int.Parse(strReaderX.ReadLine());
		playerValue.name = strReaderX.ReadLine();
		playerValue.score = int.Parse(strReaderX.ReadLine());
		trophyID = int.Parse(strReaderX.ReadLine());
		// One extra slot is reserved at the bottom for the player's own row when they rank outside
		// the list.
		int trophyLen = int.Parse(strReaderX.ReadLine()) + 1;
		playerRankValue otherPlayerValue;
		otherPlayerValue = default(playerRankValue);
		int idx = 0;
		int idx2 = 0;
		int rankID = 0;
		// Row objects are reused when the size matches, so only their contents and positions are
		// rewritten.
		if (otherPlayerClone == null || otherPlayerClone.Length != trophyLen)
		{
			if (otherPlayerClone != null)
			{
				foreach (GameObject item in otherPlayerClone)
				{
					if (item != null)
					{
						UnityEngine.Object.Destroy(item);
					}
				}
			}
			otherPlayerClone = new GameObject[trophyLen];
		}
		if (playersMedalClone == null)
		{
			playersMedalClone = new GameObject[7];
		}
		// Starts at 1, so the medal in slot 0 survives and is reused by the null check below.
		for (int j = 1; j < playersMedalClone.Length; j++)
		{
			if (playersMedalClone[j] != null)
			{
				UnityEngine.Object.Destroy(playersMedalClone[j]);
			}
		}
		bool medalsDone = false;
		int i = 1;
		float extraSpace = 0f;
		int leaugeAward = 0;
		while (i <= otherPlayerClone.Length)
		{
			int ix = i - 1;
			otherPlayerValue = default(playerRankValue);
			rankID++;
			otherPlayerValue.id = -1;
			otherPlayerValue.name = "-";
			otherPlayerValue.score = 0;
			// Missing lines leave the placeholder id -1, name "-" and score 0, so short replies
			// still fill every slot.
			oneLine = strReader.ReadLine();
			if (oneLine != null)
			{
				oneLine = oneLine.Replace("|||", "\n");
				strReaderX = new StringReader(oneLine);
				otherPlayerValue.rank = int.Parse(strReaderX.ReadLine());
				otherPlayerValue.id = int.Parse(strReaderX.ReadLine());
				otherPlayerValue.name = strReaderX.ReadLine();
				otherPlayerValue.score = int.Parse(strReaderX.ReadLine());
				// A non-positive score is shown with the fixed placeholder name instead of the
				// server's name.
				if (otherPlayerValue.score <= 0)
				{
					otherPlayerValue.name = "خالی";
				}
			}
			if (leaugeChallange)
			{
				extraSpace = 3.5f;
			}
			int conX = 0;
			if (leaugeChallange)
			{
				conX = 2;
			}
			// Inserts a medal separator before certain ranks, with idx counting separators placed.
			// Normal mode (conX 0), 21 slots: the band limit is max(10, 21/2.5)=10, so separators
			// come at ranks 1, 4 and 11, and rank 21 triggers a fourth. League mode (conX 2) puts
			// one before each of ranks 1 to 3, then uses the same band rule.
			if ((i >= 1 && i < 4 && idx <= conX) || (i >= 4 && i < (int)Mathf.Max(10f, trophyLen / 2.5f) + 1 && idx == conX + 1) || (i >= (int)Mathf.Max(10f, trophyLen / 2.5f) + 1 && idx == conX + 2) || (i == trophyLen && idx == conX + 3))
			{
				idx++;
				if (leaugeChallange)
				{
					// In league mode the top three separators share trophy index 0; later ones
					// step through 1 and 2, so idx2 runs 1,1,1,2,3.
					if (idx <= 1 || idx > 3)
					{
						idx2++;
					}
					// The sixth award slot is never filled by GetLeaugeInfo, so the final trigger
					// reads 0.
					leaugeAward = leaugeManager[leaugeID].leaugeAward[idx - 1];
				}
				else
				{
					idx2 = idx;
				}
				// The last trigger only marks the end; idx is pulled back so later offsets and the
				// scroll extent use the real separator count.
				if (idx > conX + 3)
				{
					idx = conX + 3;
					medalsDone = true;
				}
				rankID = 1;
				if (!medalsDone)
				{
					if (playersMedalClone[idx - 1] == null)
					{
						playersMedalClone[idx - 1] = UnityEngine.Object.Instantiate(playerMedals);
					}
					int trID = Mathf.Max(0, idx2 - 1);
					playersMedalClone[idx - 1].GetComponent<LeaderClass>().OnMedals(trID, trID, playerTrophy[trID], leaugeAward);
					playersMedalClone[idx - 1].transform.parent = leaderboadrRoot.transform;
					playersMedalClone[idx - 1].transform.localScale = new Vector3(1f, 1f, 1f);
					// Placed one slot above the current row: the row sits at 5-2*ix-2*idx, and the
					// medal uses idx-1.
					playersMedalClone[idx - 1].transform.localPosition = new Vector3(-1.25f, (float)(5 - 2 * ix) - 2f * (float)(idx - 1) - extraSpace, 0f);
					playersMedalClone[idx - 1].SetActive(true);
				}
			}
			otherPlayerValue.rank = i;
			if (otherPlayerClone[ix] == null)
			{
				otherPlayerClone[ix] = UnityEngine.Object.Instantiate(playerClass);
			}
			otherPlayerClone[ix].GetComponent<LeaderClass>().SetPlayerClass(otherPlayerValue);
			otherPlayerClone[ix].transform.parent = leaderboadrRoot.transform;
			// Each separator already placed shifts this row down by 2 units; league mode adds a
			// fixed 3.5 for the info panel.
			otherPlayerClone[ix].transform.localPosition = new Vector3(0f, (float)(5 - 2 * ix) - 2f * (float)idx - extraSpace, 0f);
			otherPlayerClone[ix].SetActive(true);
			// Highlights the player's own row; in league mode only when the player has a positive
			// score.
			if (playerValue.id == otherPlayerValue.id)
			{
				Debug.Log(playerValue.rank.ToString() + " , " + otherPlayerValue.id);
				if (leaugeChallange)
				{
					if (playerValue.score > 0)
					{
						otherPlayerClone[ix].GetComponent<LeaderClass>().AddShadow();
					}
				}
				else
				{
					otherPlayerClone[ix].GetComponent<LeaderClass>().AddShadow();
				}
			}
			// One row per frame keeps the build from stalling a single frame.
			yield return new WaitForEndOfFrame();
			i++;
		}
		// A rank at or beyond the reserved slot replaces the last row with the player's own entry.
		// Otherwise that slot is hidden and the scroll range is one row (2 units) shorter.
		// Example: 21 slots, idx 3, no league gives 38 when shown and 36 when hidden.
		if (playerValue.rank >= trophyLen)
		{
			otherPlayerClone[trophyLen - 1].SetActive(true);
			otherPlayerClone[trophyLen - 1].GetComponent<LeaderClass>().SetPlayerClass(playerValue);
			otherPlayerClone[trophyLen - 1].GetComponent<LeaderClass>().AddShadow();
			scrollOfLen.startEndVector.y = (float)(2 * (trophyLen - 5)) + 2f * (float)idx + extraSpace;
		}
		else
		{
			Debug.Log(trophyLen);
			otherPlayerClone[trophyLen - 1].SetActive(false);
			scrollOfLen.startEndVector.y = (float)(2 * (trophyLen - 6)) + 2f * (float)idx + extraSpace;
		}
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
		leaderboadrRoot.SetActive(true);
		finalLoaded = true;
		// Uses whatever bonus line LoadHunterLevels stored last; this loader does not read one.
		SetAwardRank();
	}

	/// <summary>
	/// Takes a line of the form "UpdateLeauge: a|b|c|d|e|date". The five numbers fill award slots 0
	/// to 4 and the date becomes timerToAward; slot 5 stays 0.
	/// </summary>
	private leaugeM GetLeaugeInfo(string strLeauge)
	{
		strLeauge = strLeauge.Replace("UpdateLeauge: ", string.Empty);
		strLeauge = strLeauge.Replace("|", "\n");
		StringReader stringReader = new StringReader(strLeauge);
		string text = string.Empty;
		leaugeM result = new leaugeM();
		result.leaugeAward = new int[6];
		text = stringReader.ReadLine();
		result.leaugeAward[0] = int.Parse(text);
		text = stringReader.ReadLine();
		result.leaugeAward[1] = int.Parse(text);
		text = stringReader.ReadLine();
		result.leaugeAward[2] = int.Parse(text);
		text = stringReader.ReadLine();
		result.leaugeAward[3] = int.Parse(text);
		text = stringReader.ReadLine();
		result.leaugeAward[4] = int.Parse(text);
		text = stringReader.ReadLine();
		result.timerToAward = OS_OnlineClass.GetConvertDateStringToDateTime(text);
		return result;
	}

	/// <summary>
	/// The bonus line holds "HunterBonus: daily|weekly" as 1-based ranks into league 0 and league
	/// 1. Replacing the "|" consumes the marker, so a second call on the same string grants
	/// nothing. Ranks must not exceed 6, the award array length.
	/// </summary>
	private void SetAwardRank()
	{
		leaugeAwardRank = leaugeAwardRank.Replace("HunterBonus: ", string.Empty);
		if (leaugeAwardRank.Contains("|"))
		{
			leaugeAwardRank = leaugeAwardRank.Replace("|", "\n");
			Debug.Log("leaugeAwardRank: " + leaugeAwardRank);
			StringReader stringReader = new StringReader(leaugeAwardRank);
			int dailyRank = int.Parse(stringReader.ReadLine());
			int weeklyRank = int.Parse(stringReader.ReadLine());
			if (dailyRank > 0 || weeklyRank > 0)
			{
				int dailyAward = 0;
				if (dailyRank > 0)
				{
					dailyAward = leaugeManager[0].leaugeAward[dailyRank - 1];
				}
				int weeklyAward = 0;
				if (weeklyRank > 0)
				{
					weeklyAward = leaugeManager[1].leaugeAward[weeklyRank - 1];
				}
				// Red gems get the summed award and blue gems its integer sixtieth: daily rank 2
				// worth 300 plus no weekly rank gives +300 and +5.
				int totalAward = dailyAward + weeklyAward;
				string[] awardTexts = new string[2]
				{
					"+" + totalAward,
					"+" + totalAward / 60
				};
				OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(totalAward);
				OS_OnlineClass.ArenaMode.BlueGemsEntry(totalAward / 60);
				// Three exclusive cases pick the message: daily only, both, or weekly only.
				if (dailyRank > 0 && weeklyRank <= 0)
				{
					OS_ProcessorStatic.MessageManager.ShowMessage(1, "لیگ روزانه", "جوایزه نفرات برتر لیگ روزانه معرفی شدند|||تلاشت را بیشتر کن تا جایزه لیگ هفته |||را از آن خود کنی", GameManager.gManager.gemsTexture, awardTexts, 0);
				}
				if (dailyRank > 0 && weeklyRank > 0)
				{
					OS_ProcessorStatic.MessageManager.ShowMessage(1, "لیگ هفتگی", "آفرین |||جوایزه نفرات برتر لیگ روزانه و هفتگی", GameManager.gManager.gemsTexture, awardTexts, 0);
				}
				if (dailyRank <= 0 && weeklyRank > 0)
				{
					OS_ProcessorStatic.MessageManager.ShowMessage(1, "لیگ هفتگی", "آفرین |||جوایزه نفرات برتر لیگ هفتگی", GameManager.gManager.gemsTexture, awardTexts, 0);
				}
			}
		}
	}

	/// <summary>
	/// Expected reply: two league lines, the bonus line, the server update date, then "New Hunter:
	/// Total: N", then N online hunter lines. N online rows come first, followed by offlineHunter
	/// locally generated ones.
	/// </summary>
	private IEnumerator LoadHunterLevels()
	{
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(true);
		while (lastUpdateDateServerStr == string.Empty)
		{
			yield return new WaitForEndOfFrame();
		}
		if (getDateTimeStepToStep != 1)
		{
			ErrorInConnecting();
			yield break;
		}
		OS_ProcessorStatic.MessageManager.LoadingMessageBar(false);
		Debug.Log("Start List...");
		StringReader strReader = new StringReader(lastUpdateDateServerStr);
		leaugeManager = new leaugeM[2];
		leaugeManager[0] = GetLeaugeInfo(strReader.ReadLine());
		leaugeManager[1] = GetLeaugeInfo(strReader.ReadLine());
		// Kept for SetAwardRank, which runs after all rows are built.
		leaugeAwardRank = strReader.ReadLine();
		string oneLine = strReader.ReadLine();
		OS_OnlineClass.ServerUpdate.lastUpdateDateServerStr = oneLine;
		OS_OnlineClass.ServerUpdate.lastUpdateDateServer = OS_OnlineClass.GetConvertDateStringToDateTime(OS_OnlineClass.ServerUpdate.lastUpdateDateServerStr);
		// Hands the server date to OS_OnlineClass, which is flagged to start its update handling.
		OS_OnlineClass.ServerUpdate.startServerUpdate = true;
		oneLine = strReader.ReadLine();
		oneLine = oneLine.Replace("New Hunter: ", string.Empty);
		oneLine = oneLine.Replace("|", "\n");
		StringReader strReaderX = new StringReader(oneLine);
		Debug.Log(oneLine);
		// allHunter counts online plus local rows; allHunter2 is the index where local rows begin.
		allHunter = int.Parse(strReaderX.ReadLine().ToString().Replace("Total: ", string.Empty)) + offlineHunter;
		int allHunter2 = allHunter - offlineHunter;
		if (hunterItemClone == null || hunterItemClone.Length != allHunter)
		{
			if (hunterItemClone != null)
			{
				foreach (GameObject item in hunterItemClone)
				{
					if (item != null)
					{
						UnityEngine.Object.Destroy(item);
					}
				}
			}
			hunterItemClone = new GameObject[allHunter];
		}
		hunterItem.SetActive(false);
		hunterValue newH;
		newH = default(hunterValue);
		HunterModeItems hunterMI = null;
		newMapHunter newMapHunter;
		newMapHunter = default(newMapHunter);
		// Difficulty is carried across local rows: each row subtracts 1 first, so a start of 5
		// yields 4, 3, 2.
		newMapHunter.defficultyLevel = OS_ListScores.getRandomRange(2, 8);
		newMapHunter.id = 0;
		int i = 0;
		while (i < allHunter)
		{
			// Local rows number their ids from 1 upward through newMapHunter.id.
			if (i >= allHunter2)
			{
				newMapHunter.id++;
				hunterStore hunterStore = OS_HunterGameMode.GetHunterStore(newMapHunter.id, false, false);
				if (hunterStore.shieldTimer != string.Empty && hunterStore.shieldTimer != null)
				{
					newH.attackTimer = OS_OnlineClass.GetConvertDateStringToDateTime(hunterStore.shieldTimer);
					int remainingHour = OS_OnlineClass.GetTotalServerTimerForUpgradesAlarm(newH.attackTimer, true).remainingHour;
					Debug.Log("atTimer.remainingHour: " + remainingHour);
					// An expired shield timer triggers another GetHunterStore call with its last
					// flag set.
					if (remainingHour <= 0)
					{
						OS_HunterGameMode.GetHunterStore(newMapHunter.id, false, true);
						Debug.LogWarning("xxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
					}
				}
				int normalMode = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode");
				// Map ranges widen with progress and are assigned per local slot. Slots a tier
				// does not list keep the previous slot's map, because newMapHunter is reused.
				if (normalMode <= 3)
				{
					newMapHunter.customizeMap = OS_ListScores.getRandomRange(1, 3);
				}
				if (normalMode >= 4 && normalMode <= 6)
				{
					if (i == allHunter2)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(1, 4);
					}
					if (i == allHunter2 + 1)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(5, 6);
					}
				}
				if (normalMode >= 7 && normalMode <= 10)
				{
					if (i == allHunter2)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(1, 6);
					}
					if (i == allHunter2 + 1)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(7, 10);
					}
				}
				if (normalMode >= 11 && normalMode <= 14)
				{
					if (i == allHunter2)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(1, 6);
					}
					if (i == allHunter2 + 1)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(7, 11);
					}
					if (i == allHunter2 + 2)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(12, 14);
					}
				}
				if (normalMode >= 15 && normalMode <= 20)
				{
					if (i == allHunter2)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(1, 8);
					}
					if (i == allHunter2 + 1)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(9, 15);
					}
					if (i == allHunter2 + 2)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(16, 20);
					}
				}
				if (normalMode >= 21)
				{
					if (i == allHunter2)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(1, 10);
					}
					if (i == allHunter2 + 1)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(11, 18);
					}
					if (i == allHunter2 + 2)
					{
						newMapHunter.customizeMap = OS_ListScores.getRandomRange(19, 25);
					}
				}
				if (hunterItemClone[i] == null)
				{
					hunterItemClone[i] = UnityEngine.Object.Instantiate(hunterItem);
				}
				hunterItemClone[i].name = "MyHunterLevel_" + OS_GameplayClass.Upgrade.GetNumberOnString(i);
				hunterItemClone[i].transform.parent = menuRoot.transform;
				hunterItemClone[i].transform.localPosition = new Vector3(0f, (float)(4 - i * 5), 0f);
				hunterMI = hunterItemClone[i].GetComponent<HunterModeItems>();
				newMapHunter.defficultyLevel -= 1f;
				// A difficulty at or below zero is raised to 0.9 before generation.
				if (newMapHunter.defficultyLevel <= 0f)
				{
					newMapHunter.defficultyLevel = 0.9f;
				}
				newH = OS_HunterGameMode.GetNewHunter(newMapHunter);
				// A generated hunter with an empty unique id is regenerated once.
				if (newH.hunterUniID == string.Empty)
				{
					newH = OS_HunterGameMode.GetNewHunter(newMapHunter);
				}
				newH.id = newMapHunter.id;
				// After generation a low difficulty is rerolled, so the next local row starts from
				// a fresh value.
				if (newMapHunter.defficultyLevel <= 1f)
				{
					newMapHunter.defficultyLevel = OS_ListScores.getRandomRange(2, 9);
				}
			}
			else
			{
				// An online line holds difficulty, then the map and level fields, three floats,
				// coin number, max level and attack time, separated by "|".
				oneLine = strReader.ReadLine();
				oneLine = oneLine.Replace("New Hunter: ", string.Empty);
				oneLine = oneLine.Replace("|", "\n");
				strReaderX = new StringReader(oneLine);
				string gOnce = strReaderX.ReadLine();
				// An empty line ends the load early, leaving later rows unbuilt and SetAwardRank
				// uncalled.
				if (gOnce == null)
				{
					yield break;
				}
				newMapHunter.defficultyLevel = 2f;
				int icx = 0;
				// A non-numeric difficulty keeps the default 2.
				if (int.TryParse(gOnce, out icx))
				{
					newMapHunter.defficultyLevel = int.Parse(gOnce);
				}
				if (hunterItemClone[i] == null)
				{
					hunterItemClone[i] = UnityEngine.Object.Instantiate(hunterItem);
				}
				hunterItemClone[i].name = "OnlineHunterLevel_" + OS_GameplayClass.Upgrade.GetNumberOnString(i);
				hunterItemClone[i].transform.parent = menuRoot.transform;
				hunterItemClone[i].transform.localPosition = new Vector3(0f, (float)(4 - i * 5), 0f);
				hunterMI = hunterItemClone[i].GetComponent<HunterModeItems>();
				newH.newMapEnabled = false;
				newH.id = i + 1;
				newH.levelMode = 2;
				newH.mapNumber = strReaderX.ReadLine().ToString();
				newH.levelNumber = strReaderX.ReadLine().ToString();
				newH.hunterLevelsCode.maxLen = int.Parse(strReaderX.ReadLine().ToString());
				newH.hunterLevelsCode.mainEnemiesChallangeServer = strReaderX.ReadLine().ToString();
				newH.subLevelNumber = strReaderX.ReadLine().ToString();
				newH.rndCoinCollect = float.Parse(strReaderX.ReadLine().ToString());
				newH.rndEnemyHP = float.Parse(strReaderX.ReadLine().ToString());
				newH.rndEnemyHPWave = float.Parse(strReaderX.ReadLine().ToString());
				newH.rndCoinNumber = strReaderX.ReadLine().ToString();
				newH.maxHunterLevel = int.Parse(strReaderX.ReadLine().ToString());
				newH.attackTimer = OS_OnlineClass.GetConvertDateStringToDateTime(strReaderX.ReadLine().ToString());
				newH.timerEnabled = true;
				// The unique id joins the parsed fields with "|", so the same server level always
				// gives the same id.
				newH.hunterUniID = string.Concat(newH.mapNumber, "|", newH.levelNumber, "|", newH.hunterLevelsCode.maxLen, "|", newH.hunterLevelsCode.mainEnemiesChallangeServer, "|", newH.subLevelNumber, "|", newH.rndCoinCollect, "|", newH.rndEnemyHP, "|", newH.rndEnemyHPWave, "|", newH.rndCoinNumber);
				// Online hunters are stored at slot 50 plus their 1-based id (row 0 uses 51). A
				// new id is stored only when progress has reached its map number.
				if (!OS_HunterGameMode.GetExistHunterUniID(50 + newH.id, newH.hunterUniID))
				{
					int normalMode = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode");
					if (normalMode >= int.Parse(newH.mapNumber))
					{
						newH.newMapEnabled = true;
						hunterStore hStore = default(hunterStore);
						hStore = OS_HunterGameMode.SetHunterStore(50 + newH.id, 0, 0, 0, 0, -1, string.Empty, newH.hunterUniID);
						newH.starsCollect = hStore.starsNumber.ToString();
					}
				}
				newH.starsCollect = OS_HunterGameMode.LoadNewHunter(newH.id, true).starsCollect;
			}
			newH.levelMode = 2;
			newH = OS_HunterGameMode.BuildNewHunter(newH);
			hunterMI.ShowLevelHunter(newH);
			hunterItemClone[i].SetActive(true);
			// The scroll range grows by 5 per row, matching the 5-unit spacing of rows at y = 4 -
			// 5i.
			scrollOfLen.startEndVector.y = 5 * (i - 1) - 3;
			menuRoot.SetActive(true);
			OS_HunterGameMode.allHunterLevel = hunterItemClone.Length;
			updateFX = true;
			yield return new WaitForEndOfFrame();
			i++;
		}
		totalCups.text = OS_HunterGameMode.totalCups.ToString();
		SetAwardRank();
	}
}
