using System;

/// <summary>
/// A hunter league: the award of each medal place and the date the awards are given.
/// </summary>
public class leaugeM{
	public int[] leaugeAward;
	public DateTime timerToAward;
}
