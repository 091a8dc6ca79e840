/*
 * Plays a delayed event each time the object is enabled. After timer seconds it hides eventFX,
 * shows showEvent and can load the next scene by build index. It then deactivates itself and can
 * destroy showEvent.
 */
using UnityEngine;
using System.Collections;

public class EventManager : MonoBehaviour {

	public bool destroyOtherEvent ;
	public bool hideAfterEvent = true ;
	public bool nextPage ;
	public GameObject eventFX ;
	public GameObject showEvent ;
	public float timer = 1.0f ;
	void OnEnable()
	{
		// Re-enabling restarts the wait instead of running two sequences.
		StopAllCoroutines() ;
		StartCoroutine(StartEvent()) ;
	}
	IEnumerator StartEvent()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(timer) ;
		yield return new WaitForEndOfFrame();
		if(eventFX)
		{
			eventFX.SetActive(false) ;
		}
		
		if(showEvent)
		{
			showEvent.SetActive(true) ;
		}
		if(nextPage == true)
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
		
		this.gameObject.SetActive(! hideAfterEvent);
		if(destroyOtherEvent && showEvent)
		{
			Destroy(showEvent) ;
		}
	}
}
