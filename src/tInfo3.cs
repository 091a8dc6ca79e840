/*
 * Serializable pair of GameObject references with no logic.
 */
using UnityEngine;

[System.Serializable]
public class tInfo3 {
	
	
	public GameObject selectItems;
	public GameObject firstItems;
	
}
