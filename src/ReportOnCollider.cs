/*
 * Shows displayTrans while an object tagged enemy is inside this trigger and hides it when one
 * leaves.
 */
using UnityEngine;
using System.Collections;

public class ReportOnCollider : MonoBehaviour {

    public GameObject displayTrans;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D (Collider2D collision)
    {
        if (collision.gameObject.CompareTag("enemy"))
        {
            displayTrans.SetActive(true);
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("enemy"))
        {
			displayTrans.SetActive(false);

			// After a leave, the collider is switched off for half a second before
			// SetDisplayTrigger turns it back on, so no trigger events reach this object
			// meanwhile.
			GetComponent<Collider2D>().enabled = false;

            StartCoroutine(SetDisplayTrigger());
        }
    }
	
    IEnumerator SetDisplayTrigger()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<Collider2D>().enabled = true;
    }

}
