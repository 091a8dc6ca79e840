using UnityEngine;

/// <summary>
/// Start and Update are empty; this component adds no behavior of its own.
/// </summary>
public class SingleScript : MonoBehaviour {

// Use this for initialization
void Start ()
{

}

// Update is called once per frame
void Update ()
{

}
}
