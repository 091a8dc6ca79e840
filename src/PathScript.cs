/*
 * Tracks an index into one of the enemy path manager's waypoint arrays, chosen by pathID, and
 * exposes the next waypoint as currentPathTrans. On each physics step it measures the distance to
 * that waypoint. Once within pathRadius it moves the index forward, or backward when invertPath is
 * set. OnEnable resets the index so a re-enabled object starts over at the first waypoint.
 */
using UnityEngine;

public class PathScript : MonoBehaviour
{
	public int currentPath;
	public Transform currentPathTrans;
	public bool runningNextPath;
	public bool invertPath;
	public int pathID;
	public float pathRadius = 1;
	public bool startProcessorPath = true;
	
	void OnEnable()
	{
		currentPath = 0;
		runningNextPath = false;
	}
	
	void FixedUpdate()
	{
		// Select Path
		Transform[] getPath = OS_GameplayClass.EnemyPathManager.rootPathsA;
		if(pathID <= 0) getPath = OS_GameplayClass.EnemyPathManager.rootPathsA;
		// If path B or C is null, the choice falls back to path A, which was assigned first.
		if(pathID == 1 && OS_GameplayClass.EnemyPathManager.rootPathsB != null) getPath = OS_GameplayClass.EnemyPathManager.rootPathsB;
		if(pathID == 2 && OS_GameplayClass.EnemyPathManager.rootPathsC != null) getPath = OS_GameplayClass.EnemyPathManager.rootPathsC;
		
		if(getPath != null && getPath.Length > 0 && startProcessorPath)
		{
			if(!currentPathTrans) currentPathTrans = getPath[currentPath+1];
			
			// Go to Next path
			float checkDist = Vector3.Distance(transform.position, getPath[currentPath+1].position);
			if( checkDist <= pathRadius)
			{
				if(!invertPath) currentPath++;
				else currentPath--;
				runningNextPath = false;
				// Clamping to Length - 2 keeps currentPath+1 a valid index. With 5 waypoints the
				// index stops at 3, so the last waypoint stays the target. When inverted, it stops
				// at 0 and targets waypoint 1.
				currentPath = Mathf.Clamp(currentPath, 0, getPath.Length - 2);
				currentPathTrans = getPath[currentPath+1];
			}
		}
	}
}
