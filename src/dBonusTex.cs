using System;
using UnityEngine;

/// <summary>
/// One daily bonus box: the range (x to y) of the amount it gives and its texture.
/// </summary>
[Serializable]
public class dBonusTex
{
	public Vector2 bonusCollect;
	public Texture bonusTexture;
}
