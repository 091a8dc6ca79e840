/// <summary>
/// The request for a generated hunter level: the slot id, the difficulty the level is built for,
/// and the map to use (0 or less picks a random map).
/// </summary>
public struct newMapHunter{
	public float defficultyLevel;
	public int id;
	public int customizeMap;
}
