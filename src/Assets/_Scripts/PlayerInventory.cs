/*
 * Tracks the player's carried items, cash, experience and level, all held in static fields shared
 * across scenes and reached through the lazily found instance. Items enter through AddItem, which
 * checks the weight limit and records a separate copy in the stolen list. They leave by plain
 * removal, by asset (which also marks the id broken in the save), or by being respawned as a scene
 * object. Each frame Update rebuilds the weight limit from backpack skills and, in the four listed
 * scenes, either opens a pending summary or saves once after loading.
 */
using System.Collections.Generic;
using UnityEngine;
using ThrowFusion;
using ReadUtility;
using System;
using UnityEngine.SceneManagement;
using FullSerializer;
using Pathfinding.Serialization.JsonFx;

public class PlayerInventory : MonoBehaviour {
	public static int skillPoints = 0;
	public static int cash = 0;
	public static int experience = 0;
	public static int level = 1;

	public static bool isSummaryPending = false;

	/// <summary>
	/// Holds copies separate from itemsList entries, so removals find them by asset rather than by
	/// reference.
	/// </summary>
	public static List<InventoryItem> stolenItemsList = new List<InventoryItem>();

	/// <summary>
	/// Update points this at the static stolen list so it is visible through an instance field.
	/// </summary>
	public List<InventoryItem> stolenItemsListTest = new List<InventoryItem>();

	public static List<InventoryItem> itemsList = new List<InventoryItem>();
	public static InventoryItem[] slottedItems = new InventoryItem[4];

	public StorageObject currentStorageObject = null;

	public float currentMaxWeight = 10.0f;
	private float startMaxWeight = 0.0f;

	public List<SkillAsset> backPackSkills;

	public SkillAsset apprisalSkill1;
	public SkillAsset apprisalSkill2;
	public SkillAsset apprisalSkill3;
	public SkillAsset apprisalSkill4;

	public static StealableCarAsset currentDisassembledCar = null;

	public int currentSelectedSlotId = 0;

	private GameObject lateGrabItem;

	public static bool saveAtStart = true;

