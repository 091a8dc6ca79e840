/*
 * Builds the end-of-level results screen and pays its rewards each time this component is enabled.
 * OnEnable resets the time scale and calls FinishStatus, which either offers a save-me after a
 * defeat or sends the result to ScoreCalculator (campaign and hunter levels) or
 * HighscoreCalculator (endless and arena). Those read the level, wave, castle-health, gem, hunter
 * and arena stores under OS_GameplayClass, OS_OnlineClass and OS_HunterGameMode, pay gems, cups
 * and XP, write results back and fill the HUD texts. Update watches the shared SaveMeCancel flag
 * to re-run FinishStatus in results mode, and it drives the StarsComplete coroutine, which reveals
 * the earned stars one at a time. With runMode set, FinishStatus is not called from OnEnable or
 * Update, and the score pass skips HUD text, panel toggling and star display.
 */
using UnityEngine;
using System.Collections;

public class LevelCompleteManager : MonoBehaviour
{
	/// <summary>
	/// When true, OnEnable and Update never call FinishStatus, and the score pass leaves the
	/// panels, HUD texts and star roots unchanged.
	/// </summary>
	public bool runMode; 

	public PersianTextFixed hud_towerHealth;
	public PersianTextFixed hud_gem_towerHealth;
	public PersianTextFixed hud_waves;
	public PersianTextFixed hud_gem_waves;
	public PersianTextFixed hud_gem_victory;
	public PersianTextFixed hud_total_gem;

	public PersianTextFixed hud_saveme_gem;
	public GameObject hud_saveme_extraCoins_root;
	public PersianTextFixed hud_saveme_extraCoins;

	public PersianTextFixed hud_endless_waves;
	public PersianTextFixed hud_endless_highscore;

	public TextMesh hud_hunter_redgems;
	public TextMesh hud_hunter_bluegems;
	public TextMesh hud_hunter_addcups;

	public arenaHSx arenaHighscore;
	public GameObject highscoreFirends;

	public finishM finishMode;
	public sfxMan_menu sfxManager;
	public TouchManagment touchMan;
	public GameObject freeGemsCollect;
	public GameObject freeGameRate;
	
	
	
	/// <summary>
	/// Time of the last star reveal; StarsComplete reveals the next star only after more than 0.5
	/// seconds have passed since this value.
	/// </summary>
	private float timeToGetStars;
	/// <summary>
	/// Set once every earned star has been revealed; it stops Update from starting StarsComplete
	/// again.
	/// </summary>
	private bool pickStars;
	/// <summary>
	/// True while a StarsComplete run is in progress, so Update does not start a second one in the
	/// same frames.
	/// </summary>
	private bool waitToGetStars;
	
	
	
	
	/// <summary>
	/// Stars earned this level, 0 to 3, from GetAverageValue on castle health; it bounds how many
	/// entries of starsList are shown.
	/// </summary>
	private int countStars;
	/// <summary>
	/// Hunter-mode revive price, rounded down to a multiple of 100 and also stored under
	/// "ReviveGemNumberInHunterMode".
	/// </summary>
	private int reviveGemNumberInHunterMode;
	
	/// <summary>
	/// One entry per possible star; countStars never exceeds 3, so indexes 0 to 2 are enough.
	/// </summary>
	public starsMan[] starsList = new starsMan[3];
	/// <summary>
	/// Index of the last revealed star; -1 means none shown yet.
	/// </summary>
	private int nextTime = -1;
	
	/// <summary>
	/// Counts hunter-mode defeats seen by this component; the first defeat raises it to 0 before it
	/// goes into the revive price.
	/// </summary>
	private int reviveNumber = -1;
	
