/*
 * Keeps the persistent state of one player profile and moves it between live game objects and
 * key-value storage through the BayatGames SaveGame API. Scene objects such as items, doors,
 * hideout walls and storage containers register through the Raport methods into per-instance
 * temporary lists. Save merges those lists, the static inventories and the flags held on
 * GameController's assets into serializable classes, and writes them under keys that start with
 * "Profile_<id>/". LoadProfile does the reverse: it resets everything with ClearValues, copies
 * stored values back onto assets and static fields, and sets the scene name and positions for the
 * next load. The first Update after a scene starts respawns saved items that belong to that scene
 * or to the player's car or van.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Rewired;

public class SaveController : MonoBehaviour {

	/// <summary>
	/// Pairs an inventory slot index with the id of the item in that slot. Save writes one per
	/// non-null entry of PlayerInventory.slottedItems, and LoadProfile uses slotId directly as the
	/// array index, so it must stay below the array length that ClearValues sets (4).
	/// </summary>
	[System.Serializable]
	public class SlottedItem
	{
		public string itemId;
		public int slotId = 1;

		public SlottedItem(int nSlotId, string nItem)
		{
			slotId = nSlotId;
			itemId = nItem;
		}
	}

	/// <summary>
	/// Links a unique id to a live hideout wall element in the current scene. Save reads the wall's
	/// base material name through it and turns the result into a SaveWall.
	/// </summary>
	[System.Serializable]
	public class TemporartyHideoutWallElement
	{
		public string id;
		public HideoutWallElement hideoutWallElement;

		public TemporartyHideoutWallElement(string nId, HideoutWallElement nWall)
		{
			id = nId;
			hideoutWallElement = nWall;
		}
	}

	/// <summary>
	/// Links a unique id to a live door in the current scene. Save re-reads the door's UniqueId and
	/// its locked, opened, tooled and broken flags when it builds or updates a SaveDoor.
	/// </summary>
	[System.Serializable]
	public class TemporartySceneDoorObject
	{
		public string id;
		public DoorObject doorObject;

		public TemporartySceneDoorObject(string nId, DoorObject nDoor)
		{
			id = nId;
			doorObject = nDoor;
		}
	}

	/// <summary>
	/// Scene-side record of an item that changed during this scene. itemObj is null for items
	/// reported through RaportBoughtObjectForSave, and Save reads a null itemObj as "held, not
	/// lying anywhere". A non-null itemObj means the item lies in the active scene, so its live
	/// transform is copied.
	/// </summary>
	[System.Serializable]
	public class TemporartySceneItemObject
	{
		/// <summary>
		/// Set by SetToBroken. Save turns it into storagedIn "broken" only for entries whose
		/// itemObj is null; entries with a live object take their storagedIn from the scene name
		/// instead.
		/// </summary>
		public bool isBroken;
		public string id;
		public ItemObject itemObj;
		public ItemAsset itemAsset;
		public string stealableCarName = string.Empty;

		public TemporartySceneItemObject(string nId, ItemObject nItem, ItemAsset nItemAsset, string nStealableCarName)
		{
			id = nId;
			itemObj = nItem;
			itemAsset = nItemAsset;
			stealableCarName = nStealableCarName;
		}
	}

	/// <summary>
	/// Flat snapshot of profile-wide progress, written under the "playerdata" key. Each list holds
	/// one entry per asset, and LoadProfile matches the entries back by id, name or index. Assets
	/// that have no entry keep the defaults that ClearValues set.
	/// </summary>
	[System.Serializable]
	public class SavePlayerData
	{
		public int cash;
		public int experience;
		public int skillPoints;
		public int currentVehicleId;
		public int level;
		public int hour;
		public int minutes;
		public int day;
		public bool hardmode;
		public bool isNewGamePlus;
		public int turnDay;
		public float maxWarning;
		public int timesNoticed;
		public bool isHousePurchased;
		public bool isDoingTutorial = true;
		/// <summary>
		/// Name of the stealable car being disassembled, or empty when there is none; LoadProfile
		/// matches it against the names in stealableCarsList.
		/// </summary>
		public string currentStolenCarId = string.Empty;

		/// <summary>
		/// ItemAsset name of the key remembered by the car stealer, or empty when
		/// PlayerController.carStealKeyRemembered is null.
		/// </summary>
		public string savedKeyInCarStealer = string.Empty;
		/// <summary>
		/// SaveAuction.id is the position in auctionsList, not a name, so reordering auctionsList
		/// changes which auction each saved entry restores.
		/// </summary>
		public List<SaveAuction> savedAuctions = new List<SaveAuction>();
		public List<SaveSkill> savedSkills = new List<SaveSkill>();
		public List<SaveHouseLocation> savedLocations = new List<SaveHouseLocation>();
		public List<SaveAchievement> savedAchievements = new List<SaveAchievement>();
		public List<SaveVehicle> savedVehicles = new List<SaveVehicle>();
		public List<SaveVehicleSkin> savedVehicleSkins = new List<SaveVehicleSkin>();
		public List<SaveHouse> savedHouses = new List<SaveHouse>();
		public List<SaveHouseHint> savedHouseHints = new List<SaveHouseHint>();
		public List<SaveStealableCar> savedStealableCar = new List<SaveStealableCar>();
		public List<SaveCarPartRemoved> savedCarParts = new List<SaveCarPartRemoved>();
		public List<SaveStory> savedStory = new List<SaveStory>();
		public List<SaveTutorial> savedTutorials = new List<SaveTutorial>();
		public List<SaveStolenItem> stolenItemsSaved = new List<SaveStolenItem>();
		public List<SaveDoor> doorsSaved = new List<SaveDoor>();
		public List<SaveWall> wallsSaved = new List<SaveWall>();
	}

	/// <summary>
	/// One persisted item. storagedIn tells where it is: a scene name when it lies on the ground,
	/// "inventory", a storage container's unique id, "broken", "stolen" or "stolenAndSold".
	/// isPicked is true when the item is not lying in a scene. parentName holds a house name,
	/// "car", "van" or the unique id of another item it is attached to.
	/// </summary>
	[System.Serializable]
	public class SaveItem
	{
		public string itemAssetName;
		public string id;
		public Vector3 position;
		public Vector3 rotation;
		public bool isPicked;
		public float durability;
		public string parentName = string.Empty;
		public string stealableCarName = string.Empty;
		public string storagedIn = string.Empty;

		/// <summary>
		/// position holds a world position and rotation holds Euler angles. Held items are stored
		/// with Vector3.zero for both because Update only respawns unpicked items.
		/// </summary>
		public SaveItem(string nId, Vector3 nPosition, Vector3 nRotation, bool nIsPicked, float nDurability, string nItemAssetName, string nStoragedIn, string nParentName, string nStealableCarName)
		{
			storagedIn = nStoragedIn;
			itemAssetName = nItemAssetName;
			id = nId;
			position = nPosition;
			rotation = nRotation; 
			isPicked = nIsPicked;

			parentName = nParentName;
			stealableCarName = nStealableCarName;
			durability = nDurability;
		}
	}
	/// <summary>
	/// Holds only an id. Save and LoadProfile copy these between stolenItemsSavedGlobal and
	/// SavePlayerData into new objects, so the two lists never share entries.
	/// </summary>
	[System.Serializable]
	public class SaveStolenItem
	{
		public string id;

		public SaveStolenItem(string nid)
		{
			id = nid;
		}
	}
	/// <summary>
	/// id matches VehicleAsset.id. An empty currentSkinName means no skin is applied, and
	/// LoadProfile then skips the skin lookup.
	/// </summary>
	[System.Serializable]
	public class SaveVehicle
	{
		public int id;
		public bool isBought;
		public string currentSkinName = string.Empty;
	}
	[System.Serializable]
	public class SaveVehicleSkin
	{
		public string nameId;
		public bool isBought;
	}

	[System.Serializable]
	public class SaveAuction
	{
		public int id;
		public bool isFav;
		public bool isDone;
	}

	[System.Serializable]
	public class SaveStory
	{
		public string id;
		public bool isDone;
		public bool dialogWasShown;
	}

	[System.Serializable]
	public class SaveAchievement
	{
		public string id;
		public float currentProgress;
	}


	[System.Serializable]
	public class SaveTutorial
	{
		public string id;
		public bool isKnown;
		public bool wasShown;
	}

	[System.Serializable]
	public class SaveSkill
	{
		public string id;
		public bool isBought;
	}

	/// <summary>
	/// One part removed from a stolen car, built in Save from CarsDisassembleController's temporary
	/// parts and identified by car name, part asset name and part id.
	/// </summary>
	[System.Serializable]
	public class SaveCarPartRemoved
	{
		public string partName;
		public string carName;
		public string partId;
	}

	/// <summary>
	/// id is the hint asset's name. Hints from every house go into one flat list, and LoadProfile
	/// matches them by name only, so a name shared by two houses' hints restores both from the same
	/// saved entries.
	/// </summary>
	[System.Serializable]
	public class SaveHouseHint
	{
		public string id;
		public bool isKnown;
		public bool isDone;
		public bool wasSeen;
		public int currentProgress;
		public int cameraUnlockDay;
		public int cameraUnlockHour;
	}

	[System.Serializable]
	public class SaveHouseLocation
	{
		public string id;
		public float alertPercent;
	}

	/// <summary>
	/// id is the HouseAsset name; the four routine flags are copied one to one in Save, LoadProfile
	/// and ClearValues.
	/// </summary>
	[System.Serializable]
	public class SaveHouse
	{
		public string id;
		public bool isKnown;
		public float paranoidPercent;
		public bool isFav;
		public bool firstRoutineSectionKnown;
		public bool secondRoutineSectionKnown;
		public bool thirdRoutineSectionKnown;
		public bool fourthRoutineSectionKnown;
	}

	/// <summary>
	/// id is the door's UniqueId. GetDoorState copies the four flags back onto a door whose id
	/// matches.
	/// </summary>
	[System.Serializable]
	public class SaveDoor
	{
		public string id;
		public bool isOpen;
		public bool isLocked;
		public bool isBroken;
		public bool isTooled;
	}
	/// <summary>
	/// wallpaperName is a material name. GetWallState compares it with ItemAsset.wallpaperMaterial
	/// names to find the material to reapply.
	/// </summary>
	[System.Serializable]
	public class SaveWall
	{
		public string id;
		public string wallpaperName;
	}

	/// <summary>
	/// timeStolen maps to StealableCarAsset.timesStolen in both directions.
	/// </summary>
	[System.Serializable]
	public class SaveStealableCar
	{
		public string id;
		public bool wasStolen;
		public int timeStolen;
	}

	/// <summary>
	/// Both lists are stored together under the "items" key. Save rebuilds savedStolenItems from
	/// scratch, while it updates savedItems in place so that records from other scenes survive.
	/// </summary>
	[System.Serializable]
	public class SaveItems
	{
		public List<SaveItem> savedItems = new List<SaveItem>();
		public List<SaveItem> savedStolenItems = new List<SaveItem>();
	}
	[System.Serializable]
	public class SlottedItems
	{
		public List<SlottedItem> savedItems = new List<SlottedItem>();
	}

	/// <summary>
	/// -1 means no profile is active, and Save returns at once in that state. LoadProfile sets it;
	/// AddNewProfile does not.
	/// </summary>
	public static int currentProfileId = -1;
	/// <summary>
	/// These static lists outlive scene loads. LoadProfile replaces them with the loaded lists, and
	/// ClearValues empties or replaces them.
	/// </summary>
	public static List<SaveCarPartRemoved> savedCarPartsGlobal = new List<SaveCarPartRemoved>();
	public static SaveItems itemsSaved = new SaveItems();
	public static List<SaveStolenItem> stolenItemsSavedGlobal = new List<SaveStolenItem>();
	public static List<SaveDoor> savedDoorsStatic = new List<SaveDoor>();
	public static List<SaveWall> savedWallsStatic = new List<SaveWall>();
	private static SaveController _instance;
	public static bool firstRun = true;
	/// <summary>
	/// Scene that LoadLastCheckPoint opens next. LoadProfile overwrites it from storage,
	/// ClearValues sets "neighborhood1" and the New Game Plus path of AddNewProfile sets "house".
	/// </summary>
	public static string nextLoadedSceneName = "house";
	/// <summary>
	/// These three vectors are filled by LoadProfile from the stored player and vehicle transforms
	/// and reset to zero by ClearValues.
	/// </summary>
	public static Vector3 nextScenePosition = Vector3.zero;
	public static Vector3 nextSceneCarPosition = Vector3.zero;
	public static Vector3 nextSceneCarRotation = Vector3.zero;

	/// <summary>
	/// The instance is found lazily with FindObjectOfType and cached. Unity's overloaded == makes a
	/// destroyed instance compare equal to null, so the first access after a scene change searches
	/// again.
	/// </summary>
	public static SaveController instance {
		get {   
			if(_instance == null){
				_instance = FindObjectOfType<SaveController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Storage containers registered in this scene through RaportStorageObjectForSave. The list is
	/// created in Awake, so registration must not happen before this object's Awake.
	/// </summary>
	private List<StorageObject> storageObjectsToSave;
	/// <summary>
	/// Filled on the first Update and used to parent respawned items under their house.
	/// </summary>
	private HouseController[] houses;

	/// <summary>
	/// Runs only when the active scene is house, pawn, junkyard_done or hideout_scene. It drops
	/// every broken record and every unpicked record whose storagedIn is neighborhood1,
	/// neighborhood2 or factory, so those scenes start without items left on their floors. For
	/// example {isPicked false, storagedIn "factory"} is removed, while {isPicked true, storagedIn
	/// "factory"} is kept.
	/// </summary>
	public void ResetItemsOnFloorInNeighborhoods()
	{
		if (SceneManager.GetActiveScene().name == "house" || SceneManager.GetActiveScene().name == "pawn" || SceneManager.GetActiveScene().name == "junkyard_done" || SceneManager.GetActiveScene().name == "hideout_scene")
		{
			// Matches are collected first and removed in a second loop, because removing while
			// indexing forward would skip the element after each removal.
			List<SaveItem> toRemove = new List<SaveItem>();
			for(int i = 0; i < itemsSaved.savedItems.Count; i++)
			{
				if(itemsSaved.savedItems[i].storagedIn == "broken" || (!itemsSaved.savedItems[i].isPicked && (itemsSaved.savedItems[i].storagedIn == "neighborhood1" || itemsSaved.savedItems[i].storagedIn == "neighborhood2" || itemsSaved.savedItems[i].storagedIn == "factory")))
				{
					toRemove.Add(itemsSaved.savedItems[i]);
				}
			}
			for(int i = 0; i < toRemove.Count; i++)
			{
				itemsSaved.savedItems.Remove(toRemove[i]);
			}
		}
	}
	/// <summary>
	/// Per-scene change logs filled by the Raport methods and read by Save. They are instance
	/// fields, so a new scene's controller starts with empty lists.
	/// </summary>
	public List<TemporartySceneItemObject> temporarySceneObjectState = new List<TemporartySceneItemObject>();
	List<TemporartySceneDoorObject> tempDoors = new List<TemporartySceneDoorObject>();
	List<TemporartyHideoutWallElement> tempWalls = new List<TemporartyHideoutWallElement>();

	/// <summary>
	/// Drops every temporary entry with this id but only the first saved record with it, because
	/// the search breaks on the first match. Afterwards Update no longer respawns the item, and
	/// Save no longer rewrites it, unless it is reported again.
	/// </summary>
	public static void RemoveItemFromSave(string id)
	{
		// Matches are collected into a separate list because a List cannot be changed while a
		// foreach runs over it.
		List<TemporartySceneItemObject> toRemove = new List<TemporartySceneItemObject>();
		foreach(TemporartySceneItemObject tempItem in SaveController.instance.temporarySceneObjectState)
		{
			if(id == tempItem.id)
				toRemove.Add(tempItem);

		}
		foreach (TemporartySceneItemObject tempItem in toRemove) {
			SaveController.instance.temporarySceneObjectState.Remove (tempItem);
		}

		SaveController.SaveItem itemToRemove = null;
		foreach (SaveItem item in itemsSaved.savedItems) {
			if (item.id == id){
				itemToRemove = item;
				break;
			}
		}
		if (itemToRemove != null) {
			itemsSaved.savedItems.Remove (itemToRemove);
		}
	}

	/// <summary>
	/// Records an item with no scene object. In Save such an entry becomes a new record with
	/// isPicked true and zero transform. An existing record keeps its transform and is marked
	/// picked only if its storagedIn is "inventory".
	/// </summary>
	public static void RaportBoughtObjectForSave(string id, ItemAsset itemAsset, string stealableCarName)
	{
		instance.temporarySceneObjectState.Add (new TemporartySceneItemObject(id, null, itemAsset, stealableCarName));
	}

	/// <summary>
	/// Earlier entries with the same id are removed first, so only the latest report per id reaches
	/// Save. itemObj.itemAsset is read, so itemObj must not be null.
	/// </summary>
	public static void RaportSceneObjectForSave(ItemObject itemObj, string id, string stealableCarName)
	{
		List<TemporartySceneItemObject> toRemove = new List<TemporartySceneItemObject>();
		foreach(TemporartySceneItemObject tempItem in SaveController.instance.temporarySceneObjectState)
		{
			if(id == tempItem.id)
				toRemove.Add(tempItem);
		}

		foreach (TemporartySceneItemObject tempItem in toRemove) {
			SaveController.instance.temporarySceneObjectState.Remove (tempItem);
		}
		
		instance.temporarySceneObjectState.Add (new TemporartySceneItemObject(id, itemObj, itemObj.itemAsset, stealableCarName));
	}

	/// <summary>
	/// Destroys the object placed in the scene when any saved record has its id, since the saved
	/// copy is respawned by Update instead. Unity defers Destroy to the end of the frame, so the
	/// object is still usable for the rest of this frame.
	/// </summary>
	public static void LoadSceneObject(ItemObject itemObj, string id)
	{
		foreach(SaveItem item in itemsSaved.savedItems)
		{
			if (item.id == id)
			{
				Destroy(itemObj.gameObject);
			}
		}
	}

	void Awake()
	{
		storageObjectsToSave = new List<StorageObject>();
	}

	/// <summary>
	/// The load work runs on the first Update instead of in Start, so in Unity's order it follows
	/// Awake and Start of every object present when the scene loaded.
	/// </summary>
	private bool lateStart = true;
	void Update()
	{
		if(lateStart)
		{
			Debug.Log ("LATE LOAD ---------------------- ");
			DoorObject.dontLoadSavedDoors = false;

			// Cached for the house parenting step below.
			houses = FindObjectsOfType<HouseController>();

			lateStart = false;
			foreach(SaveItem item in itemsSaved.savedItems)
			{
				// Only unpicked records are respawned: those whose storagedIn equals the active
				// scene's name, and those parented to "car" or "van" whatever their scene.
				if (!item.isPicked) {
					if (item.storagedIn == SceneManager.GetActiveScene ().name || item.parentName == "car" || item.parentName == "van") {
							bool isThere = false;
							// The asset is looked up by name; the first match spawns the item and
							// the break at the end of this block ends the search.
							foreach(ItemAsset itemAsset in GameController.instance.itemAssets)
							{
								if(itemAsset.name == item.itemAssetName)
								{
									// For car and van items, spawning requires an active player
									// vehicle whose storageBigItemName equals parentName. Example:
									// a record with parentName "van" while the only active
									// vehicle's storageBigItemName is "car" leaves shouldBreak
									// false.
									bool shouldBreak = false;
									foreach(ControllableVehicle v in PlayerController.instance.playerVehicles)
									{
										if (item.parentName == "car" || item.parentName == "van")
										{
											if (v != null && v.gameObject.activeSelf && v.vehicleAsset != null && v.vehicleAsset.storageBigItemName == item.parentName) 
											{
												shouldBreak = true;
												break;
											}
										}
									}
									// In that case continue moves on to the next asset without
									// setting isThere, so the item is not spawned in this scene.
									if(!shouldBreak)
									{
										if (item.parentName == "car" || item.parentName == "van") {
											continue;
										}
									}
									isThere = true;
									GameObject itemObj = Instantiate(itemAsset.itemPrefab);
									itemObj.GetComponent<UniqueId>().uniqueId = item.id;
									itemObj.GetComponent<ItemObject>().isSpawnedOnScene = false;
									itemObj.GetComponent<ItemObject>().durability = item.durability;
									itemObj.transform.position = item.position;
									// Rigidbodies start kinematic so respawned items stay where
									// they were saved instead of falling; wallpaper items are
									// switched back to non-kinematic just after.
									if (itemObj.GetComponentInChildren<Rigidbody> () != null) {
										itemObj.GetComponentInChildren<Rigidbody> ().isKinematic = true;
									}
									if (itemObj.GetComponentInChildren<ItemObject>() != null && itemObj.GetComponentInChildren<ItemObject>().itemAsset != null && itemObj.GetComponentInChildren<ItemObject>().itemAsset.isWallpaper)
									{
										itemObj.GetComponentInChildren<Rigidbody> ().isKinematic = false;
									}
									itemObj.transform.eulerAngles = item.rotation;
									itemObj.GetComponent<ItemObject>().parentName = item.parentName;
									// A null stealableCarName is replaced with empty in the save
									// record as well as on the spawned object.
									if (item.stealableCarName == null)
										item.stealableCarName = string.Empty;
									itemObj.GetComponent<ItemObject>().stealableCarName = item.stealableCarName;
									// Car and van items are moved to the vehicle's carBigItemSpot
									// and handed to it through OnPut. The first vehicle whose
									// asset matches wins; this loop does not check activeSelf,
									// unlike the check above.
									if (item.parentName == "car" || item.parentName == "van") {
										Debug.Log ("IN CAR ---------- " + itemObj + " - " + item.parentName);
										foreach(ControllableVehicle v in PlayerController.instance.playerVehicles)
										{
											if(v != null && v.vehicleAsset != null && v.vehicleAsset.storageBigItemName == item.parentName )
											{
												itemObj.transform.position = v.carBigItemSpot.transform.position;
												itemObj.transform.eulerAngles = v.carBigItemSpot.transform.eulerAngles;
												Debug.Log("PUT IN CAR ---------------------- " + itemObj);
												v.carBigItemSpot.OnPut(itemObj);
												break;
											}
										}
									}
									else {
										// Any other non-empty parentName is compared with house
										// GameObject names, and on a match the item goes under
										// that house's insideObjectsContainer. A parentName that
										// names no house is left for the house-scene pass below.
										if (item.parentName != string.Empty) {
											foreach (HouseController house in houses) {
												if (house.name == item.parentName) {
													itemObj.transform.parent = house.insideObjectsContainer.transform;
												}
											}
										}
									}
									// Stops the asset search after the first asset that spawned
									// the item.
									break;
								}

							}
							if(!isThere)
								Debug.LogError ("ItemAsset not found: " + item.itemAssetName);
					}
				}
			} 
			
			// In the "house" scene, items whose parentName equals another ItemObject's unique id
			// are re-attached as its child and made kinematic so they follow it. Example: an item
			// with parentName "abc" becomes a child of the item whose UniqueId is "abc". Every
			// ItemObject is compared with every other, and each one is expected to carry UniqueId
			// and, when attached, a Rigidbody.
			if(SceneManager.GetActiveScene().name == "house")
				{
				List<ItemObject> foundAll = new List<ItemObject>();
				foundAll.AddRange(GameObject.FindObjectsOfType<ItemObject>());
				foreach(ItemObject item in foundAll)
				{
						if(item.parentName != "van" && item.parentName != "car"){
							foreach(ItemObject itemP in foundAll)
							{
								if(itemP.GetComponent<UniqueId>().uniqueId == item.parentName)
								{
									item.transform.parent = itemP.transform;
									item.GetComponent<Rigidbody>().isKinematic = true;
									break;
								}
							}
					}
				}

			}
		}

	}

	void Start () {
		
	}

	/// <summary>
	/// Marks the item broken in both places, because Save later rewrites savedItems from the
	/// temporary entries. The persisted record gets storagedIn "broken" and the temporary entry
	/// gets isBroken. Every record with the id is changed, not only the first.
	/// </summary>
	public void SetToBroken(string sId)
	{
		Debug.Log("firstbroken------------------");
		for(int i = 0; i < itemsSaved.savedItems.Count; i++)
		{
			if(itemsSaved.savedItems[i].id == sId)
			{
				Debug.Log("item broken " + sId);
				itemsSaved.savedItems[i].storagedIn = "broken";
			}
		}

		foreach(TemporartySceneItemObject item in SaveController.instance.temporarySceneObjectState)
		{
			if (item.id == sId)
			{
				Debug.Log("temp broken " + sId);
				item.isBroken = true;
			}
		}
	}

	/// <summary>
	/// Later steps override earlier ones for the same item id. The order is: player data, temporary
	/// scene items, then storage containers, then the inventory. An item that has a temporary entry
	/// and is also in PlayerInventory.itemsList ends with storagedIn "inventory".
	/// ResetItemsOnFloorInNeighborhoods and the other mutators change itemsSaved only in memory
	/// until this runs.
	/// </summary>
	public static void Save()
	{
		// Returns without writing anything when no profile is active or while PlayerController
		// reports the police or the electrician incoming.
		if(currentProfileId == -1 || (PlayerController.instance != null && (PlayerController.instance.isPoliceIncoming || PlayerController.instance.isElectricianIncoming)))
			return;
		Debug.Log ("save ---------");
		string stringKey = GetProfileLastSceneKey (currentProfileId);
		// The active scene's name is stored so LoadProfile can set nextLoadedSceneName to it.
		BayatGames.SaveGameFree.SaveGame.Save<string> (stringKey, SceneManager.GetActiveScene ().name);

		// Player and vehicle transforms are written only when a PlayerController exists; otherwise
		// the stored values from an earlier Save remain.
		if (PlayerController.instance != null) {
			BayatGames.SaveGameFree.SaveGame.Save<Vector3> (GetProfilePlayerPositionKey (currentProfileId), PlayerController.instance.GetPlayerPosition ());
			BayatGames.SaveGameFree.SaveGame.Save<Vector3> (GetProfilePlayerVehiclePositionKey (currentProfileId), PlayerController.instance.GetPlayerVehiclePosition ());
			BayatGames.SaveGameFree.SaveGame.Save<Vector3> (GetProfilePlayerVehicleRotationKey (currentProfileId), PlayerController.instance.GetPlayerVehicleRotation ());
		}

		SavePlayerData playerData = new SavePlayerData ();
		playerData.cash = PlayerInventory.cash;
		playerData.experience = PlayerInventory.experience;
		playerData.skillPoints = PlayerInventory.skillPoints;
		playerData.level = PlayerInventory.level;
		playerData.currentVehicleId = GameController.currentVehicleId;
		playerData.isDoingTutorial = GameController.isDoingTutorial;
		playerData.isHousePurchased = GameController.isHousePurchased;
		playerData.hour = WeatherController.hours;
		playerData.day = WeatherController.days;
		playerData.hardmode = GameController.hardmode;
		playerData.isNewGamePlus = GameController.isNewGamePlus;
		playerData.turnDay = WeatherController.turnDay;
		playerData.minutes = WeatherController.minutes;

		if (PlayerController.carStealKeyRemembered != null) {
			playerData.savedKeyInCarStealer = PlayerController.carStealKeyRemembered.name;
		}
		else {
			playerData.savedKeyInCarStealer = string.Empty;
		}
		playerData.maxWarning = GameController.maxWarning;
		playerData.timesNoticed = GameController.timesNoticed;


		if (PlayerInventory.currentDisassembledCar != null)
			playerData.currentStolenCarId = PlayerInventory.currentDisassembledCar.name;
		// The loop index is stored as the auction id, matching the index lookup in LoadProfile.
		for (int i = 0; i < GameController.instance.auctionsList.Count; i++) {
			SaveAuction sauc = new SaveAuction ();
			sauc.id = i;
			sauc.isDone = GameController.instance.auctionsList [i].isDone;
			sauc.isFav = GameController.instance.auctionsList [i].isFav;
			playerData.savedAuctions.Add (sauc);
		}
		foreach (VehicleAsset vehicleAsset in GameController.instance.vehicleAssets) {
			SaveVehicle savedVehicle = new SaveVehicle ();
			savedVehicle.id = vehicleAsset.id;
			savedVehicle.isBought = vehicleAsset.isBought;
			if (vehicleAsset.currentSkinAsset != null)
				savedVehicle.currentSkinName = vehicleAsset.currentSkinAsset.name;
			playerData.savedVehicles.Add (savedVehicle);
		}
		foreach(VehicleSkinAsset vehicleSkinAsset in GameController.instance.vehicleSkinAssets)
		{
			SaveVehicleSkin svs = new SaveVehicleSkin();
			svs.nameId = vehicleSkinAsset.name;
			svs.isBought = vehicleSkinAsset.isBought;
			playerData.savedVehicleSkins.Add(svs);
		}
		foreach (AchievementAsset achievementAsset in GameController.instance.achievementsList) {
			SaveAchievement savedAchievement = new SaveAchievement ();
			savedAchievement.id = achievementAsset.achievementId;
			savedAchievement.currentProgress = achievementAsset.currentProgress;
			playerData.savedAchievements.Add (savedAchievement);
		}
		foreach (SkillAsset skillAsset in GameController.instance.skillsList) {
			SaveSkill savedSkill = new SaveSkill ();
			savedSkill.id = skillAsset.name;
			savedSkill.isBought = skillAsset.isLearned;
			playerData.savedSkills.Add (savedSkill);
		}
		foreach (HouseLocationAsset asset in GameController.instance.housesLocationAssets) {
			SaveHouseLocation savedHouseAsset = new SaveHouseLocation ();
			savedHouseAsset.id = asset.name;
			savedHouseAsset.alertPercent = asset.alertPercent;
			playerData.savedLocations.Add (savedHouseAsset);
		}
		foreach (StealableCarAsset asset in GameController.instance.stealableCarsList) {
			SaveStealableCar savedCar = new SaveStealableCar ();
			savedCar.id = asset.name;
			savedCar.wasStolen = asset.wasStolen;
			savedCar.timeStolen = asset.timesStolen;
			playerData.savedStealableCar.Add (savedCar);
		}
		foreach (HouseAsset houseAsset in GameController.instance.housesAssets) {
			SaveHouse savedHouse = new SaveHouse ();
			savedHouse.id = houseAsset.name;
			savedHouse.paranoidPercent = houseAsset.paranoidPercent;
			savedHouse.isFav = houseAsset.isFav;
			savedHouse.firstRoutineSectionKnown = houseAsset.firstRoutineSectionKnown;
			savedHouse.secondRoutineSectionKnown = houseAsset.secondRoutineSectionKnown;
			savedHouse.thirdRoutineSectionKnown = houseAsset.thirdRoutineSectionKnown;
			savedHouse.fourthRoutineSectionKnown = houseAsset.fourthRoutineSectionKnown;
			// Hints are flattened into one list for all houses rather than nested under their
			// house.
			foreach(HouseHintAsset hintAsset in houseAsset.hintAssets)
			{
				SaveHouseHint savedHint = new SaveHouseHint();
				savedHint.isKnown = hintAsset.isKnown;
				savedHint.wasSeen = hintAsset.wasSeen;
				savedHint.isDone = hintAsset.isDone;
				savedHint.id = hintAsset.name;
				savedHint.cameraUnlockDay = hintAsset.cameraUnlockDay;
				savedHint.cameraUnlockHour = hintAsset.cameraUnlockHour;
				savedHint.currentProgress = hintAsset.currentProgress;
				playerData.savedHouseHints.Add(savedHint);
			}
			playerData.savedHouses.Add (savedHouse);
		}
		foreach (StoryAsset storyAsset in GameController.instance.storyAssets) {
			SaveStory story = new SaveStory ();
			story.id = storyAsset.name;
			story.isDone = storyAsset.isDone;
			// dialogWasShown mirrors phoneDialog.isDone and stays false for stories without a
			// phone dialog.
			if (storyAsset.phoneDialog != null)
				story.dialogWasShown = storyAsset.phoneDialog.isDone;
			playerData.savedStory.Add (story);
		}
		foreach (TutorialAsset tutorialAsset in GameController.instance.tutorialAssets) {
			SaveTutorial tutorial = new SaveTutorial ();
			tutorial.id = tutorialAsset.name;
			tutorial.isKnown = tutorialAsset.isKnown;
			tutorial.wasShown = tutorialAsset.wasShown;
			playerData.savedTutorials.Add (tutorial);
		}
		foreach (SaveController.SaveStolenItem item in SaveController.stolenItemsSavedGlobal) {
			SaveController.SaveStolenItem sItem = new SaveStolenItem (item.id);
			playerData.stolenItemsSaved.Add (sItem);
		}
		// Each part in CarsDisassembleController's temporaryCarParts is appended to the static
		// savedCarPartsGlobal, and playerData then references that same list.
		if (CarsDisassembleController.instance != null)
		foreach (CarsDisassembleController.TemporaryCarPart carPart in CarsDisassembleController.instance.temporaryCarParts) {
			SaveCarPartRemoved savedCarPart = new SaveCarPartRemoved ();
			savedCarPart.carName = carPart.carAssetName;
			savedCarPart.partId = carPart.partId;
			savedCarPart.partName = carPart.carPartAssetName;
			savedCarPartsGlobal.Add(savedCarPart);
		}
		// Each registered door updates the record with its unique id, or adds one when none
		// exists. Doors whose object Unity already destroyed compare equal to null and are
		// skipped.
		foreach(TemporartySceneDoorObject door in instance.tempDoors)
		{
			bool isInList = false;
			if(door.doorObject != null){
					foreach(SaveDoor savedDoor in SaveController.savedDoorsStatic)
					{
						if (savedDoor.id == door.doorObject.GetComponent<UniqueId>().uniqueId)
						{
							isInList = true;
							savedDoor.isLocked = door.doorObject.locked;
							savedDoor.isOpen = door.doorObject.opened;
							savedDoor.isTooled = door.doorObject.tooled;
							savedDoor.isBroken = door.doorObject.broken;
							break;
						}
					}
	
					if (!isInList){
						SaveController.SaveDoor sd = new SaveController.SaveDoor();
						sd.id = door.doorObject.GetComponent<UniqueId>().uniqueId;
						sd.isOpen = door.doorObject.opened;
						sd.isLocked = door.doorObject.locked;
						sd.isTooled = door.doorObject.tooled;
						sd.isBroken = door.doorObject.broken;
			
						SaveController.savedDoorsStatic.Add(sd);
					}
			}
		}
		// playerData holds references to the static lists themselves, not copies.
		playerData.doorsSaved = SaveController.savedDoorsStatic;
		playerData.savedCarParts = SaveController.savedCarPartsGlobal;

		// Walls follow the same update-or-add rule as doors, storing the base material's name as
		// the wallpaper.
		foreach(TemporartyHideoutWallElement wall in instance.tempWalls)
		{
			bool isInList = false;
			if(wall.hideoutWallElement != null){
				foreach(SaveWall savedWall in SaveController.savedWallsStatic)
				{
					if (savedWall.id == wall.hideoutWallElement.GetComponent<UniqueId>().uniqueId)
					{
						isInList = true;
						savedWall.wallpaperName = wall.hideoutWallElement.baseMaterial.name;
						break;
					}
				}
	
				if (!isInList){
					SaveController.SaveWall sd = new SaveController.SaveWall();
					sd.id = wall.hideoutWallElement.GetComponent<UniqueId>().uniqueId;
					sd.wallpaperName = wall.hideoutWallElement.baseMaterial.name;
			
					SaveController.savedWallsStatic.Add(sd);
				}
			}
		}
		playerData.wallsSaved = SaveController.savedWallsStatic;
		BayatGames.SaveGameFree.SaveGame.Save<SavePlayerData> (GetProfilePlayerDataKey (currentProfileId), playerData);

		// Past 1800 on GameController.timeSinceOn, a second copy is written under a key with
		// "_<day>_<hour>_<minute>" from the local clock appended. The counter is reset only after
		// the items backup below, so both backups are made in the same Save.
		if (GameController.timeSinceOn > 1800) {
			Debug.Log ("backup TEST pdata");
			BayatGames.SaveGameFree.SaveGame.Save<SavePlayerData> (GetProfilePlayerDataKey (currentProfileId) + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute, playerData);
		}

		// Merges the temporary entries into savedItems by id. A held entry (null itemObj) keeps
		// the stored transform, updates stealableCarName, becomes picked only when stored in
		// "inventory", and becomes "broken" when flagged. An entry with a live object overwrites
		// everything from it and sets storagedIn to the active scene name.
		foreach(TemporartySceneItemObject tempItem in SaveController.instance.temporarySceneObjectState)
		{
			bool isInList = false;
			for(int i = 0; i < itemsSaved.savedItems.Count; i++)
			{
				if(itemsSaved.savedItems[i].id == tempItem.id)
				{
					if (tempItem.itemObj == null) {
						itemsSaved.savedItems [i].stealableCarName = tempItem.stealableCarName;
						if (itemsSaved.savedItems [i].storagedIn == "inventory") {
							itemsSaved.savedItems [i].isPicked = true;
						}
						if(tempItem.isBroken)
						{
							itemsSaved.savedItems[i].storagedIn = "broken";
						}
					}else {
						itemsSaved.savedItems [i].isPicked = false;
						itemsSaved.savedItems [i].position = tempItem.itemObj.transform.position;
						itemsSaved.savedItems [i].rotation = tempItem.itemObj.transform.eulerAngles;
						itemsSaved.savedItems [i].durability = tempItem.itemObj.durability;
						itemsSaved.savedItems [i].storagedIn = SceneManager.GetActiveScene ().name;
						itemsSaved.savedItems [i].parentName = tempItem.itemObj.parentName;
						itemsSaved.savedItems [i].stealableCarName = tempItem.itemObj.stealableCarName;
					}

					isInList = true;
					break;
				}
			}
			// New ids are added. Held entries get isPicked true, zero transform, durability 0 and
			// storagedIn "broken" or empty; live ones get their current values. tempItem.itemAsset
			// must be set here because its name is read.
			if (!isInList) {
				if (tempItem.itemObj == null) {
					string stringIn = string.Empty;
					if(tempItem.isBroken)
					{
						stringIn = "broken";
					}
					Debug.Log ("save "+ tempItem.id);
					Debug.Log ("save "+ tempItem.itemAsset);
					itemsSaved.savedItems.Add (new SaveItem (tempItem.id, Vector3.zero, Vector3.zero, true, 0, tempItem.itemAsset.name, stringIn, string.Empty, string.Empty));
				}
				else {
					itemsSaved.savedItems.Add (new SaveItem (tempItem.id, tempItem.itemObj.transform.position, tempItem.itemObj.transform.eulerAngles, false, tempItem.itemObj.durability, tempItem.itemAsset.name, SceneManager.GetActiveScene ().name, tempItem.itemObj.parentName, tempItem.itemObj.stealableCarName));
				}
			}
		}

		// Every item inside a registered container becomes picked, with storagedIn set to the
		// container's unique id; ids not yet in savedItems are added with that container as their
		// place.
		foreach(StorageObject storage in instance.storageObjectsToSave)
		{
			foreach(PlayerInventory.InventoryItem item in storage.itemsList)
			{
				bool isInList = false;
				for(int i = 0; i < itemsSaved.savedItems.Count; i++)
				{
					if(itemsSaved.savedItems[i].id == item.id)
					{
						itemsSaved.savedItems[i].isPicked = true;
						itemsSaved.savedItems[i].stealableCarName = item.stealableCarName;
						itemsSaved.savedItems[i].storagedIn = storage.GetComponent<UniqueId>().uniqueId;
						isInList = true;
						break;
					}
				}
				if (!isInList){
					Debug.Log ("storage save " + item + " " + storage.GetComponent<UniqueId> ().uniqueId);
					itemsSaved.savedItems.Add (new SaveItem (item.id, Vector3.zero, Vector3.zero, true, item.durability, item.itemAsset.name, storage.GetComponent<UniqueId> ().uniqueId, string.Empty, item.stealableCarName));
				}
			}
		}

		// The inventory pass runs after the others, so it wins for shared ids. It only updates
		// existing records; an inventory item with no record in savedItems is not added by this
		// loop.
		foreach(PlayerInventory.InventoryItem item in PlayerInventory.itemsList)
		{
			for(int i = 0; i < itemsSaved.savedItems.Count; i++)
			{
				if(itemsSaved.savedItems[i].id == item.id)
				{
					itemsSaved.savedItems[i].isPicked = true;
					itemsSaved.savedItems [i].storagedIn = "inventory";
					itemsSaved.savedItems[i].durability = item.durability;
					itemsSaved.savedItems[i].stealableCarName = item.stealableCarName;
					break;
				}
			}
		}


		// The stolen list is rebuilt each time with storagedIn "stolen", the value
		// LoadItemsToStolen filters on.
		itemsSaved.savedStolenItems = new List<SaveItem>();
		foreach(PlayerInventory.InventoryItem item in PlayerInventory.stolenItemsList)
		{
			itemsSaved.savedStolenItems.Add(new SaveItem(item.id, Vector3.zero, Vector3.zero, true, item.durability, item.itemAsset.name, "stolen", string.Empty, item.stealableCarName));

		}
			
		BayatGames.SaveGameFree.SaveGame.Save<SaveItems>(GetProfileKey(currentProfileId) + "items", itemsSaved);
		if (GameController.timeSinceOn > 1800) {
			Debug.Log ("backup TEST");
			BayatGames.SaveGameFree.SaveGame.Save<SaveItems>(GetProfileKey(currentProfileId) + "items _" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute, itemsSaved);

			GameController.timeSinceOn = 0;
		}

		//save slotted items

		SlottedItems slotted = new SlottedItems ();
		// Only non-null slots are stored, each with its index, so empty slots come back as null
		// after ClearValues.
		for (int i = 0; i < PlayerInventory.slottedItems.Length; i++)
		{
			if(PlayerInventory.slottedItems[i] != null)
					slotted.savedItems.Add(new SlottedItem(i, PlayerInventory.slottedItems[i].id));
		}
		BayatGames.SaveGameFree.SaveGame.Save<SlottedItems>(GetProfileKey(currentProfileId) + "slottedItems", slotted);


		SaveHud.ShowIcon ();
	}

	/// <summary>
	/// Marks only the first record with the id as picked and "stolenAndSold". LoadProfile loads
	/// records from savedItems into the inventory only when storagedIn is "inventory", so such
	/// items stay out of it.
	/// </summary>
	public static void SetToSold(string id)
	{
		for(int i = 0; i < itemsSaved.savedItems.Count; i++)
		{
			if(itemsSaved.savedItems[i].id == id)
			{
				itemsSaved.savedItems[i].isPicked = true;
				itemsSaved.savedItems[i].storagedIn = "stolenAndSold";

				break;
			}
		}
	}

	public static void SaveMapLocations()
	{
		
	}

	/// <summary>
	/// Returns empty when the profile has no stored name key.
	/// </summary>
	public static string GetProfileName(int pId){
		
		if(BayatGames.SaveGameFree.SaveGame.Exists(GetProfileNameKey(pId))){
			return BayatGames.SaveGameFree.SaveGame.Load<string> (GetProfileNameKey(pId), string.Empty);
		}
		return string.Empty;
	}

	private static string GetProfileHourKey(int pId){
		return GetProfileKey (pId) + "hour_";
	}
	private static string GetProfileWeatherKey(int pId){
		return GetProfileKey (pId) + "weather_";
	}

	private static string GetProfileMinuteKey(int pId){
		return GetProfileKey (pId) + "minute_";
	}
	private static string GetProfileLastTutorialIdKey(int pId){
		return GetProfileKey (pId) + "lasttutorial_";
	}
	/// <summary>
	/// Every profile key starts with this prefix; for pId 3 it gives "Profile_3/", so the name key
	/// is "Profile_3/name_" and the items key is "Profile_3/items".
	/// </summary>
	private static string GetProfileKey(int pId){
		return "Profile_" + pId + "/";
	}

	private static string GetProfileNameKey(int pId){
		return GetProfileKey(pId) + "name_";
	}

	private static string GetProfileLastSceneKey(int pId){
		return GetProfileKey (pId) + "scene_";
	}

	private static string GetProfilePlayerPositionKey(int pId){
		return GetProfileKey (pId) + "position_";
	}

	private static string GetProfilePlayerVehiclePositionKey(int pId){
		return GetProfileKey (pId) + "vehicleposition_";
	}

	private static string GetProfilePlayerVehicleRotationKey(int pId){
		return GetProfileKey (pId) + "vehiclerotation_";
	}

	/// <summary>
	/// This key has no trailing underscore; backups append
	/// "_&lt;day&gt;_&lt;hour&gt;_&lt;minute&gt;" to it.
	/// </summary>
	private static string GetProfilePlayerDataKey(int pId){
		return GetProfileKey (pId) + "playerdata";
	}

	/// <summary>
	/// Reloads the current profile from storage, which runs ClearValues first, so changes since the
	/// last Save are dropped. It then pushes the loaded hour and minute into the tenkoku field of
	/// WeatherController before loading nextLoadedSceneName.
	/// </summary>
	public static void LoadLastCheckPoint()
	{
		Debug.Log ("Loading checkpoint");
		LoadProfile (currentProfileId);

		WeatherController.instance.tenkoku.currentHour = WeatherController.hours;
		WeatherController.instance.tenkoku.currentMinute = WeatherController.minutes;
		LoadingController.instance.LoadScene (nextLoadedSceneName, true);
	}

	/// <summary>
	/// Resets everything, then stores only the profile's name; the rest reaches storage at the next
	/// Save. In New Game Plus the player starts in "house" with cash 100 and level 50, with the
	/// tutorial off, every non-freeplay story and its dialog done, every tutorial known and shown
	/// and every skill learned. currentProfileId is not set here.
	/// </summary>
	public static void AddNewProfile(int profileId, string profileName, bool isNewGamePlus)
	{
		ClearValues ();
		GameController.isNewGamePlus = isNewGamePlus;
		BayatGames.SaveGameFree.SaveGame.Save<string> (GetProfileNameKey (profileId), profileName);

		if(GameController.isNewGamePlus)
		{
			nextLoadedSceneName = "house";
			PlayerInventory.cash = 100;
			PlayerInventory.level = 50;
			GameController.isDoingTutorial = false;
			foreach(StoryAsset storyAsset in GameController.instance.storyAssets)
			{
				if(!storyAsset.isFreeplay){
					storyAsset.isDone = true;
					if(storyAsset.phoneDialog != null)
						storyAsset.phoneDialog.isDone = true;
				}
			}
			foreach(TutorialAsset tutorialAsset in GameController.instance.tutorialAssets)
			{
				tutorialAsset.wasShown = true;
				tutorialAsset.isKnown = true;
			}
			for(int i = 0; i < GameController.instance.skillsList.Count; i++)
			{
				GameController.instance.skillsList[i].isLearned = true;
			}
		}

	}

	/// <summary>
	/// Same as the overload above without the New Game Plus setup; ClearValues leaves isNewGamePlus
	/// false.
	/// </summary>
	public static void AddNewProfile(int profileId, string profileName)
	{
		ClearValues ();
		BayatGames.SaveGameFree.SaveGame.Save<string> (GetProfileNameKey (profileId), profileName);
	}

	/// <summary>
	/// Returns statics and shared assets held by GameController to new-game values. itemsSaved and
	/// savedCarPartsGlobal are replaced with new objects, while stolenItemsSavedGlobal,
	/// savedDoorsStatic and savedWallsStatic are cleared in place, so any object still referencing
	/// those lists sees them emptied too.
	/// </summary>
	public static void ClearValues()
	{
		Debug.Log ("CLEAR VALUES");
		GameController.currentVehicleId = 0;
		PlayerInventory.cash = 0;
		PlayerInventory.experience = 0;
		PlayerInventory.level = 1;
		PlayerInventory.skillPoints = 0;
		GameController.isHousePurchased = false;
		PlayerInventory.currentDisassembledCar = null;
		GameController.isDoingTutorial = true;
		WeatherController.hours = 12;
		WeatherController.minutes = 0;
		WeatherController.days = 1;
		WeatherController.turnDay = 0;
		GameController.maxWarning = 0;
		PlayerController.carStealKeyRemembered = null;
		GameController.hardmode = false;
		GameController.isNewGamePlus = false;
		GameController.timesNoticed = 0;

		nextScenePosition = Vector3.zero;
		nextSceneCarPosition = Vector3.zero;
		nextSceneCarRotation = Vector3.zero;
		nextLoadedSceneName = "neighborhood1";
		savedCarPartsGlobal = new List<SaveCarPartRemoved>();
		itemsSaved = new SaveItems();
		PlayerInventory.itemsList = new List<PlayerInventory.InventoryItem>();
		PlayerInventory.stolenItemsList = new List<PlayerInventory.InventoryItem>();
		// Four slots, which bounds the slotId values LoadProfile can restore.
		PlayerInventory.slottedItems = new PlayerInventory.InventoryItem[4];
		stolenItemsSavedGlobal.Clear();
		savedDoorsStatic.Clear();
		savedWallsStatic.Clear();
		foreach(StealableCarAsset asset in GameController.instance.stealableCarsList)
		{
			asset.wasStolen = false;
			asset.timesStolen = 0;
		}
		foreach (AuctionAsset asset in GameController.instance.auctionsList) {
			asset.isDone = false;
			asset.isFav = false;
		}
		foreach (HouseAsset asset in GameController.instance.housesAssets) {
			asset.paranoidPercent = 0;
			asset.firstRoutineSectionKnown = false;
			asset.secondRoutineSectionKnown = false;
			asset.thirdRoutineSectionKnown = false;
			asset.fourthRoutineSectionKnown = false;
			asset.isFav = false;
			foreach(HouseHintAsset hintAsset in asset.hintAssets)
			{
				hintAsset.isKnown = false;
				hintAsset.wasSeen = false;
				hintAsset.isDone = false;
				hintAsset.currentProgress = 0;
				hintAsset.cameraUnlockDay = 0;
				hintAsset.cameraUnlockHour = 0;
			}
		}
		foreach (StoryAsset storyAsset in GameController.instance.storyAssets) {
			storyAsset.isDone = false;
			if (storyAsset.phoneDialog != null)
				storyAsset.phoneDialog.isDone = false;
		}
		foreach (TutorialAsset tutorialAsset in GameController.instance.tutorialAssets) {
			tutorialAsset.isKnown = false;
			tutorialAsset.wasShown = false;
		}
		foreach (SkillAsset skillAsset in GameController.instance.skillsList) {
			skillAsset.isLearned = false;
		}
		foreach(VehicleSkinAsset vehicleSkinAsset in GameController.instance.vehicleSkinAssets)
		{
			// Skins and vehicles go back to their isBoughtOnDefault flag, and vehicles lose any
			// applied skin.
			vehicleSkinAsset.isBought = vehicleSkinAsset.isBoughtOnDefault;
		}
		foreach(HouseLocationAsset asset in GameController.instance.housesLocationAssets)
		{
			asset.alertPercent = 0;

		}
		foreach (AchievementAsset achievementAsset in GameController.instance.achievementsList) {
			achievementAsset.currentProgress = 0;
		}
		foreach (VehicleAsset vehicleAsset in GameController.instance.vehicleAssets) {
			vehicleAsset.isBought = vehicleAsset.isBoughtOnDefault;
			vehicleAsset.currentSkinAsset = null;
		}
	}

	/// <summary>
	/// No duplicate check: a container registered twice is walked twice in Save, writing the same
	/// values each time.
	/// </summary>
	public static void RaportStorageObjectForSave(StorageObject storage)
	{
		instance.storageObjectsToSave.Add (storage);
	}

	/// <summary>
	/// The id is captured now, but Save reads the UniqueId from the door again when it builds the
	/// record.
	/// </summary>
	public static void RaportDoorObjectForSave(DoorObject door)
	{
		instance.tempDoors.Add (new TemporartySceneDoorObject(door.GetComponent<UniqueId>().uniqueId, door));
	}
	public static void RaportWallObjectForSave(HideoutWallElement wall)
	{
		instance.tempWalls.Add (new TemporartyHideoutWallElement(wall.GetComponent<UniqueId>().uniqueId, wall));
	}

	/// <summary>
	/// Every record with the door's id is applied in list order, so when ids repeat the last one
	/// decides the door's flags.
	/// </summary>
	public static void GetDoorState(DoorObject door)
	{
		foreach(SaveDoor savedDoor in SaveController.savedDoorsStatic)
		{
			if (savedDoor.id == door.GetComponent<UniqueId>().uniqueId)
			{
				door.locked = savedDoor.isLocked;
				door.opened = savedDoor.isOpen;
				door.broken = savedDoor.isBroken;
				door.tooled = savedDoor.isTooled;
			}
		}
	}
	/// <summary>
	/// Finds the first wallpaper ItemAsset whose material name equals the stored one and applies
	/// that material with SetTempMaterial. A wall with no matching asset keeps its current
	/// material.
	/// </summary>
	public static void GetWallState(HideoutWallElement wall)
	{
		foreach(SaveWall savedWall in SaveController.savedWallsStatic)
		{
			if (savedWall.id == wall.GetComponent<UniqueId>().uniqueId)
			{
				foreach(ItemAsset itemAsset in GameController.instance.itemAssets)
				{
					if(itemAsset.isWallpaper && itemAsset.wallpaperMaterial != null && itemAsset.wallpaperMaterial.name == savedWall.wallpaperName)
					{
						wall.SetTempMaterial(itemAsset.wallpaperMaterial, true);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// ClearValues runs first, so every missing key leaves new-game defaults. Order: scene and
	/// transforms, then player data, then items and inventory, then slots. Slots must come after
	/// items because they are matched against the rebuilt inventory.
	/// </summary>
	public static void LoadProfile(int pId)
	{
		ClearValues ();
		currentProfileId = pId;
		string stringKey = GetProfileLastSceneKey (currentProfileId);
		// Without a stored scene, nextLoadedSceneName stays "neighborhood1" from ClearValues.
		if (BayatGames.SaveGameFree.SaveGame.Exists (stringKey)) {
			nextLoadedSceneName = BayatGames.SaveGameFree.SaveGame.Load<string> (stringKey);
		}
		if (BayatGames.SaveGameFree.SaveGame.Exists (GetProfilePlayerPositionKey (currentProfileId))) {
			nextScenePosition = BayatGames.SaveGameFree.SaveGame.Load<Vector3> (GetProfilePlayerPositionKey (currentProfileId));
		}
		if (BayatGames.SaveGameFree.SaveGame.Exists (GetProfilePlayerVehiclePositionKey (currentProfileId))) {
			nextSceneCarPosition = BayatGames.SaveGameFree.SaveGame.Load<Vector3> (GetProfilePlayerVehiclePositionKey (currentProfileId));
		}
		if (BayatGames.SaveGameFree.SaveGame.Exists (GetProfilePlayerVehicleRotationKey (currentProfileId))) {
			nextSceneCarRotation = BayatGames.SaveGameFree.SaveGame.Load<Vector3> (GetProfilePlayerVehicleRotationKey (currentProfileId));
		}

		if (BayatGames.SaveGameFree.SaveGame.Exists (GetProfilePlayerDataKey (currentProfileId))) {
			SavePlayerData playerData = BayatGames.SaveGameFree.SaveGame.Load<SavePlayerData> (GetProfilePlayerDataKey (currentProfileId));
			PlayerInventory.cash = playerData.cash;
			PlayerInventory.experience = playerData.experience;
			PlayerInventory.skillPoints = playerData.skillPoints;
			GameController.isDoingTutorial = playerData.isDoingTutorial;
			GameController.isHousePurchased = playerData.isHousePurchased;
			PlayerInventory.level = playerData.level;
			GameController.currentVehicleId = playerData.currentVehicleId;
			WeatherController.minutes = playerData.minutes;
			WeatherController.hours = playerData.hour;
			WeatherController.days = playerData.day;
			GameController.hardmode = playerData.hardmode;
			GameController.isNewGamePlus = playerData.isNewGamePlus;
			WeatherController.turnDay = playerData.turnDay;
			GameController.maxWarning = playerData.maxWarning;

			// The first item asset whose name matches becomes the remembered key; without a match
			// it stays null as ClearValues left it.
			foreach(ItemAsset item in GameController.instance.itemAssets)
			{
				if (item.name == playerData.savedKeyInCarStealer) {
					PlayerController.carStealKeyRemembered = item;
					break;
				}
			}
			GameController.timesNoticed = playerData.timesNoticed;

			// Auctions are matched by list index, and every stored entry is scanned for each
			// auction.
			for (int i = 0; i < GameController.instance.auctionsList.Count; i++) {
				foreach (SaveAuction savedAsset in playerData.savedAuctions) {
					if (savedAsset.id == i) {
						GameController.instance.auctionsList [i].isDone = savedAsset.isDone;
						GameController.instance.auctionsList [i].isFav = savedAsset.isFav;
					}
				}
			}
			for (int i = 0; i < GameController.instance.stealableCarsList.Count; i++) {
				foreach (SaveStealableCar savedAsset in playerData.savedStealableCar) {
					if (savedAsset.id == GameController.instance.stealableCarsList [i].name) {
						GameController.instance.stealableCarsList [i].wasStolen = savedAsset.wasStolen;
						GameController.instance.stealableCarsList [i].timesStolen = savedAsset.timeStolen;
					}
				}
				// The disassembled car is restored by matching its name against the stored id.
				if (GameController.instance.stealableCarsList [i].name == playerData.currentStolenCarId) {
					PlayerInventory.currentDisassembledCar = GameController.instance.stealableCarsList [i];
				}
			}
			for (int i = 0; i < GameController.instance.achievementsList.Count; i++) {
				foreach (SaveAchievement savedAsset in playerData.savedAchievements) {
					if (savedAsset.id == GameController.instance.achievementsList [i].achievementId) {
						GameController.instance.achievementsList [i].currentProgress = savedAsset.currentProgress;
					}
				}
			}

			for (int i = 0; i < GameController.instance.skillsList.Count; i++) {
				foreach (SaveSkill savedAsset in playerData.savedSkills) {
					if (savedAsset.id == GameController.instance.skillsList [i].name) {
						GameController.instance.skillsList [i].isLearned = savedAsset.isBought;
					}
				}
			}

			for (int i = 0; i < GameController.instance.housesLocationAssets.Count; i++) {
				foreach (SaveHouseLocation savedAsset in playerData.savedLocations) {
					if (savedAsset.id == GameController.instance.housesLocationAssets [i].name) {
						GameController.instance.housesLocationAssets [i].alertPercent = savedAsset.alertPercent;
					}
				}
			}

			foreach (VehicleAsset vehicleAsset in GameController.instance.vehicleAssets) {
				foreach (SaveVehicle savedVehicle in playerData.savedVehicles) {
					if (savedVehicle.id == vehicleAsset.id) {
						if (savedVehicle.currentSkinName != string.Empty) {
							foreach (VehicleSkinAsset skinAsset in GameController.instance.vehicleSkinAssets) {
								if (skinAsset.name == savedVehicle.currentSkinName) {
									vehicleAsset.currentSkinAsset = skinAsset;
									break;
								}
							}
						}
						// Vehicles bought by default are forced to bought whatever was stored;
						// vehicles with no stored entry keep the defaults set by ClearValues. The
						// same rule holds for skins below.
						if (vehicleAsset.isBoughtOnDefault) {
							vehicleAsset.isBought = true;
						} else {
							vehicleAsset.isBought = savedVehicle.isBought;
						}
					}
				}
			}
			foreach (VehicleSkinAsset vehicleSkinAsset in GameController.instance.vehicleSkinAssets) {
				foreach (SaveVehicleSkin savedVehicle in playerData.savedVehicleSkins) {
					if (savedVehicle.nameId == vehicleSkinAsset.name) {
						if (vehicleSkinAsset.isBoughtOnDefault) {
							vehicleSkinAsset.isBought = true;
						} else {
							vehicleSkinAsset.isBought = savedVehicle.isBought;
						}
					}
				}
			}
			foreach (StoryAsset storyAsset in GameController.instance.storyAssets) {
				foreach (SaveStory savedStory in playerData.savedStory) {
					if (savedStory.id == storyAsset.name) {
						storyAsset.isDone = savedStory.isDone;
						if (storyAsset.phoneDialog != null)
							storyAsset.phoneDialog.isDone = savedStory.dialogWasShown;
					}
				}
			}
			foreach (TutorialAsset tutorialAsset in GameController.instance.tutorialAssets) {
				foreach (SaveTutorial savedTutorial in playerData.savedTutorials) {
					if (savedTutorial.id == tutorialAsset.name) {
						tutorialAsset.wasShown = savedTutorial.wasShown;
						tutorialAsset.isKnown = savedTutorial.isKnown;
					}
				}
			}
			// Stored stolen ids are copied into new objects and appended to the list that
			// ClearValues emptied.
			foreach (SaveController.SaveStolenItem item in playerData.stolenItemsSaved) {
				SaveController.SaveStolenItem sItem = new SaveStolenItem (item.id);
				stolenItemsSavedGlobal.Add (sItem);
			}
			foreach (HouseAsset houseAsset in GameController.instance.housesAssets) {
				foreach (SaveHouse savedHouse in playerData.savedHouses) {
					if (savedHouse.id == houseAsset.name) {
						houseAsset.paranoidPercent = savedHouse.paranoidPercent;
						houseAsset.isFav = savedHouse.isFav;
						houseAsset.firstRoutineSectionKnown = savedHouse.firstRoutineSectionKnown;
						houseAsset.secondRoutineSectionKnown = savedHouse.secondRoutineSectionKnown;
						houseAsset.thirdRoutineSectionKnown = savedHouse.thirdRoutineSectionKnown;
						houseAsset.fourthRoutineSectionKnown = savedHouse.fourthRoutineSectionKnown;
					}
				}
				foreach (HouseHintAsset hintAsset in houseAsset.hintAssets) {
					foreach (SaveHouseHint savedHint in playerData.savedHouseHints) {
						if (savedHint.id == hintAsset.name) {
							hintAsset.isKnown = savedHint.isKnown;
							hintAsset.wasSeen = savedHint.wasSeen;
							hintAsset.isDone = savedHint.isDone;
							hintAsset.cameraUnlockDay = savedHint.cameraUnlockDay;
							hintAsset.cameraUnlockHour = savedHint.cameraUnlockHour;
							hintAsset.currentProgress = savedHint.currentProgress;
						}
					}
				}
			}

			// The static lists now reference the loaded lists directly; later Saves update and
			// write these same objects.
			savedWallsStatic = playerData.wallsSaved;
			savedDoorsStatic = playerData.doorsSaved;

			savedCarPartsGlobal = playerData.savedCarParts;
			Debug.Log ("Loading saved car parts " + savedCarPartsGlobal.Count);


		}

		// Inventory items are the records whose storagedIn is "inventory", and they are appended
		// to the empty list from ClearValues; stolen items come from the separate list.
		if (BayatGames.SaveGameFree.SaveGame.Exists (GetProfileKey (currentProfileId) + "items")) {
			itemsSaved = BayatGames.SaveGameFree.SaveGame.Load<SaveItems> (GetProfileKey (currentProfileId) + "items", new SaveItems());
			LoadItemsToStorage("inventory", PlayerInventory.itemsList);
			LoadItemsToStolen();
		}

		//load slotted items
		if (BayatGames.SaveGameFree.SaveGame.Exists (GetProfileKey (currentProfileId) + "slottedItems")) {
			SlottedItems slotted = BayatGames.SaveGameFree.SaveGame.Load<SlottedItems> (GetProfileKey (currentProfileId) + "slottedItems", new SlottedItems());
			foreach(SlottedItem slottedItem in slotted.savedItems)
			{
				foreach(PlayerInventory.InventoryItem item in PlayerInventory.itemsList)
				{
					if(item.id == slottedItem.itemId)
					{
						PlayerInventory.slottedItems[slottedItem.slotId] = item;
						break;
					}
				}
			}
		}

	}

	/// <summary>
	/// Adds every record whose storagedIn is "stolen" to PlayerInventory.stolenItemsList. With no
	/// break in the asset search, the last asset with a matching name is used.
	/// </summary>
	public static void LoadItemsToStolen()
	{
		foreach(SaveItem item in itemsSaved.savedStolenItems)
		{
			if (item.storagedIn == "stolen") {
				ItemAsset itemAsset = null;
				foreach(ItemAsset asset in GameController.instance.itemAssets)
				{
					if(asset.name == item.itemAssetName)
					{
						itemAsset = asset;
					}
				}
				if (itemAsset == null)
				{
					Debug.Log ("ItemAsset is null: " + item.itemAssetName);
				}
				PlayerInventory.stolenItemsList.Add(new PlayerInventory.InventoryItem (itemAsset, item.durability, item.id, item.stealableCarName));
			}
		}
	}

	/// <summary>
	/// Appends every record in savedItems whose storagedIn equals storageName to the given list
	/// without clearing it first, for example "inventory" or a container's unique id. The last
	/// asset with a matching name is used.
	/// </summary>
	public static void LoadItemsToStorage(string storageName, List<PlayerInventory.InventoryItem> storage)
	{
		foreach(SaveItem item in itemsSaved.savedItems)
		{
			if (item.storagedIn == storageName) {
				ItemAsset itemAsset = null;
				foreach(ItemAsset asset in GameController.instance.itemAssets)
				{
					if(asset.name == item.itemAssetName)
					{
						itemAsset = asset;
					}
				}
				if (itemAsset == null)
				{
					Debug.Log ("ItemAsset is null: " + item.itemAssetName);
				}
				if (item.stealableCarName == null)
					item.stealableCarName = string.Empty;
				storage.Add(new PlayerInventory.InventoryItem (itemAsset, item.durability, item.id, item.stealableCarName));
			} 
		}
	}

	/// <summary>
	/// Deletes the name, items, slots, scene, transform and player-data keys of the given profile,
	/// then calls ClearValues, which resets in-memory state even when pId is not the active
	/// profile.
	/// </summary>
	public static void RemoveProfile(int pId)
	{
		BayatGames.SaveGameFree.SaveGame.Delete (GetProfileNameKey (pId));

		BayatGames.SaveGameFree.SaveGame.Delete(GetProfileKey(pId) + "items");
		BayatGames.SaveGameFree.SaveGame.Delete(GetProfileKey(pId) + "slottedItems");
		BayatGames.SaveGameFree.SaveGame.Delete (GetProfileLastSceneKey (pId));
		BayatGames.SaveGameFree.SaveGame.Delete (GetProfilePlayerPositionKey (pId));
		BayatGames.SaveGameFree.SaveGame.Delete (GetProfilePlayerVehiclePositionKey (pId));
		BayatGames.SaveGameFree.SaveGame.Delete (GetProfilePlayerVehicleRotationKey (pId));
		BayatGames.SaveGameFree.SaveGame.Delete (GetProfilePlayerDataKey (pId));
		ClearValues ();
	}
}
