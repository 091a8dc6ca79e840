// Stand-in for the PathologicalGames pooling package's namespace: troopsLevelsView imports it and uses
// nothing of it, so it is only declared here.
namespace PathologicalGames
{
	internal static class PathologicalGamesNamespace
	{
	}
}
