/*
 * Fills one leaderboard row and a medal panel. SetPlayerClass copies id, rank, name and score into
 * the row's text components and undoes any highlight left by AddShadow. AddShadow enlarges the
 * fonts and shows the selection object, and RemoveShadow restores the smaller sizes. OnMedals
 * shows the cup texture, cup name and type, and the gem rewards.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ArabicSupport;
using BelveniaDataClass;

[System.Serializable]
public class leaderC
{
	/// <summary>
	/// Stays at -1 until SetPlayerClass copies a real id.
	/// </summary>
	public int id = -1;

	public TextMesh rank;
	public Image trophy;
	public PersianTextFixed name;
	public TextMesh score;
	public GameObject select;
}

[System.Serializable]
public class leaderC2
{
	public GameObject mainCuxpSprite;
	public PersianTextFixed cupsNamesRoot;
	public PersianTextFixed cupsTypesRoot;
	public GameObject goldenLeauge;
	public GameObject gemsRoot;
	public TextMesh redGems;
	public TextMesh blueGems;

	public string[] cupNames;
	public string[] cupTypes;
}


public class LeaderClass : MonoBehaviour 
{
	public leaderC playerClass;
	public leaderC2 playersMedals;
	bool storeEffect;

	public void SetPlayerClass (playerRankValue playerValue) 
	{
		playerClass.id = playerValue.id;
		playerClass.rank.text = playerValue.rank.ToString () + "-";
		playerClass.name.text = playerValue.name;
		playerClass.name.UpdateText ();
		// Ranks of four or more digits, such as 1234, shift the name left to local x -8. That
		// shift is never undone for later, shorter ranks.
		if (playerValue.rank.ToString ().Length > 3) 
		{
			playerClass.name.transform.localPosition = new Vector3 (-8, 0, 0);		
		}
		playerClass.score.text = playerValue.score.ToString ();

		// storeEffect remembers an AddShadow call, so the highlight is removed once on the next
		// set.
		if (storeEffect) 
		{
			RemoveShadow ();	
		}
		storeEffect = false;
	} 

	public void AddShadow () 
	{
		playerClass.name.gameObject.GetComponent<TextMesh> ().fontSize = 46;
		playerClass.score.gameObject.GetComponent<TextMesh> ().fontSize = 70;
		playerClass.select.SetActive (true);
		storeEffect = true;
	} 

	public void RemoveShadow () 
	{
		playerClass.name.gameObject.GetComponent<TextMesh> ().fontSize = 34;
		playerClass.score.gameObject.GetComponent<TextMesh> ().fontSize = 42;
		playerClass.select.SetActive (false);
	} 

	public void OnMedals (int cupID, int typeRankID, Texture spCup, int leaugeAward)
	{
		playersMedals.mainCuxpSprite.GetComponent<Renderer> ().material.mainTexture = spCup;
		// cupID and typeRankID index the arrays directly and must be within their lengths.
		playersMedals.cupsNamesRoot.text = playersMedals.cupNames [cupID];
		playersMedals.cupsTypesRoot.text = playersMedals.cupTypes [typeRankID];

		if (leaugeAward > 0) 
		{
			playersMedals.gemsRoot.SetActive (true);
		} else 
		{
			playersMedals.gemsRoot.SetActive (false);
		}
		playersMedals.redGems.text = "+" + leaugeAward.ToString ();
		// Blue gems use integer division: 150 gives "+2", and 59 gives "0". Red gems always show
		// "+" and the award, even when the gem root is hidden.
		int value = leaugeAward / 60;
		if (value > 0) 
		{
			playersMedals.blueGems.text = "+" + value.ToString ();
		} else {
			playersMedals.blueGems.text = "0" ;
		}
		// Only cup 0 shows the golden league object.
		if (cupID == 0) 
		{
			playersMedals.goldenLeauge.SetActive (true);
		} else {
			playersMedals.goldenLeauge.SetActive (false);
		}
	}

}
