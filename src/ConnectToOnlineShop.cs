/*
 * Holds Inspector-assigned references to three text meshes and a target object.
 */
using UnityEngine;

public class ConnectToOnlineShop : MonoBehaviour {
	public TextMesh textTile,redgemsTile,bluegemsTile;
	public GameObject target;
	// Use this for initialization
	void Start () {
		if (!textTile)
			return;
	}
}
