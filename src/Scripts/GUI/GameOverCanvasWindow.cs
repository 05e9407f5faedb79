/*
 * Game-over window that shows the reason text and, on button release, reloads the last checkpoint
 * or returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverCanvasWindow : CanvasWindow
{
	public void LoadCheckpoint()
	{
		// Restores normal time before loading, in case time was slowed or stopped at game over.
		Time.timeScale = 1.0f;

		SaveController.LoadLastCheckPoint();
	}

	public void ExitToMenu()
	{
		LoadingController.instance.LoadScene("mainmenu");
	}

	public override void OpenWindow()
	{
		base.OpenWindow();

        if (PlayerController.instance.gameOverReason != string.Empty)
        {
            // Writes the reason into the first Text found in children, including inactive ones; an
            // empty reason keeps that text as it is.
            GetComponentInChildren<Text>(true).text = PlayerController.instance.gameOverReason;
        }
	}

	void LateUpdate()
	{
		// Repeated in LateUpdate so the lock is reapplied after other scripts' Update may have
		// changed the cursor.
		if (!GameGuiController.debugGuiVisible)
		{
			Cursor.visible = false;
			vp_Utility.LockCursor = true;
			Cursor.lockState = CursorLockMode.Locked;

		}
	}

	void Update()
	{
		if (!GameGuiController.debugGuiVisible)
		{
			Cursor.visible = false;
			vp_Utility.LockCursor = true;
			Cursor.lockState = CursorLockMode.Locked;

		}

        if (GameController.player.GetButtonUp("SpecialFunction"))
        {
            LoadCheckpoint();
        }

        if (GameController.player.GetButtonUp("FunctionC"))
        {
            ExitToMenu();
        }
    }
	private static GameOverCanvasWindow _instance;

	public static GameOverCanvasWindow instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameOverCanvasWindow>();
			}
			return _instance;
		}
	}
}
