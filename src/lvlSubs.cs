using System;
using UnityEngine;

/// <summary>
/// One challenge group: the wave text of each sub level.
/// </summary>
[Serializable]
public class lvlSubs
{
	public TextAsset[] subLevel;
}
