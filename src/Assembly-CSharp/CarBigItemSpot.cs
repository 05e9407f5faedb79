using System;
using System.Collections.Generic;
using UnityEngine;

public class CarBigItemSpot : MonoBehaviour
{
	[Serializable]
	public class ItemToSlot
	{
		public ItemObject itemObject;

		public CarBigItemSubSpot carSubSpot;

		public Vector3 oVel;
	}

	public List<ItemToSlot> slotsList = new List<ItemToSlot>();

	public ItemObject slottedItem;

	public ControllableVehicle parentVehicle;

	public DoorObject backDoor;

	private float triggerTimeOut;

	private Vector3 oVel;

	private bool animate;

	private void Awake()
	{
		CarBigItemSubSpot[] componentsInChildren = GetComponentsInChildren<CarBigItemSubSpot>();
		foreach (CarBigItemSubSpot carBigItemSubSpot in componentsInChildren)
		{
			ItemToSlot itemToSlot = new ItemToSlot();
			itemToSlot.carSubSpot = carBigItemSubSpot;
			slotsList.Add(itemToSlot);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<ItemObject>() != null && !other.GetComponent<ItemObject>().itemAsset.isFurniture && HasEmptySlotOfType(other.GetComponent<ItemObject>().bigItemType) && triggerTimeOut < Time.time && (backDoor == null || backDoor.opened) && other.GetComponent<ItemObject>().itemAsset.isBigItem)
		{
			other.GetComponent<vp_ThiefGrab>().onCollision = 0f;
			OnPut(other.gameObject);
		}
	}

	public bool HasEmptySlotOfType(ItemObject.BigItemSubSlotType iType)
	{
		foreach (ItemToSlot slots in slotsList)
		{
			if (slots.itemObject == null && slots.carSubSpot.bigItemType == iType)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasItemsInSlotsNotStolen()
	{
		foreach (ItemToSlot slots in slotsList)
		{
			if (slots.itemObject != null && !PlayerInventory.instance.WasItemStolen(slots.itemObject.GetComponent<UniqueId>().uniqueId))
			{
				return true;
			}
		}
		return false;
	}

	public bool HasItemsInSlots()
	{
		foreach (ItemToSlot slots in slotsList)
		{
			if (slots.itemObject != null)
			{
				return true;
			}
		}
		return false;
	}

	public void FillSpotWithObject(ItemObject iObj, ItemObject.BigItemSubSlotType iType)
	{
		foreach (ItemToSlot slots in slotsList)
		{
			if (slots.itemObject == null && slots.carSubSpot.bigItemType == iType)
			{
				slots.itemObject = iObj;
				break;
			}
		}
	}

	public ItemObject TakeObjectFromSpot()
	{
		for (int index = slotsList.Count - 1; index >= 0; index--)
		{
			if (slotsList[index].itemObject != null)
			{
				ItemObject itemObject = slotsList[index].itemObject;
				slotsList[index].itemObject = null;
				return itemObject;
			}
		}
		return null;
	}

	private void Update()
	{
		if (backDoor != null && !backDoor.opened)
		{
			GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			GetComponent<BoxCollider>().enabled = true;
		}
		if (HasItemsInSlots())
		{
			base.gameObject.layer = LayerMask.NameToLayer("Default");
			if (PlayerController.currentControllableVehicle != null)
			{
				animate = false;
			}
			foreach (ItemToSlot slots in slotsList)
			{
				if (slots.itemObject != null)
				{
					Quaternion quaternion = slots.carSubSpot.transform.rotation * Quaternion.Euler(slots.itemObject.itemAsset.carTrunkRotation);
					if (animate)
					{
						slots.itemObject.transform.position = Vector3.SmoothDamp(slots.itemObject.transform.position, slots.carSubSpot.transform.position + slots.itemObject.itemAsset.carTrunkPosition, ref slots.oVel, 0.1f);
						slots.itemObject.transform.rotation = Quaternion.RotateTowards(slots.itemObject.transform.rotation, quaternion, 470f * Time.deltaTime);
					}
					else
					{
						slots.itemObject.transform.position = slots.carSubSpot.transform.position + slots.itemObject.itemAsset.carTrunkPosition;
						slots.itemObject.transform.rotation = quaternion;
					}
				}
			}
		}
		else
		{
			base.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		}
	}

	public void OnPut(GameObject newItem)
	{
		ItemObject component = newItem.GetComponent<ItemObject>();
		if (HasEmptySlotOfType(component.bigItemType))
		{
			if (vp_ThiefGrab.holdingSomething)
			{
				animate = true;
			}
			component.parentName = parentVehicle.vehicleAsset.storageBigItemName;
			component.SendMessage("StopGrab");
			component.GetComponent<BoxCollider>().enabled = false;
			component.GetComponent<Rigidbody>().isKinematic = true;
			PlayerController.instance.fpsObject.SendMessage("StopInteraction");
			FillSpotWithObject(component, component.bigItemType);
		}
	}

	public void OnTake()
	{
		if (HasItemsInSlots())
		{
			ItemObject itemObject = TakeObjectFromSpot();
			itemObject.GetComponent<Rigidbody>().isKinematic = false;
			triggerTimeOut = Time.time + 1f;
			itemObject.parentName = string.Empty;
			itemObject.GetComponent<BoxCollider>().enabled = true;
			itemObject.GetComponent<vp_ThiefGrab>().TryInteract(PlayerController.instance.ufpsController.GetComponent<vp_FPPlayerEventHandler>());
			itemObject.transform.position = PlayerController.instance.ufpsController.transform.position;
		}
	}
}
