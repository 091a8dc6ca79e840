// Stand-in for Play Games' achievement record: an achievement's progress as the platform keeps it.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	internal class PlayGamesAchievement : IAchievement
	{
		readonly string achievementId;
		double percent;
		internal int currentSteps;

		internal PlayGamesAchievement(string achievementId)
		{
			this.achievementId = achievementId;
		}

		internal void SetProgress(double percentCompleted)
		{
			percent = percentCompleted;
		}

		public string id
		{
			get { return achievementId; }
		}

		public double percentCompleted
		{
			get { return percent; }
		}

		public bool completed
		{
			get { return percent >= 100.0; }
		}
	}
}
