/// <summary>
/// One row of the hunter leaderboard: the player's id, rank, name and score.
/// </summary>
public struct playerRankValue{
	public int id;
	public int rank;
	public string name;
	public int score;
}
