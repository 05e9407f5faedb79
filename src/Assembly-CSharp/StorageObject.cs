/*
 * A weight-limited item container. AddItem totals the stored item weights and refuses an item that
 * would push the total past the limit. Every change recomputes currentLoad through UpdateLoad.
 * Items are matched by asset plus stealable car name. A storage object with a UniqueId registers
 * with SaveController on Start and loads its saved items.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorageObject : MonoBehaviour
{
    public float currentLoad = 0f;
    public float limit = 999f;
    public List<PlayerInventory.InventoryItem> itemsList = new List<PlayerInventory.InventoryItem>();

    // Use this for initialization
    void Start()
    {
        if (GetComponent<UniqueId>() != null)
        {
            SaveController.RaportStorageObjectForSave(this);
            SaveController.LoadItemsToStorage(GetComponent<UniqueId>().uniqueId, itemsList);
        }
    }

    public bool AddItem(ItemAsset item, float durability, string id, string stealableCarName)
    {
        float storageWeight = 0f;
        foreach (PlayerInventory.InventoryItem i in itemsList)
        {
            storageWeight = storageWeight + i.itemAsset.weight;
        }
        // With a limit of 10 and 8 already stored, a 3-weight item gives 11 and is refused;
        // reaching exactly 10 is allowed.
        if (limit < storageWeight + item.weight)
        {
            return false;
        }
        itemsList.Add(new PlayerInventory.InventoryItem(item, durability, id, stealableCarName));
        UpdateLoad();
        return true;
    }

    public int GetAmountOf(ItemAsset itemAsset, string stealableCarName)
    {
        int count = 0;
        foreach (PlayerInventory.InventoryItem i in itemsList)
        {
            if (i.itemAsset == itemAsset && i.stealableCarName == stealableCarName)
            {
                count++;
            }
        }
        UpdateLoad();
        return count;
    }

    public string RemoveItemByAsset(ItemAsset itemToRemove, string stealableCarName)
    {
        PlayerInventory.InventoryItem itemToRemoveInv = null;
        // The last matching item in list order is chosen.
        foreach (PlayerInventory.InventoryItem i in itemsList)
        {
            if (i.itemAsset == itemToRemove && i.stealableCarName == stealableCarName)
            {
                itemToRemoveInv = i;
            }
        }
        string id = itemToRemoveInv.id;
        // The item's id is marked broken in the save data before removal, and the id is returned.
        SaveController.instance.SetToBroken(itemToRemoveInv.id);
        itemsList.Remove(itemToRemoveInv);
        UpdateLoad();
        return id;

    }

    public void RemoveItemByAsset(ItemAsset itemToRemove)
    {
        // This overload matches only items whose car name is empty.
        RemoveItemByAsset(itemToRemove, string.Empty);
        UpdateLoad();
    }

    public void OnOpenStorage()
    {
        // The current storage is set first, so the storage window opens on this container.
        PlayerInventory.instance.currentStorageObject = this;
        UpdateLoad();
        GameGuiController.instance.OpenStorageWindow();
    }

    public void UpdateLoad()
    {
        float newLoad = 0f;
        foreach (PlayerInventory.InventoryItem i in itemsList)
        {
            newLoad = newLoad + i.itemAsset.weight;
        }
        currentLoad = newLoad;
    }
}
