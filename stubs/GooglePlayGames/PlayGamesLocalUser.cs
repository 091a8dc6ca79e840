// Stand-in for Play Games' PlayGamesLocalUser: the player signed in on this machine. The account is the
// machine's user: name from the user name, a player id made once and kept in the data folder
// (PlayGames/player_id), e-mail <name>@<machine> when the configuration requested it.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;
		bool signedIn;
		string playerId = string.Empty;
		string playerName = string.Empty;
		string email = string.Empty;

		internal PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		public void Authenticate(Action<bool> callback)
		{
			if (!signedIn)
			{
				try
				{
					string folder = Path.Combine(Application.persistentDataPath, "PlayGames");
					string idFile = Path.Combine(folder, "player_id");
					if (!File.Exists(idFile))
					{
						Directory.CreateDirectory(folder);
						File.WriteAllText(idFile, "g" + Guid.NewGuid().ToString("N"));
					}
					playerId = File.ReadAllText(idFile).Trim();
					playerName = Environment.UserName;
					email = platform.Configuration.IsRequestingEmail
						? (playerName + "@" + Environment.MachineName).ToLowerInvariant()
						: string.Empty;
					signedIn = true;
					Debug.Log("PlayGames: signed in " + playerName + " (" + playerId + ")");
				}
				catch (Exception e)
				{
					Debug.LogWarning("PlayGames: sign-in failed: " + e.Message);
				}
			}
			if (callback != null) callback(signedIn);
		}

		internal void SignOut()
		{
			signedIn = false;
			Debug.Log("PlayGames: signed out " + playerName);
		}

		public bool authenticated
		{
			get { return signedIn; }
		}

		public string userName
		{
			get { return signedIn ? playerName : string.Empty; }
		}

		public string id
		{
			get { return signedIn ? playerId : string.Empty; }
		}

		public UserState state
		{
			get { return signedIn ? UserState.Online : UserState.Offline; }
		}

		/// <summary>Empty unless signed in with a configuration that requested the e-mail.</summary>
		public string Email
		{
			get { return signedIn ? email : string.Empty; }
		}
	}
}
