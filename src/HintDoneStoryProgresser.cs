/*
 * Completes the story step when a hint becomes done, or known if doneOnKnown is set. With no
 * single hintAsset, every entry in hintAssets must meet that condition. The checks run in this
 * class's own Update instead of StoryUpdate, and only while the game state is Playing.
 */
using UnityEngine;

public class HintDoneStoryProgresser : StoryProgresser
{
	public HouseHintAsset hintAsset;

	public bool doneOnKnown;

	public HouseHintAsset[] hintAssets;

	private void Update()
	{
		if(this.hintAsset != null)
		{
			if(this.doneOnKnown == false && (hintAsset.isDone && GameStatesController.state == GameStatesController.States.Playing))
				StoryDone();
			if(this.doneOnKnown == true && (hintAsset.isKnown && GameStatesController.state == GameStatesController.States.Playing))
				StoryDone();
		}
		else
		{
			// Tracks isDone or isKnown, depending on doneOnKnown. An empty hintAssets array leaves
			// it true, so the step completes as soon as the state is Playing.
			bool everyHintIsKnown = true;
			foreach (HouseHintAsset item in this.hintAssets)
			{
				if(this.doneOnKnown == false && (item.isDone == false && GameStatesController.state == GameStatesController.States.Playing))
					everyHintIsKnown = false;
				if(this.doneOnKnown == true && (item.isKnown == false && GameStatesController.state == GameStatesController.States.Playing))
					everyHintIsKnown = false;
			}
			if(everyHintIsKnown && GameStatesController.state == GameStatesController.States.Playing)
				StoryDone();
		}
	}
}
