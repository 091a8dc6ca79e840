/*
 * Component with empty Start and Update, so it has no runtime behaviour of its own.
 */
using UnityEngine;
using BelveniaDataClass;

public class CoinsTarget : MonoBehaviour
{
	void Start () 
	{
	}
	void Update () 
	{
	}
}
