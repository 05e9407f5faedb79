/*
 * Options menu with four panels (graphics, sound, settings, keys); each panel button hides all
 * four and then shows its own. It also lets a gamepad move a highlight up and down the
 * optionButtons list and click the highlighted button. Exit, change profile and load checkpoint
 * open QuestionCanvasWindow, passing this object and the name of one of its own handlers (OnExit,
 * OnChangeProfile, OnLoadCheckpoint) with a translated prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using Rewired.Demos;

public class OptionsCanvasWindow : CanvasWindow
{
	public GameObject graphicsContainer;
	public GameObject soundContainer;
	public GameObject settingsContainer;
	public GameObject keysContainer;
	public List<GameObject> optionButtons;
	public GameObject buttonHighlight;

	public GameObject currentButton;

	void CloseAll ()
	{
		graphicsContainer.SetActive (false);
		soundContainer.SetActive (false);
		settingsContainer.SetActive (false);
		keysContainer.SetActive (false);
	}

	void Update ()
	{
		// Ignores input while SimpleControlRemapping.isBindingTime is still ahead of now, so
		// presses made during a rebind don't move or click the menu.
		if(SimpleControlRemapping.isBindingTime  > Time.time){
			return;
		}
	// Navigation pauses while the confirmation dialog is active.
	if (optionButtons.Count > 0 && !QuestionCanvasWindow.instance.gameObject.activeSelf) {
			if ( currentButton == null) {
				// With no selection yet, the first button is highlighted.
				currentButton = optionButtons [0];
			}
			buttonHighlight.transform.position = currentButton.transform.position;
			if (GameController.player.GetButtonDown ("Up")) {
				int curIndex = optionButtons.IndexOf(currentButton);
				// Up and Down stop at the list ends instead of wrapping: Up at index 0 stays at 0,
				// and Down at the last index stays there.
				if(curIndex > 0){
					curIndex --;
					currentButton = optionButtons[curIndex];
				}
			} if (GameController.player.GetButtonDown ("Down")) {
				int curIndex = optionButtons.IndexOf(currentButton);
				if(curIndex < optionButtons.Count - 1){
					curIndex ++;
					currentButton = optionButtons[curIndex];
				}
			} if (currentButton != null  && GameController.player.GetButtonDown ("SpecialFunction")) {
				// SpecialFunction fires the highlighted Button's onClick, the same listeners a
				// pointer click would run.
				currentButton.GetComponent<Button>().onClick.Invoke();
			}
		}

	}

	// Called by UI
	public void OnGraphicsButton ()
	{
		CloseAll ();
		graphicsContainer.SetActive (true);
	}

	// Called by UI
	public void OnSoundButton ()
	{
		CloseAll ();
		soundContainer.SetActive (true);
	}

	// Called by UI
	public void OnSettingsButton ()
	{
		CloseAll ();
		settingsContainer.SetActive (true);
	}


	// Called by UI
	public void OnKeysButton ()
	{
		CloseAll ();
		keysContainer.SetActive (true);
	}

	// Called by UI
	public void OnExitButton ()
	{
		// The second argument is the name of the handler below that runs once the player confirms.
		QuestionCanvasWindow.instance.OpenQuestionWindow (this.gameObject,"OnExit", TranslationController.Gt("Are you sure you want to exit"), string.Empty );
	}

	// Called by UI
	public void OnChangeProfileButton ()
	{
		QuestionCanvasWindow.instance.OpenQuestionWindow (this.gameObject,"OnChangeProfile", TranslationController.Gt("Are you sure you want to change the profile"), string.Empty );
	}



	// Called by UI
	public void OnLoadCheckpointButton ()
	{
		QuestionCanvasWindow.instance.OpenQuestionWindow (this.gameObject,"OnLoadCheckpoint", TranslationController.Gt("Load Checkpoint"), string.Empty );
	}

	// Called by UI
	public void OnLoadCheckpoint ()
	{
		SaveController.LoadLastCheckPoint ();
	}

	// Called by UI
	public void OnChangeProfile ()
	{
		LoadingController.instance.LoadScene ("mainmenu");
	}

	// Called by UI
	public void OnExit ()
	{
		Application.Quit ();
	}

	// Called by UI
	public void OnBackButton ()
	{
		// Back returns to game-mode selection.
		MainMenuCanvasWindow.instance.OpenGameModeSelectWindow ();
	}
}
