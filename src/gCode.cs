/*
 * Serializable record of four strings and three integers, with no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class gCode {
	
	public string hash,reciveCode,lastCode,versionGame;
	public int RedGems,BlueGems,counter;
	
}
