/// <summary>
/// A countdown: its text, whether the server date it counts from is loaded, and the seconds
/// that remain.
/// </summary>
public struct timerValue{
	public string timer;
	public bool loaded;
	public int remainingHour;
}
