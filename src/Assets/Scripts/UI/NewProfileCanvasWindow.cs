/*
 * Collects a name for a new profile and shows the confirm button only while at least three
 * characters are typed. It then creates the profile in the current slot and moves on to game-mode
 * selection. GameController's hardmode and new-game-plus flags are saved before AddNewProfile and
 * written back after it, so the profile call cannot change them.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewProfileCanvasWindow : CanvasWindow
{
	public InputField inputName;
	public GameObject okButton;
	private bool hardmode;
	private bool newGamePlus;

	void OnEnable ()
	{
		// Clearing the field on each show hides the button until a new name is typed.
		inputName.text = string.Empty;
	}

	void Update ()
	{
		if (inputName.text.Length < 3) {
			okButton.SetActive (false);
		} else {
			okButton.SetActive (true);
		}
	}

	// Called by UI
	public void OnCreateProfileButton ()
	{
		hardmode = GameController.hardmode;
		newGamePlus = GameController.isNewGamePlus;

		SaveController.AddNewProfile (SaveController.currentProfileId, inputName.text, newGamePlus);

		GameController.hardmode = hardmode;
		GameController.isNewGamePlus = newGamePlus;
		// Go to next window
		MainMenuCanvasWindow.instance.OpenGameModeSelectWindow ();

		Debug.Log ("asdas GameController.isNewGamePlus " + GameController.isNewGamePlus);
	}

	// Called by UI
	public void OnBackButton ()
	{
		MainMenuCanvasWindow.instance.OpenProfileListWindow ();
	}
}
