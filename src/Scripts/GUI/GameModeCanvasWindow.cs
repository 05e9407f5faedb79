/*
 * Main-menu buttons: back clears the chosen profile by setting its id to -1 and returns to the
 * profile list, start loads the scene SaveController names next, and exit quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeCanvasWindow : CanvasWindow
{
	public void OnBackButton()
	{
		SaveController.currentProfileId = -1;
		MainMenuCanvasWindow.instance.OpenProfileListWindow();
	}

	public void OnCreditsButton()
	{

	}

	public void OnExitButton()
	{
		Application.Quit();
	}

	public void OnOptionsButton()
	{

		MainMenuCanvasWindow.instance.OpenOptionsWindow();
	}

	public void OnStartButton()
	{
		LoadingController.instance.LoadScene(SaveController.nextLoadedSceneName, true);
	}
}
