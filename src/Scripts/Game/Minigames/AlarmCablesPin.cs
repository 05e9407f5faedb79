/*
 * Animates one of two cables when this pin is used. isPower picks powerCable or otherCable, and
 * the chosen cable either falls under physics or plays its own animation.
 */
using UnityEngine;

public class AlarmCablesPin : HighlightedObject
{
    public bool isPower;
    public bool isRemoved;
    public GameObject powerCable;
    public GameObject otherCable;

    public void PlayAnimation()
    {
        GameObject targetCable = null;

        if (isPower)
        {
            targetCable = powerCable;
        }
        else
        {
            targetCable = otherCable;
        }

        Rigidbody[] rigidbodies = targetCable.GetComponentsInChildren<Rigidbody>();

        // A cable with rigidbodies is released: all of them stop being kinematic. A cable with
        // none just plays its child Animation.
        if (rigidbodies.Length > 0)
        {
            foreach (Rigidbody rb in rigidbodies)
            {
                rb.isKinematic = false;
            }

            // Only the rigidbody on the object holding the child Animation gets the push, 11000
            // down and 11000 along z. The other freed bodies simply fall.
            targetCable.GetComponentInChildren<Animation>().gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0, -11000, 11000));
        }
        else
        {
            targetCable.GetComponentInChildren<Animation>().Play();
        }
    }
}
