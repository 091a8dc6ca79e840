// Stand-in for the engine's Java activity com.unity3d.player.UnityPlayerActivity: the activity the Java
// plugins are given; nothing here needs more of it than its being there.
namespace com.unity3d.player
{
	public class UnityPlayerActivity
	{
		public override string ToString()
		{
			return "UnityPlayerActivity";
		}
	}
}
