/*
 * Serves as the base for story triggers. Each frame Update calls StoryUpdate, and subclasses
 * override it with their condition, calling StoryDone when it is met.
 */
using UnityEngine;

public class StoryProgresser : MonoBehaviour
{
	public StoryAsset storyAsset;

	private void Update()
	{
		this.StoryUpdate();
	}

	/// <summary>
	/// If not overridden, this completes the step on the first frame outside loading.
	/// </summary>
	protected virtual void StoryUpdate()
	{
		if(LoadingController.instance.isLoading)
			return;

		StoryDone();
	}

	protected virtual void StoryDone()
	{
		// Reports only the step that is current and not yet done. Tutorial steps also save, unless
		// dontSave is set.
		if(this.storyAsset.isDone == false && this.storyAsset == GameController.instance.currentStory)
		{
			GameController.instance.RaportStoryDone(this.storyAsset);
			if(this.storyAsset.isTutorial && this.storyAsset.dontSave == false)
				SaveController.Save();
		}
	}
}
