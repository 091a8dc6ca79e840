/*
 * Fills each shop item under this object with its icon, title, count, price, discount and lock
 * state, and declares serializable data holders used elsewhere. OnEnable stops running coroutines,
 * starts LoadShop only when shopController has entries, and starts a scroll setup that waits two
 * frames. LoadShop pairs the nth ItemsSelectionScript child with shopController[n], so that array
 * needs at least as many entries as there are items. Gem prices come from the static shopAPrices
 * and shopBPrices arrays, which every instance shares, and Start clears them unless
 * MarketManager.updatePriceNow is set.
 */
using UnityEngine;
using System.Collections;

public class ShopManager : MonoBehaviour {
	/// <summary>
	/// When true, prices are read from the static price arrays; when false, from
	/// shopController[n].gemsPrice.
	/// </summary>
	public bool gemsPurchase;
	//selection
	public int shopID;
	//select for red A and blue B

	public ScrollBarManager targetByScroll;
	/// <summary>
	/// Shared by all instances, indexed by item position; shopID 0 reads this array and shopID 1
	/// reads shopBPrices.
	/// </summary>
	public static string[] shopAPrices=new string[6];
	public static string[] shopBPrices=new string[6];

	public void Start(){
		//refresh prices
		if(!MarketManager.updatePriceNow && gemsPurchase)
		{
			// Loops over shopAPrices.Length but also indexes shopBPrices, so both arrays must keep
			// the same length.
			for(int i=0;i<shopAPrices.Length;i++)
			{
				shopAPrices[i]=string.Empty;
				shopBPrices[i]=string.Empty;
			}
		}
	}

	void OnEnable(){
		// Stopping first means re-enabling restarts the load from the first item instead of
		// running two loads over the same items.
		StopAllCoroutines();
		if(shopController.Length>0)
		{
			StartCoroutine(LoadShop());
		}
		StartCoroutine(StartScorllBar());
	}

	/// <summary>
	/// After two frames, copies the root ShopController's valueScroll into the scroll bar, then
	/// sets the root value to 30.
	/// </summary>
	IEnumerator StartScorllBar(){
		yield return new WaitForEndOfFrame(); 
		yield return new WaitForEndOfFrame(); 
		if(targetByScroll){
			targetByScroll.dargVectorMain=transform.root.gameObject.GetComponent<ShopController>().valueScroll;
			transform.root.gameObject.GetComponent<ShopController>().valueScroll=30f;
		}
	}
	

