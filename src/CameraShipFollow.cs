using UnityEngine;

/// <summary>
/// The skier's camera rig, referenced by Player.
/// </summary>
public class CameraShipFollow : MonoBehaviour
{
}
