using UnityEngine;

/// <summary>
/// Info of one tower or enemy icon on the info screen: its entry id, the icon that shows the
/// picked picture, the prefab whose values are shown, and the tower's range, damage and rate
/// (each drawn as stat / 100 of a bar).
/// </summary>
public class TowersInfoScript : MonoBehaviour
{
	public int id;
	public GameObject towerIcon;
	public GameObject itemPrefab;

	public float range;
	public float damage;
	public float rate;
}
