/*
 * Each enable restarts one coroutine that waits a delay, then destroys the listed Animator
 * components, one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProcessorManager : MonoBehaviour
{
    //this script destroy animator after 2.5 second because the animator just after 2.5 second so its trash

    public float maxTime = -1;
    public Animator[] animProcess;
    void OnEnable()
    {
        // Clears any earlier countdown on this behaviour before starting a new one.
        StopAllCoroutines();
        StartCoroutine(DestroyTrashAfterStartMap());
    }

    IEnumerator DestroyTrashAfterStartMap()
    {
        yield return new WaitForEndOfFrame();

        // A value of -1 selects the 2.5 second default; otherwise waits maxTime seconds.
        if (maxTime == -1)
            yield return new WaitForSeconds(2.5f);
        else
            yield return new WaitForSeconds(maxTime);

        foreach (Animator anPro in animProcess)
        {
            yield return new WaitForEndOfFrame();

            // Skips null or already destroyed entries.
            if (anPro)
                Destroy(anPro);            
        }        
    }
}
