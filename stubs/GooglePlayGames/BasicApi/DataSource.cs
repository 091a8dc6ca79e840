// Stand-in for Play Games' DataSource: where a saved game is read from. Saved games here are files in the
// data folder, so both read the same copy.
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
