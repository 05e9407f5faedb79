/*
 * Holds at most one big item in a slot. A big ItemObject entering the trigger is slotted by OnPut:
 * its physics and grab are disabled and it is pinned each Update at this transform's position plus
 * the asset's carTrunkPosition. OnTake releases it back into the player's grab. triggerTimeOut
 * blocks re-slotting just after either action.
 */
using UnityEngine;


public class BigItemPawnSpot : MonoBehaviour
{

    public ItemObject slottedItem;

    bool animate;

    /// <summary>
    /// Time before which trigger entries are ignored: 0.5 s after a put and 1 s after a take, so an
    /// item handed back to the player isn't grabbed again at once.
    /// </summary>
    float triggerTimeOut;

    void OnTriggerEnter(Collider other)
    {

        if(triggerTimeOut<Time.time && slottedItem == null && other.GetComponent<ItemObject>()!=null)
        {

            if (triggerTimeOut < Time.time && other.GetComponent<ItemObject>().itemAsset.isBigItem)
            {
                other.GetComponent<vp_ThiefGrab>().onCollision = 0;
                OnPut(other.gameObject);
            }

        }


    }

    /// <summary>
    /// SmoothDamp's velocity state, kept across frames for the animated pin.
    /// </summary>
    Vector3 oVel;

    public void OnPut(GameObject newItem)
    {
        // Only an item the player was carrying is eased into place; otherwise it snaps.
        if (vp_ThiefGrab.holdingSomething)
            animate = true;

        slottedItem = newItem.GetComponent<ItemObject>();
        slottedItem.SendMessage("StopGrab");
        slottedItem.GetComponent<BoxCollider>().enabled = false;
        slottedItem.GetComponent<Rigidbody>().isKinematic = true;
        PlayerController.instance.fpsObject.SendMessage("StopInteraction");

        triggerTimeOut = Time.time + 0.5f;
    }

    public void OnTake()
    {
        if (slottedItem != null)
        {
            slottedItem.GetComponent<Rigidbody>().isKinematic = false;
            triggerTimeOut = Time.time + 1;

            slottedItem.GetComponent<BoxCollider>().enabled = true;
            slottedItem.GetComponent<vp_ThiefGrab>().TryInteract(PlayerController.instance.ufpsController.GetComponent<vp_FPPlayerEventHandler>());
            slottedItem.transform.position = PlayerController.instance.ufpsController.transform.position;
            slottedItem = null;
        }
    }

    void Update()
    {
        if (slottedItem != null)
        {
            // Layer 0 while occupied, and layer 2 (Unity's Ignore Raycast by default) while empty.
            gameObject.layer = 0;

            if (PlayerController.currentControllableVehicle != null)
            {
                animate = false;
            }

            Quaternion newRot = transform.rotation * Quaternion.Euler(slottedItem.itemAsset.carTrunkRotation);

            if (animate)
            {  
                // carTrunkPosition is added in world space and is not rotated with the spot; the
                // rotation offset is applied relative to the spot.
                slottedItem.transform.position = Vector3.SmoothDamp(slottedItem.transform.position, transform.position+slottedItem.itemAsset.carTrunkPosition, ref oVel, 0.1f);
                slottedItem.transform.rotation = Quaternion.RotateTowards(slottedItem.transform.rotation, newRot, 470 * Time.deltaTime);
            }
            else
            {
                slottedItem.transform.position = transform.position + slottedItem.itemAsset.carTrunkPosition;
                slottedItem.transform.rotation = newRot;
            }

          


          
        }
        else
        {
            gameObject.layer = 2;
        }
    }
}
