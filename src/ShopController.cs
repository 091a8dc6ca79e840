/*
 * Drives the shop screen. OnEnable reads saved counters, video availability, discount services and
 * the pending gem menu type, then toggles the reward badges, player ID, tool panels, discount
 * badges, purchase menus and server timer. It also sets MessageManager.shopActive, which OnDisable
 * clears. Each frame, Update calls FreeGems to grant red gems once per raised OS_Purchase flag,
 * then refreshes the two gem HUDs and the timer text. RestoryGems opens the gems purchase window
 * and either requests the device ID or pushes the saved gem codes into it.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopController : MonoBehaviour {
	
	public ScrollBarManager scrollMan;
	public GameObject loadDetail;
	public GameObject[] toolsSupport;

	public PersianTextFixed 	redgemHUD;
	public PersianTextFixed	bluegemHUD;

	public GameObject		purchaseTools;

	public bool toolsShop=true;

	public float valueScroll = 30.0f;
	
	public TextMesh playerUID;

	public GameObject shopTimerRoot;
	public TextMesh shopTimerNumber;

	/// <summary>
	/// Slots 0, 1 and 3 follow the saved "jamalza", "jamalzb" and "jamalzc" counters, and slot 2
	/// follows video availability, so the array needs at least four entries.
	/// </summary>
	public GameObject[] freeGems;

	public sfxMan_items sfxManager;
	
	void Awake(){
		
	}

	void OnEnable () {

		// A positive counter means that reward was already granted. FreeGems stores 11 to 30
		// there, so the badge stays visible on later openings.
		if( OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalza",0) >0 ){
			freeGems[0].SetActive(true);
		}
		if( OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalzb",0) >0 ){
			freeGems[1].SetActive(true);
		}
		if( OS_GameplayClass.Upgrade.GameInfo.LoadNumber("jamalzc",0) >0 ){
			freeGems[3].SetActive(true);
		}
		// Slot 2 is hidden while MarketManager.checkingVideoIsAvailable is true and shown
		// otherwise; FreeGems repeats this test after an ad reward.
		if(MarketManager.checkingVideoIsAvailable){
			freeGems[2].SetActive(false);
		}else{
			freeGems[2].SetActive(true);
		}

		//** player UID
		int tempWaitingList = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list",-1);
		// The default -1 hides the ID. A saved 5 shows "ID: 22227".
		if(tempWaitingList >= 0 ){
			playerUID.gameObject.SetActive(true);
			playerUID.text = "ID: "+(22222+tempWaitingList);
		}else{
			playerUID.gameObject.SetActive(false);
		}


		//** shut off message
		OS_ProcessorStatic.MessageManager.shopActive = true;
		
		//** scroll bar
		scrollMan.stopScrolBar = !toolsShop;
		
		//** tools supports		
		foreach(GameObject tS in toolsSupport){
			// Null entries are skipped here, but entries 3 to 8 are read further down by index,
			// and 4 to 8 without a null test, so those must be assigned.
			if(tS)
			tS.SetActive(toolsShop);
		}
		
		//** Cost on Visual
		if(toolsSupport[3]){
			// Copies the helicopter bullet cost into entry 4 of that ShopManager's list, so the
			// shown price follows the gameplay value.
			toolsSupport[3].GetComponent<ShopManager>().shopController[4].gemsPrice = OS_GameplayClass.Upgrade.Powers.Helicopter.bulletGemsNeed;
		}
		
		//** Animation Off
		toolsSupport[4].GetComponent<Animator>().enabled = toolsShop;
		toolsSupport[5].GetComponent<Animator>().enabled = toolsShop;

		// Discount badges 4 and 5 appear only when service 0 or 1 reports a discountPercent above
		// zero; their Animators were already enabled or disabled above.
		if(OS_Purchase.GetOffRedService(0).discountPercent>0){
			toolsSupport[4].SetActive(true);
		}else{
			toolsSupport[4].SetActive(false);
		}
		if(OS_Purchase.GetOffRedService(1).discountPercent>0){
			toolsSupport[5].SetActive(true);
		}else{
			toolsSupport[5].SetActive(false);
		}

		OS_OnlineClass.ArenaMode.GetStoreGems();


		//** Active Purchase Menu
		toolsSupport[6].SetActive(true);
		toolsSupport[7].SetActive(true);
		toolsSupport[8].SetActive(true);
		
		if(OS_GameplayClass.Upgrade.GemManager.gemsType == 0){
			toolsSupport[6].GetComponent<ItemsSelectionScript>().PurchaseType();
		}
		if(OS_GameplayClass.Upgrade.GemManager.gemsType == 1){
			toolsSupport[7].GetComponent<ItemsSelectionScript>().PurchaseType();
		}
		if(OS_GameplayClass.Upgrade.GemManager.gemsType == 2){
			toolsSupport[8].GetComponent<ItemsSelectionScript>().PurchaseType();
		}
		
		
		
		// The request is consumed here, so the next opening uses menu 6 unless something sets
		// gemsType again.
		OS_GameplayClass.Upgrade.GemManager.gemsType = 0;





		//**
		if(OS_OnlineClass.ServerUpdate.shopTimer != string.Empty){
			// The start value comes from the server date with an offset of 0; Update then replaces
			// this text every frame while shopTimer is non-empty.
			shopTimerRoot.SetActive(true);
			
			shopTimerNumber.text = OS_OnlineClass.GetTotalServerTimer(
				OS_OnlineClass.GetConvertDateStringToDateTime(OS_OnlineClass.ServerUpdate.shopTimer),0);
		}

		//** hide other ads
		if(!OS_GameplayClass.gameTest)
		MarketManager.BannerSupport(false, 0);

		OS_GameplayClass.OnFastSendEvent("Shop","OpenShop");
	}
	
	
	void OnDisable(){
		// Undoes the true set in OnEnable, so messages stay blocked only while the shop is
		// enabled.
		OS_ProcessorStatic.MessageManager.shopActive = false;
	}



	void FreeGems(){
		// Skips the frame if less than 0.25 s have passed since getGemsTimer. For example, with a
		// timer of 10.0 and Time.time of 10.2 it returns early.
		if(Time.time - OS_Purchase.getGemsTimer < 0.25f){
		   return;
		}

		int rnd = 0;

		// Each PartB flag is cleared before its reward, so a grant happens once per raise.
		// Random.Range(10,30) gives 10 to 29, so the saved counter is 11 to 30. The branches add
		// 100, 100 and 150 red gems, and the sound plays only when an upgrade clip is set.
		if(OS_Purchase.getGemsInRate_PartB){
			OS_Purchase.getGemsInRate_PartB = false;
			rnd = UnityEngine.Random.Range(10,30)+1;
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("jamalza",rnd);
			freeGems[0].SetActive(true);
			OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(100);

			if(sfxManager.upgrade)
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.upgrade);
		}
		if(OS_Purchase.getGemsInInst_PartB){
			OS_Purchase.getGemsInInst_PartB = false;
			rnd = UnityEngine.Random.Range(10,30)+1;
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("jamalzb",rnd);
			freeGems[1].SetActive(true);
			OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(100);

			if(sfxManager.upgrade)
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.upgrade);
		}
		if(OS_Purchase.getGemsInTel_PartB){
			OS_Purchase.getGemsInTel_PartB = false;
			rnd = UnityEngine.Random.Range(10,30)+1;
			OS_GameplayClass.Upgrade.GameInfo.SaveNumber("jamalzc",rnd);
			freeGems[3].SetActive(true);
			OS_GameplayClass.Upgrade.GemManager.RedGemsEntry(150);

			if(sfxManager.upgrade)
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.upgrade);
		}

		// An ad reward only refreshes badge 2 and plays the sound. No gems are added in this
		// method.
		if(OS_Purchase.pickupGemsByAd){
			OS_Purchase.pickupGemsByAd = false;

			if(MarketManager.checkingVideoIsAvailable){
				freeGems[2].SetActive(false);
			}else{
				freeGems[2].SetActive(true);
			}

			if(sfxManager.upgrade)
				OS_GameplayClass.SFX_Manager.SFX_Items_Normal_Play(sfxManager.upgrade);
		}

	}
	
	void Update () {

		// Runs before the HUD refresh, so gems granted this frame show in the same frame.
		FreeGems();


		redgemHUD.text = "" + OS_GameplayClass.Upgrade.GetNumberOnStringDollar( OS_GameplayClass.Upgrade.GemManager.GetRedGems() );
		bluegemHUD.text = "" + OS_GameplayClass.Upgrade.GetNumberOnStringDollar( OS_OnlineClass.ArenaMode.GetBlueGems() );
		
		// Pressing "a" in the Windows player or editor runs the restore path with tp 1.
		if(Input.GetKeyDown("a")){

			if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor){
				RestoryGems(1);
			}
		}

		if(OS_OnlineClass.ServerUpdate.shopTimer != string.Empty){
			shopTimerNumber.text = OS_OnlineClass.getDiscountInShop.timer;
		}
	}
	

	/// <summary>
	/// Does nothing when Messages.gemsPurchaseServer is null or destroyed. With tp 0 it asks the
	/// server for the device ID. Any other tp loads both saved codes (0 if absent) into redGems and
	/// blueGems, clears firstRunCode, then calls StroeAndUpdatePlayersDetail_public, so the fields
	/// are set before that call reads them.
	/// </summary>
	public void RestoryGems(int tp){
		GameObject gemsWindow = Messages.gemsPurchaseServer;
		
		if(!gemsWindow)
			return;
		
		gemsWindow.SetActive(true);
		
		if(tp == 0) {
			gemsWindow.GetComponent<GemsPurchaseList>().GetDeviceIDFromServer();
		}else{
			int tempGemsCode = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_0",0); 
			int tempGemsCode2 = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_1",0);

			gemsWindow.GetComponent<GemsPurchaseList>().redGems			= tempGemsCode;
			gemsWindow.GetComponent<GemsPurchaseList>().blueGems			= tempGemsCode2;
			gemsWindow.GetComponent<GemsPurchaseList>().firstRunCode		= false;
			
			gemsWindow.GetComponent<GemsPurchaseList>().StroeAndUpdatePlayersDetail_public();
		}		
	}
}
