/*
 * Plain serializable data holders for a troop-level screen, with no behaviour of their own.
 * troopsLI groups aquariumCon entries under a name, and troopsSlc groups scene objects under a
 * selection name. troopsMan collects the scene references for one troop panel: lock and unlock
 * costs, stats, add/remove controls and upgrade progress.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using ArabicSupport;
using System.Collections.Generic;

[System.Serializable]
public class troopsLI
{
	public aquariumCon[] aquariumItems;

	public string troopsName = string.Empty;
}

/// <summary>
/// Only references that Unity fills in from the Inspector; nothing here reads or writes them.
/// </summary>
[System.Serializable]
public class troopsMan
{
	public GameObject troopsRoot;

	public GameObject troopsLock;
	public GameObject troopsUnlockEnergyRoot;
	public PersianTextFixed troopsUnlockEnergyNumber;
	public TextMesh troopsUnlockTimer;

	public GameObject troopsUnlockGemsRoot;
	public PersianTextFixed troopsUnlockGemsNumber;

	public GameObject trainTroopsRoot;
	public GameObject troopsIcon;
	public GameObject troopsUpgradeFX;

	public PersianTextFixed troopsName;
	public PersianTextFixed troopsLevelUp;
	public PersianTextFixed troopsHpNumber;
	public PersianTextFixed troopsAttackNumber;
	public PersianTextFixed troopsSpeedNumber;
	public PersianTextFixed troopsSpaceNumber;

	public GameObject addTroopsUnlock;
	public GameObject addTroopsFX;
	public PersianTextFixed addTroopsEnergy;
	public PersianTextFixed addTroopsNumber;

	public GameObject troopsUpgradeRoot;
	public ItemsSelectionScript addTroopsButton;
	public ItemsSelectionScript removeTroopsButton;

	public PersianTextFixed troopsUpgradeEnergy;
	public PersianTextFixed troopsUpgradeHpNumber;
	public PersianTextFixed troopsUpgradeAttackNumber;
	public TextMesh troopsUpgradeTime;

	public GameObject troopsFinishUpgradeRoot;
	public PersianTextFixed troopsFinishUpgradeGems;
	
	public GameObject troopsRemainingUpgradeRoot;
	public TextMesh troopsRemainingUpgrade;
}

[System.Serializable]
public class aquariumCon
{
	public Texture monstersIcon;
	public GameObject troopsPrefab;
	public bool monstersUnlock;

	/// <summary>
	/// Vector3 is used here as a plain three-number container.
	/// </summary>
	public Vector3 upgradeEnergyNumber = new Vector3();
	public Vector3 upgradeInfo = new Vector3();
	public string endUpgradeTime = string.Empty;

	/// <summary>
	/// The initializer runs for every new aquariumCon, so each instance owns its own dictionary;
	/// looking up a key outside these five with the indexer throws.
	/// </summary>
	public IDictionary<string, string> monstersDictionary = new Dictionary<string, string>()
	{
		{"MonsterID",OS_ListScores.GetStrDic("0")},
		{"UpgradeID",OS_ListScores.GetStrDic("1")},
		{"MontersNumber",OS_ListScores.GetStrDic("0")},
		{"HPnumber",OS_ListScores.GetStrDic("0")},
		{"AtackNumber",OS_ListScores.GetStrDic("0")},
	};

	/// <summary>
	/// Hidden from the Inspector, but as a public field Unity still serializes it.
	/// </summary>
	[HideInInspector] public GameObject monstersObject;
}

[System.Serializable]
public class troopsSlc
{
	public GameObject[] itemsObject;

	public string selectName = string.Empty;
}
