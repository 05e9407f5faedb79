/*
 * Ends itself through the shared container two seconds after TurnOn, but only while it is still
 * the current minigame.
 */
using UnityEngine;
using UnityEngine.UI;
using FullSerializer;
using HighlightingSystem;

public class LoadCarOnLiftMinigame : MiniGameController {

	float			disableTime;

	protected virtual void TurnOff () {
		base.TurnOff ();
	}

	protected virtual void TurnOn () {
		base.TurnOn ();
		disableTime = Time.time + 2f;
	}

	void Update () 
	{
		if (disableTime < Time.time && MinigamesContainer.instance.currentMinigame == this) {
			MinigamesContainer.instance.ExitMinigame ();
		}
	}
}
