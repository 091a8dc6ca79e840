/*
 * Spawns copies of a prefab on enemy path nodes once EnemyPathManager reports its paths are
 * finished. FixedUpdate polls that flag and starts one coroutine. The coroutine walks the A node
 * array backwards and then, if it exists, the B array. It places items only on nodes inside a
 * screen rectangle and overwrites several itemsSpawn settings while it runs.
 */
using UnityEngine;
using System.Collections;
using static OS_GameplayClass;
public class LevelItemsManager : MonoBehaviour
{

	public ISpawner itemsSpawn;
	public bool destroyAfterRun;
	/// <summary>
	/// Keeps the coroutine from starting again on later physics steps while the flag stays true.
	/// </summary>
	private bool checkPaths;

	private void Start(){
		EnemyPathManager.RestartStaticSpawnWarrior();		
	}
	
	private void FixedUpdate(){
		if(EnemyPathManager.finishProcessOnPaths && !checkPaths)
		{
			checkPaths = true;
			StartCoroutine( ItemsSpawnBegin() );
		}
	}

	private IEnumerator ItemsSpawnBegin()
	{

		yield return new WaitForEndOfFrame();

		if(itemsSpawn.delayStart > 0)
			yield return new WaitForSeconds(itemsSpawn.delayStart);

		yield return new WaitForEndOfFrame();

		// Half-extents of the world-space rectangle a node must fall inside; autoFixedOnScreen
		// uses a smaller box.
		Vector2 scrXY = new Vector2(12.5f,7.5f);
		if(itemsSpawn.autoFixedOnScreen)
			scrXY = new Vector2(9.25f,4.5f);

		int allCounter = 0;

		// With two path sets the limit is split by integer division (5 becomes 2) and applied to
		// each set separately; this overwrites the serialized field.
		if(EnemyPathManager.rootPathsB != null)
			itemsSpawn.counter = itemsSpawn.counter/2;

		// Yielding a plain object makes Unity resume the coroutine on the next frame.
		yield return EnemyPathManager.rootPathsA;

		// Longer paths get wider spacing: up to 16 nodes step 2, 17 to 40 step 3, over 40 step 4.
		if(itemsSpawn.autoEvenCounter){
			int lenPath = EnemyPathManager.rootPathsA.Length;
			if(lenPath <= 16) itemsSpawn.evenCounter = 2;
			if(lenPath > 16 && lenPath <= 40) itemsSpawn.evenCounter = 3;
			if(lenPath > 40) itemsSpawn.evenCounter = 4;
		}

		// Walks from near the end toward the start and skips the first few nodes; for example, 20
		// nodes with step 3 visit 16, 13, 10, 7 and 4.
		for(int i = EnemyPathManager.rootPathsA.Length-2-(itemsSpawn.evenCounter-1); i > 2; i-=itemsSpawn.evenCounter){
			
			yield return new WaitForEndOfFrame();
			if( allCounter >= itemsSpawn.counter )
				break; 			

			// Each visited node may receive pathAnyCounter items, which the random sideways offset
			// below keeps apart.
			for(int j=0; j < itemsSpawn.pathAnyCounter; j++)
			{
				yield return new WaitForEndOfFrame();
				Transform pathTrans = EnemyPathManager.rootPathsA[i];
				
				if( Mathf.Abs(pathTrans.position.x) < scrXY.x ) {
					if( Mathf.Abs(pathTrans.position.y) < scrXY.y ) {
						
						if(itemsSpawn.delayTime <= 0)
							yield return new WaitForEndOfFrame();
						else			
							yield return new WaitForSeconds(itemsSpawn.delayTime);
						
						GameObject insTrans = (GameObject)Instantiate(itemsSpawn.prefab);
						if( insTrans.GetComponent<ColliderManager>() ){
							insTrans.GetComponent<ColliderManager>().displayCollider = true;
							insTrans.GetComponent<ColliderManager>().tagName = "enemy"; 
						}

						if( insTrans.GetComponent<MortarBomb>() ){
							insTrans.GetComponent<MortarBomb>().startThrowing = true;
						}

						if(!itemsSpawn.lockRotation)
							insTrans.transform.rotation = pathTrans.rotation;
						
						insTrans.transform.position = pathTrans.position + new Vector3(0,0,itemsSpawn.heightTransform);
						
						// TransformPoint uses the item's own axes, so the offset runs along its
						// local x, which follows the node's rotation unless lockRotation is set.
						if(!itemsSpawn.centerAnyPath)
							insTrans.transform.position = insTrans.transform.TransformPoint(new Vector3(EnemyPathManager.SetStaticSpawnWarrior() / Random.Range(1.5f,2.5f),0,0));
						
						insTrans.name = itemsSpawn.prefab.name + "_" + i;						
						
						allCounter ++;
						// This break leaves only the inner loop; the check at the top of the outer
						// loop stops the rest.
						if(allCounter >= itemsSpawn.counter)
							break;
					}
				}
			}
		}
		
		if(EnemyPathManager.rootPathsB != null)
		{
			// Set B keeps its own count against the same halved limit.
			allCounter = 0;

			if(itemsSpawn.autoEvenCounter){
				int lenPath = EnemyPathManager.rootPathsB.Length;
				if(lenPath <= 16) itemsSpawn.evenCounter = 2;
				if(lenPath > 16 && lenPath <= 40) itemsSpawn.evenCounter = 3;
				if(lenPath > 40) itemsSpawn.evenCounter = 4;
			}
			// Unlike set A, this start index ignores the step size, so the first node visited is
			// always Length-2.
			for(int i= EnemyPathManager.rootPathsB.Length-2; i > 2; i-=itemsSpawn.evenCounter){
				
				yield return new WaitForEndOfFrame();
				for(int j = 0; j < itemsSpawn.pathAnyCounter ; j++)
				{
					yield return new WaitForEndOfFrame();
					yield return EnemyPathManager.rootPathsB;

					Transform pathTrans = EnemyPathManager.rootPathsB[i];
					// Unity's null check also skips nodes that have been destroyed.
					if(pathTrans)
					{			
						if( Mathf.Abs(pathTrans.position.x) < scrXY.x ) {
							if( Mathf.Abs(pathTrans.position.y) < scrXY.y ) {
								
								if(itemsSpawn.delayTime <= 0)
									yield return new WaitForEndOfFrame();
								else			
									yield return new WaitForSeconds(itemsSpawn.delayTime);
								
								GameObject insTrans = (GameObject)Instantiate(itemsSpawn.prefab);
								if( insTrans.GetComponent<ColliderManager>() ){
									insTrans.GetComponent<ColliderManager>().displayCollider = true;
									insTrans.GetComponent<ColliderManager>().tagName = "enemy"; 
								}

								if( insTrans.GetComponent<MortarBomb>() ){
									insTrans.GetComponent<MortarBomb>().startThrowing = true;
								}

								if(!itemsSpawn.lockRotation)
									insTrans.transform.rotation = pathTrans.rotation;
								
								insTrans.transform.position = pathTrans.position + new Vector3(0,0,itemsSpawn.heightTransform);
								
								if(!itemsSpawn.centerAnyPath)
									insTrans.transform.position = insTrans.transform.TransformPoint(new Vector3(EnemyPathManager.SetStaticSpawnWarrior() / Random.Range(1.5f,2.5f),0,0));
								
								insTrans.name = itemsSpawn.prefab.name + "_" + i;
								
								allCounter ++;
								// Reaching the limit here ends the whole coroutine at once.
								if(allCounter >= itemsSpawn.counter)
									yield break;
							}
						}					
					}
				}
			}
		}
		
		if(destroyAfterRun)
			Destroy(gameObject);
	}
}
