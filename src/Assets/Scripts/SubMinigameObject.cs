/*
 * A clickable object that pauses the current minigame, launches a Hotwire sub-minigame on top of
 * it, and notifies the parent when that sub-minigame is done.
 */
using UnityEngine;
using UnityEngine.UI;
using FullSerializer;
using HighlightingSystem;

public class SubMinigameObject : HighlightedObject {

	MiniGameController		parentMinigame;
	MiniGameController		subMinigame;

	public override void OnClick (params Vector3[] allVectors3)
	{
		PlayerController.instance.ToggleCursorLocked(false);
		MinigamesContainer.instance.currentMinigame.DisableMinigame ();
		subMinigame = MinigamesContainer.instance.StartMinigame (MinigamesContainer.MinigameTypes.Hotwire, MinigamesContainer.instance.currentMinigame);
		Debug.Log ("subminigame " + subMinigame);
	}

	protected override void Start ()
	{
		base.Start ();
		// The parent is captured at Start, so the object must be created while its parent minigame
		// is current.
		parentMinigame = MinigamesContainer.instance.currentMinigame;
	}

	protected override void Update ()
	{
		base.Update ();
		if (subMinigame != null) {
			if (subMinigame.currentState == MiniGameController.State.isDone) {
				Debug.Log ("minigame done " + subMinigame);
				// SendMessage calls MinigameDone on the parent's components. Clearing subMinigame
				// makes this fire only once.
				parentMinigame.SendMessage ("MinigameDone");
				subMinigame = null;
			}
		}
	}
}
