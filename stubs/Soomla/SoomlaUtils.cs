// Stand-in for the SOOMLA core (namespace Soomla): the store's log lines, written to the engine's Debug log.
using UnityEngine;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogDebug(string tag, string message)
		{
			Debug.Log(tag + " " + message);
		}
	}
}
