/*
 * Once at start, and only if none is assigned, picks the first object tagged Respawn found within
 * 4 units of this object.
 */
using UnityEngine;

public class FindNearPath : MonoBehaviour {

	public GameObject nPathn;

	void Start () {

		GetNearPath();

	}

	void GetNearPath()
	{
		if(!nPathn){
			GameObject[] gs = GameObject.FindGameObjectsWithTag("Respawn");
			
			foreach (GameObject g in gs) {  
	
				if(Vector3.Distance(g.transform.position, transform.position) <= 4)
				{
					nPathn = g;
					break;  
				}
			} 
		}
    }
}