	public shopMan[] shopController;
	IEnumerator LoadShop(){	
		// These references are declared outside the item loop, so an item without a given named
		// child keeps the reference found in an earlier item.
		Transform mainGems=null;
		Transform toolsIcon=null;
		Transform toolsUpIcon=null;
		PersianTextFixed gemsTitle=null;
		PersianTextFixed gemsNumber=null;
		PersianTextFixed blueGemsNumber=null;
		PersianTextFixed gemsPrice=null;
		PersianTextFixed gemsPriceOff=null;
		GameObject lockTools=null;
		PersianTextFixed unlockInfo=null;
		GameObject checkOff=null;
		PersianTextFixed offNumber=null;
		
		// Starts at -1 and is incremented before use, so the first item reads index 0.
		int shopN=-1;
		// Passing true also finds inactive items, which are switched on at the end of each pass.
		ItemsSelectionScript[] GetShop=this.gameObject.GetComponentsInChildren<ItemsSelectionScript>(true);
		foreach(ItemsSelectionScript gsh in GetShop){
			shopN++;
			Transform[] GetAllChildinShop=gsh.gameObject.GetComponentsInChildren<Transform>(true);
			// Yields one frame per item, which spreads the setup over several frames.
			yield return new WaitForEndOfFrame();
			// Children are matched by exact name; if two share a name, the later one in hierarchy
			// order wins.
			foreach(Transform gChild in GetAllChildinShop){
				if(gChild.gameObject.name == "_ToolsIcon"){
					toolsIcon=gChild;
				}
				if(gChild.gameObject.name == "_Upgrade_True"){
					toolsUpIcon=gChild;
				}
				if(gChild.gameObject.name=="_GemsTitle"){
					gemsTitle=gChild.gameObject.GetComponent<PersianTextFixed>();	
				}
				if(gChild.gameObject.name=="_GemsNumber"){
					gemsNumber=gChild.gameObject.GetComponent<PersianTextFixed>();	
				}
				if(gChild.gameObject.name=="_BlueGemsNumber"){
					blueGemsNumber=gChild.gameObject.GetComponent<PersianTextFixed>();	
				}
				if(gChild.gameObject.name=="_GemsPrice"){
					gemsPrice=gChild.gameObject.GetComponent<PersianTextFixed>();	
				}
				if(gChild.gameObject.name=="_GemsPriceOff"){
					gemsPriceOff=gChild.gameObject.GetComponent<PersianTextFixed>();	
				}
				if(gChild.gameObject.name=="_LockTools"){
					lockTools=gChild.gameObject;
				}
				if(gChild.gameObject.name=="_GemsID"){
					mainGems=gChild;
				}
				if(gChild.gameObject.name=="_UnlockInfo"){
					unlockInfo=gChild.gameObject.GetComponent<PersianTextFixed>();
				}
				if(gChild.gameObject.name=="OFF_Check"){
					checkOff=gChild.gameObject;
				}
				if(gChild.gameObject.name=="_OffNumber"){
					offNumber=gChild.gameObject.GetComponent<PersianTextFixed>();	
				}
			}
			
			string offCounter=string.Empty;
			// shopID 0 asks the red discount service and any other value asks the blue one. A
			// discountPercent of 0 or less hides the OFF marker; 20 shows it with the text "%20".
			if(offNumber!=null && checkOff!=null){
				s_shClass goff=new s_shClass();
				if(shopID==0){
					goff=OS_Purchase.GetOffRedService(shopN);
				}else{
					goff=OS_Purchase.GetOffBlueService(shopN);
				}
				
				if(goff.discountPercent<=0){
					checkOff.SetActive(false);
				}else{checkOff.SetActive(true);}
				offNumber.text="%"+goff.discountPercent;
				offCounter=goff.cashDiscount;
			}
			
			if(shopController[shopN].iconTools!=null && toolsUpIcon!=null)
			{
				toolsUpIcon.gameObject.GetComponent<Renderer>().material.mainTexture=shopController[shopN].iconTools;
			}
			if(shopController[shopN].iconTools!=null && toolsIcon!=null)
			{
				toolsIcon.gameObject.GetComponent<Renderer>().material.mainTexture=shopController[shopN].iconTools;
			}
			if(gemsTitle!=null){
				gemsTitle.text=string.Empty+OS_GameplayClass.LanguagesTextAssets.GetText(shopController[shopN].gemTitleTranslate);	
			}
			if(gemsNumber!=null){
				gemsNumber.text=string.Empty+shopController[shopN].gemsCollectNumber;	
			}
			if(gemsPurchase){

				if(gemsPriceOff!=null){
					// The discounted text is offCounter, a space, then the last character of the
					// stored price. For example, offCounter "900" and a stored price "1200 R" give
					// "900 R". It is shown only while the OFF marker is active.
					if(shopID == 0 && shopAPrices[shopN].Length>2 && GameManager.getStartupClass.redGemsShop[shopN].cashDiscount!=string.Empty){
						gemsPriceOff.text=string.Empty+offCounter+" "+shopAPrices[shopN].Substring(shopAPrices[shopN].Length - 1);
						gemsPriceOff.gameObject.SetActive(checkOff.activeSelf);
					}
					if(shopID == 1 && shopBPrices[shopN].Length>2 && GameManager.getStartupClass.blueGemsShop[shopN].cashDiscount!=string.Empty){
						gemsPriceOff.text=string.Empty+offCounter+" "+shopBPrices[shopN].Substring(shopBPrices[shopN].Length - 1);
						gemsPriceOff.gameObject.SetActive(checkOff.activeSelf);
					}
				}
				// Only shopAPrices gets the "-" placeholder, so an empty B price stays empty on
				// screen.
				if(shopAPrices[shopN]==string.Empty){shopAPrices[shopN]="-";}
					
				if(shopID == 0){
					gemsPrice.text=shopAPrices[shopN];
				}else{
					gemsPrice.text=shopBPrices[shopN];
				}
			}else{
				// Outside gem purchases the number from the inspector entry is shown as is.
				gemsPrice.text=shopController[shopN].gemsPrice.ToString();
			}
			
			// An unlockOnLevel above zero locks the item until the stored UnlockNormalMode value
			// reaches it. With unlockOnLevel 5 and UnlockNormalMode 3, the item is locked and its
			// text shows "5-3". When purchaseExtraTools is 1, the entry's unlockOnLevel is set to
			// 0 first, so the check below does not lock it.
			if(shopController[shopN].unlockOnLevel>0){
				if(OS_GameplayClass.Upgrade.GameExtraTools.purchaseExtraTools==1)
					{
						shopController[shopN].unlockOnLevel=0;
					}
				if(OS_GameplayClass.Upgrade.LevelsStatus.GetLevelDicInt("UnlockNormalMode")<(shopController[shopN].unlockOnLevel)){
					if(lockTools!=null){
						lockTools.SetActive(true);
					}
					if(unlockInfo!=null){
						// Builds the message from language entries 17 and 28, then the level
						// followed by "-3", then entry 22.
						unlockInfo.text=OS_GameplayClass.LanguagesTextAssets.GetText(17)+" "+OS_GameplayClass.LanguagesTextAssets.GetText(28)+" "+shopController[shopN].unlockOnLevel+"-3 "+OS_GameplayClass.LanguagesTextAssets.GetText(22);
						unlockInfo.UpdateText();
					}
					gsh.locked=true;
					mainGems.gameObject.SetActive(false);
				}else{
					if(lockTools!=null){
						lockTools.SetActive(false);
					}
					gsh.locked=false;
					mainGems.gameObject.SetActive(true);
				}
			}else{
				// With no level requirement, mainGems keeps whatever active state it already has.
				if(lockTools!=null){
					lockTools.SetActive(false);
				}
				gsh.locked=false;
			}
			
			// In test mode the price label is hidden for gem purchases.
			if(OS_GameplayClass.gameTest && gemsPurchase && gemsPrice){gemsPrice.gameObject.SetActive(false);}
			if(gemsTitle!=null){
				gemsTitle.UpdateText();	
			}
			if(gemsNumber!=null){
				gemsNumber.UpdateText();	
			}
			if(blueGemsNumber!=null){
				blueGemsNumber.UpdateText();	
			}

			// Called without a null check, so each item needs a _GemsPrice child or an earlier
			// item's reference.
			gemsPrice.UpdateText();
			if(gsh){
				gsh.gameObject.SetActive(true);
			}
		}
	}

}

