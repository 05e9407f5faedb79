using UnityEngine;

/// <summary>
/// Turns the steering wheel model at 150 degrees per second while inputX is non-zero, limited to
/// ±60 degrees. With no input, it moves back toward center at 120 degrees per second and stops once
/// within 4 degrees.
/// </summary>
public class SteeringWheelVehiclePart : VehiclePart
{
    float rotationZ;

    float maxRotation = 60;

    protected override void PartUpdate()
    {
        base.PartUpdate();

        if (inputX != 0)
        {
            rotationZ += -inputX * 150 * Time.deltaTime;
            rotationZ = Mathf.Clamp(rotationZ, -maxRotation, maxRotation);
        }
        else
        if (rotationZ > 4)
        {
            rotationZ -= Time.deltaTime * 120;
        }
        else
        if (rotationZ < -4)
        {
            rotationZ += Time.deltaTime * 120;
        }

        transform.localEulerAngles = new Vector3(0, 0, rotationZ);
    }
}
