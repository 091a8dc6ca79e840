// Stand-in for the engine's default social platform when no other was activated: there is no account
// to sign in to, so sign-in and reports fail and the achievement list is empty.
using System;

namespace UnityEngine.SocialPlatforms
{
	internal class NoSocialPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser
		{
			get { return this; }
		}

		public string userName
		{
			get { return string.Empty; }
		}

		public string id
		{
			get { return string.Empty; }
		}

		public UserState state
		{
			get { return UserState.Offline; }
		}

		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("Social: no social platform active, cannot authenticate");
			if (callback != null) callback(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null) callback(new IAchievement[0]);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Social: no social platform active, no achievements to show");
		}
	}
}
