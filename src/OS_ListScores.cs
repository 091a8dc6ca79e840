/*
 * Keeps the game's session scores, coins, gems and arena prize amounts in static fields and string
 * dictionaries, and computes rank rewards and a time-based combo score. Dictionary values are
 * stored wrapped in "%r" markers by GetStrDic and unwrapped by GetStrDicToInt or GetStrDicToFloat
 * before use. The combo counters in HighscoreInTime are stored minus gameIsHackID, and their
 * getters add it back. StartHighscore must run before a round so the counters read as zero, and
 * SetScoreInTime, GetEarnTimer and KillCounter.UpdateKillCounter all share those counters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
public class OS_ListScores {

	#region Score Process


	/// <summary>
	/// Holds the current level's coins and the coins last saved in static mode, each wrapped by
	/// GetStrDic, so both keys read as 0 before any score is set.
	/// </summary>
	private static IDictionary<string, string> coinsDictionary = new Dictionary<string, string>() {
		{"CoinsCounter", GetStrDic("0")},
		{"StaticCoinsCounter", GetStrDic("0")},
	};

	#endregion

	#region Hack Lvl & HighScore

	public static bool gameIsHacking = false;
	/// <summary>
	/// Subtracted from the combo and highscore fields when they are stored and added back by their
	/// getters, so changing it while a round is running shifts every value those getters return.
	/// </summary>
	public static int gameIsHackID = 9;

	#endregion

	#region Hack Gems

	public class HackTest{

		public static Dictionary<string, string> gemsDic;

		/// <summary>
		/// Must be called before SetGems or GetGems, because both call ContainsKey on gemsDic,
		/// which is null until this creates it with 100 gems.
		/// </summary>
		public static void StartCreateGems(){
			gemsDic = new Dictionary<string, string>();
			gemsDic.Add("GemsNumber", "100");
		}

		public static void SetGems(int gemsNum){
			int gemsFinalNumber = 0;
			if(gemsDic.ContainsKey("GemsNumber")){
				gemsFinalNumber = int.Parse(gemsDic["GemsNumber"]);
				gemsFinalNumber += gemsNum;
				gemsDic["GemsNumber"] = gemsFinalNumber.ToString();
			}
		}

		public static int GetGems(){
			int gemsFinalNumber = 0;
			if(gemsDic.ContainsKey("GemsNumber")){
				gemsFinalNumber = int.Parse(gemsDic["GemsNumber"]);
			}

			return gemsFinalNumber;
		}
	}
	#endregion

	//______________________________________________________________________
	//________________________Other Methods_________________________________
	public static int getRandomRange(int start, int end){
		// The upper bound is made inclusive, and the draw covers [0, (end+1)*1000). Each i from
		// start owns the band i*1000 to (i+1)*1000, and a shared edge goes to the lower i. For
		// start 1 and end 3, a draw of 2500 returns 2, and any draw below 1000 matches no band and
		// returns start.
		end++;
		int multi = 1000;

		int startRanMul = end * multi;
		int randomXPercent = UnityEngine.Random.Range (0, startRanMul);
		int num = start;
		for(int i = start; i < end; i++){
			int startGemRange = i * multi;
			int endGemRange = (i+1) * multi;
			if(randomXPercent >= startGemRange && randomXPercent <= endGemRange){
				num = i;
				break;
			}
		}
		return num;
	}

	/// <summary>Get rounded number.</summary>
	/// <param name="mainNumber">Original number for rouding.</param>
	public static int getRoundInNumber(int mainNumber){

		// Keeps the two leading digits and zeroes the rest. For 12345 there are 5 digits, so the
		// divisor is 1000 and the result is 12000. Numbers with one or two digits get a divisor of
		// 1 and come back unchanged.
		int mainNumberText = mainNumber.ToString().Length;
		int fixedNumber = 0;
		string counter = "1";
		for(int i = 0; i < mainNumberText-2; i++){
			counter += "0";
		}

		fixedNumber = (mainNumber/int.Parse(counter))*int.Parse(counter);

		return fixedNumber;

	}

	#region rank icon
	public static int getRankIconID(int rankNumber){
		// Rank 1, 2 and 3 give ids 0, 1 and 2, ranks 4 to 100 give 3, up to 500 give 4, up to 4000
		// give 5, and above that 6. A rank of zero or below keeps the starting id 0.
		int rankIDs = 0;
		if(rankNumber > 4000){
			rankIDs = 6;
		}
		if(rankNumber > 500 && rankNumber <= 4000){
			rankIDs = 5;
		}
		if(rankNumber > 100 && rankNumber <= 500){
			rankIDs = 4;
		}
		if(rankNumber > 3 && rankNumber <= 100){
			rankIDs = 3;
		}
		if(rankNumber == 3){
			rankIDs = 2;
		}
		if(rankNumber == 2){
			rankIDs = 1;
		}
		if(rankNumber == 1){
			rankIDs = 0;
		}
		return rankIDs;
	}

	public static int getBlueGemsInRanks(int rankNumber){
		int a = getRankIconID(rankNumber);
		// Maps the rank's icon id to a blue gem reward, so rank 50 gives id 3 and 6 gems, and rank
		// 1 gives 20.
		int aNum = 1;
		if(a == 0){ aNum = 20; }
		if(a == 1){ aNum = 15; }
		if(a == 2){ aNum = 10; }
		if(a == 3){ aNum = 6; }
		if(a == 4){ aNum = 4; }
		if(a == 5){ aNum = 2; }
		if(a == 6){ aNum = 1; }

		return aNum;
	}
	#endregion

	//-TempScore-SetAndGetScore-------------
	public static void SetCoinsDic(string str, string value){
		coinsDictionary[str] = GetStrDic(value);
	}
	/// <summary>
	/// Reads only keys that already exist, so any key other than the two seeded ones that
	/// SetCoinsDic has not written throws KeyNotFoundException.
	/// </summary>
	public static int GetCoinsDicInt(string str){return GetStrDicToInt(coinsDictionary[str]);}
	//-TempScore-SetAndGetScore-------------

	public static void SaveGemsToSD(){
	}

	public static int SetGlobalLvlScore(int score){
		int scr = GetCoinsDicInt("CoinsCounter");
		scr += score;
		// Adds the round's score to the current coins and clamps the total to 0..900000, so
		// negative scores can subtract coins but never below zero.
		scr = Mathf.Clamp(scr, 0, 900000);
		SetCoinsDic("CoinsCounter", scr.ToString());
		OS_ListScores.receiveReport = true;
		return scr;
	}


	/// <summary>The "score" as coins in static mode.</summary>
	/// <param name="score">The score earned that round.</param>
	/// <param name="mode">Mode: 0 = receive coins in this level, 1 = receive coins in static level and condition is met.</param>
	public static void StaticGlobalLvlScore(int score, int mode){
		OS_ListScores.receiveReport = true;
		score = Mathf.Clamp(score, 0, 900000);
		if(mode == 0){
			// Adds a percentage bonus taken from tool 9's power, with negative power counted as 0.
			// A score of 1000 with power 25 gives 250 extra, so both counters are set to 1250.
			int sco = (int)(Mathf.Max(0, OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(9))/(100f) * score);
			int fin = score+sco;
			SetCoinsDic("CoinsCounter", fin.ToString());
			SetCoinsDic("StaticCoinsCounter", fin.ToString());
		} else {
			// Any mode other than 0 drops the score argument and restores the current coins from
			// the value last saved in static mode.
			int scr = GetCoinsDicInt("StaticCoinsCounter");
			SetCoinsDic("CoinsCounter", scr.ToString());
		}
	}

	public static int GetGlobalLvlScore(){
		return GetCoinsDicInt("CoinsCounter");
	}
	public static bool receiveReport = false;
	public static int currentAddForces = 0;
	private static int levelupID;
	private static int levelupXP;


	#region get string in dictionary
	public static int GetStrDicToInt(string str){
		// Removes every "%r" marker before parsing, so a value not made of digits throws a
		// FormatException.
		if(str.Contains("%r")){
			str = str.Replace("%r", string.Empty);
		}

		return int.Parse(str);
	}

	public static float GetStrDicToFloat(string str){
		if(str.Contains("%r")){
			str = str.Replace("%r", string.Empty);
		}

		return float.Parse(str);
	}

	/// <summary>
	/// Leaves a value that already contains a marker as it is, so wrapping twice does not stack
	/// markers.
	/// </summary>
	public static string GetStrDic(string str){
		if(!str.Contains("%r")){
			str = string.Concat("%r", str, "%r");
		}
		return str;
	}
	#endregion
	#region highscore Earn in Time

	public static GameObject mainShopGemsTrans;
	public static int byteDL;
	public class HighscoreProcess{

		//-------------------------------------------------------
		private static IDictionary<string, string> hsDictionary = new Dictionary<string, string>() {
			{"TotalRedGems", GetStrDic("0")},
			{"TotalBlueGems", GetStrDic("0")},
			{"TotalLevelXP", GetStrDic("0")},
		};
		//-TempScore-SetAndGetScore-------------
		public static void SetHighscoreDic(string str, string value){
			hsDictionary[str] = GetStrDic(value);
		}
		public static int GetHighscoreDicInt(string str){return GetStrDicToInt(hsDictionary[str]);}
		//-TempScore-SetAndGetScore-------------

		public static void RestartDatabase(){
			SetHighscoreDic("TotalRedGems", "0");
			SetHighscoreDic("TotalBlueGems", "0");
			SetHighscoreDic("TotalLevelXP", "0");
		}

		#region Setup & Get highscore prizes
		/// <summary>
		/// Sets the highscore prizes in arena challenge.
		/// </summary>
		/// <param name="hsPlayer">HS player. (Player)</param>
		/// <param name="hsOpponent">HS opponent. (AI)</param>
		public static void SetupHighscoreProcessFromArenaChallenge(int hsPlayer, int hsOpponent){
			// Traced for player 5000 and opponent 1000: the digit-count product is 4*4 = 16 and
			// the lead is 4000, so blue gems are 4000/16/120 ≈ 2.08. XP is 5000/16/4 ≈ 78.1, total
			// XP is 2.08*200 + 78.1 ≈ 494.8, and red gems are 494.8/170 + 3 ≈ 5.9. The casts store
			// 5 red, 2 blue and 494 XP.
			float multiPLayerLength = hsPlayer.ToString().Length * hsOpponent.ToString().Length;
			int playerSub = hsPlayer-hsOpponent;
			if(playerSub <= 0){
				playerSub=0;
			}
			int plyLeng = hsPlayer.ToString().Length;

			float blueGemsNum = Mathf.Max(0f, playerSub/Mathf.Max(16f, multiPLayerLength)/120f);
			float xpNum = (float)hsPlayer/(plyLeng*plyLeng)/4f;
			// When the player did not beat the opponent, blue gems are 0 and the score-based XP is
			// cut by a factor of 1.6.
			if(playerSub <= 0){
				xpNum /= 1.6f;
			}
			float totalXP = blueGemsNum*200 + xpNum;
			float totalRedGems = Mathf.Max(1f, (totalXP/170f)+3);

			SetHighscoreDic("TotalRedGems", ((int)totalRedGems).ToString());
			SetHighscoreDic("TotalBlueGems", ((int)blueGemsNum).ToString());
			SetHighscoreDic("TotalLevelXP", ((int)totalXP).ToString());
		}

		public static float GetTotalRedGemFromArenaChallenge(){return GetHighscoreDicInt("TotalRedGems");}
		public static float GetTotalBlueGemFromArenaChallenge(){return GetHighscoreDicInt("TotalBlueGems");}
		public static int GetTotalMinimumBlueGemFromArenaChallenge(){
			// Truncates stored blue gems divided by 8 and adds 1, so 2 stored gems give 1 and 16
			// give 3.
			return ((int)(GetHighscoreDicInt("TotalBlueGems")/8f)+1);
		}

		public static float GetTotalBlueGemInRevengeFromArenaChallenge(){
			return (GetHighscoreDicInt("TotalBlueGems")/3.25f+1);
		}

		public static float GetTotalLevelXPFromArenaChallenge(){return GetHighscoreDicInt("TotalLevelXP")*1.65f;}
		#endregion

	}
	#endregion
	public class HighscoreInTime{
		public static float highscoreMaxTimerNumber = 3f;
		public static int lastHighscoreFinal;

		private static int highscoreFinal;
		private static int highscoreNumber;
		private static float highscoreTimer;
		public static void StartHighscore(){
			// Mode 4 reads the saved endless score for the current level, falling back to 200.
			// Other modes read the profile highscore. Mode 5 also switches to the profile value
			// when the level's score is more than 20 below it, and any result of 50 or less
			// becomes at least 50.
			int gameMode = OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID; string str2 = string.Empty;
			if(gameMode == 4){
				str2 = "_Endless";
			} else {
				str2 = "_ArenaPro";
			}
			string str3 = str2 + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel");
			// Both counters start at minus the offset, so GetHighscoreNumber and GetHighscore
			// return 0 at the start of a round.
			highscoreNumber = -OS_ListScores.gameIsHackID;
			highscoreTimer = 0;
			highscoreFinal = -gameIsHackID;
			int hs = 50;
			if(gameMode==4){
				hs = OS_GameplayClass.Upgrade.GameInfo.GetDispalyScoreInfo(str3, 200);
			} else {
				hs = OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore();
			}
			Debug.Log("Highscore: " + hs + " , " + OS_GameplayClass.Upgrade.ProfileStatus.profileSelection + " , " + OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore());
			if(gameMode == 5 && hs < OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore()-20){
				hs = OS_GameplayClass.Upgrade.ProfileStatus.GetCurrentHighscoreSafeStore();
			}
			if(hs <= 50){
				hs = Mathf.Max(50, OS_GameplayClass.Upgrade.GameInfo.GetDispalyScoreInfo(str3, 50));
			}
			lastHighscoreFinal = hs - OS_ListScores.gameIsHackID;
		}
		public static int GetLastEndlessHighscore(){ return lastHighscoreFinal + gameIsHackID; }
		public static void SetLastEndlessHighscore(){
			int gameMode = OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID;
			string str2 = string.Empty;
			string sLvl = string.Empty;
			if(gameMode == 4){
				str2 = "_Endless";
			} else {
				str2 = "_ArenaPro";
				// Outside endless mode, the opponent's name is also saved under a per-level key
				// next to the score key.
				sLvl = str2+"_plyName"+OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel");

				OS_GameplayClass.Upgrade.GameInfo.SaveString(sLvl, OS_OnlineClass.ArenaMode.OtherPlayerFighting.playerFight);
			}
			string str1 = str2+OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel");
			OS_GameplayClass.Upgrade.GameInfo.DispalyScoreInfo(str1, GetHighscore());
			Debug.Log("Save: " + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") + " , " + GetHighscore());
		}

		public static void SetScoreInTime(int dmg){
			// The hit counter goes up first, so the new hit's count is used. With count 2, one
			// second since the last hit and dmg 1, timeDisplay is 3 - 1 + 0 = 2, and 2*2 + 5 = 9
			// points are added. Each hit adds at most 750 + 5 points.
			float timeDisplay = Mathf.Max(0, highscoreMaxTimerNumber - GetDisplayUpdateTime() + (dmg-1));
            highscoreNumber++;
            highscoreFinal += (int)Mathf.Min((GetHighscoreNumber() * Mathf.Max(1, timeDisplay)), 750) + 5;
            highscoreTimer = Time.time;
		}
		
		private static float GetDisplayUpdateTime(){
			float t = Time.time-highscoreTimer;

			return t;
		}
		public static float GetEarnTimer(){
			float time = 0;
			float timeDu = Time.time-highscoreTimer;
			// The two divisions by 0.1 cancel, leaving 0.99 minus the elapsed share of the window.
			// After 1.5 s of a 3 s window this gives 0.49.
			time = 0.99f-timeDu/0.1f/((float)highscoreMaxTimerNumber/0.1f);

			// Once the window has run out, this call resets the hit counter to zero, so a combo
			// ends only when something polls this method.
			if(timeDu >= highscoreMaxTimerNumber){
				time = -0.05f;
				highscoreNumber = -OS_ListScores.gameIsHackID;
			}
			return time;
		}
		public static int GetHighscoreNumber(){ return highscoreNumber + OS_ListScores.gameIsHackID; }
		public static int GetHighscore(){ return highscoreFinal + OS_ListScores.gameIsHackID; }

		//Kill Counter Banner On BattleField
		public class KillCounter{
			public static int killLevel = 0;
			/// <summary>
			/// Starts at a threshold of 0, so the first update with a hit count of 0 or more raises
			/// killLevel to 1 without showing the banner.
			/// </summary>
			public static int nextKillCounter = -OS_ListScores.gameIsHackID;
			public static GameObject animRoot;
			public static PersianTextFixed killLevelUp;
			public static PersianTextFixed killNextNumber;
			public static PersianTextFixed collectGemsBykill;
			
			public static void UpdateKillCounter(AudioClip clipFM){
				// Compares the real hit count with the real threshold by adding the offset back to
				// nextKillCounter.
				if(OS_ListScores.HighscoreInTime.GetHighscoreNumber() >= nextKillCounter + OS_ListScores.gameIsHackID){
					killLevel++;
	
					int gemz = OS_GameplayClass.Upgrade.GetGemsInUpgrades(killLevel-2, 20f, -2, 2);
					// For kill levels up to 3 the reward equals killLevel, replacing the value
					// from GetGemsInUpgrades.
					if(killLevel <= 3){
						gemz = 2 + (killLevel-2);
					}

					nextKillCounter = OS_GameplayClass.Upgrade.GetGemsInUpgrades(killLevel, 3f, -10, 25) - OS_ListScores.gameIsHackID;
					if(killLevel > 1){
						// Turns the banner root off and on again so that it is shown again for
						// every new kill level from 2 upward.
						animRoot.SetActive(false);
						animRoot.SetActive(true);
						killLevelUp.text = string.Empty + killLevel;
						killNextNumber.text = string.Empty + (nextKillCounter + OS_ListScores.gameIsHackID);
						collectGemsBykill.text = "+"+gemz;
						if(gemz > 0){
							OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(gemz);
						}
						OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(clipFM);
					}
				}
				
				// When GetEarnTimer has reset the hit count, the kill level and threshold go back
				// to their starting values.
				if(OS_ListScores.HighscoreInTime.GetHighscoreNumber() <= 0){
					killLevel = 0;
					nextKillCounter = -OS_ListScores.gameIsHackID;
				}
			}
		}
	}
}
