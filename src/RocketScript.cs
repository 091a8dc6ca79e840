/*
 * Steers a rocket toward a target object and turns on an explosion object when it gets close. Each
 * Update starts the steering coroutine unless one is still running. The coroutine waits for end of
 * frame, slerps the rocket's up axis toward the target, keeps only the z and w rotation
 * components, and moves along up. After the explosion flag is set, every Update instead starts a
 * coroutine that only waits two seconds.
 */
using UnityEngine;
using System.Collections;

public class RocketScript : MonoBehaviour
{
	public float moveSpeed = 3f;
	public float rotateSpeed = 2f;
	public GameObject target;
	public GameObject explosion;
	bool rocketUpdate;
	bool explosionUpdate;
	
	void Start ()
	{
		RocketStart();
	}
	
	void Update ()
	{
		RocketUpdate();
	}
	
	void RocketStart()
	{
	}

	void RocketUpdate()
	{
		if(!explosionUpdate)
		{
			if(!rocketUpdate)
				StartCoroutine(RocketProcess());
		}
		else
		{
			StartCoroutine(ExplosionUseless());
		}
	}
	
	IEnumerator RocketProcess()
	{
		// Setting the flag before the first yield stops Update from starting overlapping
		// coroutines.
		rocketUpdate = true;
		yield return new WaitForEndOfFrame();
		if(target)
		{
			//rotatate with lerp smooth for target
			yield return new WaitForEndOfFrame();
			Vector3 relativePos = target.transform.position - this.transform.position;
			Quaternion rotation = Quaternion.FromToRotation(Vector3.up, relativePos);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, rotateSpeed * Time.deltaTime);
			transform.rotation = new Quaternion(0, 0, transform.rotation.z, transform.rotation.w);
			//Move bullet if target found..
			transform.Translate(transform.up * (moveSpeed * Time.deltaTime), Space.World);
			
			/// Explosion behaviour after harm to target..
			float distA = Vector3.Distance(transform.position, this.transform.position);
			// distA measures the rocket's position against itself, so it is zero. The check passes
			// once the target is within 0.5 units.
			float distB = (Vector3.Distance(this.transform.position, target.transform.position)-0.5f);
			
			// when equal distance
			if(distA >= distB)
			{
				explosion.SetActive(true);
				explosionUpdate = true;
			}	
		}
		rocketUpdate = false;
	}
	
	IEnumerator ExplosionUseless()
	{
		yield return new WaitForSeconds(2f);
	}
}
