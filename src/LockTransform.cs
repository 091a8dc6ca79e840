/*
 * Sets this object's rotation each frame. It is either fixed to vec, copied from target plus vec,
 * or, with lerp on, turned smoothly toward the target's z angle at speed times the frame delta,
 * with vec added.
 */
using UnityEngine;
using BelveniaDataClass;

public class LockTransform : MonoBehaviour 
{
	public bool lerp;
	public bool lockToTarget;
	public Transform target;

	public float speed = 3;
	public Vector3 vec = new Vector3(0, 0, 90);
	Vector3 vecLerp;
	Vector3 lastPosition;

	void Update () 
	{
		if (!lerp) 
		{
			if (!lockToTarget) 
			{
				transform.eulerAngles = vec;
			} 
			else 
			{
				if (target) 
				{
					transform.eulerAngles = target.eulerAngles + vec;
				}
			}
		} 
		else 
		{
			if (target) 
			{
				// LerpAngle takes the short way across 0/360. vecLerp tracks only z, so x and y
				// come from vec alone.
				vecLerp.z = Mathf.LerpAngle (vecLerp.z, target.eulerAngles.z, speed * OS_GameplayClass.Time.deltaTime ());
				transform.eulerAngles = vecLerp + vec;
			}
		}
	}
}
