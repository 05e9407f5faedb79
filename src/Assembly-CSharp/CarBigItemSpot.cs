/*
 * Manages a vehicle's storage spots for large items, one slot per child sub-spot found in Awake.
 * When a held big item that is not furniture enters the trigger, OnTriggerEnter checks for a free
 * slot of the item's type, an open or absent back door and an expired timeout, then hands the item
 * to OnPut. OnPut freezes the item's physics and records it in the first matching slot. Every
 * frame, Update enables the trigger only while the door allows it and moves each stored item to
 * its sub-spot pose. OnTake frees the last filled slot and returns that item to the player's grab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarBigItemSpot : MonoBehaviour
{
	/// <summary>
	/// Pairs one sub-spot with the item stored there; a null itemObject means the slot is free.
	/// </summary>
	[Serializable]
	public class ItemToSlot
	{
		public ItemObject itemObject;

		public CarBigItemSubSpot carSubSpot;

		/// <summary>
		/// Velocity that SmoothDamp keeps between frames for this slot's item.
		/// </summary>
		public Vector3 oVel;
	}

	public List<ItemToSlot> slotsList = new List<ItemToSlot>();

	public ItemObject slottedItem;

	public ControllableVehicle parentVehicle;

	public DoorObject backDoor;

	/// <summary>
	/// OnTriggerEnter ignores items until Time.time passes this value; OnTake sets it one second
	/// ahead so a taken item is not slotted again at once.
	/// </summary>
	private float triggerTimeOut;

	private Vector3 oVel;

	/// <summary>
	/// Chooses between gliding items into place and snapping them; OnPut sets it while the player
	/// is holding something, and Update clears it once a vehicle is being controlled.
	/// </summary>
	private bool animate;

	private void Awake()
	{
		// Slot order follows hierarchy order: filling uses the first free match, and taking uses
		// the last filled slot.
		foreach (CarBigItemSubSpot carBigItemSubSpot in GetComponentsInChildren<CarBigItemSubSpot>())
		{
			ItemToSlot itemToSlot = new ItemToSlot();
			itemToSlot.carSubSpot = carBigItemSubSpot;
			slotsList.Add(itemToSlot);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// All conditions must hold: the item is a big item, not furniture, has a free slot of its
		// type, the timeout has passed, and the back door is open or absent.
		if (other.GetComponent<ItemObject>() != null && !other.GetComponent<ItemObject>().itemAsset.isFurniture && HasEmptySlotOfType(other.GetComponent<ItemObject>().bigItemType) && triggerTimeOut < Time.time && (backDoor == null || backDoor.opened) && other.GetComponent<ItemObject>().itemAsset.isBigItem)
		{
			other.GetComponent<vp_ThiefGrab>().onCollision = 0f;
			OnPut(other.gameObject);
		}
	}

	public bool HasEmptySlotOfType(ItemObject.BigItemSubSlotType iType)
	{
		foreach (ItemToSlot slot in slotsList)
		{
			if (slot.itemObject == null && slot.carSubSpot.bigItemType == iType)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasItemsInSlotsNotStolen()
	{
		foreach (ItemToSlot slot in slotsList)
		{
			// Reads the item's UniqueId component, so every stored item must carry one.
			if (slot.itemObject != null && !PlayerInventory.instance.WasItemStolen(slot.itemObject.GetComponent<UniqueId>().uniqueId))
			{
				return true;
			}
		}
		return false;
	}

	public bool HasItemsInSlots()
	{
		foreach (ItemToSlot slot in slotsList)
		{
			if (slot.itemObject != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Fills only the first free slot of the given type; if none exists, iObj is not stored and
	/// nothing reports it, so OnPut checks first.
	/// </summary>
	public void FillSpotWithObject(ItemObject iObj, ItemObject.BigItemSubSlotType iType)
	{
		foreach (ItemToSlot slot in slotsList)
		{
			if (slot.itemObject == null && slot.carSubSpot.bigItemType == iType)
			{
				slot.itemObject = iObj;
				break;
			}
		}
	}

	public ItemObject TakeObjectFromSpot()
	{
		// Scans backwards, so with slots 0 and 2 filled, the item in slot 2 is returned and slot 2
		// is cleared.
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
		// With a closed back door the trigger is off, so nothing can be put in or detected.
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
			// Under Unity's default physics settings, raycasts hit the spot only while it holds
			// something; an empty spot sits on Ignore Raycast.
			base.gameObject.layer = LayerMask.NameToLayer("Default");
			if (PlayerController.currentControllableVehicle != null)
			{
				animate = false;
			}
			foreach (ItemToSlot slot in slotsList)
			{
				if (slot.itemObject != null)
				{
					// Target pose is the sub-spot rotation composed with the asset's Euler offset;
					// the position offset carTrunkPosition is added in world axes, not rotated.
					Quaternion trunkRotation = slot.carSubSpot.transform.rotation * Quaternion.Euler(slot.itemObject.itemAsset.carTrunkRotation);
					if (animate)
					{
						// Position eases in with a 0.1 second smoothing time, and rotation turns
						// at up to 470 degrees per second.
						slot.itemObject.transform.position = Vector3.SmoothDamp(slot.itemObject.transform.position, slot.carSubSpot.transform.position + slot.itemObject.itemAsset.carTrunkPosition, ref slot.oVel, 0.1f);
						slot.itemObject.transform.rotation = Quaternion.RotateTowards(slot.itemObject.transform.rotation, trunkRotation, 470f * Time.deltaTime);
					}
					else
					{
						slot.itemObject.transform.position = slot.carSubSpot.transform.position + slot.itemObject.itemAsset.carTrunkPosition;
						slot.itemObject.transform.rotation = trunkRotation;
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
		ItemObject itemObject = newItem.GetComponent<ItemObject>();
		if (HasEmptySlotOfType(itemObject.bigItemType))
		{
			if (vp_ThiefGrab.holdingSomething)
			{
				animate = true;
			}
			itemObject.parentName = parentVehicle.vehicleAsset.storageBigItemName;
			// Grab is stopped, then the collider is disabled and the body made kinematic, so
			// physics does not fight the placement Update applies every frame.
			itemObject.SendMessage("StopGrab");
			itemObject.GetComponent<BoxCollider>().enabled = false;
			itemObject.GetComponent<Rigidbody>().isKinematic = true;
			PlayerController.instance.fpsObject.SendMessage("StopInteraction");
			FillSpotWithObject(itemObject, itemObject.bigItemType);
		}
	}

	public void OnTake()
	{
		if (HasItemsInSlots())
		{
			// Physics is restored and the timeout armed before the item is handed to the player's
			// grab and moved to the controller's position.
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
