using UnityEngine;

/// <summary>
/// Declares an empty MonoBehaviour with no fields or logic.
/// </summary>
public class VehicleCenterOfMass : MonoBehaviour
{

}
