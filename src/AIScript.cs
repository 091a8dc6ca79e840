/*
 * Tracks one enemy for a 3D trigger volume. With bulletSupport on, any "enemy" object staying in
 * the trigger becomes findEnemy at once. Otherwise each touching enemy is stored in a three-slot
 * array, and the ComputeMinDistanceX2 coroutine, spread over several frames, picks the slot
 * nearest the object tagged "player". Update drops findEnemy once its collider is disabled, and
 * any trigger exit clears findEnemy and the slots. processComplated stops a new coroutine from
 * starting while one runs, and it is reset when the component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelveniaDataClass;

public class AIScript : MonoBehaviour 
{
	public Transform[] distanceEnemy = new Transform[3];
	/// <summary>
	/// Starts at -1 so that the first increment in ComputeMinDistanceX2 gives slot 0.
	/// </summary>
	int countDist = -1;
	public bool bulletSupport;
	
	void OnDisable () 
	{
		StopAllCoroutines ();
		processComplated = false;
	}

	void OnEnable () {
		
	}

	public Transform findEnemy;
	float minDistanceEnemy;

	void Update () 
	{
		if (findEnemy) 
		{
			if (!findEnemy.gameObject.GetComponent<Collider> ().enabled) 
			{
				findEnemy = null;
			}
		}
	}

	private Vector3 lerpMovment;

	Transform collisionN;
	bool processComplated;

	void OnTriggerStay (Collider collision) 
	{
		if (collision.gameObject.CompareTag ("enemy")) 
		{
			if (!bulletSupport) 
			{
				collisionN = collision.gameObject.transform;
				if (!findEnemy && !processComplated) 
				{
					StartCoroutine (ComputeMinDistanceX2 ());
				}
			} else
			{
				findEnemy = collision.gameObject.transform;
			}
			// Both paths take the touching enemy as a fallback. A non-null findEnemy then stops
			// further coroutine starts until RestartFind clears it.
			if (findEnemy == null) 
			{
				findEnemy = collision.gameObject.transform;
			} 
		}
	}

	void OnTriggerExit (Collider collision) 
	{
		// Any collider leaving the trigger resets the search, whatever its tag.
		RestartFind ();
	}

	void RestartFind () 
	{
		findEnemy = null;
		if (!bulletSupport) 
		{
			distanceEnemy = null;
			distanceEnemy = new Transform[3];
		}
	}

	IEnumerator ComputeMinDistanceX2 () 
	{
		processComplated = true;
		countDist ++;
		// Keeps the write index in 0..2, and restarts at 0 after RestartFind has emptied the
		// slots. For example, a fourth new enemy gives 3, which is clamped to 2, so it overwrites
		// the last slot.
		countDist = Mathf.Clamp (countDist, 0, 2);
		if (distanceEnemy [0] == null) 
		{
			countDist = 0;
		}

		if (distanceEnemy.Length > 0) 
		{
			foreach (Transform nT in distanceEnemy) 
			{
				if (nT) 
				{
					yield return new WaitForEndOfFrame ();
					// If the enemy is already stored, collisionN is cleared and the index stepped
					// back, so nothing is stored and the nearest-distance pass below is skipped.
					if (collisionN == nT) 
					{
						collisionN = null;
						countDist --;
						break;
					}
				} 
			}	
		}
		yield return collisionN;

		if (collisionN) 
		{
			countDist = Mathf.Clamp (countDist, 0, 2);
			distanceEnemy [countDist] = collisionN;
			// The distance array has one entry per slot, filled in the order of the filled slots and
			// matched in the same order by the next loop.
			float[] mainDistanceEnemy = new float[distanceEnemy.Length];
			// Unused entries stay at Infinity so that Mathf.Min ignores them.
			for (int i = 0; i < mainDistanceEnemy.Length; i++) mainDistanceEnemy [i] = Mathf.Infinity;
			int countMainDist = -1;

			GameObject playerTrans = GameObject.FindWithTag ("player");

			foreach (Transform nT in distanceEnemy) 
			{
				if (nT) 
				{
					yield return new WaitForEndOfFrame ();
					countMainDist ++;
					countMainDist = Mathf.Clamp (countMainDist, 0, mainDistanceEnemy.Length - 1);
					mainDistanceEnemy [countMainDist] = Vector3.Distance (playerTrans.transform.position, nT.position);	
				}
			}	

			minDistanceEnemy = Mathf.Min (mainDistanceEnemy);

			countMainDist = -1;
			foreach (Transform nT in distanceEnemy) 
			{
				if (nT) 
				{
					yield return new WaitForEndOfFrame ();
					countMainDist ++;
					// Exact equality holds because the minimum is one of the stored floats, and
					// the walk uses the same slot order as the filling loop.
					if (mainDistanceEnemy [countMainDist] == minDistanceEnemy) 
					{
						findEnemy = nT;
						break;
					}
				}
			}	

			processComplated = false;

			if (countDist >= 4) 
			{
				countDist = -1;
			}
		}
		// Cleared on every exit path, including a duplicate enemy, so the next trigger stay can
		// start a new pass.
		processComplated = false;
	}
}
