// Stand-in for the game's own Java rate-app plugin (class com.evrevio.OSAndroidPlugin.AppRate, named by
// src/OSAndroidPlugin/AndroidClass.cs), reached through AndroidJavaClass. Each call opens a store page
// for the app id it is given, through the engine's Application.OpenURL: ViewCustom the address it is
// given, the Myket and Iranapps calls that store's app page or its comment (rating) page.
using UnityEngine;

namespace com.evrevio.OSAndroidPlugin
{
	public class AppRate
	{
		public static void ViewCustom(object activity, string uri)
		{
			Application.OpenURL(uri);
		}

		public static void MyketViewApp(object activity, string packageName)
		{
			Application.OpenURL("myket://details?id=" + packageName);
		}

		public static void LaunchMyketComments(object activity, string packageName)
		{
			Application.OpenURL("myket://comment?id=" + packageName);
		}

		public static void IranappsViewApp(object activity, string packageName)
		{
			Application.OpenURL("iranapps://app/" + packageName);
		}

		public static void LaunchIranappsComments(object activity, string packageName)
		{
			Application.OpenURL("iranapps://app/" + packageName + "?a=comment&r=5");
		}
	}
}
