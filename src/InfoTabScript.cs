/*
 * Shows or hides two groups of objects depending on whether a watched object is active, and sets
 * the global time scale each time this component is enabled. Disabling the component reactivates a
 * fixed list of objects.
 */
using UnityEngine;

public class InfoTabScript : MonoBehaviour {

	public bool canEnable;
	public GameObject infoAvailable;
	public bool infoInvertAvailable;
	public bool pauseEnemies;

	public GameObject[] displayTrans;
	public GameObject[] hideTrans;
	public GameObject[] whenDisableThisComponent_active;

	void OnEnable() {
		if (canEnable) {
			TabManager();
		}
	

		if (pauseEnemies && Time.timeScale > 0) {
			Time.timeScale = 0;
		}

		// Any scale below 1, such as a slow-motion value, is reset to 1 when pausing is off; a
		// scale above 1 is left unchanged.
		if (!pauseEnemies && Time.timeScale < 1) {
			Time.timeScale = 1;
		}


	}

	void OnDisable() {

		if (whenDisableThisComponent_active != null) {
			foreach (GameObject d in whenDisableThisComponent_active) {
				if (d) {
					d.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// TabManager runs every frame while infoAvailable is assigned, so both groups keep following
	/// that object's activeSelf as it changes.
	/// </summary>
	void Update() {
		if (infoAvailable) {
			TabManager();
		}
	}

	public void TabManager() {
		
		// With no watched object, every displayTrans entry is shown and every hideTrans entry is
		// hidden.
		if (!infoAvailable) {
			foreach (GameObject d in displayTrans) {
				if (d) {
					RunTrans(d, true);
				}
			}
			
			foreach (GameObject d in hideTrans) {
				if (d) {
					RunTrans(d, false);
				}
			}
		} else {
			// If infoAvailable is active, displayTrans is shown and hideTrans is hidden;
			// infoInvertAvailable swaps both.
			foreach (GameObject d in displayTrans) {
				if (d) {

					if (!infoInvertAvailable) {
						RunTrans(d, infoAvailable.activeSelf);
					} else {
						RunTrans(d, !infoAvailable.activeSelf);
					}
				}
			}
			
			foreach (GameObject d in hideTrans) {
				if (d) {                
					if (!infoInvertAvailable) {
						RunTrans(d, !infoAvailable.activeSelf);
						} else {
							RunTrans(d, infoAvailable.activeSelf);
					}
				}
			}
		}
	}

	void RunTrans(GameObject trans, bool act) {
		trans.SetActive(act);
	}
}
