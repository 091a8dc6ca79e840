// Stand-in for Play Games' PlayGamesPlatform: the social platform the game activates. It signs in the
// local player of this machine (PlayGamesLocalUser), keeps saved games as files in the data folder
// (SavedGameClient) and keeps achievements in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		/// <summary>Steps that complete an incremental achievement (there is no console here to say).</summary>
		const int IncrementalSteps = 100;

		static PlayGamesPlatform instance;

		readonly PlayGamesClientConfiguration configuration;
		readonly PlayGamesLocalUser user;
		readonly SavedGameClient savedGameClient;
		readonly Dictionary<string, PlayGamesAchievement> achievements = new Dictionary<string, PlayGamesAchievement>();

		PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			this.configuration = configuration;
			user = new PlayGamesLocalUser(this);
			savedGameClient = new SavedGameClient(this);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration);
				}
				return instance;
			}
		}

		/// <summary>Sets the configuration; a later call, once the platform exists, is ignored.</summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (instance != null)
			{
				Debug.LogWarning("PlayGamesPlatform already initialized, ignoring this configuration");
				return;
			}
			instance = new PlayGamesPlatform(configuration);
		}

		/// <summary>Makes Play Games the engine's Social.Active platform.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		internal PlayGamesClientConfiguration Configuration
		{
			get { return configuration; }
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		/// <summary>Throws when the configuration did not enable saved games.</summary>
		public ISavedGameClient SavedGame
		{
			get
			{
				if (!configuration.EnableSavedGames)
				{
					throw new InvalidOperationException("Saved games were not enabled in the PlayGamesClientConfiguration");
				}
				return savedGameClient;
			}
		}

		public void SignOut()
		{
			user.SignOut();
		}

		/// <summary>Sets the achievement's progress in percent (it never goes down); 100 unlocks it.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated || string.IsNullOrEmpty(achievementID))
			{
				if (callback != null) callback(false);
				return;
			}
			PlayGamesAchievement achievement = GetAchievement(achievementID);
			achievement.SetProgress(Math.Max(achievement.percentCompleted, progress));
			Debug.Log("PlayGames: achievement " + achievementID + " at " + achievement.percentCompleted + "%");
			if (callback != null) callback(true);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (!user.authenticated || string.IsNullOrEmpty(achievementID))
			{
				if (callback != null) callback(false);
				return;
			}
			PlayGamesAchievement achievement = GetAchievement(achievementID);
			achievement.currentSteps = Math.Min(IncrementalSteps, achievement.currentSteps + steps);
			achievement.SetProgress(100.0 * achievement.currentSteps / IncrementalSteps);
			Debug.Log("PlayGames: achievement " + achievementID + " incremented to step " + achievement.currentSteps + " of " + IncrementalSteps);
			if (callback != null) callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] list = user.authenticated ? new List<PlayGamesAchievement>(achievements.Values).ToArray() : new IAchievement[0];
			callback(list);
		}

		/// <summary>No screen here: the achievements are written to the log.</summary>
		public void ShowAchievementsUI()
		{
			if (!user.authenticated)
			{
				Debug.Log("PlayGames: achievements UI needs a signed-in player");
				return;
			}
			Debug.Log("PlayGames: achievements of " + user.userName + ": " + achievements.Count);
			foreach (PlayGamesAchievement achievement in achievements.Values)
			{
				Debug.Log("PlayGames:   " + achievement.id + " " + achievement.percentCompleted + "%" + (achievement.completed ? " unlocked" : string.Empty));
			}
		}

		PlayGamesAchievement GetAchievement(string achievementID)
		{
			PlayGamesAchievement achievement;
			if (!achievements.TryGetValue(achievementID, out achievement))
			{
				achievement = new PlayGamesAchievement(achievementID);
				achievements[achievementID] = achievement;
			}
			return achievement;
		}
	}
}
