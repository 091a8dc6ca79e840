/*
 * Sets the first "friend" object that stays in this 2D trigger as the target of the
 * ColliderManager on enyScript's object, and clears enyScript.processComplated each time. Update
 * releases the target once its object is deactivated.
 */
using UnityEngine;
using BelveniaDataClass;

public class CheckingInNearly : MonoBehaviour
{
	public EnemyScript enyScript;
	public GameObject target;
	public Component ComEvt;
	void Start () 
	{
	}

	void OnDisable () 
	{
		target = null;
	}

	void Update () 
	{
		if (target) 
		{
			if (!target.activeSelf) 
			{
				ColliderManager cSys = enyScript.gameObject.GetComponent<ColliderManager> ();
				target = null;
				cSys.target = null;
				enyScript.processComplated = false;
			}
		}
	}

	void OnTriggerStay2D (Collider2D collision) 
	{
		// Only one target is held until Update or OnDisable clears it.
		if (target) 
		{
			return;
		}

		if (collision.gameObject.CompareTag ("friend")) 
		{
			HealthManager hManager = collision.gameObject.GetComponent<HealthManager> ();
			ColliderManager cSys = enyScript.gameObject.GetComponent<ColliderManager> ();
			if (hManager) 
			{	
				target = hManager.gameObject;
				cSys.target = target.transform;
				enyScript.processComplated = false;
			}
			else 
			{
				target = collision.gameObject;
				cSys.target = target.transform;
				enyScript.processComplated = false;
			}
		}
	}
}
