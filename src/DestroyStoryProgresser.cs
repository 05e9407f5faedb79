/*
 * Completes the story step once the referenced object is destroyed or left unassigned.
 */
using UnityEngine;

public class DestroyStoryProgresser : StoryProgresser
{
	public GameObject toDestroyObject;
	protected override void StoryUpdate()
	{
		if (this.toDestroyObject == null)
		{
			StoryDone();
		}
	}
}
