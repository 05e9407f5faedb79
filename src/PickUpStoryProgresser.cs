/*
 * Completes the story step when any listed item asset is in the player's inventory. With
 * checkStorages set, a match in a storage container also counts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PickUpStoryProgresser : StoryProgresser
{
	public ItemAsset[] itemsAsset;

	public bool checkStorages;

	public StealableCarAsset stealableCarAsset;

	/// <summary>
	/// Containers are gathered in Start only when the active scene is named "house". Elsewhere the
	/// array stays empty, so storage never counts.
	/// </summary>
	private StorageObject[] storages = new StorageObject[0];

	private void Start()
	{
		if(SceneManager.GetActiveScene().name == "house")
			this.storages = FindObjectsOfType<StorageObject>();
	}

	protected override void StoryUpdate()
	{
		foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
		{
			foreach (ItemAsset itemAsset in this.itemsAsset)
			{
				if (inventoryItem.itemAsset == itemAsset)
				{
					StoryDone();
					// This break leaves only the inner loop, so the outer loop continues through
					// the rest of the inventory.
					break;
				}
			}
		}

		if(this.checkStorages)
		{
			// Storage lookups filter by car name, using an empty name when no car asset is given.
			string carName = string.Empty;
			if(this.stealableCarAsset != null)
				carName = this.stealableCarAsset.name;
			foreach (StorageObject storage in this.storages)
			{
				foreach (ItemAsset itemAsset in this.itemsAsset)
				{
					if(storage.GetAmountOf(itemAsset, carName) > 0)
					{
						StoryDone();
						break;
					}
				}
			}
		}
	}
}
