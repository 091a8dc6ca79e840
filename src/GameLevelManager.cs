/*
 * Sets up a level at startup. Awake starts a coroutine that waits for the language text assets,
 * then writes the inspector settings into static gameplay state: enemy HP factors, coin percent,
 * gem requirements, total waves, and which towers and powers are enabled. GetChallangeText can
 * supply challenge text from outside. Its flag makes StartOnTime swap in specialChallengeStore
 * only if it is set before Awake, because that check runs before the first yield. Later calls
 * still change wavesCounter and the text that GetChallengeStrings reads. When a special challenge
 * object is present, GetChallengeStrings parses a per-wave plan, loads sub-level text assets from
 * ChallengeBuilder, and joins the chosen wave blocks into storeChallenge, which becomes
 * challengeSpecialText.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

using UnityEngine.UI;

public class GameLevelManager : MonoBehaviour 
{
	/// <summary>
	/// Sets the number of waves. It also sizes the per-wave arrays in GetChallengeStrings and sets
	/// how many plan lines are parsed.
	/// </summary>
	public int wavesCounter = 4;
	/// <summary>
	/// Also passed to StaticGlobalLvlScore. In generated challenges it sets levelNumber as
	/// coinNumber / 40, so 280 gives 7.
	/// </summary>
	public int coinNumber = 280;


	public float collectCoinsPercent = 1;

	public float addEnemyHPOnChallenges = 0.1f;

	public float globalFactorEnemyHP = 1f;
	public bool globalFactorEnemyHPEasyFirstLevel = false;
	/// <summary>
	/// Given as a percentage and divided by 100 when stored, so 10 becomes 0.1.
	/// </summary>
	public float globalEnemiesHPAnyWavePercent = 0;

	/// <summary>
	/// Raised to at least 3 when stored.
	/// </summary>
	public float highscoreMaxTimerNumber = 3;

	public bool bossExtraHealthSupport = true;

	public TextAsset challengeText;
	public GameObject specialChallenge;
	public GameObject specialChallengeStore;
	public towersSu towersSupportManager;
	public powersSu powersSupportManager;
	public otherB ignoreSupportManager;

	/// <summary>
	/// Text from GetChallangeText. GetChallengeStrings parses it instead of challengeText when
	/// challangeStore is set.
	/// </summary>
	private string challangeTextPre = string.Empty;
	private TextAsset[] specialChallengeGroups;
	private TextAsset[] specialChallengeGroups2;
	private TextAsset[] specialChallengeGroups3;

	private bool challangeStore = false;
	/// <summary>
	/// A copy of waveN that StartOnTime writes back into wavesCounter.
	/// </summary>
	private int waveFake = 0;

	private System.IO.StringReader strReader;
	/// <summary>
	/// Starts as null. Appending to a null string in C# treats it as empty, so the first +=
	/// produces just the appended text.
	/// </summary>
	private string storeChallenge;
	/// <summary>
	/// Counts the wave headers written into storeChallenge. In mode 4 this count becomes
	/// TotalWaves.
	/// </summary>
	private int countLevelSpecial;

	void Awake()
	{
		StartCoroutine(StartOnTime());
	}

	public void GetChallangeText(string str , int waveN)
	{
		// For text without the marker, every 'x' becomes a newline and the marker is put first as
		// its own line, so "a1xb2" becomes "HunterChallange\na1\nb2". GetChallengeStrings skips
		// that first line.
		if (!str.Contains("HunterChallange")){
			str = str.Replace("x", "\n");
			string preStr = "HunterChallange\n";
			preStr += str;
			str = preStr;
		}
		challangeTextPre = str;
		Debug.Log(challangeTextPre + " , " + waveN);
		challangeStore = true;
		waveFake = waveN;
		wavesCounter = waveN;
	}
	
	IEnumerator StartOnTime()
	{
		// This part runs synchronously inside Awake. If specialChallengeStore is null, the else
		// branch later sets challengeText to this null value.
		if (challangeStore)
		{
			specialChallenge = specialChallengeStore;
			challengeText = null;
			wavesCounter = waveFake;
			Debug.Log("Okxx!");
		}
		string levelType = "NORMAL";
	   	int levelNumber = 1;
		// GetText is used only after these waits.
		yield return OS_GameplayClass.LanguagesTextAssets.fullLoaded;
		yield return new WaitForEndOfFrame();

		// Mode values of 1 or below share text 22, and modes 2 to 5 use texts 23 to 26. Any other
		// value keeps "NORMAL".
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID <= 1)//Normal mode
		{
			levelType = OS_GameplayClass.LanguagesTextAssets.GetText(22);
		}
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 2)
		{
			levelType = OS_GameplayClass.LanguagesTextAssets.GetText(23);
		}
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 3)
		{
			levelType = OS_GameplayClass.LanguagesTextAssets.GetText(24);
		}
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 4)
		{
			levelType = OS_GameplayClass.LanguagesTextAssets.GetText(25);
		}
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 5)//Arena mode
		{
			levelType = OS_GameplayClass.LanguagesTextAssets.GetText(26);
		}


		int chMD = OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID;
		// For chMD of 2 or more the offset is 15 × 2 − 15 = 15, so CurrentLevel 4 in mode 3 gives
		// level 19. For chMD 0 the formula gives −15, which the if below replaces with 0.
		int lvlMode = 15 * Mathf.Min(2, chMD) - 15;
		if (chMD < 2)
		{
			lvlMode = 0;
		}
		levelNumber = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") + lvlMode;
		
		if (OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge)
		{
			levelNumber = (int)(coinNumber / 40f);
			levelType = OS_GameplayClass.LanguagesTextAssets.GetText(147);
		}
		
		OS_GameplayClass.Upgrade.LevelsStatus.levelType = levelType;
		OS_GameplayClass.Upgrade.LevelsStatus.levelModeID = OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID;
		
		// Tool 10's power is read as a percentage with negatives floored at 0, so 25 becomes 0.25.
		OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalExtraEnemiesHPPercent = Mathf.Max(0, OS_OnlineClass
                                                                                                       .ArenaMode.ItemsManager
		                                                                                                       .UseOfTools.GetPowerByToolsID(10))
			                                                                               / 100f;


		// The factor is never stored below 0.2.
		OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHP = Mathf.Max(0.2f, globalFactorEnemyHP);

		// This is written only while the saved "_FirstWave" value is 0; otherwise the static keeps
		// whatever value it had.
		if (OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_FirstWave" , 0) == 0)
		{
			OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHPEasyFirstLevel = globalFactorEnemyHPEasyFirstLevel;
		}
		OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.addEnemyHPOnChallenges = addEnemyHPOnChallenges;
		
		OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalEnemiesHPAnyWavePercent = globalEnemiesHPAnyWavePercent / 100;

		OS_ListScores.HighscoreInTime.highscoreMaxTimerNumber = Mathf.Max(3 , highscoreMaxTimerNumber);
		OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.bossExtraHealthSupport = bossExtraHealthSupport;

		OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.collectCoinsPercent = this.collectCoinsPercent;

		OS_OnlineClass.ArenaMode.arenaFightMode = this.ignoreSupportManager.fightMode;

		//speed down enemies
		float speedDownEnemies = Mathf.Max(0, OS_OnlineClass
										 .ArenaMode.ItemsManager
										 .UseOfTools.GetPowerByToolsID(20))
										 / 100f;
		// Tool 20's percentage is scaled by the enemy move speed, so 20 with moveSpeed 2 gives
		// 0.4.
		OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.speedDownEnemiesChallenge = speedDownEnemies * OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.moveSpeed;
		

		int gemReq = 0;
		// This default is replaced in mode 4 with 500, in mode 3 with 300 + 50 × CurrentLevel
		// (level 4 gives 500), in mode 5 with 400 + 50 × arenaLevelNumber, and in generated
		// challenges with 450.
		gemReq = OS_GameplayClass.Upgrade.GetGemsInUpgrades(levelNumber, 2.5f , 0 , 5);

		Debug.Log("chMD: " + chMD);
		if (chMD == 4)
		{
			gemReq = 500;
		}
		if (chMD == 3)
		{
			gemReq = 300 + 50 * OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel");
		}
		if (chMD == 5)
		{
			gemReq = 400 + 50 * OS_OnlineClass.ArenaMode.arenaLevelNumber;
		}

		if (OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge)
		{
			gemReq = 450;
		}

		Debug.Log(OS_OnlineClass.ArenaMode.arenaLevelNumber);

		// The reduction uses gemReq before a generated challenge changes it to 400. With tool 21
		// at 10%, the reduction is 45, taken from 450, so 355 is stored.
		int reduceGems = (int)(Mathf.Max(0, OS_OnlineClass
		                                 .ArenaMode.ItemsManager
		                                 .UseOfTools.GetPowerByToolsID(21)) / 100f * gemReq);



		if (OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge)
		{
			gemReq = 400;
		}
		OS_GameplayClass.Upgrade.GemManager.SetGemsDic("RedGemRequirementInProgress" , (gemReq - reduceGems).ToString());
		Debug.Log(reduceGems);

		OS_GameplayClass.Upgrade.GemManager.SetGemsDic("RedGemRequirementInSaveMe" , 
		       OS_GameplayClass.Upgrade.GetGemsInUpgrades(levelNumber, 1.5f , 0 , 5).ToString());

		// In mode 4, GetChallengeStrings overwrites this with countLevelSpecial.
		OS_GameplayClass.Upgrade.Waves.SetWaveDic("TotalWaves" , wavesCounter.ToString());

		// Clears any extra enemies; GetChallengeStrings then re-initializes them with
		// StartExtraEnemiesUpgrade.
		OS_GameplayClass.Upgrade.EnemyChallenge.SetExtraEnemiesClear();

		// Unity object truthiness: this is false for a null or destroyed object.
		if (specialChallenge)
		{
			OS_GameplayClass.Challenges.challengeText = null;
			Debug.Log(challangeTextPre);
			GetChallengeStrings();
			OS_GameplayClass.Challenges.challengeSpecialText = this.storeChallenge;

		}else{
			OS_GameplayClass.Challenges.challengeSpecialText = null;
			OS_GameplayClass.Challenges.challengeText = challengeText;
		}



		OS_ListScores.StaticGlobalLvlScore(coinNumber , 0);
		
		TowersSupport();

		OS_GameplayClass.Upgrade.Powers.Robots.unlockPower = this.powersSupportManager.RobotSupport;
		OS_GameplayClass.Upgrade.Powers.IceCube.unlockPower = this.powersSupportManager.IcecubeSupport;
		OS_GameplayClass.Upgrade.Powers.RainOfFire.unlockPower = this.powersSupportManager.RainOfFireSupport;

		// The helicopter follows the inspector toggle only if UnlockNormalMode is at least 10 or
		// purchaseExtraTools is 1; otherwise it is forced off.
		if (OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode") >= 10)
		{
			OS_GameplayClass.Upgrade.GameExtraTools.HelicopterIsActive = this.powersSupportManager.HelicopterSupport;
		}else{
			if (OS_GameplayClass.Upgrade.GameExtraTools.purchaseExtraTools == 1)
			{
				OS_GameplayClass.Upgrade.GameExtraTools.HelicopterIsActive = this.powersSupportManager.HelicopterSupport;
			}else{
				OS_GameplayClass.Upgrade.GameExtraTools.HelicopterIsActive = false;
			}
		}

		OS_GameplayClass.NpcClass.IgnoreCollectCoins = this.ignoreSupportManager.IgnoreCollectCoinByEnemies;


	}
	void TowersSupport()
	{
		OS_GameplayClass.Upgrade.Tanks.towerActive = this.towersSupportManager.TankTowerSupport;
		OS_GameplayClass.Upgrade.Slow.towerActive = this.towersSupportManager.PoisonTowerSupport;
		OS_GameplayClass.Upgrade.Machinegun.towerActive = this.towersSupportManager.MachinegunTowerSupport;
		OS_GameplayClass.Upgrade.Cannon.towerActive = this.towersSupportManager.CannonTowerSupport;
	}


	/// <summary>
	/// Works in three phases: parse the plan into group and wave IDs plus extra-enemy counts,
	/// resolve sub-level text assets per group, then copy one wave block per group and sub-level
	/// into storeChallenge.
	/// </summary>
	void GetChallengeStrings()
	{
		specialChallenge.SetActive(true);
		int[] groupID= new int[this.wavesCounter];
		int[] waveID= new int[this.wavesCounter];

		int waveTotalChallenge = this.wavesCounter;
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 4){
			// In mode 4 each group contributes three sub-levels, so the extra-enemy array is three
			// times larger.
			waveTotalChallenge = this.wavesCounter * 3;
		}

		OS_GameplayClass.Upgrade.EnemyChallenge.StartExtraEnemiesUpgrade(waveTotalChallenge);

		int textCounter = 0;
		// Each pass parses the same text and writes the same indices, so textCounter ends at
		// wavesCounter squared.
		for (int ww = 0; ww < wavesCounter; ww++)
		{
			string fileTextString = string.Empty; 
			if (challangeStore){
				fileTextString = challangeTextPre; 
			}else{
				fileTextString = challengeText.text; 
			}
			

			strReader = new StringReader(fileTextString);
			// The first line is skipped. Each following line supplies fields 1 to 3 through
			// GetLineIntTwo. A plan with fewer than wavesCounter + 1 lines leaves readingLine
			// null, and ToString then throws.
			string readingLine = strReader.ReadLine();
			for (int i = 0; i < wavesCounter; i ++)
			{
				textCounter ++;
				readingLine = strReader.ReadLine();
				groupID[i] = OS_GameplayClass.Upgrade.GetLineIntTwo(readingLine.ToString() , 1);
				waveID[i] = OS_GameplayClass.Upgrade.GetLineIntTwo(readingLine.ToString() , 2);


				OS_GameplayClass.Upgrade.EnemyChallenge.extraEnemiesUpgrade[i] = OS_GameplayClass.Upgrade.GetLineIntTwo(readingLine.ToString() , 3);


			}
			strReader.Close();
		}
		Debug.Log(textCounter + " , " + OS_GameplayClass.Upgrade.EnemyChallenge.extraEnemiesUpgrade.Length);

		int readWavePos = -1;
		int mainPos = 0;
		specialChallengeGroups = new TextAsset[wavesCounter];
		specialChallengeGroups2 = new TextAsset[wavesCounter];
		specialChallengeGroups3 = new TextAsset[wavesCounter];
		// groupID values count from 1 and index challengeGroups. Modes below 4 take sub-level
		// CurrentSubLevel − 1, floored at 0; higher modes take sub-levels 0, 1 and 2.
		foreach (int bb in groupID)
		{
			readWavePos ++;
			if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID < 4){
				specialChallengeGroups[readWavePos] = specialChallenge.GetComponent<ChallengeBuilder>().challengeGroups[bb - 1].subLevel[Mathf.Max(0 , 
								                                        OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel") - 1)];
			}else{
				specialChallengeGroups[readWavePos] = specialChallenge.GetComponent<ChallengeBuilder>().challengeGroups[bb - 1].subLevel[0];
				specialChallengeGroups2[readWavePos] = specialChallenge.GetComponent<ChallengeBuilder>().challengeGroups[bb - 1].subLevel[1];
				specialChallengeGroups3[readWavePos] = specialChallenge.GetComponent<ChallengeBuilder>().challengeGroups[bb - 1].subLevel[2];
			}
		}
		readWavePos = 0;
		int subModeStart = 0;
		int storeWaves = -1;
		// Together these bound ih: modes up to 3 read only sub-level 0, mode 4 reads 0 to 2, and
		// mode 5 reads only 2.
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID > 3){
			mainPos = 3;
		}else{
			mainPos = 1;
		}

		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 5)//Arena mode
		{
			subModeStart = 2;
		}
		
		for (int gg = 0; gg < wavesCounter; gg ++)//groups
		{		

			for (int ih = subModeStart; ih < mainPos; ih ++)//Subgroups
			{
				storeWaves ++;
				if (storeWaves > 0){
					storeChallenge += "\n";
				}
				if (ih == 0){
					strReader = new StringReader(specialChallengeGroups[gg].text);
				}
				if (ih == 1){
					strReader = new StringReader(specialChallengeGroups2[gg].text);
				}
				if (ih == 2){
					strReader = new StringReader(specialChallengeGroups3[gg].text);
				}

				int startStr = gg;
				int endStr = gg + 1;

				// A waveID of 0 picks block gg; otherwise it picks block waveID − 1, so waveID 3
				// reads block 2.
				if (waveID[gg] > 0){
					 startStr = waveID[gg] - 1;
					 endStr = startStr + 1;
				}
				bool smallGroup = false;
				// Each block is a header line, a "Groups Number = [n]" line, the entry lines and
				// one trailing line. Blocks before startStr are read and discarded. Only block
				// startStr is appended, with its header replaced by a renumbered "Wave 0k" line.
				for (int jj = 0; jj < endStr; jj ++)
				{
					string readingLine = strReader.ReadLine();
					if (readingLine != null){
						if (jj == startStr){
							readWavePos ++;
							readingLine = "///////////////////////////////////////// Wave 0" + readWavePos;
							storeChallenge += readingLine + "\n";
							this.countLevelSpecial ++;
						}
					}
					readingLine = strReader.ReadLine();
					if (readingLine != null){
						int groupsList = GetLineInt(readingLine.ToString() , "Groups Number = [");
						int BossCounter = 0;
						// Counts below 8 are multiplied by 5, and each entry read becomes a cycle
						// of five lines. Position 1 is read from the asset. Positions 2 to 4 are
						// replaced by fixed lines when field 1 is 5/6 or 8/15, and otherwise
						// repeat the previous line. Position 5 is a fixed line, with a different
						// one for the final entry. For example, 3 groups produce 15 lines from 3
						// reads.
						if (groupsList < 8)
						{
							groupsList *= 5;
							smallGroup = true;
						}

						if (jj == startStr){
							if (smallGroup){
								readingLine = "Groups Number = [" + groupsList + "]";
							}
							storeChallenge += readingLine + "\n";
						}
						for (int kk = 0; kk < groupsList ; kk ++)
						{
							if (!smallGroup)
							{
								readingLine = strReader.ReadLine();
							}else{
								BossCounter ++;
								if (BossCounter == 5){
									readingLine = "0602051102";
								}
								if (BossCounter == 5 && kk == groupsList - 1){
									readingLine = "0502101100";
								}
								if (BossCounter > 5){
									BossCounter = 1;
								}
								if (BossCounter == 1){
									readingLine = strReader.ReadLine();
								}
								int enemyID = OS_GameplayClass.Upgrade.GetLineIntTwo(readingLine.ToString() , 1);
								if (BossCounter == 2){
									if (enemyID == 5 || enemyID == 6){
										readingLine = "0402051102";
									}
								}
								if (BossCounter == 3){
									if (enemyID == 5 || enemyID == 6){
										readingLine = "1102101100";
									}
								}
								if (BossCounter == 4){
									if (enemyID == 5 || enemyID == 6){
										readingLine = "0502051100";
									}
								}

								if (BossCounter == 2){
									if (enemyID == 8 || enemyID == 15){
										readingLine = "0302051102";
									}
								}
								if (BossCounter == 3){
									if (enemyID == 8 || enemyID == 15){
										readingLine = "1202101100";
									}
								}
							}
							if (jj == startStr){
								storeChallenge += readingLine + "\n";
							}
						}
						// Consumes the block's trailing line so the next jj starts at a header.
						readingLine = strReader.ReadLine();
						smallGroup = false;
					}
				}
				strReader.Close();
			}
			
		}
		// All present gives four groups times three sub-levels, so 12 headers.
		if (OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID == 4){
			OS_GameplayClass.Upgrade.Waves.SetWaveDic("TotalWaves" , this.countLevelSpecial.ToString());
		}
		Debug.Log(this.countLevelSpecial);
		Debug.Log(storeChallenge);
	}

	/// <summary>
	/// Removes the prefix, cuts at the first ']' and parses the rest, so "Groups Number = [12]"
	/// gives 12. A line without ']' or with non-digits throws.
	/// </summary>
	public int GetLineInt(string lnStr, string mainStr)
	{
		lnStr = lnStr.Replace(mainStr, string.Empty);
		int ind = lnStr.IndexOf("]", 0);
		lnStr = lnStr.Remove(ind);	

		return int.Parse(lnStr.Substring(0 , ind));
	}
}
[System.Serializable]
public class textBoxMan{
	public GameObject textBoxRoot;
	public PersianTextFixed textBoxTitle;
	public PersianTextFixed textBoxText;
}
[System.Serializable]
public class tPointLevels{
	public GameObject[] blockPoints;
}
[System.Serializable]
public class pIcons{
	public GameObject mainIcon;
	public GameObject lockIcon;
}
[System.Serializable]
public class gFonts{
	public Font mainFont;
	public Material mainMaterial;
}
[System.Serializable]
public class musList{
	public AudioClip music;
	public int[] customLevels;
}
[System.Serializable]
public class soundCon{
	public AudioClip audioMassage;
	public AudioClip audioLevelupByKill;
}
[System.Serializable]
public class iconPackMan{
	public string name;
	public Texture iconTexture;
	public float size = 1;
}
