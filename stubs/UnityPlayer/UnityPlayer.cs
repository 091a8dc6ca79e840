// Stand-in for the engine's Java player class com.unity3d.player.UnityPlayer, reached through
// AndroidJavaClass: its static currentActivity, the game's activity (a plain object here).
namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
	}
}
