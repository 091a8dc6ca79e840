using UnityEngine;

/// <summary>
/// The map picture of a hunter level row (hunterTrans.mapsImage).
/// </summary>
public class StartMapManager : MonoBehaviour
{
}
