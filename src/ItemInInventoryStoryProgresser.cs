/*
 * Completes the story step when any listed item asset appears in the player's inventory. Null
 * inventory entries are skipped, and nothing is checked while paused.
 */
using UnityEngine;

public class ItemInInventoryStoryProgresser : StoryProgresser
{
	public ItemAsset[] itemAssets;

	protected override void StoryUpdate()
	{
		if(GameStatesController.isPaused)
			return;
		
		foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
		{
			foreach (ItemAsset itemAsset in this.itemAssets)
			{
				if (inventoryItem != null && inventoryItem.itemAsset == itemAsset)
				{
					StoryDone();
				}
			}
		}
	}
}
