using UnityEngine;

/// <summary>
/// Marks a warrior of the player's side; ColliderManager only tests for its presence.
/// </summary>
public class WarriorDestroyTimer : MonoBehaviour
{
}
