/*
 * Chooses a primary target and up to two extra targets among objects tagged tagName that touch
 * this object's 2D trigger. Trigger callbacks feed UpdateCollider, on enter or on stay depending
 * on colliderStayUpdate. It skips root, blocked, vanishing and off-screen objects, then fills
 * target, extraTarget[0] and extraTarget[1] in that order. Update prunes duplicates, disabled
 * colliders and root every frame. In enter mode it also calls TargetSupport, which, for dead or
 * missing targets, switches the collider off for one frame through SetDisplayTrigger so the
 * trigger reports its overlaps afresh. checkCollider and timeToEnter limit these refreshes to
 * roughly one per 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelveniaDataClass;

public class ColliderManager : MonoBehaviour 
{
	public GameObject root;

	public string tagName = "enemy";
	/// <summary>
	/// An empty string turns friend blocking off. Otherwise the first object with this tag becomes
	/// blockTarget, which stops further target picks until any trigger exit clears it.
	/// </summary>
	public string blockCollisionOnFriends = string.Empty;

	public bool pathChecking;
	public float colliderRadius;
	public bool colliderStayUpdate = true;
	public bool displayHit = true;
	public bool exitColliderSupport = true;
	public bool displayCollider = true;
	public GameObject chackingRadius;
	public Transform target;
	public Transform pathTarget;

	public Transform[] extraTarget = new Transform[2];
	public Transform extraTrans;
	public bool exteraTargetSupport;
	public bool stayInExitCollider;
	public bool getNearColliderWithPlayer;
	public bool cannonSupport;
	public bool enemyBlock;

	bool destroyNPC;
	Transform newTarget;
	bool stayInExitColliderRe;
	bool checkCollider;
	float timeToEnter;
	GameObject blockTarget;
	public bool forceExit;

	void Start () 
	{
		checkCollider = false;
		timeToEnter = Time.time;
	}

	void OnEnable () 
	{
		checkCollider = false;
		timeToEnter = Time.time;
	}

	/// <summary>
	/// Status 0 clears target, 1 clears extraTarget[0], 2 clears extraTarget[1], and -1 clears all
	/// three; any other value does nothing.
	/// </summary>
	void ResetTargets (int status) 
	{
		if (status == 0 || status == -1) 
		{
			target = null;
		}

		if (status == 1 || status == -1) 
		{
			extraTarget [0] = null;
		}

		if (status == 2 || status == -1) 
		{
			extraTarget [1] = null;
		}
	}

	/// <summary>
	/// Switches the collider off for one frame and back on, then reopens the refresh window by
	/// clearing checkCollider.
	/// </summary>
	IEnumerator SetDisplayTrigger () 
	{
		GetComponent<Collider2D> ().enabled = false;
		yield return new WaitForEndOfFrame ();
		GetComponent<Collider2D> ().enabled = true;
		checkCollider = false;
		timeToEnter = Time.time;
	}

	void Update () 
	{
		// An off-screen target is cleared inside CheckupScreen, and the rest of this frame's
		// update is skipped.
		if (CheckupScreen (target)) 
		{
			return;
		}

		if (displayCollider) 
		{
			if (GetComponent<CircleCollider2D> () && colliderRadius > 0)
				GetComponent<CircleCollider2D> ().radius = colliderRadius;

			// The radius indicator is hidden once and then released, so it never shows again while
			// displayCollider is on.
			if (chackingRadius) 
			{			
				chackingRadius.SetActive (false);
				chackingRadius = null;
			}
		} 
		else 
		{
			if (chackingRadius) 
			{
				// While a friend blocks, the target is dropped, so the indicator below stays
				// hidden.
				if (blockTarget) 
				{
					target = null;
				}

				if (target) 
				{
					chackingRadius.SetActive (true);
				} 
				else 
				{
					chackingRadius.SetActive (false);
				}
			}
		}

		// A disabled collider, for example during SetDisplayTrigger, drops every target.
		if (!GetComponent<Collider2D> ().enabled) 
		{
			ResetTargets (-1);
		}

		// OnTriggerExit2D sets stayInExitColliderRe when stayInExitCollider is on. Targets then
		// persist until stayInExitCollider is turned off, and at that point all of them are
		// cleared.
		if (!stayInExitCollider && stayInExitColliderRe) 
		{
			stayInExitColliderRe = false;
			ResetTargets (-1);
		} 

		if (target) 
		{
			if (root) 
			{
				if (root.transform == target) 
				{
					target = null;
				}
				if (root.transform == extraTarget [0]) 
				{
					extraTarget [0] = null;
				}
				if (root.transform == extraTarget [1]) 
				{
					extraTarget [1] = null;
				}
			}
			// Keeps the three slots distinct: extra 0 differs from target, and extra 1 differs
			// from both. This check runs only while a target exists.
			if (extraTarget [0] && extraTarget [0] == target) 
			{
				extraTarget [0] = null;
			}
			if (extraTarget[0] && extraTarget[1]) 
			{
				if (extraTarget[1] == target || extraTarget[1] == extraTarget[0]) 
				{
					extraTarget[1] = null;
				}
			}
		}

		if (!colliderStayUpdate) 
		{
			// In enter mode there is no stay callback to revalidate targets, so Update does it.
			// Mode 0 skips the cannon range check.
			TargetSupport (0);
		}

		if (extraTarget [0] && !extraTarget[0].GetComponent<Collider2D>().enabled) 
		{
			extraTarget[0] = null;
		}

		if (extraTarget [1] && !extraTarget[1].GetComponent<Collider2D>().enabled) 
		{
			extraTarget[1] = null;
		}
	}

	public void TargetSupport (int mode) 
	{
		// checkCollider being true means a refresh is in progress, so target validation waits.
		if (target && !checkCollider) 
		{
			HealthManager hManager = target.GetComponent<HealthManager> ();

			if (hManager)
			{
				bool withIn = false;
				// Vanishing enemies, tower destroyers, and in-depth enemies (when enemyBlock is
				// set) are treated like dead ones.
				if (hManager.vanishRunning || hManager.destroyTowers || (hManager.enemyInDepth && enemyBlock)) 
				{
					withIn = true;
				}

				if (hManager.health <= 0 || withIn) 
				{
					extraTarget [0] = null;
					extraTarget [1] = null;
					target = null;
					newTarget = null;
					GetComponent<Collider2D> ().enabled = false;
					checkCollider = true;
					timeToEnter = Time.time;
					StopCoroutine ("SetDisplayTrigger");
					StartCoroutine (SetDisplayTrigger ());
					timeToEnter = Time.time;
					return;
				}

				if (cannonSupport && mode == 1) 
				{
					// Drops a target beyond the circle radius. For example, with radius 3, a
					// target at distance 3.5 is dropped and a refresh starts.
					if (Vector3.Distance (transform.position, target.position) > GetComponent<CircleCollider2D> ().radius) 
					{
						target = null;
						newTarget = null;
						GetComponent<Collider2D> ().enabled = false;
						checkCollider = true;
						timeToEnter = Time.time;
						StopCoroutine ("SetDisplayTrigger");
						StartCoroutine (SetDisplayTrigger ());
						timeToEnter = Time.time;
						return;
					}
				}
			}
		}

		if (!target)
			{
			// Only objects carrying one of these components, on themselves or on their root,
			// refresh the trigger while they have no target, so they can rediscover overlaps.
			if (transform.root.gameObject.GetComponent<TowerDefenseScript> () || transform.root.gameObject.GetComponent<WarriorsScript> () || 
				GetComponent<WarriorsScript> () || GetComponent<WarriorDestroyTimer> () || GetComponent<TowerDefenseScript> ()) 
			{
				if (!checkCollider) 
				{
					GetComponent<Collider2D> ().enabled = false;
					target = null;
					newTarget = null;
					checkCollider = true;
					timeToEnter = Time.time;
					StopCoroutine ("SetDisplayTrigger");
					StartCoroutine (SetDisplayTrigger ());
				}
			}
		}

		if (!exteraTargetSupport) 
		{
			return;
		}

		if (!extraTarget [0]) 
		{
			if (transform.root.gameObject.GetComponent<TowerDefenseScript> () || transform.root.gameObject.GetComponent<WarriorsScript> () || 
				GetComponent<WarriorsScript> () || GetComponent<WarriorDestroyTimer> () || GetComponent<TowerDefenseScript> ())
			{
				if (!checkCollider) 
				{
					GetComponent<Collider2D> ().enabled = false;
					checkCollider = true;
					timeToEnter = Time.time;
					StopCoroutine ("SetDisplayTrigger");
					StartCoroutine (SetDisplayTrigger ());
				}
			}
		}

		if (!extraTarget [1]) 
		{
			if (transform.root.gameObject.GetComponent<TowerDefenseScript> () || transform.root.gameObject.GetComponent<WarriorsScript> () || 
				GetComponent<WarriorsScript> () || GetComponent<WarriorDestroyTimer> () || GetComponent<TowerDefenseScript> ()) 
			{
				if (!checkCollider) 
				{
					GetComponent<Collider2D> ().enabled = false;
					checkCollider = true;
					timeToEnter = Time.time;
					StopCoroutine ("SetDisplayTrigger");
					StartCoroutine (SetDisplayTrigger ());
				}
			}
		}

		// Closes the refresh window 0.2 s after it opened. For example, a refresh at 5.0 s allows
		// another on the first call after 5.2 s.
		if (Time.time - timeToEnter > 0.2f) 
		{
			checkCollider = false;
			timeToEnter = Time.time;
		}
	}

	/// <summary>
	/// Accepts hit only while newTarget is empty, and only if hit is closer to the main player than
	/// this object's own distance divided by 1.15. For example, at 11.5 from the player the limit
	/// is 10, so a hit at 9 passes and one at 10.5 does not.
	/// </summary>
	void GetNearColliderWithPlayer (GameObject hit) 
	{
		if (!newTarget && hit.CompareTag (tagName)) 
		{
			float hitDistance = Vector3.Distance (OS_GameplayClass.NpcClass.mainPlayer.transform.position, hit.transform.position);
			float mainDistance = Vector3.Distance (OS_GameplayClass.NpcClass.mainPlayer.transform.position, transform.position) / 1.15f;
			if (hitDistance <= mainDistance) 
			{
				if (CheckupScreen (hit.transform)) 
				{
					return;
				}

				target = hit.transform;
				// newTarget marks a pick made by player distance, which locks out further
				// replacement until it is cleared.
				newTarget = target;
				if (!target.GetComponent<Collider2D> ().enabled) 
				{
					target = null;
					newTarget = null;
				}
			}
		}
	}

	void OnTriggerEnter2D (Collider2D collision) 
	{
		if (!colliderStayUpdate) 
		{
			UpdateCollider (collision);
		}
	}

	void OnTriggerStay2D (Collider2D collision) 
	{
		if (colliderStayUpdate) 
		{
			UpdateCollider (collision);
		}
	}

	void UpdateCollider (Collider2D collision) 
	{
		if (blockCollisionOnFriends != string.Empty) 
		{
			if (blockTarget) 
			{
				return;
			}

			if (collision.gameObject.CompareTag (blockCollisionOnFriends)) 
			{
				blockTarget = collision.gameObject;
				return;
			}
		}

		// Root is never targeted, and each callback clears at most one of its slots.
		if (root) 
		{
			if (root.transform == target) 
			{
				target = null;
				return;
			}
			if (root.transform == extraTarget [0]) 
			{
				extraTarget [0] = null;
				return;
			}
			if (root.transform == extraTarget [1]) 
			{
				extraTarget [1] = null;
				return;
			}
		}

		if (displayHit && collision.gameObject.CompareTag (tagName)) 
		{
			HealthManager hManager = collision.gameObject.GetComponent<HealthManager> ();
			if (hManager) 
			{
				if (hManager.vanishRunning || hManager.destroyTowers || (hManager.enemyInDepth && enemyBlock)) 
				{
					if (collision.gameObject.transform == target) 
					{
						target = null;
					}
					if (collision.gameObject.transform == extraTarget [0]) 
					{
						extraTarget [0] = null;
					}
					if (collision.gameObject.transform == extraTarget [1]) 
					{
						extraTarget [1] = null;
					}
					return;
				}
			}
		}

		// Extra slots fill only once a primary target exists, and each callback fills at most one
		// slot.
		if (exteraTargetSupport && displayHit && target && collision.gameObject.CompareTag (tagName)) 
		{
			if (CheckupScreen (collision.gameObject.transform)) 
			{
				return;
			}
			
			if (collision.gameObject.transform != target && !extraTarget[0]) 
			{
				extraTarget [0] = collision.gameObject.transform;
				return;
			} else
			if (collision.gameObject.transform != target && collision.gameObject.transform != extraTarget [0] && !extraTarget[1]) 
			{
				extraTarget [1] = collision.gameObject.transform;
				return;
			}
		}
			
		// With pathChecking on, triggers never choose a primary target.
		if (!pathChecking) 
		{
			if (destroyNPC || !displayHit) 
			{
				return;
			}
			if (!target) 
			{
				GetNearColliderWithPlayer (collision.gameObject);
			} 
			else 
			{
				// Lets a closer hit replace the current target, but only while that target was not
				// itself chosen by player distance.
				if (getNearColliderWithPlayer) 
				{
					GetNearColliderWithPlayer (collision.gameObject);

					if (target == null) 
					{
						return;
					}
				}
				if (!target.GetComponent<Collider2D> ().enabled) 
				{
					target = null;
					newTarget = null;
					return;
				}
			}

			if (collision.gameObject.CompareTag (tagName) && !target) 
			{
				if (CheckupScreen (collision.gameObject.transform)) 
				{
					return;
				}
				target = collision.gameObject.transform;
				// Marks a plain pick, so a later hit nearer the player may still replace it.
				newTarget = null;
			}
		}
	}

	/// <summary>
	/// Returns true when trans or newTarget lies outside |x| 13 or |y| 8, for example (14, 0), and
	/// then clears target and newTarget even if trans was a different object.
	/// </summary>
	public bool CheckupScreen (Transform trans) 
	{
		bool dir = false;
		if (trans) 
		{
			if (Mathf.Abs (trans.position.x) > 13 || Mathf.Abs (trans.position.y) > 8) 
			{
				target = null; 
				newTarget = null;
				dir = true;
			}
		}

		if (newTarget) 
		{
			if (Mathf.Abs (newTarget.position.x) > 13 || Mathf.Abs (newTarget.position.y) > 8) 
			{
				target = null; 
				newTarget = null;
				dir = true;
			}
		}
			
		return dir;
	}

	void OnTriggerExit2D (Collider2D collision) 
	{
		if (target) 
		{
			// With exitColliderSupport, any exiting collider drops the target. Otherwise only the
			// target's own exit does.
			if (exitColliderSupport) 
			{
				if (stayInExitCollider) 
				{
					stayInExitColliderRe = true;
				} else
				{
					target = null; 
				}
			} else 
			if (collision.gameObject == target.gameObject) 
			{
				if (stayInExitCollider) 
				{
					stayInExitColliderRe = true;
				} 
				else 
				{
					target = null; 
					newTarget = null;
				}
			}
		}
		// Any exit releases friend blocking, not just the blocker's own exit.
		if (blockTarget) 
		{
			blockTarget = null;
		}
		if (collision.gameObject.transform == extraTarget [0]) 
		{
			extraTarget [0] = null;
		}
		if (collision.gameObject.transform == extraTarget [1]) 
		{
			extraTarget [1] = null;
		}
	}
}