	/// <summary>
	/// Learned tiers are checked from cheapest up: price 50 with only skill 1 learned gives false,
	/// with skill 2 gives true; skill 4 covers any price.
	/// </summary>
	public bool IsApprisal(int price) {
		if (price < 25 && apprisalSkill1.isLearned) {
			return true;
		}

		if (price < 100 && apprisalSkill2.isLearned) {
			return true;
		}

		if (price < 300 && apprisalSkill3.isLearned) {
			return true;
		}

		if (apprisalSkill4.isLearned) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Experience is kept relative to the current level; the loop can raise several levels at once.
	/// Example: level 2, experience 90, threshold 100, AddExp(30) gives 120, then experience 20 at
	/// level 3. Reaching level 23 or higher grants two points instead of one; past level 35 nothing
	/// is gained.
	/// </summary>
	public static void AddExp(int exp) {
		if (level > 35) {
			return;
		}
		experience += exp;
		while (experience >= GetNextLevelExp()) {
			experience = experience - GetNextLevelExp();
			level++;
			skillPoints++;
			if (level >= 23) {
				skillPoints++;
			}
		}
	}

	public static int GetCurrentLevel() {
		return level;
	}

	public static int GetNextLevelExp() {
		return GetNextLevelExp(GetCurrentLevel());
	}

	/// <summary>
	/// The threshold for leaving a level is the curve sampled at the next level, floored to an int.
	/// </summary>
	public static int GetNextLevelExp(int currentLevel) {
		return Mathf.FloorToInt(GameController.instance.expCurve.Evaluate(currentLevel + 1));
	}

	public static int GetLevelExp(int lev) {
		return Mathf.FloorToInt(GameController.instance.expCurve.Evaluate(lev));
	}

	/// <summary>
	/// The sum is rounded to two decimals.
	/// </summary>
	public float GetCurrentWeight() {
		float weight = 0.0f;
		foreach (InventoryItem invItem in itemsList) {
			weight += invItem.itemAsset.weight;
		}
		weight = Mathf.Round(weight * 100.0f) / 100.0f;
		return weight;
	}

	public void AddItemAndDestroy(ItemAsset item, GameObject gObj, float durability, string id, string stealableCar) {
		if (CanAddItem (item)) {
			AddItem(item, durability, id, stealableCar);
			gObj.GetComponent<ItemObject>().OnTaken();
			Destroy(gObj);
		}
	}

	/// <summary>
	/// Strict comparison: current 9.5, item 0.5, limit 10 gives 10 &lt; 10, so the item is refused.
	/// </summary>
	public bool CanAddItem(ItemAsset item) {
		if (GetCurrentWeight() + item.weight < currentMaxWeight) {
			return true;
		}
		else {
			return false;
		}
	}
		
	public void EarnCash(int cashToEarn) {
		cash += cashToEarn;
	}

	/// <summary>
	/// Cash is clamped at zero rather than going negative.
	/// </summary>
	public void SpendCash(int cashToSpend) {
		cash -= cashToSpend;
		if (cash < 0) {
			cash = 0;
		}
	}

	public bool AddItem(ItemAsset item, float durability, string id, string nStealableCar) {
		return AddItem (item, durability, id, nStealableCar, true, false);
	}

	/// <summary>
	/// forceAdd skips the weight check; addToStolen controls whether a second, separate copy goes
	/// into the stolen list.
	/// </summary>
	public bool AddItem(ItemAsset item, float durability, string id, string nStealableCar, bool addToStolen, bool forceAdd) {
		if (CanAddItem(item) || forceAdd) {
			itemsList.Add(new InventoryItem(item, durability, id, nStealableCar));
			if (addToStolen) {
				stolenItemsList.Add(new InventoryItem(item, durability, id, nStealableCar));
			}
			if (item.itemTutorialAsset != null) {
				item.itemTutorialAsset.isKnown = true;
			}

			// Adding an item also clears the grab system's holding flag.
			vp_ThiefGrab.holdingSomething = false;

			return true;
		}

		return false;
	}

	public int GetAmountOf(ItemAsset itemAsset, string stealableCarName) {
		int count = 0;
		foreach (InventoryItem invItem in itemsList) {
			if (invItem.itemAsset == itemAsset && invItem.stealableCarName == stealableCarName) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// An empty car name counts only items not tied to a car.
	/// </summary>
	public int GetAmountOf(ItemAsset itemAsset) {
		return GetAmountOf(itemAsset, string.Empty);
	}

	/// <summary>
	/// The stolen entry is removed by asset alone, ignoring car name; the inventory entry must
	/// match both, and its id is marked broken in the save before being returned.
	/// </summary>
	public string RemoveItemByAsset(ItemAsset itemToRemove, string stealableCarName) {
		RemoveFromStolen(itemToRemove);

		InventoryItem invItemToRemove = null;

		foreach (InventoryItem invItem in itemsList) {
			if (invItem.itemAsset == itemToRemove && invItem.stealableCarName == stealableCarName) {
				invItemToRemove = invItem;
				break;
			}
		}

		string id = invItemToRemove.id;

		SaveController.instance.SetToBroken (invItemToRemove.id);

		itemsList.Remove(invItemToRemove);

		return id;
	}

	public void RemoveItemByAsset(ItemAsset itemToRemove) {
		RemoveItemByAsset (itemToRemove, string.Empty);
	}

	/// <summary>
	/// Slots are cleared by reference, and clearing one schedules LateClear to switch the player to
	/// weapon 0 shortly after.
	/// </summary>
	public void RemoveItem(InventoryItem invItem) {
		RemoveFromStolen(invItem.itemAsset);

		int i = 0;
		foreach (InventoryItem invSlottedItem in slottedItems) {
			if (invSlottedItem == invItem) {
				slottedItems[i] = null;
				Invoke("LateClear", 0.01f);
			}
			i++;
		}

		itemsList.Remove(invItem);
	}

	/// <summary>
	/// Removes the last stolen entry with this asset.
	/// </summary>
	private void RemoveFromStolen(ItemAsset itemAsset) {
		InventoryItem itemToRemove = null;
		foreach (InventoryItem invItem in stolenItemsList) {
			if (invItem.itemAsset == itemAsset) {
				itemToRemove = invItem;
			}
		}
		stolenItemsList.Remove(itemToRemove);
	}

	/// <summary>
	/// Drops the item 0.3 units in front of the player and 1.3 up, copying id, durability and car
	/// name onto the new object and enabling gravity.
	/// </summary>
	public void SpawnItem(InventoryItem invItem) {
		RemoveFromStolen(invItem.itemAsset);

		int ii = 0;
		foreach (InventoryItem invSlottedItem in slottedItems) {
			if (invSlottedItem == invItem) {
				slottedItems[ii] = null;
				Invoke("LateClear", 0.01f);
			}
			ii++;
		}

		GameObject newObj = GameObject.Instantiate(invItem.itemAsset.itemPrefab);
		newObj.transform.position = PlayerController.instance.GetPlayerPosition() + PlayerController.instance.GetPlayerForward() * 0.3f + new Vector3(0.0f, 1.3f, 0.0f);
		newObj.GetComponent<UniqueId>().uniqueId = invItem.id;
		newObj.GetComponent<ItemObject>().isSpawnedOnScene = false;
		newObj.GetComponent<ItemObject>().durability = invItem.durability;
		newObj.GetComponent<ItemObject>().stealableCarName = invItem.stealableCarName;

		if (newObj.GetComponent<Rigidbody>() != null) {
			newObj.GetComponent<Rigidbody>().isKinematic = false;
			newObj.GetComponent<Rigidbody>().useGravity = true;
		}

		itemsList.Remove(invItem);
	}


	/// <summary>
	/// Resumes the game, spawns the object one unit ahead as a trigger, then has LateGrab make the
	/// player grab it 0.15 seconds later; only the most recently spawned object is stored for that
	/// grab.
	/// </summary>
	public void SpawnHoldItem(InventoryItem invItem) {
		Debug.Log ("spawnhold");

		RemoveFromStolen(invItem.itemAsset);

		int ii = 0;
		foreach (InventoryItem invSlottedItem in slottedItems) {
			if (invSlottedItem == invItem) {
				slottedItems[ii] = null;
				Invoke("LateClear", 0.01f);
			}
			ii++;
		}

		GameStatesController.ResumeGame ();
	
		GameObject newObj = GameObject.Instantiate(invItem.itemAsset.itemPrefab);
		newObj.transform.position = PlayerController.instance.GetPlayerPosition() + PlayerController.instance.GetPlayerForward() * 1f + new Vector3(0.0f, 1.3f, 0.0f);
		lateGrabItem = newObj;


		newObj.GetComponent<ItemObject>().tempBigItem = true;
		Invoke("LateGrab", 0.15f);

		newObj.GetComponent<UniqueId>().uniqueId = invItem.id;
		newObj.GetComponent<ItemObject>().isSpawnedOnScene = false;
		newObj.GetComponent<ItemObject>().durability = invItem.durability;
		newObj.GetComponent<ItemObject>().stealableCarName = invItem.stealableCarName;

		newObj.GetComponent<Collider>().isTrigger = true;

		itemsList.Remove(invItem);
	}

	private void LateClear() {
		PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().SetWeapon.TryStart(0);
	}

	private void LateGrab() {
		lateGrabItem.GetComponent<vp_ThiefGrab>().TryInteract(PlayerController.instance.ufpsController.GetComponent<vp_FPPlayerEventHandler>());
	}

	private void Start() {
		// Captures the base limit so Update can rebuild it every frame.
		startMaxWeight = currentMaxWeight;
	}

	public bool WasItemStolen(string id) {
		foreach (SaveController.SaveStolenItem item in SaveController.stolenItemsSavedGlobal) {
			if (item.id == id) {
				return true;
			}
		}
		return false;
	}

	private void Update() {
		stolenItemsListTest = stolenItemsList;

		// Base plus 5 per learned backpack skill, so base 10 with two skills gives 20; other
		// writes to currentMaxWeight are overwritten here.
		currentMaxWeight = startMaxWeight;
		foreach (SkillAsset skill in backPackSkills) {
			if (skill.isLearned) {
				currentMaxWeight += 5.0f;
			}
		}

		if (SceneManager.GetActiveScene().name == "house" ||
			SceneManager.GetActiveScene().name == "pawn" ||
			SceneManager.GetActiveScene().name == "junkyard_done" ||
		    SceneManager.GetActiveScene().name == "hideout_scene") {

			// A pending summary takes priority and cancels the start save; both flags are static,
			// so each fires once until set again.
			if (!LoadingController.instance.isLoading && Time.timeSinceLevelLoad > 1.0f) {
				if (isSummaryPending) {
					saveAtStart = false;
					GameGuiController.instance.OpenSummaryWindow();
					isSummaryPending = false;
				}
				else if (saveAtStart) {
					SaveController.Save();
					saveAtStart = false;
				}
			}
		}
	}

	private static PlayerInventory _instance;
	public static PlayerInventory instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PlayerInventory>();
			}
			return _instance;
		}
	}

	[Serializable]
	public class InventoryItem {
		public ItemAsset itemAsset;
		public float durability;
		public int localId;
		public GameObject itemButtonObject;
		public string id = string.Empty;
		public string stealableCarName = string.Empty;

		/// <summary>
		/// localId and itemButtonObject are left at their defaults.
		/// </summary>
		public InventoryItem(ItemAsset nitemAsset, float nDurability, string nId, string nstealableCarName) {
			id = nId;
			itemAsset = nitemAsset;
			durability = nDurability;
			stealableCarName = nstealableCarName;
		}
	}
}
