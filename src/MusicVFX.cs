/*
 * Logs "ok" at error level once when the component starts; the per-frame update does nothing.
 */
using UnityEngine;

public class MusicVFX : MonoBehaviour
{
	void Start ()
	{
		Debug.LogError("ok");
	}
	

	void Update ()
	{
	}
}
