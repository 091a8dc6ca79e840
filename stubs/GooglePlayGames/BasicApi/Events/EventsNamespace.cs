// Stand-in for Play Games' events API (namespace GooglePlayGames.BasicApi.Events): GoogleGameSave imports
// the namespace and uses none of it, so it is only declared here.
namespace GooglePlayGames.BasicApi.Events
{
	internal static class EventsNamespace
	{
	}
}
