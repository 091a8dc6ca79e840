using UnityEngine;

/// <summary>
/// The profile panel. checkingStatus tells whether the profile status has been checked; it is
/// cleared when a profile is deleted.
/// </summary>
public class ProfileScript : MonoBehaviour
{
	public bool checkingStatus;
}
