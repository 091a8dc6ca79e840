// Stand-in for the Adad ad network's Java plugin ir.adad.client.AdadUnityPlugin, reached through
// AndroidJavaClass/AndroidJavaObject. A plain ad network: once initialized, a banner is created and
// shown, an interstitial loads when prepared and, when shown, is displayed and closed at once (no one
// is looking). Each step calls back the listener the game gave (onAdLoaded, onAdFailedToLoad,
// onInterstitialAdDisplayed, onInterstitialClosed) and is logged; the state below is for a test to read.
using UnityEngine;

namespace ir.adad.client
{
	public class AdadUnityPlugin
	{
		static AdadUnityPlugin instance;

		AndroidJavaProxy interstitialListener;

		public bool Initialized { get; private set; }
		public bool BannerCreated { get; private set; }
		public bool BannerVisible { get; private set; }
		public int BannerDisableCount { get; private set; }
		public string BannerHorizontalPosition { get; private set; }
		public string BannerVerticalPosition { get; private set; }
		public bool InterstitialLoaded { get; private set; }
		public int InterstitialsShown { get; private set; }

		public static AdadUnityPlugin getInstance()
		{
			if (instance == null)
			{
				instance = new AdadUnityPlugin();
			}
			return instance;
		}

		public void initializeAdad(object activity)
		{
			Initialized = activity != null;
			Debug.Log("Adad: " + (Initialized ? "initialized" : "no activity, not initialized"));
		}

		public void createBannerAds(object activity, string horizontalPosition, string verticalPosition, AndroidJavaProxy listener)
		{
			if (!Initialized || activity == null)
			{
				Debug.Log("Adad: banner failed to load, not initialized");
				listener.Invoke("onAdFailedToLoad", new object[0]);
				return;
			}
			BannerCreated = true;
			BannerVisible = true;
			BannerHorizontalPosition = horizontalPosition;
			BannerVerticalPosition = verticalPosition;
			Debug.Log("Adad: banner shown at " + horizontalPosition + " " + verticalPosition);
			listener.Invoke("onAdLoaded", new object[0]);
		}

		public void disableBannerAds()
		{
			BannerVisible = false;
			BannerDisableCount++;
			Debug.Log("Adad: banner disabled");
		}

		public void enableBannerAds()
		{
			BannerVisible = BannerCreated;
			Debug.Log("Adad: banner enabled");
		}

		public void prepareInterstitial(AndroidJavaProxy listener)
		{
			interstitialListener = listener;
			if (!Initialized)
			{
				Debug.Log("Adad: interstitial failed to load, not initialized");
				listener.Invoke("onAdFailedToLoad", new object[0]);
				return;
			}
			InterstitialLoaded = true;
			Debug.Log("Adad: interstitial loaded");
			listener.Invoke("onAdLoaded", new object[0]);
		}

		public void showInterstitial(object activity)
		{
			if (!InterstitialLoaded || activity == null)
			{
				Debug.Log("Adad: no interstitial loaded to show");
				return;
			}
			InterstitialLoaded = false;
			InterstitialsShown++;
			Debug.Log("Adad: interstitial displayed and closed");
			interstitialListener.Invoke("onInterstitialAdDisplayed", new object[0]);
			interstitialListener.Invoke("onInterstitialClosed", new object[0]);
		}
	}
}
