/*
 * Completes the story step when an object with a first-person controller enters this trigger.
 */
using UnityEngine;

public class PositionStoryProgresser : StoryProgresser
{
	/// <summary>
	/// Left empty so the base version does not complete the step on every frame.
	/// </summary>
	protected override void StoryUpdate()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<vp_FPController>() != null)
		{
			StoryDone();
		}
	}
}
