using UnityEngine;

/// <summary>
/// Reports whether the trigger area is clear. isZoneFree stays false until one second after any
/// collider not on layer 2 was last inside the trigger.
/// </summary>
public class VehicleExitZone : MonoBehaviour
{
    float zoneFreeTime;

    public bool isZoneFree = true;

    private void Update()
    {
        if (zoneFreeTime < Time.time)
        {
            isZoneFree = true;
        }
        else
        {
            isZoneFree = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // OnTriggerStay runs only if this object has a trigger collider.
        if (other.gameObject.layer != 2)
        {
            zoneFreeTime = Time.time + 1;
        }
    }

}
