/*
 * Completes the story step once the given car asset is flagged as stolen, skipping the check while
 * loading.
 */
using UnityEngine;

public class CarStoryProgresser : StoryProgresser
{
	public StealableCarAsset carAsset;
	protected override void StoryUpdate()
	{
		if(LoadingController.instance.isLoading)
			return;

		if (this.carAsset.wasStolen)
		{
			StoryDone();
		}
	}
}
