using UnityEngine;

/// <summary>
/// Marks a warrior of the player's side (ColliderManager tests for its presence) and ends it once
/// its power's destroyTimer has passed in game time since it was let go (its collider shown).
/// </summary>
public class WarriorDestroyTimer : MonoBehaviour
{
	public OS_GameplayClass.powersN powersType;
	float startTime;

	void Update()
	{
		if (!GetComponent<ColliderManager>().displayCollider)
		{
			startTime = OS_GameplayClass.Time.time();
			return;
		}
		float destroyTimer = powersType == OS_GameplayClass.powersN.Meats ? OS_GameplayClass.Upgrade.Powers.Meats.destroyTimer : OS_GameplayClass.Upgrade.Powers.Robots.destroyTimer;
		if (OS_GameplayClass.Time.time() - startTime >= destroyTimer)
		{
			Destroy(gameObject);
		}
	}
}
