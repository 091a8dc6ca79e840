/// <summary>
/// The enemies of a hunter level: the number of entries (the level's waves) and the entries'
/// code as sent to and read from the server.
/// </summary>
public struct enemiesHunter{
	public int maxLen;
	public string mainEnemiesChallangeServer;
}
