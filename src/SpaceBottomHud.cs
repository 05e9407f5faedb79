/*
 * Bottom-screen prompt for sleeping in the car. SetSleepZone stores the sleep minigame and opens a
 * half-second window, so the prompt vanishes 0.5 s after the last call. While the window is open
 * and the player is on foot or in a stopped thief's vehicle, Update shows the prompt. On
 * SpecialFunction it leaves the vehicle, closes any running minigame, turns the sleep minigame on
 * and starts it 0.1 s later through LateStartMinigame, which rechecks conditions. The instance is
 * found lazily.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceBottomHud : MonoBehaviour
{
    public float interactTime;
    public Text textField;

    public CanvasGroup cGroup;
    private MiniGameController sleepMinigame;

    private static SpaceBottomHud _instance;

    public void SetSleepZone(MiniGameController nSleepMinigame)
    {
        sleepMinigame = nSleepMinigame;
        // Called at Time.time 10, the prompt stays available until 10.5.
        interactTime = Time.time + 0.5f;
    }

    private void LateStartMinigame()
    {
        // Police can arrive during the 0.1 s delay, so this repeats the check from Update.
        if (PlayerController.instance.isPoliceIncoming)
        {
            SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Cant sleep"));
            return;
        }

        // Starts only on foot or in a thief's vehicle moving slower than 0.1.
        if (PlayerController.currentControllableVehicle == null || (PlayerController.currentControllableVehicle != null && PlayerController.currentControllableVehicle.thiefsVehicle && PlayerController.currentControllableVehicle.speed < 0.1f))
        {
            MinigamesContainer.instance.StartMinigame(sleepMinigame);
        }
    }

    private void Update()
    {
        if (interactTime > Time.time &&
            (PlayerController.currentControllableVehicle == null ||
             (PlayerController.currentControllableVehicle != null && PlayerController.currentControllableVehicle.thiefsVehicle
              && PlayerController.currentControllableVehicle.speed < 0.1f)))
        {
            textField.text =TranslationController.Gt("Sleep in the car");
            cGroup.alpha = 1f;
            // Input is ignored while the game is paused.
            if (GameController.player.GetButtonDown("SpecialFunction") && !GameStatesController.isPaused)
            {
                if (PlayerController.instance.isPoliceIncoming)
                {
                    SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Cant sleep"));
                    return;
                }
                if (PlayerController.currentControllableVehicle != null)
                {
                    PlayerController.instance.PlayerExitVehicle();
                }

                if (MinigamesContainer.instance.currentMinigame != null)
                {
                    // A running car-steal minigame has its first start door toggled before the
                    // minigame is exited.
                    if (MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>() != null)
                    {
                        if (MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>()
                                .doorsToCloseOnStart.Length > 0)
                        {
                            MinigamesContainer.instance.currentMinigame.GetComponent<CarStealMinigameController>()
                                .doorsToCloseOnStart[0].ToggleOpen();
                        }
                    }

                    MinigamesContainer.instance.ExitMinigame();
                }

                // The sleep minigame is switched on at once but started only after the delay;
                // Invoke looks the method up by name, so renaming LateStartMinigame breaks it.
                sleepMinigame.SendMessage("TurnOn");
                Invoke("LateStartMinigame", 0.1f);
            }
        }
        else
        {
            cGroup.alpha = 0;
        }
    }

    /// <summary>
    /// Cached after the first successful scene search.
    /// </summary>
    public static SpaceBottomHud instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SpaceBottomHud>();
            }

            return _instance;
        }
    }
}
