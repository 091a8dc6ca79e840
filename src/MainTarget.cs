/*
 * Holds a shared main target: the first enemy-tagged object staying in this trigger takes the
 * slot. The slot is cleared once that target's collider is disabled.
 */
using UnityEngine;

public class MainTarget : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if ((bool)OS_GameplayClass.NpcClass.mainTarget && !OS_GameplayClass.NpcClass.mainTarget.GetComponent<Collider2D>().enabled)
		{
			OS_GameplayClass.NpcClass.mainTarget = null;
		}
	}

	private void OnTriggerStay2D(Collider2D collision)
	{
		if (!OS_GameplayClass.NpcClass.mainTarget && collision.gameObject.CompareTag("enemy"))
		{
			OS_GameplayClass.NpcClass.mainTarget = collision.gameObject;
		}
	}
}
