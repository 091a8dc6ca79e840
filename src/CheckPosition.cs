/*
 * Sets the shared checkPosition flag when this object's 2D trigger meets anything not tagged
 * spawnWays, then deactivates the object at frame end; enabling it, or touching spawnWays, clears
 * the flag.
 */
using UnityEngine;
using System.Collections;

public class CheckPosition : MonoBehaviour
{

    void Start()
    {

    }

    void OnEnable()
    {
        OS_GameplayClass.DragItems.checkPosition = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("spawnWays"))
        {
            OS_GameplayClass.DragItems.checkPosition = false;
        }
        else
        {
            OS_GameplayClass.DragItems.checkPosition = true;
            StartCoroutine(WaitForSet());
        }
    }

    IEnumerator WaitForSet()
    {
        yield return new WaitForEndOfFrame();
        gameObject.SetActive(false);
    }
}
