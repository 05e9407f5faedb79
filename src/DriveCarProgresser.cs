/*
 * Completes the story step once the player is controlling the given vehicle.
 */
using UnityEngine;

public class DriveCarProgresser : StoryProgresser
{
	public ControllableVehicle carObject;
	protected override void StoryUpdate()
	{
		if (PlayerController.currentControllableVehicle == this.carObject)
		{
			StoryDone();
		}
	}
}
