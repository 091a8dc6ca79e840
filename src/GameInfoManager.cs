/*
 * Drives an info screen that shows details for enemies, towers and equipment items. OnEnable marks
 * a window as open, shows the first enemy and tower entries, selects the first grid cell, and
 * places levelModeSelection in the static slot OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans.
 * Each frame, Update takes whatever object is in that slot, routes it by name to a tab switch, a
 * tower display or an enemy display, then clears the slot and plays a select sound. Both display
 * methods read the object's TowersInfoScript, copy its texture to an icon, move a highlight marker
 * onto it, scale three progress bars, and read a title line and a description line from a
 * localized text asset.
 */
using UnityEngine;
using System;
using System.IO;

public class GameInfoManager : MonoBehaviour {
	/// <summary>
	/// When true, OnEnable only sets the window flag, and Update ignores the queued selection.
	/// </summary>
	public bool newItemsInfo;
	public tInfo enemiesInfo;

	public giList[] enemiesInfoList;
	public tInfo towersInfo;

	public sfxMan_menu sfxManager;

	public GameObject levelModeSelection;
	public GameObject firstStartSelection;


	public GameObject enemiesInfoPrefab;
	public GameObject enemiesParent;

	/// <summary>
	/// Shared reader that each display call creates and closes, and sets back to null before
	/// returning.
	/// </summary>
	private System.IO.StringReader strReader;
	void OnEnable () {
		// The flag stays true while this component is enabled; OnDisable resets it.
		OS_ProcessorStatic.MessageManager.windowsOpen = true;
		if (!newItemsInfo)
		{
			if (enemiesInfo.firstItems)
			{
				EnemiesInfoDisplay (enemiesInfo.firstItems);
			}
			if (towersInfo.firstItems)
			{
				TowersInfoDisplay (towersInfo.firstItems , 0 , 0);
			}

			firstStartSelection.GetComponent<GridBox>().SelectGrid(0);
			// On the next Update this object is passed to TowersInfo, which acts only if its name
			// matches one of the names it checks. The tab is also shown directly here.
			OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans = levelModeSelection;
			TabInfoDisplay(levelModeSelection);
		}
	}

