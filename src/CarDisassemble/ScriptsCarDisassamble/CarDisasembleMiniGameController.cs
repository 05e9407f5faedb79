/*
 * A minigame in which the player orbits a camera around an object and strips its parts away by
 * holding Function1 over them. In jewellery mode, stripping every part replaces the inventory item
 * with what it disassembles into. TurnOn collects the child CarParts and seeds the orbit from
 * wherever the camera already is. While this is the container's current minigame, Update moves the
 * camera, tracks screws, and runs PerformRaycasts; through the base class, that call ends in
 * OnMouseOverHighlightedObject, which sets holdingPart for the frame. A part that is let go before
 * it is removed has its progress reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarDisasembleMiniGameController : MiniGameController
{
	public StealableCarAsset stealableCarAsset;
	public bool isJeweleryMinigame;
	public GameObject jewelryModel;
	public float removeSpeed = 200f;
	public float rotateSpeed = 60f;

	private ItemAsset currentJewelryAsset;
	private string currentJewelryId;
	private GameObject spawnedJewelry;
	private List<CarPart> carParts = new List<CarPart>();
	private CarPart selectedPart;
	private CarPart holdingPart;
	private float yaw;
	private float pitch;
	private float distance;

	public void SetCurrentItemJewelryAsset(ItemAsset itemAsset, string itemId)
	{
		currentJewelryAsset = itemAsset;
		currentJewelryId = itemId;
	}

	private void StartMinigame()
	{
		TurnOn();
		MinigamesContainer.instance.StartMinigame(this);
	}

	protected override void TurnOn()
	{
		base.TurnOn();
		if (isJeweleryMinigame)
		{
			// The model is spawned as a child before GetComponentsInChildren runs, so its CarParts
			// join carParts and count toward completion.
			spawnedJewelry = Instantiate(jewelryModel, transform);
		}
		carParts.Clear();
		carParts.AddRange(GetComponentsInChildren<CarPart>());
		if (!isJeweleryMinigame)
		{
			foreach (CarPart part in carParts)
			{
				part.PrepareFav(this);
			}
		}
		// The orbit starts from the camera's current offset: distance is its length, and yaw and
		// pitch come from the direction looking back at the centre.
		Vector3 offset = camera.transform.position - transform.position;
		distance = offset.magnitude;
		Vector3 angles = Quaternion.LookRotation(-offset).eulerAngles;
		// eulerAngles.x lies in 0..360, so this shifts it to -180..180 (350 gives Repeat(530, 360)
		// - 180 = -10), which makes the ±80 clamp in Update work.
		pitch = Mathf.Repeat(angles.x + 180f, 360f) - 180f;
		yaw = angles.y;
	}

	protected override void TurnOff()
	{
		base.TurnOff();
		// Select(null) clears isSelected on the selected part and its screws.
		Select(null);
		foreach (CarPart part in carParts)
		{
			part.DisableFav();
		}
		if (spawnedJewelry != null)
		{
			Destroy(spawnedJewelry);
		}
	}

	void Update()
	{
		if (MinigamesContainer.instance.currentMinigame != this)
		{
			return;
		}
		// Each held key turns the view by rotateSpeed degrees per second, for example 60 × 0.016 ≈
		// 0.96° in a 60 fps frame. Pitch is clamped to ±80 so the camera never reaches straight
		// above or below the centre.
		yaw += ((GameController.player.GetButton("Right") ? 1f : 0f) - (GameController.player.GetButton("Left") ? 1f : 0f)) * rotateSpeed * Time.deltaTime;
		pitch = Mathf.Clamp(pitch + ((GameController.player.GetButton("Up") ? 1f : 0f) - (GameController.player.GetButton("Down") ? 1f : 0f)) * rotateSpeed * Time.deltaTime, -80f, 80f);
		if (GameController.player.GetButtonDown("ScrollUp"))
		{
			// Zooming in stops at 0.5 units, but zooming out has no upper bound.
			distance = Mathf.Max(0.5f, distance - 0.5f);
		}
		if (GameController.player.GetButtonDown("ScrollDown"))
		{
			distance += 0.5f;
		}
		// This is the inverse of TurnOn: the camera is placed distance units back from the centre
		// along the (pitch, yaw) direction.
		camera.transform.position = transform.position - Quaternion.Euler(pitch, yaw, 0f) * Vector3.forward * distance;
		camera.transform.LookAt(transform.position);

		// Once every screw of the selected part is removed, screwIsRemoved is set, and
		// OnMouseOverHighlightedObject requires it before the part itself can be taken.
		if (selectedPart != null && selectedPart.gotScrews && AllRemoved(selectedPart.screws))
		{
			selectedPart.screwIsRemoved = true;
		}
		// holdingPart is cleared every frame and is set again only while Function1 is held over a
		// removable part. Comparing it with the last frame's value therefore detects letting go or
		// sliding off.
		CarPart wasHolding = holdingPart;
		holdingPart = null;
		PerformRaycasts();
		// Parts that are already removed keep their state. Otherwise, screw or tongs progress is
		// reset and the HUD percentage returns to 0.
		if (wasHolding != null && wasHolding != holdingPart && !wasHolding.isRemoved)
		{
			if (wasHolding.isScrew)
			{
				wasHolding.ResetScrew();
			}
			else if (wasHolding.gotTongs)
			{
				wasHolding.ResetTongs();
			}
			DetachingPartHud.percent = 0;
		}
		// AllRemoved returns true for an empty list, so a jewellery model without CarParts
		// completes on its first frame.
		if (isJeweleryMinigame && AllRemoved(carParts))
		{
			PlayerInventory.instance.RemoveItemByAsset(currentJewelryAsset);
			SaveController.SetToSold(currentJewelryId);
			// Random.Range with ints excludes its maximum, so the suffix falls between 111111 and
			// 999998.
			string newItemID = "decrafted " + Random.Range(111111, 999999);
			PlayerInventory.instance.AddItem(currentJewelryAsset.disassebleTo, 100f, newItemID, string.Empty, true, true);
			SaveController.RaportBoughtObjectForSave(newItemID, currentJewelryAsset.disassebleTo, string.Empty);
			MinigamesContainer.instance.ExitMinigame();
			SaveController.Save();
		}
	}

	protected override void HandleHighlighting(HighlightedObject highlightedObject)
	{
		// CarParts skip base hover highlighting, so their isSelected follows only Select.
		if (!(highlightedObject is CarPart))
		{
			base.HandleHighlighting(highlightedObject);
		}
	}

	protected override void OnMouseOverHighlightedObject(HighlightedObject highlightedObject, Vector3 hitPoint)
	{
		InfoCursorHud.instance.ShowInfo(string.Empty, null, null, highlightedObject.gameObject);
		CarPart part = highlightedObject as CarPart;
		if (part == null)
		{
			if (GameController.player.GetButtonDown("Function1"))
			{
				highlightedObject.OnClick(hitPoint);
			}
			return;
		}
		// A press on an unselected part that is not a screw only selects it that frame. Screws
		// cannot be selected directly.
		if (GameController.player.GetButtonDown("Function1") && !part.isScrew && part != selectedPart)
		{
			Select(part);
			return;
		}
		// Holding the button acts only on the selected part or on one of its screws.
		if (!GameController.player.GetButton("Function1") || (part != selectedPart && (selectedPart == null || !selectedPart.screws.Contains(part))))
		{
			return;
		}
		// Every part from GetCarPartsToRemove must be removed first, and so must this part's own
		// screws.
		if (!AllRemoved(part.GetCarPartsToRemove()) || (part.gotScrews && !part.screwIsRemoved))
		{
			return;
		}
		holdingPart = part;
		// Progress per frame is removeSpeed × deltaTime, for example 200 × 0.02 = 4. Parts without
		// tongs go through UnscrewScrew.
		if (part.gotTongs && !part.isScrew)
		{
			part.UseTongs(removeSpeed * Time.deltaTime);
		}
		else
		{
			part.UnscrewScrew(removeSpeed * Time.deltaTime);
		}
	}

	void Select(CarPart part)
	{
		if (selectedPart != null)
		{
			selectedPart.isSelected = false;
			foreach (CarPart screw in selectedPart.screws)
			{
				screw.isSelected = false;
			}
		}
		selectedPart = part;
		if (part == null)
		{
			return;
		}
		part.isSelected = true;
		foreach (CarPart screw in part.screws)
		{
			screw.isSelected = true;
		}
		// Prerequisites that are not yet removed are flagged with SetAsRequired.
		foreach (CarPart required in part.GetCarPartsToRemove())
		{
			if (!required.isRemoved)
			{
				required.SetAsRequired();
			}
		}
	}

	static bool AllRemoved(List<CarPart> parts)
	{
		foreach (CarPart part in parts)
		{
			if (!part.isRemoved)
			{
				return false;
			}
		}
		return true;
	}
}
