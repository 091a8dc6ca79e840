using UnityEngine;

/// <summary>
/// One row of the hunter levels list. HunterModeManager hands each row its built level through
/// ShowLevelHunter; the row shows it in hunterItems and hands it on when it is played. Own levels
/// are stored in slot id, online levels in slot 50 + id (timerEnabled marks them).
/// </summary>
public class HunterModeItems : MonoBehaviour
{
	public hunterTrans hunterItems = new hunterTrans();

	private hunterValue hunterLevel;
	private int storeID;
	private string shieldTimer = string.Empty;
	private bool remainingHour;

	/// <summary>
	/// Fills the row: map, coins, waves, cups to win and to lose, gems, stars, the new-map and
	/// online/offline marks, the lock of a map ahead of the player's unlocked maps, the online
	/// level's timer, and the finished part while the slot waits for its next map (its shield).
	/// </summary>
	public void ShowLevelHunter(hunterValue hunter)
	{
		hunterLevel = hunter;
		storeID = hunter.id;
		if (hunter.timerEnabled)
		{
			storeID = 50 + hunter.id;
		}
		hunterStore store = OS_HunterGameMode.GetHunterStore(storeID, false, false);
		int stars = int.Parse(hunter.starsCollect);

		SetText(hunterItems.mapText, hunter.mapNumber);
		SetText(hunterItems.winCups, "+" + hunter.cupNumber);
		SetText(hunterItems.lostCups, "-" + hunter.lostCupNumber);
		SetText(hunterItems.levelCoins, hunter.rndCoinNumber);
		SetText(hunterItems.levelWaves, hunter.hunterLevelsCode.maxLen.ToString());
		SetText(hunterItems.redGemsNumber, "+" + hunter.redGemsNumber);
		SetText(hunterItems.blueGemsNumber, "+" + hunter.blueGemsNumber);

		if (hunterItems.newMapShow)
		{
			hunterItems.newMapShow.SetActive(hunter.newMapEnabled);
		}
		// Levels of 70 cups or more pay triple gems (OS_HunterGameMode.BuildNewHunter).
		if (hunterItems.specialMap)
		{
			hunterItems.specialMap.SetActive(int.Parse(hunter.cupNumber) >= 70);
		}
		if (hunterItems.onlineOffline != null && hunterItems.onlineOffline.Length > 1)
		{
			hunterItems.onlineOffline[0].SetActive(hunter.timerEnabled);
			hunterItems.onlineOffline[1].SetActive(!hunter.timerEnabled);
		}
		SetStars(hunterItems.starsTrans, stars);

		// A map ahead of the unlocked maps stays locked until it is reached or bought.
		bool locked = int.Parse(hunter.mapNumber) > GetUnlockMaps();
		if (hunterItems.lockHunter)
		{
			hunterItems.lockHunter.SetActive(locked);
		}
		if (hunterItems.unlockLevel)
		{
			hunterItems.unlockLevel.text = hunter.mapNumber;
		}
		if (hunterItems.nextUnlockMapsRoot)
		{
			hunterItems.nextUnlockMapsRoot.SetActive(locked);
		}
		if (hunterItems.nextUnlockMapsGemsNumber)
		{
			hunterItems.nextUnlockMapsGemsNumber.text = GetUnlockMapsGems().ToString();
		}

		remainingHour = false;
		if (hunterItems.timerRoot)
		{
			hunterItems.timerRoot.SetActive(hunter.timerEnabled);
		}
		if (hunterItems.warningTimer)
		{
			hunterItems.warningTimer.SetActive(false);
		}

		shieldTimer = store.shieldTimer;
		bool finished = shieldTimer != null && shieldTimer != string.Empty;
		if (hunterItems.finishedRoot)
		{
			hunterItems.finishedRoot.SetActive(finished);
		}
		if (finished)
		{
			if (hunterItems.maxPickupCups)
			{
				hunterItems.maxPickupCups.text = store.winCups.ToString();
			}
			SetStars(hunterItems.finishedStarsTrans, stars);
			if (hunterItems.nextMapsRoot)
			{
				hunterItems.nextMapsRoot.SetActive(true);
			}
		}
		UpdateTimers();
	}

	void Update()
	{
		UpdateTimers();
	}

	/// <summary>
	/// The online level's attack timer warns in its last 4 hours, as the league timer does; the
	/// finished part counts down to the slot's next map and prices that wait.
	/// </summary>
	void UpdateTimers()
	{
		if (hunterLevel.timerEnabled && hunterItems.attackTimer)
		{
			timerValue attackTimer = OS_OnlineClass.GetTotalServerTimerForUpgradesAlarm(hunterLevel.attackTimer, true);
			hunterItems.attackTimer.text = attackTimer.timer;
			if (attackTimer.loaded && attackTimer.remainingHour < 14400 && !remainingHour)
			{
				remainingHour = true;
				if (hunterItems.warningTimer)
				{
					hunterItems.warningTimer.SetActive(true);
				}
			}
		}
		if (hunterItems.finishedRoot && hunterItems.finishedRoot.activeSelf && shieldTimer != null && shieldTimer != string.Empty)
		{
			if (hunterItems.nextAttackTimer)
			{
				hunterItems.nextAttackTimer.text = OS_OnlineClass.GetTotalServerTimerForUpgrades(OS_OnlineClass.GetConvertDateStringToDateTime(shieldTimer), true);
			}
			if (hunterItems.nextMapsGemsNumber)
			{
				hunterItems.nextMapsGemsNumber.text = OS_OnlineClass.GetValueInTime((int)(OS_OnlineClass.GetTotalSecondsStoreCompareFake(shieldTimer) / 3.95f)).ToString();
			}
		}
	}

