/*
 * Moves the object once, from startPosition to endPosition over timeToTravel seconds, starting on
 * its first frame. The path is a straight line plus an arc that adds nothing at either end and the
 * full bending offset halfway.
 */
using UnityEngine;
using System.Collections;

public class CurveScript : MonoBehaviour {
	

	public Vector3 startPosition = new Vector3(-10, 0, 0);
	public Vector3 endPosition = new Vector3(10, 0, 0);
	public Vector3 bending = new Vector3(0, 1, 0);
	public float timeToTravel = 10;
	

	void Start () {
		StartCoroutine(MoveToPosition());
	}

	IEnumerator MoveToPosition()
	{
		float timeStartedLerping = Time.time;
		// With a timeToTravel of zero the loop never runs, so the object stays where it is.
		while (Time.time < timeStartedLerping + timeToTravel){
	    Vector3 position = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStartedLerping)/timeToTravel);
			// The arc follows sin(t·π): at t = 0.5, sin(π/2) = 1 adds all of bending.
			position.x += bending.x * Mathf.Sin( Mathf.Clamp01((Time.time-timeStartedLerping)/timeToTravel)*Mathf.PI );
			position.y += bending.y * Mathf.Sin( Mathf.Clamp01((Time.time-timeStartedLerping)/timeToTravel)*Mathf.PI );
			position.z += bending.z * Mathf.Sin( Mathf.Clamp01((Time.time-timeStartedLerping)/timeToTravel)*Mathf.PI );
	    transform.position = position;
			yield return null;
		}
	}
}
