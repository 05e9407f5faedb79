/*
 * Completes the story step while the given minigame is the one currently running.
 */
using UnityEngine;

public class InsideCarMinigameProgresser : StoryProgresser
{
	public MiniGameController minigame;
	
	protected override void StoryUpdate()
	{
		if(minigame == MinigamesContainer.instance.currentMinigame)
		{
			StoryDone();
		}
	}
}
