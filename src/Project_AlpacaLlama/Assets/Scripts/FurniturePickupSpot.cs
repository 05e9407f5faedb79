/*
 * Places a big item's prefab on the first slot with no ItemObject within 1 unit, giving it a fresh
 * random id and setting isSpawnedOnScene to false. foundFurniturePlace reports whether any slot
 * was free.
 */
using System.Collections.Generic;
using UnityEngine;

public class FurniturePickupSpot : MonoBehaviour
{
    public List<Transform> slots = new List<Transform>();
    public bool foundFurniturePlace;

    public void FurniturePlaceBigItemOnEmptySlot(ItemAsset itemAsset)
    {
        foundFurniturePlace = false;
        ItemObject[] items = FindObjectsOfType<ItemObject>();
        foreach (Transform slot in slots)
        {
            bool isTaken = false;
            foreach (ItemObject item in items)
            {
                if (Vector3.Distance(item.transform.position, slot.position) < 1f)
                    isTaken = true;
            }
            if (!isTaken)
            {
                GameObject itemObj = Instantiate(itemAsset.itemPrefab, slot.position, slot.rotation);
                // The id is "houseripoff" plus a number from 100000 to 999998, because the int
                // version of Random.Range excludes its maximum.
                itemObj.GetComponent<UniqueId>().uniqueId = "houseripoff" + Random.Range(100000, 999999);
                itemObj.GetComponent<ItemObject>().isSpawnedOnScene = false;
                foundFurniturePlace = true;
                return;
            }
        }
    }
}
