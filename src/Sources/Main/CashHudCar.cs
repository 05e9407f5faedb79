/*
 * Shows a vehicle's big-item slots on the HUD. It finds the player vehicle built from vehAsset and
 * spawns a slot image for each Thick or Flat sub-slot once. Each frame it enables each image only
 * while its slot holds an item. The whole panel is hidden through its CanvasGroup while the
 * vehicle is missing, inactive or not bought.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CashHudCar : MonoBehaviour
{
    public VehicleAsset vehAsset;
    public GameObject bigSlotPrefab;
    public GameObject smallSlotPrefab;
    public GameObject slotSpotSpawn;
    public ControllableVehicle cVeh;
    public List<GameObject> spawnedList = new List<GameObject>();

    // Update is called once per frame
    void Update()
    {
        // The search repeats each frame until a player vehicle with a matching asset is found;
        // after that the reference is kept.
        if (cVeh == null)
        {
            foreach (ControllableVehicle controllableVehicle in PlayerController.instance.playerVehicles)
            {
                if (controllableVehicle.vehicleAsset == vehAsset)
                {
                    cVeh = controllableVehicle;
                    break;
                }
            }
        }

        // Slot images are built only while the list is empty, so they are spawned once and in the
        // same order as slotsList.
        if (spawnedList.Count == 0)
        {
            if (cVeh != null && cVeh.gameObject.activeSelf && cVeh.carBigItemSpot != null)
            {
                foreach(CarBigItemSpot.ItemToSlot item in cVeh.carBigItemSpot.slotsList)
                {
                    if(item.carSubSpot.bigItemType == ItemObject.BigItemSubSlotType.Thick)
                    {
                        GameObject newObj = Instantiate(bigSlotPrefab, slotSpotSpawn.transform);
                        spawnedList.Add(newObj);
                    }
                    if(item.carSubSpot.bigItemType == ItemObject.BigItemSubSlotType.Flat)
                    {
                        GameObject newObj = Instantiate(smallSlotPrefab, slotSpotSpawn.transform);
                        spawnedList.Add(newObj);
                    }
                }
            }
        }
        
        if(spawnedList.Count > 0)
        {
            if (cVeh != null && cVeh.gameObject.activeSelf && cVeh.carBigItemSpot != null)
            {
                int itemIndex = 0;
                foreach (CarBigItemSpot.ItemToSlot item in cVeh.carBigItemSpot.slotsList)
                {
                    if (item.itemObject == null)
                    {
                        spawnedList[itemIndex].GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        spawnedList[itemIndex].GetComponent<Image>().enabled = true;
                    }
                    itemIndex++;
                }
            }

        }


        // Alpha 0 hides the panel without deactivating this object, so Update keeps running and
        // can show the panel again.
        if(cVeh == null || !cVeh.gameObject.activeSelf || cVeh.vehicleAsset.isBought == false)
        {
            // The alpha is written only when it differs from the target, which avoids setting it
            // again each frame.
            if(GetComponent<CanvasGroup>().alpha != 0)
            {
                GetComponent<CanvasGroup>().alpha = 0;
            }
        }
        else
        {
            if (GetComponent<CanvasGroup>().alpha != 1)
            {
                GetComponent<CanvasGroup>().alpha = 1;
            }
        }
    }
}
