/*
 * Serializable settings for spawning a prefab along enemy paths: how many, how spaced, delays,
 * rotation and placement offsets.
 */
using UnityEngine;

[System.Serializable]
public class ISpawner
{
	public GameObject prefab;
	public int counter = 5;
	public int pathAnyCounter = 2;
	public bool lockRotation;
	public float delayStart;
	public float delayTime;
	public bool autoEvenCounter;
	public int evenCounter = 1;
	public bool centerAnyPath;

	public bool autoFixedOnScreen;
	public float heightTransform;
}
