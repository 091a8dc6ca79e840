/*
 * Starts gem creation, logs the UTF-8 bytes of "foo" and the arena gem setting, then draws a
 * button that shows the gem count and sets it randomly.
 */
using UnityEngine;

public class HackTest : MonoBehaviour{
	// Use this for initialization
	void Start () {
        OS_ListScores.HackTest.StartCreateGems();
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes("foo");
        
        for (int i = 0; i < bytes.Length; i++){
            Debug.Log(bytes[i]);
        }

        Debug.Log(OS_OnlineClass.ArenaMode.OSSetting.GemNumber);
    }

    private void OnGUI(){
        if (GUILayout.Button("GemsNumber: " + OS_ListScores.HackTest.GetGems())){

            // The integer overload of Random.Range excludes its upper bound, so the new count is
            // 100 to 299.
            OS_ListScores.HackTest.SetGems(Random.Range(100, 300));

        }
    }
}