	void OnDisable () {
		OS_ProcessorStatic.MessageManager.windowsOpen = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans && !newItemsInfo)
		{
			TowersInfo(OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans);
			// Clearing the slot means each queued object is handled once. The sound plays even
			// when the name matched nothing.
			OS_GameplayClass.Upgrade.GameInfo.gameInfoTrans = null;
			OS_GameplayClass.SFX_Manager.SFX_Items_Play(sfxManager.select);
		}
	}

	void TowersInfo(GameObject hit)
	{
		// The checks are separate ifs with distinct names, so at most one branch runs and an
		// unknown name does nothing. The second argument picks the text asset and the third picks
		// the entry in it; for example "_poisonMultiInfo" gives asset group 1, entry 1.
		string iname = hit.name;
		if (iname == "zzzz_EnemiesIcon")
		{
			TabInfoDisplay(hit);
		}
		if (iname == "zzzz_TowersIcon")
		{
			TabInfoDisplay(hit);
		}
		if (iname == "zzzz_EquipmentIcon")
		{
			TabInfoDisplay(hit);
		}

		if (iname == "_tankNormalInfo")
		{
			TowersInfoDisplay(hit , 0 , 0);
		}
		if (iname == "_tankNormalMultiInfo")
		{
			TowersInfoDisplay(hit , 0 , 1);
		}
		if (iname == "_tankElectricInfo")
		{
			TowersInfoDisplay(hit , 0 , 2);
		}


		if (iname == "_poisonNormalInfo")
		{
			TowersInfoDisplay(hit , 1 , 0);
		}
		if (iname == "_poisonMultiInfo")
		{
			TowersInfoDisplay(hit , 1 , 1);
		}
		if (iname == "_poisonCannonInfo")
		{
			TowersInfoDisplay(hit , 1 , 2);
		}


		if (iname == "_mgsNormalInfo")
		{
			TowersInfoDisplay(hit , 2 , 0);
		}
		if (iname == "_mgsLaserInfo")
		{
			TowersInfoDisplay(hit , 2 , 1);
		}
		if (iname == "_mgsGhostInfo")
		{
			TowersInfoDisplay(hit , 2 , 2);
		}


		if (iname == "_cannonNormalInfo")
		{
			TowersInfoDisplay(hit , 3 , 0);
		}
		if (iname == "_cannonTargetInfo")
		{
			TowersInfoDisplay(hit , 3 , 1);
		}
		if (iname == "_cannonMiniTargetInfo")
		{
			TowersInfoDisplay(hit , 3 , 2);
		}



		if (iname == "_equip_up01")
		{
			TowersInfoDisplay(hit , 4 , 0);
		}
		if (iname == "_equip_up02")
		{
			TowersInfoDisplay(hit , 4 , 1);
		}
		if (iname == "_equip_up03")
		{
			TowersInfoDisplay(hit , 4 , 2);
		}
		if (iname == "_equip_up04")
		{
			TowersInfoDisplay(hit , 4 , 3);
		}
		if (iname == "_equip_up05")
		{
			TowersInfoDisplay(hit , 4 , 4);
		}
		if (iname == "_equip_up06")
		{
			TowersInfoDisplay(hit , 4 , 5);
		}
		if (iname == "_equip_up07")
		{
			TowersInfoDisplay(hit , 4 , 6);
		}
		if (iname == "_mainEnemyInfo")
		{
			EnemiesInfoDisplay(hit);
		}
	}

	void TabInfoDisplay(GameObject hit)
	{
		InfoTabScript info = hit.GetComponent<InfoTabScript>();
		info.TabManager();
	}

	void EnemiesInfoDisplay(GameObject hit)
	{
		TowersInfoScript info = hit.GetComponent<TowersInfoScript>();
		// The hit object must carry both a TowersInfoScript and a Renderer; otherwise these
		// lookups fail.
		Texture displayTexture = hit.GetComponent<Renderer>().material.mainTexture;
		float h = 0;
		int ID = info.id;
		info.towerIcon.GetComponent<Renderer>().material.mainTexture = displayTexture;

		enemiesInfo.selectItems.SetActive(true);
		// The marker takes the hit object's position, shifted by 0.01 along z.
		enemiesInfo.selectItems.transform.position = new Vector3(hit.transform.position.x,
		                                                          hit.transform.position.y,
		                                                          hit.transform.position.z + 0.01f);
		
		// The icon gets a quarter of the hit object's x and y scale. Converting the Vector2 to the
		// localScale Vector3 sets z to 0.
		info.towerIcon.transform.localScale = new Vector2(hit.transform.localScale.x,
                                                   hit.transform.localScale.y) / 4f;

		
		// There is one enemy text asset per language, indexed directly by languageID.
		string fileTextString = enemiesInfo.infoTextAssets[OS_ProcessorStatic.Fonts.languageID].text; 
		
		strReader = new StringReader(fileTextString);
		string ln = string.Empty;
		for (int i = 0; i < ID; i ++)
		{
			ln = strReader.ReadLine();
			enemiesInfo.titleText.text = ln;
			
			ln = strReader.ReadLine();
			enemiesInfo.infoText.text = ln;
		}
		
		// Multiplying by 10 and then dividing by 0.1 and by 1000 amounts to multiplying by 0.1. A
		// value of 5 gives a bar x-scale of 0.5, and the clamp keeps it within 0 to 1.
		h = info.itemPrefab.GetComponent<EnemyScript>().enemyController.moveSrars * 10f / 0.1f / 1000;
		h = Mathf.Clamp(h , 0 , 1);
		enemiesInfo.progress[0].transform.localScale = new Vector3(h,
		                                                     enemiesInfo.progress[0].transform.localScale.y,
		                                                     enemiesInfo.progress[0].transform.localScale.z);
		
		// The factor amounts to maxHealth × 0.02. Health 25 fills half the bar, and 50 or more
		// fills it completely.
		h = info.itemPrefab.GetComponent<HealthManager>().maxHealth * 2f/ 0.1f / 1000;
		h = Mathf.Clamp(h , 0 , 1);
		enemiesInfo.progress[1].transform.localScale = new Vector3(h,
		                                                     enemiesInfo.progress[0].transform.localScale.y,
		                                                     enemiesInfo.progress[0].transform.localScale.z);
		
		h = info.itemPrefab.GetComponent<EnemyScript>().enemyController.armorStars * 10f / 0.1f / 1000;
		h = Mathf.Clamp(h , 0 , 1);
		enemiesInfo.progress[2].transform.localScale = new Vector3(h,
		                                                     enemiesInfo.progress[0].transform.localScale.y,
		                                                     enemiesInfo.progress[0].transform.localScale.z);
		
		// The damage value is shown with a leading minus sign.
		enemiesInfo.infoDamageText.text = "-" + info.itemPrefab.GetComponent<HealthManager>().damageToTowers;

		strReader.Close();
		strReader = null;
	}

	

	void TowersInfoDisplay(GameObject hit , int groupID , int n)
	{
		TowersInfoScript info = hit.GetComponent<TowersInfoScript>();
		Texture displayTexture = hit.GetComponent<Renderer>().material.mainTexture;
		float h = 0;
		info.towerIcon.GetComponent<Renderer>().material.mainTexture = displayTexture;


		towersInfo.selectItems.SetActive(true);
		towersInfo.selectItems.transform.position = new Vector3(hit.transform.position.x,
		                                          hit.transform.position.y,
		                                          hit.transform.position.z + 0.01f);

		// The factor amounts to dividing by 100, so range 50 gives an x-scale of 0.5. No clamp is
		// applied to the tower bars.
		h = info.range / 0.1f / 1000;
		towersInfo.progress[ 0].transform.localScale = new Vector3(h,
		              	                         towersInfo.progress[0].transform.localScale.y,
		                                         towersInfo.progress[0].transform.localScale.z);

		h = info.damage / 0.1f / 1000;
		towersInfo.progress[ 1].transform.localScale = new Vector3(h,
		                                          towersInfo.progress[0].transform.localScale.y,
		                                          towersInfo.progress[0].transform.localScale.z);

		h = info.rate / 0.1f / 1000;
		towersInfo.progress[ 2].transform.localScale = new Vector3(h,
		                                          towersInfo.progress[0].transform.localScale.y,
		                                          towersInfo.progress[0].transform.localScale.z);

		// There are five assets per language, and the group is added as an offset. Language 1 with
		// group 3 reads index 8.
		string fileTextString = towersInfo.infoTextAssets[OS_ProcessorStatic.Fonts.languageID*5 + groupID].text; 

		strReader = new StringReader(fileTextString);
		string ln = string.Empty;
		for (int i = 0; i < n + 1; i ++)
		{
			ln = strReader.ReadLine();
			towersInfo.titleText.text = ln;
			
			ln = strReader.ReadLine();
			towersInfo.infoText.text = ln;
		}
		
		strReader.Close();
		strReader = null;

    }
}
/// <summary>
/// Inspector toggles that GameLevelManager.TowersSupport copies into each tower type's towerActive
/// flag.
/// </summary>
[System.Serializable]
public class towersSu {
	public bool TankTowerSupport = true;
	public bool PoisonTowerSupport = true;
	public bool MachinegunTowerSupport = true;
	public bool CannonTowerSupport = true;
}
/// <summary>
/// GameLevelManager copies Robot, IceCube and RainOfFire directly. It applies the Helicopter flag
/// only when its unlock conditions hold.
/// </summary>
[System.Serializable]
public class powersSu {
	public bool HelicopterSupport = false;
	public bool RobotSupport = true;
	public bool IcecubeSupport = true;
	public bool RainOfFireSupport = true;
}
/// <summary>
/// GameLevelManager sends the coin flag to NpcClass.IgnoreCollectCoins and fightMode to
/// ArenaMode.arenaFightMode.
/// </summary>
[System.Serializable]
public class otherB {
	public bool IgnoreCollectCoinByEnemies = false;
	public int fightMode = 0;
}
