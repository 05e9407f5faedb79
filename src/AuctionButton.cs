/*
 * Holds one entry in the auction window. Initialize checks each required item against the player's
 * inventory, then the storage containers in the scene, then the floor items listed by the parent
 * window. It creates a required-item icon for each requirement and shows either the sell button or
 * a missing-items notice, along with a price. OnSell pays that price, removes one matching item
 * per requirement from the same three kinds of source, marks each one in the save, and then asks
 * the window to rebuild its list. The selection highlight follows the window's currentButton each
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AuctionButton : MonoBehaviour
{
	public GameObject itemSpot;

	public GameObject itemPrefab;

	public GameObject sellButton;

	public GameObject missingRequiredItems;

	public GameObject parentWindow;

	public GameObject highlightSelected;

	public Text price;

	public int priceSum;

	public AuctionAsset auctionAsset;

	/// <summary>
	/// Storage containers are found on the first Initialize and reused by OnSell. If OnSell runs
	/// before any Initialize, it searches no containers.
	/// </summary>
	private List<StorageObject> storageList = new List<StorageObject>();

	private void Update()
	{
		if(this.parentWindow.GetComponent<AuctionCanvasWindow>().currentButton == this.gameObject)
		{
			this.highlightSelected.SetActive(true);
		}
		else
		{
			this.highlightSelected.SetActive(false);
		}
	}

	public void Initialize(AuctionAsset nAuctionAsset)
	{
		// The cache is only filled while it is empty, so repeated Initialize calls do not add the
		// same containers twice.
		if(this.storageList.Count == 0)
			this.storageList.AddRange(FindObjectsOfType<StorageObject>());

		this.auctionAsset = nAuctionAsset;
		// Collects the ids already matched in this pass, so two requirements for the same asset
		// must match two distinct items. For example, two identical wheels require two wheels in
		// stock.
		List<string> usedItems = new List<string>();
		bool allItemsAvailable = true;

		foreach (AuctionAsset.AuctionItem item in this.auctionAsset.items)
		{
			bool itemFound = false;

			foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
			{
				if (inventoryItem.itemAsset == item.itemAsset && !usedItems.Contains(inventoryItem.id))
				{
					// A requirement with no partFromCar accepts any item of that asset. Otherwise
					// the item must come from the car with that name.
					if(item.partFromCar == null || item.partFromCar.name == inventoryItem.stealableCarName)
					{
						itemFound = true;
						usedItems.Add(inventoryItem.id);
						break;
					}
				}
			}

			if(itemFound == false)
			{
				foreach (StorageObject storageObject in this.storageList)
				{
					foreach (PlayerInventory.InventoryItem inventoryItem in storageObject.itemsList)
					{
						if (inventoryItem.itemAsset == item.itemAsset && !usedItems.Contains(inventoryItem.id))
						{
							if(item.partFromCar == null || item.partFromCar.name == inventoryItem.stealableCarName)
							{
								itemFound = true;
								usedItems.Add(inventoryItem.id);
								break;
							}
						}
					}

					if(itemFound)
						break;
				}
			}
			
			if(itemFound == false)
			{
				foreach (ItemObject floorItem in this.parentWindow.GetComponent<AuctionCanvasWindow>().itemsOnTheFloor)
				{
					if(floorItem.itemAsset == item.itemAsset && !usedItems.Contains(floorItem.GetComponent<UniqueId>().uniqueId))
					{
						if(item.partFromCar == null || item.partFromCar.name == floorItem.stealableCarName)
						{
							itemFound = true;
							usedItems.Add(floorItem.GetComponent<UniqueId>().uniqueId);
							break;
						}
					}
				}
			}

			if (itemFound == false)
			{
				allItemsAvailable = false;
			}

			GameObject itemInstance = Instantiate<GameObject>(this.itemPrefab);
			itemInstance.transform.SetParent(this.itemSpot.transform);
			// Each requirement adds twice its item's GetPrice, whether or not the item was found.
			// priceSum is a field that is added to and never reset here, so calling Initialize
			// again on the same button adds to the earlier total unless overwritePrice replaces
			// it.
			this.priceSum += item.itemAsset.GetPrice() * 2;
			itemInstance.transform.localPosition = Vector3.zero;
			itemInstance.GetComponent<AuctionRequiredItemButton>().isInInventory = itemFound;
			itemInstance.GetComponent<AuctionRequiredItemButton>().itemAsset = item.itemAsset;
			itemInstance.GetComponent<AuctionRequiredItemButton>().partFromCar = item.partFromCar;
			itemInstance.GetComponent<AuctionRequiredItemButton>().durability = item.durabiliy;
			itemInstance.GetComponent<AuctionRequiredItemButton>().parentWindow = this.parentWindow;
		}
		
		if(allItemsAvailable)
		{
			this.sellButton.SetActive(true);
			this.missingRequiredItems.SetActive(false);
		}
		else
		{
			this.sellButton.SetActive(false);
			this.missingRequiredItems.SetActive(true);
		}

		// A positive overwritePrice replaces the summed total; zero or below keeps the sum.
		if(nAuctionAsset.overwritePrice > 0)
		{
			this.priceSum = nAuctionAsset.overwritePrice;
		}

		this.price.text = "$" + priceSum;

		this.RefreshFav();
	}

	public void OnSell()
	{
		// Pays first and then removes items without rechecking availability. It relies on the sell
		// button being shown only when Initialize found every item.
		Instantiate<GameObject>(GameController.instance.cashSound);
		PlayerInventory.instance.EarnCash(this.priceSum);
		
		foreach (AuctionAsset.AuctionItem item in this.auctionAsset.items)
		{
			bool itemFound = false;
			string carName = string.Empty;
			if(item.partFromCar != null)
				carName = item.partFromCar.name;
			string uniqueId = string.Empty;

			// Unlike Initialize, inventory and storage are queried through their own GetAmountOf
			// and RemoveItemByAsset by asset and car name. The floor search scans every ItemObject
			// in the scene instead of the window's floor list.
			if(PlayerInventory.instance.GetAmountOf(item.itemAsset, carName) > 0)
			{
				uniqueId = PlayerInventory.instance.RemoveItemByAsset(item.itemAsset, carName);
				itemFound = true;
			}

			if(itemFound == false)
			{
				foreach (StorageObject storageObject in this.storageList)
				{
					if(storageObject.GetAmountOf(item.itemAsset, carName) > 0)
					{
						uniqueId = storageObject.RemoveItemByAsset(item.itemAsset, carName);
						itemFound = true;
						break;
					}
				}
			}

			if(itemFound == false)
			{
				ItemObject[] itemObjects = FindObjectsOfType<ItemObject>();
				ItemObject deleteObject = null;
				foreach (ItemObject itemObject in itemObjects)
				{
					if(itemObject.itemAsset == item.itemAsset)
					{
						if(item.partFromCar == null || item.partFromCar.name == itemObject.stealableCarName)
						{
							deleteObject = itemObject;
							break;
						}
					}
				}

				// If no source matched, uniqueId stays empty and is still passed to the save calls
				// below.
				if(deleteObject != null)
				{
					uniqueId = deleteObject.GetComponent<UniqueId>().uniqueId;
					// DestroyImmediate removes the object at once, so a later requirement in this
					// loop will not find it again through FindObjectsOfType.
					DestroyImmediate(deleteObject.gameObject);
				}
			}

			// Items whose asset is flagged respawnsAfterSale are dropped from the save entirely;
			// all others are recorded as sold.
			if (item.itemAsset.respawnsAfterSale)
			{
				SaveController.RemoveItemFromSave(uniqueId);
			}
			else
			{
				SaveController.SetToSold(uniqueId);
			}
		}
		this.auctionAsset.isDone = true;

		// SendMessage calls RefreshAuctionList by name on the parent window's components.
		this.parentWindow.SendMessage("RefreshAuctionList");
	}

	public void OnFav()
	{
		Instantiate<GameObject>(GameController.instance.guiSound);
		this.auctionAsset.isFav = true;
		this.RefreshFav();
	}

	public void OnUnFav()
	{
		Instantiate<GameObject>(GameController.instance.guiSound);
		this.auctionAsset.isFav = false;
		this.RefreshFav();
	}

	public void RefreshFav()
	{
	}
}
