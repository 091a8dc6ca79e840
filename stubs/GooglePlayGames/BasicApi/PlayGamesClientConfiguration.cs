// Stand-in for Play Games' PlayGamesClientConfiguration (and its Builder): what the game asks of the
// sign-in stand-in, saved games and the player's e-mail.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

		readonly bool enableSavedGames;
		readonly bool requestEmail;

		PlayGamesClientConfiguration(Builder builder)
		{
			enableSavedGames = builder.enableSavedGames;
			requestEmail = builder.requestEmail;
		}

		public bool EnableSavedGames
		{
			get { return enableSavedGames; }
		}

		public bool IsRequestingEmail
		{
			get { return requestEmail; }
		}

		public class Builder
		{
			internal bool enableSavedGames;
			internal bool requestEmail;

			public Builder EnableSavedGames()
			{
				enableSavedGames = true;
				return this;
			}

			public Builder RequestEmail()
			{
				requestEmail = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration(this);
			}
		}
	}
}
