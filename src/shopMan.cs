/*
 * A serializable record of one shop entry's name, icon, gem amounts, prices and unlock level.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class shopMan{
	public string		name;
	public Texture	iconTools;
	
	public int		gemTitleTranslate;
	
	public int		gemsCollectNumber; // collect amount

	public int gemsPrice;
	public int gemsPriceTranslate;

	public int	unlockOnLevel;
}