/// <summary>
/// Holds two clips assigned in the inspector.
/// </summary>
[System.Serializable]
public class sfxMan{
	public AudioClip destroy;
	public AudioClip lose;
}

[System.Serializable]
public class sfxMan_items{
	public AudioClip select;
	public AudioClip addforces;
	public AudioClip upgrade;
	public AudioClip error;
}

[System.Serializable]
public class sfxMan_menu{
	public AudioClip select;
	public AudioClip startWave;
	public AudioClip upgrade;
	public AudioClip error;
}

/// <summary>
/// Groups a tower point and a tower selection set of objects.
/// </summary>
[System.Serializable]
public class tManager{
	public twPoint towerPoint;
	public twSelection towerSelection;
}

/// <summary>
/// Has the same object fields as twSelection, plus a per-type list in towerType.
/// </summary>
[System.Serializable]
public class twPoint{
	public GameObject radiusSupport;
	public GameObject mainRadiusSupport;
	public GameObject spawnRadiusTrue;
	public GameObject spawnTrue;
	public GameObject spawnTower;
	public GameObject towerUpRadius;
	public towerT[] towerType;
}

[System.Serializable]
public class twSelection{
	public GameObject radiusSupport;
	public GameObject mainRadiusSupport;
	public GameObject spawnRadiusTrue;
	public GameObject spawnTrue;
	public GameObject spawnTower;
	public GameObject towerUpRadius;
}

