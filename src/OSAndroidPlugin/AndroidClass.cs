using UnityEngine;

namespace OSAndroidPlugin {
	public class AndroidClass {
		public static string appPackageName;

		public static void LaunchApp() {
			if(appPackageName == null) {
				return;
			}
			try {
				AndroidJavaClass unity3d = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject unityActivity = unity3d.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaClass appRate = new AndroidJavaClass("com.evrevio.OSAndroidPlugin.AppRate");
				appRate.CallStatic("ViewCustom", unityActivity,"market://details?id="+appPackageName);
			}
			catch {
				Application.OpenURL("http://play.google.com/store/apps/details?id="+appPackageName);
			}
		}

        /// <summary>
        /// Makes exactly the same call and fallback as LaunchApp.
        /// </summary>
        public static void LaunchComments()
        {
            if (appPackageName == null)
            {
                return;
            }
            try
            {
                AndroidJavaClass unity3d = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject unityActivity = unity3d.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass appRate = new AndroidJavaClass("com.evrevio.OSAndroidPlugin.AppRate");
                appRate.CallStatic("ViewCustom", unityActivity, "market://details?id=" + appPackageName);
            }
            catch
            {
                Application.OpenURL("http://play.google.com/store/apps/details?id=" + appPackageName);
            }
        }

        /// <summary>
        /// Passes the bare package name rather than a URI and has no try/catch, so bridge
        /// exceptions reach the caller.
        /// </summary>
        public static void LaunchMyketApp() {
			if(appPackageName == null) {
				return;
			}
			AndroidJavaClass unity3d = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unityActivity = unity3d.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass appRate = new AndroidJavaClass("com.evrevio.OSAndroidPlugin.AppRate");
			appRate.CallStatic("MyketViewApp", unityActivity,appPackageName);
		}

        public static void LaunchMyketComments()
        {
            if (appPackageName == null)
            {
                return;
            }
            AndroidJavaClass unity3d = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unity3d.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass appRate = new AndroidJavaClass("com.evrevio.OSAndroidPlugin.AppRate");
            // Calls a different Java method from the one LaunchMyketApp uses, with the same
            // arguments.
            appRate.CallStatic("LaunchMyketComments", unityActivity, appPackageName);
        }

        /// <summary>
        /// Same shape as LaunchMyketApp, with no fallback on failure.
        /// </summary>
        public static void LaunchIranappsApp() {
			if(appPackageName == null) {
				return;
			}
			AndroidJavaClass unity3d = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject unityActivity = unity3d.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass appRate = new AndroidJavaClass("com.evrevio.OSAndroidPlugin.AppRate");
			appRate.CallStatic("IranappsViewApp", unityActivity,appPackageName);
		}

        public static void LaunchIranappsComments()
        {
            if (appPackageName == null)
            {
                return;
            }
            AndroidJavaClass unity3d = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unity3d.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass appRate = new AndroidJavaClass("com.evrevio.OSAndroidPlugin.AppRate");
            appRate.CallStatic("LaunchIranappsComments", unityActivity, appPackageName);
        }

        /// <summary>
        /// Passes packageText to ViewCustom unchanged, unlike LaunchApp, which builds the URI
        /// itself. It still returns early when appPackageName is null, and any exception is
        /// discarded with no fallback.
        /// </summary>
        public static void OpenURL(string packageText) {
			if(appPackageName == null) {
				return;
			}
			try {
				AndroidJavaClass unity3d = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject unityActivity = unity3d.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaClass appRate = new AndroidJavaClass("com.evrevio.OSAndroidPlugin.AppRate");
				appRate.CallStatic("ViewCustom", unityActivity,packageText);
			}
			catch {
			}
		}
	}
}
