using UnityEngine;

/// <summary>
/// The profile panel. checkingStatus tells whether the profile status has been checked; it is
/// cleared when a profile is deleted. Until it is checked, the saved names and e-mails of
/// slots 1 and 2 are read back into profiles A and B.
/// </summary>
public class ProfileScript : MonoBehaviour
{
	public bool checkingStatus;

	void Update()
	{
		if (checkingStatus) { return; }
		OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameA = OS_GameplayClass.Upgrade.GameInfo.GetProfileNameByID(1);
		OS_GameplayClass.Upgrade.ProfileStatus.profileUsernameB = OS_GameplayClass.Upgrade.GameInfo.GetProfileNameByID(2);
		OS_GameplayClass.Upgrade.ProfileStatus.profileEmailA = PlayerPrefs.GetString("BattlefishTD_profileEmail1", string.Empty);
		OS_GameplayClass.Upgrade.ProfileStatus.profileEmailB = PlayerPrefs.GetString("BattlefishTD_profileEmail2", string.Empty);
		checkingStatus = true;
	}
}
