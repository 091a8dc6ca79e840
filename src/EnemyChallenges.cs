/*
 * Holds a named list of EnemyLevelsDiff entries set in the inspector.
 */
using UnityEngine;

public class EnemyChallenges : MonoBehaviour
{
	public EnemyLevelsDiff[] enemyLevels;
	public string challengeName = string.Empty;
}
