/*
 * Serializable bundle of scene references for an info panel: selection objects, text labels,
 * objects for upgrade states, and text assets. It holds no logic.
 */
using UnityEngine;

[System.Serializable]
public class tInfo2  {

	
	public GameObject selectItems;
	public GameObject firstItems;
	
	public PersianTextFixed titleText;
	public PersianTextFixed infoText;
	
	public GameObject upgradeTrue,upgradeIcon,levelModeUpgradeIcon,upgradeLockIcon,maxUpgradeUnlock,levelUpgradeUnlock;
	public PersianTextFixed levelUnlockText;
	public PersianTextFixed currentUp,nextUp,needGem;
	
	public PersianTextFixed levelText;
	
	public TextAsset[] infoTextAssets;
	
}
