// Stand-in for Play Games' SavedGameMetadataUpdate (and its Builder): the description and played time a
// commit writes with the saved game's data.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public struct SavedGameMetadataUpdate
	{
		readonly string updatedDescription;
		readonly TimeSpan? updatedPlayedTime;

		SavedGameMetadataUpdate(Builder builder)
		{
			updatedDescription = builder.description;
			updatedPlayedTime = builder.playedTime;
		}

		public string UpdatedDescription
		{
			get { return updatedDescription; }
		}

		public TimeSpan? UpdatedPlayedTime
		{
			get { return updatedPlayedTime; }
		}

		public class Builder
		{
			internal string description;
			internal TimeSpan? playedTime;

			public Builder WithUpdatedDescription(string description)
			{
				this.description = description;
				return this;
			}

			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
			{
				playedTime = newPlayedTime;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate(this);
			}
		}
	}
}
