/*
 * Spawns the disassembly model of the current stolen car under carSpot and gives its mini-game
 * controllers the car asset. LoadCar then gathers all CarPart components, appends the car's steal
 * count to each part's UniqueId, and replays the globally saved removals so parts taken earlier
 * vanish again. AddRemovedPart records each new removal for the current car in temporaryCarParts.
 * Start reloads the car held in PlayerInventory, and the instance property finds the controller
 * lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarsDisassembleController : MonoBehaviour
{
	[Serializable]
	public class CarDisassembleElement
	{
		public GameObject carContainer;

		public StealableCarAsset stealableCarAsset;
	}

	/// <summary>
	/// One removed part, identified by car asset name, part asset name and part id.
	/// </summary>
	public class TemporaryCarPart
	{
		public string carAssetName;

		public string carPartAssetName;

		public string partId;

		public TemporaryCarPart(string nCarName, string nPartName, string nCarPartId)
		{
			carAssetName = nCarName;
			carPartAssetName = nPartName;
			partId = nCarPartId;
		}
	}

	public GameObject carSpot;

	public StorageObject storageForParts;

	public List<TemporaryCarPart> temporaryCarParts = new List<TemporaryCarPart>();

	private static CarsDisassembleController _instance;

	private GameObject newCar;

	private List<CarPart> carPartsAll = new List<CarPart>();

	/// <summary>
	/// Looked up with FindObjectOfType on first access, and again whenever the cached object has
	/// been destroyed.
	/// </summary>
	public static CarsDisassembleController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType<CarsDisassembleController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Loads the first stealable car whose asset name matches and marks it stolen; an unknown name
	/// does nothing.
	/// </summary>
	public void LoadCarByName(string carName)
	{
		foreach (StealableCarAsset stealableCarAsset in GameController.instance.stealableCarsList)
		{
			if (stealableCarAsset.name == carName)
			{
				stealableCarAsset.wasStolen = true;
				LoadCar(stealableCarAsset);
				break;
			}
		}
	}

	/// <summary>
	/// A non-null argument becomes the current car; the prefab spawned is the list entry equal to
	/// PlayerInventory.currentDisassembledCar.
	/// </summary>
	public void LoadCar(StealableCarAsset stealableCar)
	{
		if (stealableCar != null)
		{
			if (newCar != null)
			{
				// DestroyImmediate is used because Destroy is deferred to the end of the frame, so
				// the old car's parts would still be found by GetComponentsInChildren below.
				UnityEngine.Object.DestroyImmediate(newCar);
			}
			PlayerInventory.currentDisassembledCar = stealableCar;
		}
		foreach (StealableCarAsset stealableCarAsset in GameController.instance.stealableCarsList)
		{
			if (stealableCarAsset == PlayerInventory.currentDisassembledCar)
			{
				newCar = UnityEngine.Object.Instantiate(stealableCarAsset.disassemblePrefab, carSpot.transform.position, carSpot.transform.rotation, carSpot.transform);
				foreach (CarDisasembleMiniGameController carDisasembleMiniGameController in newCar.GetComponentsInChildren<CarDisasembleMiniGameController>())
				{
					carDisasembleMiniGameController.stealableCarAsset = stealableCarAsset;
				}
				break;
			}
		}
		// Appends to the list without clearing it; entries left from earlier loads that were
		// destroyed compare equal to null and are skipped by the null checks.
		carPartsAll.AddRange(GetComponentsInChildren<CarPart>().ToList());
		foreach (CarPart carPart in carPartsAll)
		{
			if (carPart != null && carPart.GetComponent<UniqueId>() != null && PlayerInventory.currentDisassembledCar.timesStolen > 0)
			{
				UniqueId partUniqueId = carPart.GetComponent<UniqueId>();
				// Appends the steal count, so an id "door" with timesStolen 2 becomes "door2";
				// string.Empty adds nothing.
				partUniqueId.uniqueId = partUniqueId.uniqueId + string.Empty + PlayerInventory.currentDisassembledCar.timesStolen;
			}
		}
		// Saved removals for other cars are ignored inside RemovePartByLoad.
		foreach (SaveController.SaveCarPartRemoved removedPart in SaveController.savedCarPartsGlobal)
		{
			RemovePartByLoad(removedPart.partName, removedPart.carName, removedPart.partId);
		}
	}

	private void Start()
	{
		if (PlayerInventory.currentDisassembledCar != null)
		{
			LoadCar(PlayerInventory.currentDisassembledCar);
		}
	}

	/// <summary>
	/// Nothing is recorded when no car is current.
	/// </summary>
	public void AddRemovedPart(CarPartConfig carPartAsset, string nId)
	{
		if (PlayerInventory.currentDisassembledCar != null)
		{
			temporaryCarParts.Add(new TemporaryCarPart(PlayerInventory.currentDisassembledCar.name, carPartAsset.name, nId));
		}
	}

	public void RemovePartByLoad(string partAssetName, string carAssetName, string unId)
	{
		if (PlayerInventory.currentDisassembledCar != null && PlayerInventory.currentDisassembledCar.name == carAssetName)
		{
			foreach (CarPart carPart in carPartsAll)
			{
				// Compares against the ids as LoadCar rewrote them, and removes only the first
				// part matching both name and id.
				if (carPart != null && carPart.carPartAsset.name == partAssetName && carPart.GetComponent<UniqueId>().uniqueId == unId)
				{
					carPart.RemovePartByLoad();
					break;
				}
			}
		}
	}

	private void Update()
	{
	}
}