	/// <summary>
	/// Maps currentValue/maxValue to a star count: above 0.8 gives 3, above 0.4 up to 0.8 gives 2,
	/// and 0.4 or less gives 1; 0 or less gives 0. For example, 75 of 100 is 0.75 and gives 2, and
	/// 30 of 100 gives 1.
	/// </summary>
	private int GetAverageValue(int currentValue, int maxValue)
	{
		float Solve = 0;
		// Mathf.Ceil turns the ints into floats, so the ratio is a float division. If maxValue is
		// 0, a positive currentValue gives infinity (3), and 0 gives NaN, which fails every test
		// below and leaves 0.
		Solve = Mathf.Ceil(currentValue)/Mathf.Ceil(maxValue);
		int i = 0;
		if(Solve>0.8f)
		{i =3;}
		if(Solve>0.4f && Solve<=0.8f)
		{i =2;}
		if(Solve<=0.4f)
		{i =1;}
		// Checked last so it overrides the 1 set just above for a zero or negative ratio.
		if(Solve<=0f)
		{i =0;}
		return i;
	}
	private void OnEnable () 
	{
		// Removes leftover info objects found by these exact names before the results are shown.
		if(GameObject.Find("_NewItemsInfo"))
		{
			Destroy(GameObject.Find("_NewItemsInfo"));
		}
		if(GameObject.Find("_NewItemsInfo_2"))
		{
			Destroy(GameObject.Find("_NewItemsInfo_2"));
		}
		
		// The time scale goes back to normal speed so the star reveal timing and coroutines run as
		// expected.
		Time.timeScale = 1;
		

		
		// The cancel flag is cleared before FinishStatus so a stale cancel does not make Update
		// re-run results on the first frame.
		OS_GameplayClass.SaveMeCancel = false;
		if(runMode==false)FinishStatus(0);
		
		if(freeGemsCollect)
		{
			// The free-gems button is shown when any of the three stored counters is zero or
			// below, or when MarketManager reports a video.
			if(OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalza",0)<=0 || OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalzb",0)<=0 || OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalzc",0)<=0 || MarketManager.checkingVideoIsAvailable)
				freeGemsCollect.SetActive(true);
		}
		if(freeGameRate)
		{
			// The stored value -999 marks the rate prompt as finished; any other value shows the
			// rate button.
			if(OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_rateX",0)!=-999)
				freeGameRate.SetActive(true);
		}
	}
	/// <summary>
	/// Chooses the outcome screen. Mode 0 checks for a defeat that can be saved; mode 1 goes
	/// straight to results. It is called from OnEnable, from Update after a save-me cancel, and
	/// from the O key loop.
	/// </summary>
	private void FinishStatus(int mode)
	{
		if(!runMode){
		finishMode.pack_scores.SetActive(false);
		finishMode.pack_stars.SetActive(false);
		finishMode.pack_defeat.SetActive(false);
		finishMode.pack_hunter.SetActive(false);
		}
		// Stops any running star reveal or arena level-up animation before a new outcome is shown.
		this.StopAllCoroutines();
		
		
		
		// A save-me already offered, or any level mode above 2, skips the defeat check so the same
		// defeat is never offered twice.
		if(OS_GameplayClass.SaveMeEnable || OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID>2)
		{
			mode =1;
		}
		
		
		if(mode==0)
		{
			// A defeat is saveable only when the castle has no health left and the first wave was
			// passed.
			if(OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth")<=0 && OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave")>1)
			{
				if(OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge==false)
				{
					OS_GameplayClass.SaveMeEnable = true;
					hud_saveme_gem.text = OS_GameplayClass.Upgrade.GemManager.GetGemsDicInt("RedGemRequirementInSaveMe").ToString();
				}
				else
				{
					// Hunter revive cost: the base is at least 100 gems, and GetGemsInUpgrades
					// scales it by the revive count with factor 1.8. The result is floored to a
					// multiple of 100, so 347 gives 3.47, then 3, then 300.
					reviveNumber++;
					reviveGemNumberInHunterMode = Mathf.Max(100,OS_GameplayClass.Upgrade.GemManager.GetGemsDicInt("RedGemRequirementInSaveMe"));
					int v = (int)(OS_GameplayClass.Upgrade.GetGemsInUpgrades(reviveNumber,1.8f,reviveGemNumberInHunterMode,100)/100f)*100;
					
					reviveGemNumberInHunterMode = v;
					hud_saveme_gem.text = reviveGemNumberInHunterMode.ToString();
					// The price is saved so the code that pays for the revive can read the same
					// number.
					OS_GameplayClass.Upgrade.GemManager.SetGemsDic("ReviveGemNumberInHunterMode",reviveGemNumberInHunterMode.ToString());
					hud_saveme_extraCoins_root.SetActive(false);
				}
				finishMode.pack_defeat.SetActive(true);
				
				
				// Players past the fourth normal level count save-me offers, and the count is
				// persisted under "SmeCoins"; from the eighth offer onward the extra coin reward
				// is shown.
				if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode")>3)
				{
					OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay++;
					
					OS_GameplayClass.Upgrade.GameInfo.SaveNumber("SmeCoins" , OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay);
					
					Debug.Log("saveMeCounterInDay: "+ OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay);
					
					if(OS_GameplayClass.Upgrade.GemManager.saveMeCounterInDay>=8)
					{
						hud_saveme_extraCoins_root.SetActive(true);
						hud_saveme_extraCoins.text = "+" + OS_GameplayClass.Upgrade.GemManager.getSaveMeCoins;
					}
				}
				
			}
			else
			{
				// No saveable defeat: the score panels open and stars are shown only if the castle
				// still has health.
				if(runMode==false){
				finishMode.pack_scores.SetActive(true);
				finishMode.pack_hunter.SetActive(OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge);
					if(OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth")>0)
						finishMode.pack_stars.SetActive(true);
				}
				// Resetting the reveal state lets Update start StarsComplete again for this
				// result.
				timeToGetStars = Time.time;
				waitToGetStars = false;
				pickStars = false;
				
				// Modes below 4 use level scoring; higher modes use highscore scoring.
				if(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID<4)
				ScoreCalculator();
				else
				HighscoreCalculator(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID);
			}
		}
		else
		{
			// Results mode clears the save-me flag so a later mode 0 call can again offer a
			// save-me.
			OS_GameplayClass.SaveMeEnable = false;
			if(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID<4)
			{
				if(finishMode.pack_scores)finishMode.pack_scores.SetActive(true);
				if(finishMode.pack_hunter)finishMode.pack_hunter.SetActive(OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge);
				
				if(OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth")>0)
					finishMode.pack_stars.SetActive(true);
				
				timeToGetStars = Time.time;
				waitToGetStars = false;
				pickStars = false;
				ScoreCalculator();
			}
			else
			{
				// Mode 4 opens the endless panel; mode 5 opens the arena panel and hides the main
				// shield panel.
				if(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID==4)if(finishMode.pack_endless)
				finishMode.pack_endless.SetActive(true);
				if(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID==5)
				{
					finishMode.pack_arena.SetActive(true);
                    finishMode.pack_main_shild.SetActive(false);
				}
				
				HighscoreCalculator(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID);
			}
		}
	}
	/// <summary>
	/// Runs every frame to handle a cancelled save-me, to start the star reveal and to watch the O
	/// key.
	/// </summary>
	private void Update()
	{
		// The flag is consumed before FinishStatus(1) so it fires only once per cancel.
		if(OS_GameplayClass.SaveMeCancel==true)
		{
			OS_GameplayClass.SaveMeCancel = false;
			if(runMode==false)FinishStatus(1);
		}
		
		// StarsComplete is started by name whenever the stars pack is visible, no reveal is in
		// progress and not every star has been shown.
		if(runMode==false)if(pickStars==false)if(waitToGetStars==false)if(finishMode.pack_stars.activeSelf)
		{
			StartCoroutine("StarsComplete");
		}
		
		
		// Pressing O runs FinishStatus(0) for levels 1 to 19 and sub-levels 1 to 3. Each run has
		// the current wave set to the total waves (at least 8), so the level is scored as reached
		// to the end with the stored castle health.
		if(Input.GetKeyDown("o"))
		{
			for(int i=0; i<19; i++)
			{
				OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentLevel" , (i+1).ToString());
				OS_GameplayClass.Upgrade.Waves.SetWaveDic("TotalWaves",Mathf.Max(8,OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel")).ToString());
				OS_GameplayClass.Upgrade.Waves.SetWaveDic("CurrentWave",OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves").ToString());
				for(int e=0; e<3; e++)
				{
					OS_GameplayClass.Upgrade.LevelsStatus.SetLevelDic("CurrentSubLevel" , (e+1).ToString());
					FinishStatus(0);
				}
				Debug.Log("Unlock all levels to: "+OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel"));
			}
		}
	}
	
	
	/// <summary>
	/// Adds one to a static counter stored under "_VoteOfGame"; the stored value -9999 freezes it.
	/// </summary>
	private void AddScoreFromVotes()
	{
		int VOPGValue = OS_GameplayClass.Upgrade.GameInfo.LoadNumberStatic("_VoteOfGame",0);
		if(VOPGValue==-9999)return;
		OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("_VoteOfGame",VOPGValue+1);
		Debug.Log("Vote From Win: "+(VOPGValue+1));
	}
	
	/// <summary>
	/// Endless and arena scoring. It compares this run's highscore with the last stored endless
	/// highscore, saves it when higher, and for arena (mode 5) computes and pays XP, red and blue
	/// gems, and level-up gems.
	/// </summary>
	public void HighscoreCalculator(int LvlMode)
	{
		if(!OS_GameplayClass.gameTest)
			MarketManager.BannerSupport(true , 0);
		
		OS_GameplayClass.levelIsCompleted = true;
		if(touchMan)touchMan.DoubleTime(2);
		
		// currentHighscore is the score of this run; actualHighscore is the stored one to beat,
		// which the arena screen shows as the opponent's score.
		int currentHighscore = OS_ListScores.HighscoreInTime.GetHighscore();
		
		int Waves = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave");
		
		int actualHighscore = OS_ListScores.HighscoreInTime.GetLastEndlessHighscore();
		// A new best clears the highscore lists, resets "_DailyBonusFailed" and stores the new
		// best before anything else reads it.
		if(currentHighscore > actualHighscore)
		{
			AddScoreFromVotes();
			
			OS_GameplayClass.Upgrade.HighscoreList.ClearAnyHighscores();
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_DailyBonusFailed", 0);
			OS_ListScores.HighscoreInTime.SetLastEndlessHighscore();
			OS_GameplayClass.Upgrade.HighscoreList.SetHSListActive(OS_GameplayClass.Upgrade.LevelsStatus.selectChallengeID, false);
			// The friends view is needed for the profile save, the revenge update and the success
			// sound.
			if(highscoreFirends)
			{
				OS_GameplayClass.Upgrade.ProfileStatus.CurrentHighscoreSafeStore(currentHighscore);
				OS_OnlineClass.ArenaMode.RevengeManager.UpdateRevenge();
				highscoreFirends.SetActive(true);
				if(sfxManager.upgrade)OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.upgrade);
			}
		}
		else
		{
			if(sfxManager.error)OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.error);
		}
		
		// Endless only fills the wave count and highscore texts; no rewards are paid here.
		if(LvlMode==4)
		{
			hud_endless_waves.text = ""+Waves;
			hud_endless_highscore.text = ""+OS_GameplayClass.Upgrade.GetNumberOnStringDollar(currentHighscore);
		}
		
		if(LvlMode==5)
		{
			arenaHighscore.hud_arena_player_highscore.text = ""+OS_GameplayClass.Upgrade.GetNumberOnStringDollar(currentHighscore);
			arenaHighscore.hud_arena_opponent_highscore.text = ""+OS_GameplayClass.Upgrade.GetNumberOnStringDollar(actualHighscore);
			
			arenaHighscore.hud_arena_playerName.text = OS_GameplayClass.Upgrade.ProfileStatus.profileSelection;
			arenaHighscore.hud_arena_playerName.StartCheckingUN();
			
			arenaHighscore.hud_arena_opponentName.text = OS_OnlineClass.ArenaMode.OtherPlayerFighting.playerFight;
			arenaHighscore.hud_arena_opponentName.StartCheckingUN();
			
			arenaHighscore.hud_arena_rewardgems_root.SetActive(OS_OnlineClass.ArenaMode.RevengeManager.revengeStartFight);
			
			// Revenge rewards are shown and paid only for a revenge fight that was won; otherwise
			// RevengeCollectXP is set to 0 so it adds nothing to totalXP below.
			if(OS_OnlineClass.ArenaMode.RevengeManager.revengeStartFight)
			{
				if(currentHighscore > actualHighscore)
				{
					arenaHighscore.hud_arena_rewardgems.text = "+"+OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeCollectBlueGems");
				
					if(OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeCollectXP")>0)
					{
						arenaHighscore.hud_arena_rewardXP.text = "+"+OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeCollectXP");
					}
					else
					{
						arenaHighscore.hud_arena_rewardXP.text = "0";
					}
				
					// Revenge blue gems are paid here, apart from the blue gems the normal arena
					// win pays further down.
					OS_OnlineClass.ArenaMode.BlueGemsEntry(OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeCollectBlueGems"));
				
				}
				else
				{
					arenaHighscore.hud_arena_rewardgems.text = "0";
					arenaHighscore.hud_arena_rewardXP.text = "0";
					OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeCollectXP","0");
				}
			
			}
			else
			{
				OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeCollectXP","0");
				arenaHighscore.hud_arena_rewardgems_root.SetActive(false);
			}
			
			// SetupHighscoreProcessFromArenaChallenge must run before the three getters below,
			// which read the totals it prepares from the two scores.
			int PickBluegeminscore =0;
			int totalXP = 10;
			OS_ListScores.HighscoreProcess.SetupHighscoreProcessFromArenaChallenge(currentHighscore, actualHighscore);
			float TotalBluegeminscore = OS_ListScores.HighscoreProcess.GetTotalBlueGemFromArenaChallenge();
			float PickXPinscore = OS_ListScores.HighscoreProcess.GetTotalLevelXPFromArenaChallenge();
			float PickRedGemsinscore = OS_ListScores.HighscoreProcess.GetTotalRedGemFromArenaChallenge();
			float GetTotalXPByProcess = PickXPinscore;
			
			// Minimum blue gems are paid only for a win; a loss also zeroes the revenge XP.
			if(currentHighscore > actualHighscore)
			{
				PickBluegeminscore = OS_ListScores.HighscoreProcess.GetTotalMinimumBlueGemFromArenaChallenge();
			}
			else
			{
				OS_OnlineClass.ArenaMode.RevengeManager.SetRevengeDic("RevengeCollectXP","0");
			}
			
				
			totalXP = (int)GetTotalXPByProcess;
			
			
			// One-time bonus for the first finished run: the flag is cleared and "_FirstWave" is
			// saved so it is not paid again, and 1100 plus 0 to 79 XP is added.
			if(OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHPEasyFirstLevelIsDone)
			{
				OS_GameplayClass.Upgrade.Enemy.StaticFishProcessor.globalFactorEnemyHPEasyFirstLevelIsDone = false;
				OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_FirstWave" , 1);
				
				totalXP = totalXP + 1100 + Random.Range(0,80);
			}
			
			
			Debug.Log("Pick RedGems: "+(int)PickRedGemsinscore+" , Pick BlueGems: "+(int)TotalBluegeminscore+" , Pick XP: "+(int)PickXPinscore);
			Debug.Log(totalXP);
			
			int arenaID = OS_OnlineClass.ArenaMode.levelUpID;
			// Tool 19's power is a percentage of the XP so far, before winScore is added; power 15
			// with 200 XP adds 30, and a negative power adds 0.
			int porwarDropFromArena = (int)(Mathf.Max(0 , OS_OnlineClass.ArenaMode.ItemsManager.UseOfTools.GetPowerByToolsID(19))/100f * totalXP);
				
			// Win XP grows with arena level: for arenaID 2 it is 150 + 60 + 1 to 74, so 211 to
			// 284.
			int winScore = 150 + (arenaID+1)*20 + Random.Range(1,75);
			
			
			// A loss gives less XP. The cut-off is actualHighscore divided by its digit count;
			// 5000 has 4 digits, so the cut-off is 1250.
			if(currentHighscore < actualHighscore)
			{
				// Below the cut-off, a 3-digit score at arenaID 2 gives 30 + 3 × 2 + 1 to 19, so
				// 37 to 55; at or above the cut-off it is 60 + (arenaID + 1) × digits + 1 to 29.
				if(currentHighscore < actualHighscore/actualHighscore.ToString().Length) 
				{
				winScore = 30 + (arenaID+1)*(currentHighscore.ToString().Length-1) + Random.Range(1,20);
				}
				else
				{
				winScore = 60 + (arenaID+1)*(currentHighscore.ToString().Length) + Random.Range(1,30);
				}
			}
			
			
				// RevengeCollectXP is already 0 unless a revenge fight was won.
				totalXP = totalXP + winScore + porwarDropFromArena + OS_OnlineClass.ArenaMode.RevengeManager.GetRevengeDicInt("RevengeCollectXP");
			
			Debug.Log(totalXP+" , "+porwarDropFromArena);
			
			
			// Arena data is loaded before the level-up animation, which runs as a coroutine on
			// this component, so a later FinishStatus stops it.
			OS_OnlineClass.ArenaMode.LoadAllArena();
			StartCoroutine(OS_OnlineClass.ArenaMode.StartLevelUpDamping(
				arenaHighscore.hud_arena_levelup_xp_progressbar , 
				arenaHighscore.hud_arena_levelup_addxp.gameObject, 
				arenaHighscore.hud_arena_levelup_xp.gameObject , 
				arenaHighscore.hud_arena_levelup.gameObject,
			    arenaHighscore.hud_arena_levelup_startEffect.GetComponent<ParticleSystem>()
				, 
				(int)(totalXP) ));
			
			arenaHighscore.hud_arena_levelup_addxp_root.SetActive(true);
			arenaHighscore.hud_arena_levelup_addxp.text = "+"+OS_GameplayClass.Upgrade.GetNumberOnStringDollar((int)(totalXP));
			int RedGemsGet = (int)PickRedGemsinscore;
			// Red gems are clamped to 1..220, and at the cap 0 to 3 are added. After wave 1 a
			// bonus of current wave + 2 is added, so 300 at wave 6 becomes 228 to 231.
			RedGemsGet = Mathf.Clamp(RedGemsGet , 1,220);
			if(RedGemsGet>=220)RedGemsGet += Random.Range(0,4);
			if(OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave")>1)RedGemsGet+=OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave")+2;
			arenaHighscore.hud_arena_addredgems_root.SetActive(true);
			arenaHighscore.hud_arena_addredgems.text = "+"+RedGemsGet;
			
			if(RedGemsGet>0)OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(RedGemsGet);
			
			int addedGems = 0;
			
			Debug.Log("XP: "+OS_OnlineClass.ArenaMode.GetCurrentXP());
			
			// PickBluegeminscore is nonzero only after a win, so the win banner and the blue gems
			// appear only then.
			if(PickBluegeminscore>0)
			{
				addedGems = (int)PickBluegeminscore;
			}
			
			arenaHighscore.hud_arena_addgems_root.SetActive(true);
			if(addedGems>0)
			{
				arenaHighscore.hud_arena_win.SetActive(true);
				arenaHighscore.hud_arena_addgems.text = "+"+addedGems;
			}
			else
			{
				arenaHighscore.hud_arena_addgems.text = "0";
			}
			
			if(addedGems>0)
				OS_OnlineClass.ArenaMode.BlueGemsEntry(addedGems);
			
			OS_OnlineClass.ArenaMode.SetXpByProgress((int)(totalXP),1);
			// arenaID was read before SetXpByProgress, so the difference is the number of arena
			// levels gained; each level pays one blue gem.
			int totalLevelUP = OS_OnlineClass.ArenaMode.levelUpID-arenaID;
			if(totalLevelUP>0)
			{
				OS_OnlineClass.ArenaMode.BlueGemsEntry(totalLevelUP);
				arenaHighscore.hud_arena_levelup_addgems.text = "+"+totalLevelUP;
				arenaHighscore.hud_arena_levelup_addgems_root.SetActive(true);
				Debug.Log("levelUp");
			}
			
		}
		
		// Every mode that reaches this point ends with a cloud save.
		GameManager.SaveGameToGoogle();
    }
	
	/// <summary>
	/// Level scoring for modes below 4. Hunter challenges pay cups and gems and return early.
	/// Normal levels compute tower, wave and victory gems, pay their total, store the level result,
	/// unlock levels and send analytics, then all paths that do not return save to the cloud.
	/// </summary>
	public void ScoreCalculator()
	{
		// Counts finished levels toward the rate prompt unless it is frozen at -999, the same
		// value OnEnable checks.
		if(OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_rateX" , 0)!=-999)
		OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_rateX" , OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_rateX" , 0) + 1);
		
		OS_GameplayClass.levelIsCompleted = true;
		
		
		if(touchMan)touchMan.DoubleTime(2);
		
		if(!OS_GameplayClass.gameTest)
			MarketManager.BannerSupport(true , 0);
		
		bool hunterMode = OS_GameplayClass.Upgrade.LevelsStatus.generateNewLevelChallenge;
		
		
		// Shared divisor that scales down every gem formula below.
		float solveValue = 9;
		int WM = 0;
		
		int endlessLevel = 0;
		if(OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID==3)
		{
			endlessLevel = 6;
		}
		
		// Mode offset: 20 × mode − 20, minus 6 more in mode 3. For example, mode 1 gives 0 and
		// mode 3 gives 34.
		int factorNumber = 20*OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID-20-endlessLevel;
		
		// Difficulty weight: level 4 sub-level 2 in mode 1 gives 8 + 4 + 0 = 12, so pCastleStatus
		// is 9.
		int sLvs =OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel")*2 + OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel")*2 + factorNumber;
		int pCastleStatus = sLvs - 3;
		
		int cCHealth = OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("CurrentCastleHealth");
		int tCHealth = OS_GameplayClass.Upgrade.TowerHealth.GetCastleHealthDicInt("TotalCastleHealth");
		
		
		// Waves fully cleared: the current wave minus one, floored at 0 below.
		int wS = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave")-1;
		int tW = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("TotalWaves");
		
		int Score = 0;
		int tT = 0;
		float gT = 0;
		
		
		if(wS<=0)wS = 0;
		
		countStars = 0;
		if(cCHealth>0)
		{
			if(sfxManager.upgrade)OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.upgrade);
		}
		else
		{
			if(sfxManager.error)OS_GameplayClass.SFX_Manager.SFX_Lose_Play(sfxManager.error);
		}
		
		// Hunter challenge scoring records stars, cups and gems in the hunter store, pays the gems
		// it shows and returns early. It skips the level gems, unlocks, analytics and cloud save below.
		if(hunterMode)
		{
		if(hud_hunter_redgems){hud_hunter_redgems.text = "0" ; hud_hunter_bluegems.text = "0"; hud_hunter_addcups.text="0";}
		
		OS_GameplayClass.Upgrade.Waves.NextWavesEvent(wS);
		
		// Hunter stars come from castle health alone, with no check that the last wave was
		// reached.
		countStars = GetAverageValue(cCHealth,tCHealth);
			
			
			hunterStore myHuntProfile;
			myHuntProfile = new hunterStore();
			
			myHuntProfile.starsNumber = -1;
			
			// The online level id is used if set; otherwise the offline one.
			int ltOnline = OS_HunterGameMode.GetHunterDicInt("LevelIDOnline");
			if(ltOnline<=0)
			{
				ltOnline = OS_HunterGameMode.GetHunterDicInt("LevelIDOffline");
			}
			
			
			if(runMode==false)
			{
				for(int i=0 ; i<countStars ; i++)
				starsList[i].starRoot.SetActive(true);
			}
			
			Debug.Log(countStars+" , "+cCHealth+" , "+tCHealth);
			
			int CupNumber = OS_HunterGameMode.GetHunterDicInt("CupNumberSelect");
			int gemNumbedChallengeR = OS_HunterGameMode.GetHunterDicInt("RedGemsSelect");
			int gemNumberChallengeB = OS_HunterGameMode.GetHunterDicInt("BlueGemsSelect");
			// Only stars above the stored best for this hunter level earn cups and gems.
			int pickStarsDed = countStars;
				
			
			Debug.Log(gemNumbedChallengeR+" , "+gemNumberChallengeB);
			
			if(ltOnline>0)
			{
				myHuntProfile = OS_HunterGameMode.GetHunterStore(ltOnline, false, false);
				pickStarsDed -= Mathf.Max(0,myHuntProfile.starsNumber);
			}
			
			Debug.Log(pickStarsDed+" , "+countStars);
			
			if(pickStarsDed>0)
			{
			// Cup scale (7d − 1) / 20 for d new stars: 1 gives 0.3, 2 gives 0.65 and 3 gives 1.0.
			// Fewer than 3 new stars are further divided by 1.5, so 30 cups with d = 2 gives 19,
			// then 12.
			CupNumber = (int)(CupNumber*((float)(pickStarsDed*7-1)/20));
				if(pickStarsDed<3)CupNumber = (int)(CupNumber/1.5f);
			OS_HunterGameMode.totalCups += CupNumber;
			OS_HunterGameMode.totalLostCups = 0;
				Debug.Log(CupNumber);
			if(hud_hunter_addcups)hud_hunter_addcups.text = "+"+CupNumber;
			
			// Gems use the same scale without the 1.5 cut.
			gemNumbedChallengeR = (int)(gemNumbedChallengeR*((float)(pickStarsDed*7-1)/20));
			gemNumberChallengeB = (int)(gemNumberChallengeB*((float)(pickStarsDed*7-1)/20));
			}
			else
			{
				// With no new stars, the cups lost during the run are taken back only when this
				// level had no stars stored; all rewards become 0.
				if(OS_HunterGameMode.totalLostCups>0 && myHuntProfile.starsNumber<=0)
				{ 
					Debug.Log("OS_HunterGameMode.totalLostCups: "+ OS_HunterGameMode.totalLostCups);
					Debug.Log("OS_HunterGameMode.totalCups: "+ OS_HunterGameMode.totalCups);
					int cupss = OS_HunterGameMode.totalLostCups;
					if(hud_hunter_addcups)hud_hunter_addcups.text = "-"+ cupss;
					OS_HunterGameMode.totalCups -= cupss;
					OS_HunterGameMode.totalLostCups = 0;
				}
				gemNumbedChallengeR = 0;
				gemNumberChallengeB = 0;
				CupNumber = 0;
			}
			
			// Consolation red gems after wave 3 when 10 or fewer were earned: at least 10, the
			// random amount times (wave − 3) minus the red-gem target, and never above that
			// target.
			if(OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave")>3 && gemNumbedChallengeR<=10)
			{
				int rter = OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave")-3;
				gemNumbedChallengeR = Mathf.Max(10,(OS_ListScores.getRandomRange(10,20))*rter - OS_HunterGameMode.GetHunterDicInt("RedGemsSelect"));
				
				if(gemNumbedChallengeR>OS_HunterGameMode.GetHunterDicInt("RedGemsSelect"))
				{
					gemNumbedChallengeR = OS_HunterGameMode.GetHunterDicInt("RedGemsSelect");
				}
				
				OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave");
				
			}
			
			// The store is reloaded so the caps below compare against the saved totals for this
			// level.
			if(countStars>0 && ltOnline>0)
			{
				myHuntProfile = OS_HunterGameMode.GetHunterStore(ltOnline, false, false);
				
				// Once the red-gem target is already collected, a positive award is replaced by a
				// small random amount; blue gems and cups drop to 0 once their targets are
				// reached.
				if(myHuntProfile.rGems>=OS_HunterGameMode.GetHunterDicInt("RedGemsSelect"))
				if(gemNumbedChallengeR>0)
				gemNumbedChallengeR = OS_ListScores.getRandomRange(4,9);
				
				if(myHuntProfile.bGems>=OS_HunterGameMode.GetHunterDicInt("BlueGemsSelect"))
				gemNumberChallengeB = 0;
				
				if(myHuntProfile.winCups>=OS_HunterGameMode.GetHunterDicInt("CupNumberSelect"))
				CupNumber = 0;
				
				
				myHuntProfile.rGems+=gemNumbedChallengeR;
				myHuntProfile.bGems += gemNumberChallengeB;
				myHuntProfile.winCups += CupNumber;
				if(myHuntProfile.starsNumber<countStars)
				myHuntProfile.starsNumber = countStars;
			}
			
			
			
			hud_hunter_redgems.text = "+"+gemNumbedChallengeR;
			hud_hunter_bluegems.text = "+"+gemNumberChallengeB;
			
			
			// Before wave 3, with no lost cups, the cup text is reset to 0.
			if(OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave")<3)
			if(OS_HunterGameMode.totalLostCups<=0)
			if(hud_hunter_addcups)
			hud_hunter_addcups.text = "0";
			
			// The current star count replaces the stored best only when it is higher.
			if(myHuntProfile.starsNumber<countStars)
			myHuntProfile.starsNumber = countStars;
			// Writes the updated totals and best stars for ltOnline; the red and blue gems shown
			// are then paid.
			myHuntProfile = OS_HunterGameMode.SetHunterStore(ltOnline , myHuntProfile.winCups , myHuntProfile.lostCups , myHuntProfile.rGems , myHuntProfile.bGems , myHuntProfile.starsNumber , myHuntProfile.shieldTimer , myHuntProfile.hunterUniID);
			
			OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(gemNumbedChallengeR);
			OS_OnlineClass.ArenaMode.BlueGemsEntry(gemNumberChallengeB);
			return;
		}
		else
		{
		
		// Loads the stored result of this level; the levelGem values subtracted below come from
		// it, so replays pay only the gain over the stored result.
		OS_GameplayClass.Upgrade.LevelsStatus.GetStoreLevelStatus(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID , OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel") , OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel"));
		
		// WM is 5 once the first wave was passed; otherwise the wave gems become 0 below.
		if(OS_GameplayClass.Upgrade.Waves.GetWaveDicInt("CurrentWave")>1) {WM = 5;}
		else{WM = 0;}
		
		// Stars are given only when the last or next-to-last wave was cleared; with stars, the
		// wave count is shown as full.
		if(wS>=tW-1)
		{
			countStars = GetAverageValue(cCHealth , tCHealth);
			if(countStars>0)
			{
				wS = tW;
			}
		}
		
		if(runMode==false)
		hud_towerHealth.text = cCHealth + "/" + tCHealth;
		
		
		
		float hp = 0;
		
		// For non-negative health this equals current health: with total 100 and current 60 it
		// gives 60.
		hp = Mathf.Max(0,Mathf.Abs(tCHealth+cCHealth) - tCHealth);
		
		// Worked example: health 60 of 100 and 10 of 10 waves give 2 stars and wS 10. Then 60 + 20
		// = 80, 1 + 80 + 9 = 90, and 60 × 90 / 9 = 600 tower gems.
		float towerTHP = Mathf.RoundToInt(cCHealth*(1+Mathf.RoundToInt(hp*1+wS*countStars)+pCastleStatus)/solveValue);
		
		// A surviving castle earns at least 10 tower gems before the stored amount is subtracted.
		if(cCHealth>0)
			towerTHP = Mathf.Max(10, towerTHP);
		
		gT = Mathf.Max(0,towerTHP - OS_GameplayClass.Upgrade.LevelsStatus.levelGemHealth);
		towerTHP = gT;
		if(runMode==false)
		hud_gem_towerHealth.text = ""+(int)towerTHP;
		
		
		
		if(runMode==false)
		hud_waves.text = wS + "/" + tW;
		
		
		float  towerTWP = 0;
		if(cCHealth>0)
		{
		towerTWP = cCHealth - 5;
		if(towerTWP<=0)
		towerTWP+=5;
		}
		else
		{
		towerTWP = 0;
		}
	
		float wavesWave = ((tW * wS - tW - (3-countStars)) * pCastleStatus) / (solveValue+1) + towerTHP/2;
		
		// Small results are raised by 35 before WM decides whether wave gems are paid at all.
		if(wavesWave<=30)wavesWave+=35;
		
		if(WM>0)
			wavesWave = WM + pCastleStatus + Mathf.RoundToInt(wavesWave);
		else
			wavesWave = 0;
		
		
		if(wavesWave<=0)wavesWave = 0;
		
		float backUpTWT = wavesWave;
		// Only wave gems above the stored amount are paid.
		gT = Mathf.Max(0,wavesWave - OS_GameplayClass.Upgrade.LevelsStatus.levelGemWaves);
		
		// Without stars, a replay that adds nothing still pays a tenth of the raw wave gems, and
		// otherwise half of them; 394 gives 39 or 197.
		if(countStars<=0)
		{
			if(gT<=0)gT = Mathf.RoundToInt(backUpTWT/10);
			else
			gT = Mathf.RoundToInt(backUpTWT/2);
		}
		
		wavesWave = gT;
		
		// With no wave gems, tower gems drop to a third plus one.
		if(wavesWave<=0 && towerTHP>0)
		{
			towerTHP = towerTHP/3+1;
			if(runMode==false)
			hud_gem_towerHealth.text = ""+(int)towerTHP;
		}
		
		if(runMode==false)
		hud_gem_waves.text = ""+wavesWave;
		
		int givenGemsForAll = 0;
		// Three stars add a bonus from the global level score divided by 90 (integer division),
		// capped at 28.
		if(countStars==3)
		givenGemsForAll = Mathf.Min(OS_ListScores.GetGlobalLvlScore() / Mathf.RoundToInt((10) * solveValue) ,Mathf.RoundToInt(250/solveValue));
		
		// With the example (2 stars, health 60, pCastleStatus 9): 2 × (3 + 55 + 9) = 134, and 134
		// / 9 rounds to 15.
		Score = Mathf.RoundToInt( ( countStars * (3+(Mathf.Max(5,cCHealth)-5)+pCastleStatus) + givenGemsForAll) / solveValue);
		gT = Mathf.Max(0,Score - OS_GameplayClass.Upgrade.LevelsStatus.levelGemVictory);
		
		Score = Mathf.RoundToInt(gT);
		
		// With stars, a gain pays it plus pCastleStatus × stars + 4 (15 + 18 + 4 = 37); with no
		// gain it pays pCastleStatus + stars.
		if(countStars>0)
		{
			if(gT>0)
			Score = Mathf.RoundToInt(gT) + pCastleStatus*countStars+4;
			else
				Score = pCastleStatus + countStars;
			
			// A victory score of 1 or less (10 / 9 is about 1.11) is replaced by the raw formula
			// plus 4.
			if(Score <= 10/solveValue)
				Score = Mathf.RoundToInt( ( countStars * (3+(Mathf.Max(5,cCHealth)-5)+pCastleStatus) + givenGemsForAll) / solveValue) + 4;
				
			// On level 1, help info keyed by the sub-level is shown after a starred finish.
			if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel")==1)
				OS_GameplayClass.Upgrade.GameInfo.DispalyGameInfo("_MenuHelp1"+OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel"));
		}
		
		// With no wave gems, victory gems are cut to a third plus one, as tower gems were.
		if(wavesWave<=0 && Score>0)
		{
			Score = (int)(Score/3)+1;
		}
		
		if(runMode==false)
		hud_gem_victory.text = ""+Score;
		
		// The three parts, each already reduced by its stored amount, are summed, shown and paid
		// as red gems.
		tT = (int)towerTHP + (int)wavesWave + Score;
		if(runMode==false)
		hud_total_gem.text = ""+tT;
		
		OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(tT);
		if(runMode==false)
		for(int i=0 ; i<countStars ; i++)
		starsList[i].starRoot.SetActive(true);
		// Stores this result so the next GetStoreLevelStatus subtracts it on a replay.
		OS_GameplayClass.Upgrade.LevelsStatus.SetStoreLevelStatus(countStars , (int)wavesWave , (int)towerTHP , Score);
		
		
		// Levels unlock only after a starred finish of sub-level 3, or any starred finish in mode
		// 3.
		if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel")==3 || OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID==3)
		{
			if(countStars > 0)
			{
				OS_GameplayClass.Upgrade.LevelsStatus.GetMaxUnlockLevels();
				OS_GameplayClass.Upgrade.LevelsStatus.SetMaxUnlockLevels(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel"),OS_GameplayClass.Upgrade.LevelsStatus.selectLevelModeID);
			}
		}
		
		// Level help is shown at most once per set of helpInfo, because the flag is cleared right
		// after.
		if(OS_GameplayClass.Upgrade.GameInfo.helpInfo)
		if(countStars > 0)
		{
			string GameInfoID = "_HelpStatus_"+OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel")+""+OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentSubLevel");
			OS_GameplayClass.Upgrade.GameInfo.DispalyGameInfo(GameInfoID);
		}
		OS_GameplayClass.Upgrade.GameInfo.helpInfo = false;
		
		
		// Two or more stars add a vote; hunter levels never do, because of the early return.
		if(countStars>=2)
			AddScoreFromVotes();
		
		}
		
		
		
		// Sends a page-view event labelled Completed_ or Failed_ plus the mode name and "_0" plus
		// the level; levelModeID 2 at level 7 gives "Completed_Special_07", and at level 12
		// "Completed_Special_012".
		if(countStars>0)
		{
			Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Pageview);
			string cat = "Game Levels";
			int indexLevel = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel");
			string levelIDNumber = "Mission";
			// The label uses levelModeID, not the selectLevelModeID used for routing above.
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID<=1)
				levelIDNumber = "Mission";
			
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID==2)
				levelIDNumber = "Special";
			
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID==3)
				levelIDNumber = "Operation";
			
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID==4)
				levelIDNumber = "Endless";
			
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID==5)
				levelIDNumber = "Arena";
			
			Analytics.gua.sendEventHit(cat, "Completed_"+levelIDNumber+"_0"+ indexLevel , null, -1);
			Analytics.gua.sendHit();
			Debug.Log("Start Level: "+indexLevel);
			
		}
		else
		{
			Analytics.gua.beginHit(GoogleUniversalAnalytics.HitType.Pageview);
			string cat = "Game Levels";
			int indexLevel = OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("CurrentLevel");
			string levelIDNumber = "Mission";
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID<=1)
				levelIDNumber = "Mission";
			
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID==2)
				levelIDNumber = "Special";
			
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID==3)
				levelIDNumber = "Operation";
			
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID==4)
				levelIDNumber = "Endless";
			
			if(OS_GameplayClass.Upgrade.LevelsStatus.levelModeID==5)
				levelIDNumber = "Arena";
			
			string sc = "Failed_"+levelIDNumber+"_0"+ indexLevel;
			
				Analytics.gua.sendEventHit(cat, sc , null, -1);
			Analytics.gua.sendHit();
		}
		
		
		// Saves after scoring so paid gems and stored level results reach the cloud save.
		GameManager.SaveGameToGoogle();
    }
	
	/// <summary>
	/// Reveals one star per call at most. Update starts it again each frame until pickStars is set,
	/// so stars appear about half a second apart.
	/// </summary>
	IEnumerator StarsComplete()
	{
		// Blocks Update from starting another run while this one waits for the frame to end.
		waitToGetStars = true;
		
		yield return new WaitForEndOfFrame();
		
		// Nothing happens until more than 0.5 seconds have passed since the last reveal.
		if(Time.time - timeToGetStars > 0.5f)
		{
			timeToGetStars = Time.time;
			nextTime +=1;
			// With 2 stars, nextTime 0 and 1 show stars and 2 sets pickStars; zero stars sets
			// pickStars on the first step.
			if(nextTime <= countStars-1)
			{
				starsList[nextTime].starMain.GetComponent<AudioSource>().playOnAwake = OS_GameplayClass.SFX_Manager.soundPlaying;
				starsList[nextTime].starMain.SetActive(true);
				Debug.Log("Ok!!!xxx");
			}
			else
			{
				// All earned stars are visible, so Update stops starting this coroutine.
				pickStars = true;
				
				Debug.Log("Ok!!!xxx");
			}
		}
		// Cleared so Update can start the next step on a later frame.
		waitToGetStars = false;
	}
}
