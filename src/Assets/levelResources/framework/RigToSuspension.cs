using UnityEngine;

/// <summary>
/// Moves the first child bone to match the WheelCollider's simulated world pose each frame, so the
/// visible wheel follows the suspension. The position is copied when adjustPosition is set. The
/// rotation is copied when adjustRotation is set, unless the wheel part is flagged
/// breakingFakeWheel. The object needs a child at index 0 and a WheelCollider component.
/// </summary>
public class RigToSuspension : MonoBehaviour
{
    public bool adjustPosition = true;
    public bool adjustRotation;

    WheelCollider wheelCollider;
    WheelVehiclePart wheelPart;
    PartControl pControl;

    GameObject rigBone;

    void Start()
    {
        wheelCollider = GetComponent<WheelCollider>();
        wheelPart = GetComponent<WheelVehiclePart>();
        pControl = GetComponent<PartControl>();
        rigBone = transform.GetChild(0).gameObject;
    }

    void Update()
    {
        if (!wheelCollider.enabled)
        {
            return;
        }

        Quaternion quat;
        Vector3 pos;

        wheelCollider.GetWorldPose(out pos, out quat);

        if (adjustPosition)
        {
            rigBone.transform.position = pos;
        }

        // A breaking fake wheel keeps its position sync but skips the rotation copy.
        if (wheelPart != null && wheelPart.breakingFakeWheel)
        {
            return;
        }

        if (adjustRotation)
        {
            rigBone.transform.rotation = quat;
        }
    }
}
