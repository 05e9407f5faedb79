using UnityEngine;

/// <summary>
/// Rotates a gauge needle around its local Z axis from the parent vehicle. By default it uses
/// speed, so speed 90 gives -90 degrees. With isRevs set it uses Revs times 70.
/// </summary>
public class SpeedometerVehiclePart : VehiclePart
{
    public bool isRevs;

    protected override void PartUpdate()
    {
        if (parentVehicle != null)
        {
            if (!isRevs)
            {
                transform.localEulerAngles = new Vector3(0, 0, -parentVehicle.speed);
            }

            if (isRevs)
            {
                transform.localEulerAngles = new Vector3(0, 0, -parentVehicle.Revs*70);
            }
        }
    }

}
