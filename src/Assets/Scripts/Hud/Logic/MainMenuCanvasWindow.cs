/*
 * Main menu window that keeps at most one of its five sub-windows open: each Open method closes
 * all five, then activates the requested one. On the first enable it marks every KeyButtonUi
 * beneath it, including inactive ones, as gamepad-only. Exiting asks for confirmation through the
 * shared question window, which is given this GameObject and the callback name OnExit.
 */
using UnityEngine;
using Rewired;
using System.Collections.Generic;
using Rewired.Demos;

public class MainMenuCanvasWindow : CanvasWindow
{
	public CanvasWindow profileSelectWindow;
	public CanvasWindow newProfileWindow;

	public CanvasWindow gameModeMenuWindow;

	public CanvasWindow optionsWindow;
	public CanvasWindow creditsWindow;

    public List<KeyButtonUi> keybuttonsOnlyJoy = new List<KeyButtonUi>();

    void OnEnable()
    {
        // The list is filled only while empty, so re-enabling adds no duplicates. Buttons assigned
        // in the inspector stop the search entirely.
        if (this.keybuttonsOnlyJoy.Count == 0)
        {
            this.keybuttonsOnlyJoy.AddRange(this.gameObject.GetComponentsInChildren<KeyButtonUi>(true));
            foreach(KeyButtonUi button in this.keybuttonsOnlyJoy)
            {
                button.isJoyOnly = true;
            }
        }
    }


    void CloseAll()
	{
		this.profileSelectWindow.gameObject.SetActive (false);
		this.newProfileWindow.gameObject.SetActive (false);
		this.gameModeMenuWindow.gameObject.SetActive (false);
		this.optionsWindow.gameObject.SetActive (false);
		this.creditsWindow.gameObject.SetActive (false);
	}

	public void OpenProfileListWindow()
	{
        this.CloseAll ();
        this.profileSelectWindow.gameObject.SetActive (true);
	}

	public void OpenGameModeSelectWindow()
	{
		this.CloseAll ();
		this.gameModeMenuWindow.gameObject.SetActive (true);
	}

	public void OpenNewProfileWindow()
	{
		this.CloseAll ();
		this.newProfileWindow.gameObject.SetActive (true);
	}


	public void OpenCredits()
	{
		this.CloseAll ();
		this.creditsWindow.gameObject.SetActive (true);
	}

	public void OpenOptionsWindow()
	{
		this.CloseAll ();
		this.optionsWindow.gameObject.SetActive (true);
	}

	public void ExitGame()
	{
        // The game quits only when the question window calls OnExit on this object.
        QuestionCanvasWindow.instance.OpenQuestionWindow(this.gameObject, "OnExit", TranslationController.Gt("Are you sure you want to exit"), string.Empty);
    }

    public void OnExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Found on first access and then cached; it stays null if no instance exists in the scene.
    /// </summary>
    private static MainMenuCanvasWindow _instance;
    public static MainMenuCanvasWindow instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<MainMenuCanvasWindow>();
            }

            return _instance;
        }
    }
}
