/*
 * Scene-wide GUI hub reached through the lazy instance property. Awake shows either the HUD or the
 * main menu canvas depending on the scene, and most Open* methods pause the game through
 * GameStatesController, then ask PauseCanvasWindow to show a particular menu. While enabled, it
 * listens to the pause and resume events and closes the pause canvas on resume. A debug key hides
 * the whole GUI and publishes that state through the static debugGuiVisible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameGuiController : MonoBehaviour
{
    public PauseCanvasWindow pauseCanvas;
    public CanvasWindow hudCanvas;
    public CanvasWindow mainMenuCanvas;
    public GameOverCanvasWindow gameOverCanvas;
    public GameObject summaryWindowContainer;

    public HintForumWindow hintsForumWindow;
    public HintForumWindow jobsForumWindow;

    public PlayerHudController playerHundController;

    public static int lastOpenedTab;

    public ItemCategoryButton itemCategoryButtonPrefab;

    /// <summary>
    /// Read by GameOverCanvasWindow to keep the cursor hidden and locked while the debug GUI is
    /// hidden.
    /// </summary>
    public static bool debugGuiVisible = true;

    public TutorialAsset nextTutorial;

    private static GameGuiController _instance;

    public static GameGuiController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameGuiController>();
            }
            return _instance;
        }
    }

   

    void Awake()
    {
        if (SceneManager.GetActiveScene().name == GameController.mainMenuSceneName)
        {
            // The main menu scene gets only the menu canvas; every other scene gets only the HUD.
            hudCanvas.gameObject.SetActive(false);
            mainMenuCanvas.gameObject.SetActive(true);
        }
        else
        {

            hudCanvas.gameObject.SetActive(true);
            mainMenuCanvas.gameObject.SetActive(false);
        }
            


    }

    void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled controller is not left on
        // the static events.
        GameStatesController.OnPauseEvent += OnPause;
        GameStatesController.OnResumeEvent += OnResume;
    }

    void OnDisable()
    {
        GameStatesController.OnPauseEvent -= OnPause;
        GameStatesController.OnResumeEvent -= OnResume;
    }
    public void CloseWebsiteWindows()
    {
        pauseCanvas.CloseWebsiteWindows();
    }
    public void OnGameOver()
    {
        gameOverCanvas.OpenWindow();
        hudCanvas.CloseWindow();
    }
    void OnPause()
    {

    }

    void OnResume()
    {
        // Any resume event closes the pause canvas.
        pauseCanvas.CloseWindow();
    }
    
    public void OpenTravelMenu()
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenTravelMenu();
    }
    

    /// <summary>
    /// Unlike most other openers, this does not pause, and SendMessage without options logs an
    /// error if nothing on the container handles Initialize.
    /// </summary>
    public void OpenSummaryWindow()
    {

        summaryWindowContainer.SetActive(true);
        summaryWindowContainer.SendMessage("Initialize");
    }

    public void OpenStorageWindow()
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenStorageMenu();
    }

    public void OpenItemSelectWindow(GameObject returnObject, ItemAsset.ItemGroups itemGroupFilter)
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenItemSelectMenu(returnObject, itemGroupFilter);
    }

    public void OpenTutorialWindow(string tutorialName)
    {
        // Opens the first tutorial whose asset name matches; an unknown name opens nothing.
        foreach (TutorialAsset tuto in GameController.instance.tutorialAssets)
        {
            if (tuto.name == tutorialName)
            {
                OpenTutorialWindow(tuto);
                break;
            }
        }
    }

    public void OpenTutorialWindow()
    {
        // A queued nextTutorial takes priority; otherwise the last known tutorial in list order is
        // shown, falling back to the first asset when none is known.
        if (nextTutorial != null)
        {
            OpenTutorialWindow(nextTutorial);
            return;
        }

        TutorialAsset selectedTutorial = GameController.instance.tutorialAssets[0];

        foreach (TutorialAsset tuto in GameController.instance.tutorialAssets)
        {
            if (tuto.isKnown)
            {
                selectedTutorial = tuto;
            }
        }



        OpenTutorialWindow(selectedTutorial);
    }

    public void OpenTutorialWindow(TutorialAsset tutorialAsset)
    {

        GameStatesController.PauseGame();
        pauseCanvas.OpenTutorialWindow(tutorialAsset);

    }

    public void OpenPhoneWindow(DialogAsset dialogAsset)
    {
        // Defaults closeOther to true.
        OpenPhoneWindow(dialogAsset, true);
    }

    public void OpenPhoneWindow(DialogAsset dialogAsset, bool closeOther)
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenPhoneWindow(dialogAsset, closeOther);
    }

    public void OpenAuctionWindow()
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenAuctionMenu();
    }

    public void OpenToolsShopMenu()
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenToolsShopMenu();
    }

    public void OpenRatWindow()
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenRatForumMenu();
    }

    public void OpenHouseRipoffWindow()
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenHouseRipoffShopMenu();
    }

    public void OpenHintWindow()
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenHintForumMenu();
    }

    public void OpenShopWindow(bool isJunkyard)
    {
        GameStatesController.PauseGame();
        pauseCanvas.OpenShopMenu(isJunkyard);
    }


    void Update()
    {
        if (GameController.instance.isDebug && Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            // The camera's enabled state acts as the toggle; hiding also hides the cursor, but
            // showing leaves cursor visibility as it is.
            if (this.GetComponent<Camera>().enabled)
            {
                debugGuiVisible = false;
                this.GetComponent<CanvasGroup>().alpha = 0.0f;
                Cursor.visible = false;
                this.GetComponent<Camera>().enabled = false;
            }
            else
            {
                debugGuiVisible = true;
                this.GetComponent<CanvasGroup>().alpha = 1.0f;
                this.GetComponent<Camera>().enabled = true;
            }
        }
    }



}