/// <summary>
/// Links an OS_GameplayClass.forces value to its root, off and lock objects and a counter text.
/// </summary>
[System.Serializable]
public class towerT{
	public OS_GameplayClass.forces towerType;
	public GameObject towerRoot;
	public GameObject towerOff;
	public GameObject towerLock;
	public PersianTextFixed towerCounter;
}


/// <summary>
/// Holds inspector references for one map entry: text fields, timer, lock and finished groups, star
/// objects and online or offline objects.
/// </summary>
[System.Serializable]
public class hunterTrans{
	public GameObject mapTrans;
	public GameObject newMapShow;
	public GameObject specialMap;
	public StartMapManager mapsImage;
	public PersianTextFixed mapText;
	public PersianTextFixed winCups;
	public PersianTextFixed lostCups;
	public PersianTextFixed levelCoins;
	public PersianTextFixed levelWaves;
	public PersianTextFixed redGemsNumber;
	public PersianTextFixed blueGemsNumber;
	//timer
	public GameObject timerRoot;
	public TextMesh attackTimer;
	public GameObject warningTimer;
	//lock
	public GameObject lockHunter;
	public TextMesh unlockLevel;
	//finished
	public GameObject finishedRoot;
	public TextMesh nextAttackTimer;
	public TextMesh maxPickupCups;
	public GameObject nextMapsRoot;
	public TextMesh nextMapsGemsNumber;
	//next unlock
	public GameObject nextUnlockMapsRoot;
	public TextMesh nextUnlockMapsGemsNumber;
	//stars
	public GameObject[] starsTrans;
	public GameObject[] finishedStarsTrans;
	public Texture[] starsTexture;
	//network
	public GameObject[] onlineOffline;
}

/// <summary>
/// Each string property stores its value wrapped in "#" and strips every "#" on read. Setting "12"
/// stores "#12#" and reading returns "12", but a value that itself contains "#" loses those
/// characters. In a default instance the backing strings are null, so reading a property before
/// setting it throws a NullReferenceException.
/// </summary>
public struct hunterValue{
	public int id;
	public string hunterUniID;
	public enemiesHunter hunterLevelsCode;
	public float hunterlevel;
	public int maxHunterLevel;
	public int levelMode;

	private string mpnx;
	public string mapNumber{
		get{return mpnx.Replace("#",string.Empty);}
		set{mpnx="#"+value+"#";}
	}

	private string lvln;
	public string levelNumber{
		get{return lvln.Replace("#",string.Empty);}
		set{lvln="#"+value+"#";}
	}

	private string lvlsn;
	public string subLevelNumber{
		get{return lvlsn.Replace("#",string.Empty);}
		set{lvlsn="#"+value+"#";}
	}

	public float rndCoinCollect;
	public float rndEnemyHP;
	public float rndEnemyHPWave;

	private string conA;
	public string rndCoinNumber{
		get{return conA.Replace("#",string.Empty);}
		set{conA="#"+value+"#";}
	}

	private string cuA;
	public string cupNumber{
		get{return cuA.Replace("#",string.Empty);}
		set{cuA="#"+value+"#";}
	}

	private string culoA;
	public string lostCupNumber{
		get{return culoA.Replace("#",string.Empty);}
		set{culoA="#"+value+"#";}
	}

	//Gems up
	private string rdgm;
	public string redGemsNumber{
		get{return rdgm.Replace("#",string.Empty);}
		set{rdgm="#"+value+"#";}
	}

	private string bugm;
	public string blueGemsNumber{
		get{return bugm.Replace("#",string.Empty);}
		set{bugm="#"+value+"#";}
	}
	//Gems star collect
	private string stcol;
	public string starsCollect{
		get{return stcol.Replace("#",string.Empty);}
		set{stcol="#"+value+"#";}
	}
	//timer atack
	public bool timerEnabled;
	/// <summary>
	/// Stored alongside timerEnabled.
	/// </summary>
	public System.DateTime attackTimer;
	//new map meter
	public bool newMapEnabled;

}
[System.Serializable]
public class hunterPw{
	public int currentUp;
	public int allUp;
}
