/*
 * Completes the story step as soon as the given door reports opened.
 */
using UnityEngine;

public class DoorOpenStoryProgresser : StoryProgresser
{
	public DoorObject doorObject;

	protected override void StoryUpdate()
	{
		if (this.doorObject.opened)
		{
			StoryDone();
		}
	}
}
