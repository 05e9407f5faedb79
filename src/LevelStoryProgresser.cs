/*
 * Completes the story step once the player's level reaches requiredLevel, which is 3 unless
 * changed.
 */
using UnityEngine;

public class LevelStoryProgresser : StoryProgresser
{
	public int requiredLevel = 3;

	protected override void StoryUpdate()
	{
		if(PlayerInventory.level >= requiredLevel)
		{
			StoryDone();
		}
	}
}
