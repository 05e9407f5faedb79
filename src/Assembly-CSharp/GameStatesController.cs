/*
 * Keeps game-wide state in statics: a pause flag with pause and resume events, and a Playing,
 * GameOver, Done or SelectingProfile state. GameOver releases player control, shows the post
 * effect and slows time to 0.3. In find-the-car mode it also puts the player into the thief
 * vehicle. LateUpdate turns the camera toward the reporter until gameOverAnimationDone, then stops
 * time and shows the game-over GUI. LateUpdate also maps Escape to pausing or resuming, and forces
 * a resume during loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStatesController:MonoBehaviour
{
    public delegate void PauseAction();
    public delegate void ResumeAction();
    public static event PauseAction OnPauseEvent;
    public static event ResumeAction OnResumeEvent;

    private static GameStatesController _instance;
    /// <summary>
    /// Lazily finds the scene's controller the first time it is read.
    /// </summary>
    public static GameStatesController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameStatesController>();
            }
            return _instance;
        }
    }

    public static bool isPaused = false;
    public GameObject gameOverPost;
    public enum States
    {
        Playing,
        GameOver,
        Done,
        SelectingProfile
    }
    /// <summary>
    /// Static, so it is shared across scenes; each Awake resets it to Playing.
    /// </summary>
    public static States state;

    protected Rewired.Player player;
    private float gameOverAnimationDone;
    private GameObject raportedByObject = null;

    public bool playerWasShot = false;

    Vector3 outVelFall;

    // Use this for initialization
    void Awake()
    {
        state = States.Playing;

        if (this.player == null)
        {
            this.player = Rewired.ReInput.players.GetPlayer(0);
        }
    }

    void Start()
    {

    }

    public static bool isProgressHolded
    {
        get
        {
            return isPaused;
        }
    }

    public static void GameOver(GameObject raportedBy, string reason)
    {
        GameOver(raportedBy, reason, 1f);
    }
    
    public static void GameOver(GameObject raportedBy, string reason, float gameoverTime)
    {
        // Only the first game over counts; later calls cannot change the reporter or reason.
        if (state ==  States.GameOver)
        {
            return;
        }
        state = States.GameOver;
        instance.gameOverPost.SetActive(true);
        instance.raportedByObject = raportedBy;
		PlayerController.instance.isCutscene = false;
		PlayerController.instance.gameOverReason = reason;
		PlayerController.instance.ToggleCursorLocked (false);
		PlayerController.instance.PauseFpsController (false);
		PlayerController.instance.fpCamera.enabled = false;
        if (MinigamesContainer.instance.currentMinigame != null)
        {
            MinigamesContainer.instance.ExitMinigame();
        }
		// Time.time is scaled, so a gameoverTime of 1 at scale 0.3 lasts about 3.3 real seconds.
		Time.timeScale = 0.3f;
        if (PlayerController.instance.findTheCar)
        {
            // In find-the-car mode any other vehicle is exited. Unless the player is already in
            // the thief vehicle, they are placed in it with its drivers hidden and its
            // first-person camera switched off.
            if (PlayerController.currentControllableVehicle != null && PlayerController.currentControllableVehicle != PlayerController.instance.thiefVehicle)
            {
                PlayerController.currentControllableVehicle.ExitVehicle();
            }
            bool wasInThiefVehicle = false;
            if (PlayerController.currentControllableVehicle == PlayerController.instance.thiefVehicle)
            {
                wasInThiefVehicle = true;
            }
            if (!wasInThiefVehicle)
            {
                PlayerController.instance.OnEnterVehicle(PlayerController.instance.thiefVehicle);
                foreach (GameObject driver in PlayerController.instance.thiefVehicle.drivers)
                {
                    driver.SetActive(false);
                }
                if (PlayerController.instance.thiefVehicle.currentCamera.GetComponent<VehicleFPPCamera>() != null)
                {
                    PlayerController.instance.thiefVehicle.ToggleCamera();
                }
                PlayerController.instance.fpsObject.SetActive(false);
            }
        }
        instance.gameOverAnimationDone = Time.time + gameoverTime;
    }

    public static void GameOver(GameObject raportedBy)
    {
        GameOver(raportedBy, string.Empty);
    }

    public static void GameOver()
    {
        GameOver(null);
    }

    public static void PauseGame()
    {
        // Pausing is refused while loading; LateUpdate also undoes any pause that happens during
        // loading.
        if (LoadingController.instance.isLoading)
        {
            return;
        }
        isPaused = true;
        Time.timeScale = 0f;
        if (OnPauseEvent !=  null)
        {
            OnPauseEvent();
        }
    }

    public static void ResumeGame()
    {
        isPaused = false;
        Time.timeScale = 1f;
        if (OnResumeEvent != null)
        {
            OnResumeEvent();
        }
        // Resuming also closes an open question window.
        if (QuestionCanvasWindow.instance != null && QuestionCanvasWindow.instance.IsOpened())
        {
            QuestionCanvasWindow.instance.CloseWindow();
        }
    }

    void LateUpdate()
    {
        

        // Once the deadline passes this branch runs every frame, because timeScale 0 freezes
        // Time.time.
        if (state == States.GameOver && gameOverAnimationDone < Time.time)
        {
            Time.timeScale = 0f;
            GameGuiController.instance.OnGameOver();

            if (GameGuiController.debugGuiVisible)
            {
                PlayerController.instance.PauseFpsController(false);
                PlayerController.instance.ToggleCursorLocked(false);
            }
            else
            {
                PlayerController.instance.ToggleCursorLocked(true);
                vp_Utility.LockCursor = true;
            }
            

            // Jumps the post-effect animation straight to its last frame.
            gameOverPost.GetComponent<Animation>()[gameOverPost.GetComponent<Animation>().clip.name].time = gameOverPost.GetComponent<Animation>().clip.length;

            if (raportedByObject != null)
            {
                PlayerController.instance.GetCurrentCamera().transform.rotation = Quaternion.LookRotation(raportedByObject.transform.position - PlayerController.instance.GetCurrentCamera().transform.position);
            }
        }

        if (state == States.GameOver && gameOverAnimationDone  > Time.time && instance.raportedByObject != null)
        {
            // Turns toward the reporter at 190 degrees per second of scaled time, about 57 per
            // real second at scale 0.3.
            PlayerController.instance.GetCurrentCamera().transform.rotation = Quaternion.RotateTowards(PlayerController.instance.GetCurrentCamera().transform.rotation, Quaternion.LookRotation(raportedByObject.transform.position - PlayerController.instance.GetCurrentCamera().transform.position), 100f * 1.9f * Time.deltaTime);
            if (playerWasShot)
            {
                PlayerController.instance.PauseFpsController(false);
                // A shot player's camera sinks to a local height of 0.6 with a 0.3 s smoothing
                // time.
                PlayerController.instance.fpCamera.transform.localPosition = Vector3.SmoothDamp(PlayerController.instance.fpCamera.transform.localPosition, new Vector3(0, 0.6f, 0), ref outVelFall, 0.3f);
            }
        }

        if (LoadingController.instance.isLoading && isPaused)
        {
            ResumeGame();
        }

        if (state == States.Playing && !ConsoleHud.isConsoleVisible && !SummaryCanvasWindow.summaryVisible && !LoadingController.instance.isLoading)
        {
            // Escape is read on release. While paused it resumes, unless the travel window is
            // open, in which case nothing happens.
            if (GameStatesController.isPaused && this.player.GetButtonUp("FunctionESC") && !GameGuiController.instance.pauseCanvas.travelWindowContainer.activeSelf)
            {
                GameStatesController.ResumeGame();
                // The cursor is relocked for driving; an active minigame then applies its own
                // visibility and lock mode.
                if (PlayerController.currentControllableVehicle != null)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                    vp_Utility.LockCursor = true;
                }
                if (MinigamesContainer.instance.currentMinigame != null)
                {
                    if (MinigamesContainer.instance.currentMinigame.hideCursorReal)
                    {
                        Cursor.visible = false;
                    }
                    else
                    {
                        Cursor.visible = true;
                    }
                    if (MinigamesContainer.instance.currentMinigame.lockCursor)
                    {
                        Cursor.lockState = CursorLockMode.Locked;
                        vp_Utility.LockCursor = true;
                    }
                    else
                    {
                        Cursor.lockState = CursorLockMode.Confined;
                        vp_Utility.LockCursor = false;
                    }
                }
            }
            else if (!isPaused && this.player.GetButtonUp("FunctionESC"))
            {
                GameGuiController.instance.pauseCanvas.OpenPauseMenu();
                PauseGame();
            }
        }
    }
}
