/*
 * Completes the story step once PlayerController.carStealKeyRemembered equals the given key asset,
 * unless the game is paused.
 */
using UnityEngine;

public class KeySignalStoryProgresser : StoryProgresser
{
	public ItemAsset itemKeyAsset;

	protected override void StoryUpdate()
	{
		if(GameStatesController.isPaused)
			return;
		
		if(PlayerController.carStealKeyRemembered == itemKeyAsset)
		{
			StoryDone();
		}
	}
}
