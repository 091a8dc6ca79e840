using UnityEngine;

public class AdadPlugin : MonoBehaviour {

	public static AndroidJavaObject activity;
	public static AndroidJavaObject adadUnityObject = null;
	public static AndroidJavaClass pluginClass;
	public static bool adadInitialized;
	public int counterShowBigBanner;
	public int maxNumberBigBanner;
	public bool bigBannerIsLoaded;
	public static AdadPlugin _adadPlugin;

	void Awake() {
		// Static handle that InterstitialAdListener uses to reach this component; the most recent
		// Awake wins.
		_adadPlugin = this;
		// Random.Range with ints excludes the upper bound, so the first full-screen ad comes after
		// 6 to 14 calls.
		maxNumberBigBanner = Random.Range(6, 15);
        Debug.Log("awake");
    }

   void Start() {
		// Kept across scenes so the call counter and static handle survive scene loads.
		DontDestroyOnLoad(gameObject);

		if (!OS_GameplayClass.gameTest &&  MarketManager.gameMarketID == 0){
				Initinalize ();
			CreateBannerAds (new AdListener ());
		}
		// Runs even when initialization was skipped; DisableBannerAds returns early while
		// adadUnityObject is null.
		BannerViewActive (true, 0);
	}
	public void BannerViewActive(bool act, int mode){
		if (PurchaseADS ()) {
			DisableBannerAds ();
			return;
		}
		if (Application.platform == RuntimePlatform.WindowsEditor)
			return;
		
		if (!OS_GameplayClass.gameTest && OS_OnlineClass.getNetworkReachability && MarketManager.gameMarketID == 0 && act)
			EnableBannerAds ();
		else{
			DisableBannerAds ();
		}
	}

	public void ShowBigBanner () {
		if (PurchaseADS ()) {
			// Drops any pending load so Update never shows an ad once ads are bought.
			bigBannerIsLoaded = false;
			return;
		}
		if (!OS_GameplayClass.gameTest &&  OS_OnlineClass.getNetworkReachability && MarketManager.gameMarketID == 0){
			counterShowBigBanner++;
			if (counterShowBigBanner >= maxNumberBigBanner) {
				// Later cycles wait 7 to 15 calls.
				maxNumberBigBanner = Random.Range(7, 16);
				counterShowBigBanner = 0;
				bigBannerIsLoaded = false;
				PrepareInterstitial ();
			}
		}
	}
	void Update () { 
		if (bigBannerIsLoaded) {
			// Cleared before showing so each load displays at most once.
			bigBannerIsLoaded = false;
			ShowBig ();
		}
	}

	void ShowBig () {
		ShowInterstitial ();
	}
	public static bool PurchaseADS(){
		bool isPurchaseADS = false;
		// Ads count as removed at 600 or more "_GemsCode_0" or 20 or more "_GemsCode_1"; missing
		// keys read as 0.
		if (OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_0", 0) >= 600 || OS_GameplayClass.Upgrade.GameInfo.LoadNumber("_GemsCode_1", 0) >= 20)
			isPurchaseADS = true;
		return isPurchaseADS;
	}

	public void Initinalize(){
		if (!adadInitialized) {
			AndroidJavaClass actClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
			pluginClass = new AndroidJavaClass("ir.adad.client.AdadUnityPlugin");
			if (pluginClass != null) {
				adadUnityObject = pluginClass.CallStatic<AndroidJavaObject> ("getInstance");
				adadUnityObject.Call ("initializeAdad", new object[]{ activity });
				adadInitialized = true;
			}
		}
	}


	public void CreateBannerAds(AdListener listener){
		// Needs adadUnityObject from Initinalize; Start always calls Initinalize first.
		adadUnityObject.Call("createBannerAds", new object[]{ activity, "center", "top", listener });
	}

	public void DisableBannerAds(){
		if (adadUnityObject == null)
			return;
		adadUnityObject.Call("disableBannerAds");
	}

	public void EnableBannerAds(){
		adadUnityObject.Call("enableBannerAds");
	}

	public void PrepareInterstitial(){
		adadUnityObject.Call("prepareInterstitial", new object[]{ new InterstitialAdListener() });
	}

	public void ShowInterstitial(){
		adadUnityObject.Call("showInterstitial", new object[]{ activity });
	}

  
}
public class AdListener : AndroidJavaProxy
{
	public AdListener() : base("ir.adad.client.AdListener")
	{
	}

	private void onAdLoaded()
	{
        Debug.Log("Banner ad loaded");
	}

	private void onAdFailedToLoad()
	{
        Debug.Log("Banner ad failed to load");
	}

	private void onMessageReceive(string message)
	{
        Debug.Log("Message recived: " + message);
	}

	private void onRemoveAdsRequested()
	{
        Debug.Log("Banner Ad, remove ads requested");
	}
}

public class InterstitialAdListener : AndroidJavaProxy
{
	public InterstitialAdListener() : base("ir.adad.client.InterstitialAdListener")
	{
	}

	private void onAdLoaded()
	{
		Debug.Log("Interstitial ad loaded");
		// Only sets a flag; Update shows the ad.
		AdadPlugin._adadPlugin.bigBannerIsLoaded = true;
	}

	private void onAdFailedToLoad()
	{
		Debug.Log("Interstitial ad failed to load");
	}

	private void onMessageReceive(string message)
	{
		Debug.Log("Message recived: " + message);
	}

	private void onRemoveAdsRequested()
	{
		Debug.Log("Interstitial ad, remove Ads requested");
	}

	private void onInterstitialAdDisplayed()
	{
		Debug.Log("interstitial Ad displayed");
	}

	private void onInterstitialClosed()
	{
		Debug.Log("interstitial Ad closed");
	}
}