	/// <summary>
	/// Buys the rest of the slot's wait with blue gems, priced by time as the troop camp prices
	/// its upgrades. The slot is cleared as when its shield runs out, so the list builds a new map
	/// for it.
	/// </summary>
	public void BuyTime()
	{
		hunterStore store = OS_HunterGameMode.GetHunterStore(storeID, false, false);
		if (store.shieldTimer == null || store.shieldTimer == string.Empty)
		{
			return;
		}
		if (OS_OnlineClass.ArenaMode.BlueGemsEntry(-GetTimeGems(store.shieldTimer)))
		{
			OS_HunterGameMode.GetHunterStore(storeID, false, true);
			shieldTimer = string.Empty;
			if (hunterItems.finishedRoot)
			{
				hunterItems.finishedRoot.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Buys with red gems the hunter maps up to this row's map, priced as the level's gem
	/// requirement (GetGemsInUpgrades), and opens the row.
	/// </summary>
	public void BuyUnlockNextMaps()
	{
		int mapNumber = int.Parse(hunterLevel.mapNumber);
		if (mapNumber <= GetUnlockMaps())
		{
			return;
		}
		if (OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(-GetUnlockMapsGems()))
		{
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("_HunterMapsUnlock", mapNumber);
			if (hunterItems.lockHunter)
			{
				hunterItems.lockHunter.SetActive(false);
			}
			if (hunterItems.nextUnlockMapsRoot)
			{
				hunterItems.nextUnlockMapsRoot.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sets this row's level as the hunter level to play: its slot (LevelIDOnline for online
	/// levels, LevelIDOffline for own ones), its cups, lost cups and gems in the hunter selection,
	/// and its enemies on the level object it is played on. Returns the level for
	/// TouchManagment.StartHunterGame.
	/// </summary>
	public hunterValue setNewHunterOnLevels()
	{
		if (hunterLevel.timerEnabled)
		{
			OS_HunterGameMode.SetHunterDic("LevelIDOnline", storeID.ToString());
			OS_HunterGameMode.SetHunterDic("LevelIDOffline", "0");
		}
		else
		{
			OS_HunterGameMode.SetHunterDic("LevelIDOnline", "0");
			OS_HunterGameMode.SetHunterDic("LevelIDOffline", storeID.ToString());
		}
		OS_HunterGameMode.SetHunterDic("CupNumberSelect", hunterLevel.cupNumber);
		OS_HunterGameMode.SetHunterDic("LostCupNumberSelect", hunterLevel.lostCupNumber);
		OS_HunterGameMode.SetHunterDic("RedGemsSelect", hunterLevel.redGemsNumber);
		OS_HunterGameMode.SetHunterDic("BlueGemsSelect", hunterLevel.blueGemsNumber);

		GameObject mainLevel = GameObject.Find("_gui_level_" + hunterLevel.mapNumber);
		if (mainLevel)
		{
			GameLevelManager levelObject = mainLevel.GetComponent<GameStarsManager>().hardMode[int.Parse(hunterLevel.subLevelNumber) - 1].GetComponent<GameLevelManager>();
			levelObject.GetChallangeText(hunterLevel.hunterLevelsCode.mainEnemiesChallangeServer, hunterLevel.hunterLevelsCode.maxLen);
		}
		return hunterLevel;
	}

	int GetUnlockMaps()
	{
		return Mathf.Max(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode"), OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_HunterMapsUnlock", 0));
	}

	int GetUnlockMapsGems()
	{
		return OS_GameplayClass.Upgrade.GetGemsInUpgrades(int.Parse(hunterLevel.mapNumber), 2.5f, 0, 5);
	}

	int GetTimeGems(string endTime)
	{
		int GetSeconds = (int)(OS_OnlineClass.GetTotalSecondsStoreCompare(endTime) / 3.95f);
		return OS_OnlineClass.GetValueInTime(GetSeconds);
	}

	/// <summary>
	/// The first stars show the picked texture (starsTexture[1]), the rest the empty one
	/// (starsTexture[0]), as the level map shows its stars.
	/// </summary>
	void SetStars(GameObject[] starsRoot, int stars)
	{
		if (starsRoot == null || hunterItems.starsTexture == null || hunterItems.starsTexture.Length < 2)
		{
			return;
		}
		for (int i = 0; i < starsRoot.Length; i++)
		{
			if (stars > i)
			{
				starsRoot[i].GetComponent<Renderer>().material.mainTexture = hunterItems.starsTexture[1];
			}
			else
			{
				starsRoot[i].GetComponent<Renderer>().material.mainTexture = hunterItems.starsTexture[0];
			}
		}
	}

	void SetText(PersianTextFixed textRoot, string str)
	{
		if (textRoot)
		{
			textRoot.text = str;
			textRoot.UpdateText();
		}
	}
}
