/*
 * Completes the story step once the first-person player's current weapon index is 1, skipping the
 * check while loading.
 */
using UnityEngine;

public class ItemInHandStoryProgresser : StoryProgresser
{
	protected override void StoryUpdate()
	{
		if(LoadingController.instance.isLoading)
			return;

		if (PlayerController.instance != null && PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponIndex.Get() == 1)
		{
			StoryDone();
		}
	}
}
