/*
 * Completes the story step when the given item sits in one of the player's slots. Empty slots are
 * skipped, and nothing is checked while paused.
 */
using UnityEngine;

public class EquipStoryProgresser : StoryProgresser
{
	public ItemAsset itemAsset;
	protected override void StoryUpdate()
	{
		if(GameStatesController.isPaused)
			return;

		foreach (PlayerInventory.InventoryItem slottedItem in PlayerInventory.slottedItems)
		{
			if (slottedItem == null)
				continue;
			if (slottedItem.itemAsset == this.itemAsset)
			{
				// Also waits until the current story's phone dialog, if it has one, is done.
				if(GameController.instance.currentStory.phoneDialog == null || GameController.instance.currentStory.phoneDialog.isDone == true)
					StoryDone();
			}
		}
	}
}
