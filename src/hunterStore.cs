/// <summary>
/// One hunter level slot as OS_HunterGameMode saves it under storeName ("HStore2_" + id): the cups
/// won and lost, the red and blue gems taken, the stars (-1 while unplayed or lost), the shield
/// time (a date string, empty when none) and the unique ID of the generated level in the slot.
/// enabled is true once the slot has been written.
/// </summary>
public struct hunterStore{
	public string storeName;
	public bool enabled;
	public int winCups;
	public int lostCups;
	public int rGems;
	public int bGems;
	public int starsNumber;
	public string shieldTimer;
	public string hunterUniID;
}
