/*
 * Travel menu that hides the destination for the current scene, along with destinations the
 * player's level or story has not unlocked, and loads the chosen one. OnEnable picks the starting
 * button. Update moves it with Up/Down, presses it with SpecialFunction and moves highlightButton
 * onto it. Each TravelTo method saves, requests the load, then calls UpdateTime, which branches on
 * the active scene name read right after the request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TravelCanvasWindow : CanvasWindow
{
    public GameObject containerNeighborhoods;
    public GameObject pawnShopButton;
    public GameObject homeButton;
    public GameObject junkyardButton;
    public GameObject n2Button;
    public GameObject industrialButton;
    public GameObject highlightButton;
    public GameObject hideoutButton;
    public StoryAsset industrialUnlockStory;

    private GameObject currentButton;

    /// <summary>
    /// Arrival hour kept in 0–23 by SetHour.
    /// </summary>
    public int hourArrivalTime = 11;


    private void Update()
    {
        if (currentButton != null)
        {
            if (GameController.player.GetButtonDown("Up") && currentButton != null && currentButton.GetComponent<Button>().FindSelectableOnUp() != null)
            {
                OnChangeButton(currentButton.GetComponent<Button>().FindSelectableOnUp().gameObject);
            }
            if (GameController.player.GetButtonDown("Down") && currentButton != null && currentButton.GetComponent<Button>().FindSelectableOnDown() != null)
            {
                OnChangeButton(currentButton.GetComponent<Button>().FindSelectableOnDown().gameObject);
            }

            if (GameController.player.GetButtonDown("SpecialFunction") && currentButton != null && currentButton.GetComponent<Button>() != null)
            {
                // Invokes the button's onClick listeners, the same as a mouse click.
                currentButton.GetComponent<Button>().onClick.Invoke();
            }

            // The highlight follows the current button every frame.
            highlightButton.transform.position = currentButton.transform.position;
        }

        // Closing with FunctionC only works while containerNeighborhoods is active, and OnEnable
        // deactivates it in every scene other than the four named ones.
        if (GameController.player.GetButtonDown("FunctionC") && containerNeighborhoods.gameObject.activeSelf)
        {
            CloseWindow();
        }
    }

    public void OnChangeButton(GameObject newButton)
    {
        this.currentButton = newButton;
    }

    /// <summary>
    /// In house, pawn, junkyard or hideout, the button for the current place is hidden. Any other
    /// scene hides the whole neighbourhood container and starts on home.
    /// </summary>
    void OnEnable()
    { 
        if (SceneManager.GetActiveScene().name == "house")
        {
            homeButton.SetActive(false);
            currentButton = pawnShopButton;
        }
        else if (SceneManager.GetActiveScene().name == "pawn")
        {
            currentButton = homeButton;
            pawnShopButton.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().name == "junkyard_done")
        {
            currentButton = homeButton;
            junkyardButton.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().name == "hideout_scene")
        {
            currentButton = homeButton;
            hideoutButton.SetActive(false);
        }
        else
        {
            currentButton = homeButton;
            containerNeighborhoods.SetActive(false);
        }
        // The hideout needs level 22 or more.
        if(PlayerInventory.level < 22)
        {
            hideoutButton.SetActive(false);
        }

        // Industrial unlocks at level 29 or once its story is done.
        if (PlayerInventory.level < 29 && !industrialUnlockStory.isDone)
        {
            industrialButton.SetActive(false);
        }

        // n2 is shown if the dialog is done, the level is at least 14, or in new game plus; for
        // example, level 20 shows it. Unlike the hideout and industrial buttons, it is also set
        // active here.
        if (!GameController.instance.secondNStoryDialog.isDone && PlayerInventory.level < 14 && !GameController.isNewGamePlus)
        {
            n2Button.SetActive(false);
        }
        else
        {
            n2Button.SetActive(true);
        }
    }

    /// <summary>
    /// The neighbourhood trips start the player in the car, skip saved door states and clear the
    /// stolen-items list before loading; TravelToHood2 and TravelToHood3 differ only in scene name.
    /// </summary>
    public void TravelToHood()
    {
        SaveController.Save();
        PlayerController.startInCar = true;
        DoorObject.dontLoadSavedDoors = true;
        PlayerInventory.stolenItemsList.Clear();
        LoadingController.instance.LoadScene("neighborhood1", true);
        UpdateTime();
    }

    public void TravelToHood2()
    {
        SaveController.Save();
        PlayerController.startInCar = true;
        DoorObject.dontLoadSavedDoors = true;
        PlayerInventory.stolenItemsList.Clear();
        LoadingController.instance.LoadScene("neighborhood2", true);
        UpdateTime();
    }

    public void TravelToHood3()
    {
        SaveController.Save();
        PlayerController.startInCar = true;
        DoorObject.dontLoadSavedDoors = true;
        PlayerInventory.stolenItemsList.Clear();
        LoadingController.instance.LoadScene("factory", true);
        UpdateTime();
    }

    public void TravelToPawn()
    {
        SaveController.Save();
        LoadingController.instance.LoadScene("pawn");
        UpdateTime();
    }

    public void TravelToJunkyard()
    {
        SaveController.Save();
        LoadingController.instance.LoadScene("junkyard_done");
        UpdateTime();
    }

    public void TravelToHideout()
    {
        SaveController.Save();
        LoadingController.instance.LoadScene("hideout_scene");
        UpdateTime();
    }

    public void TravelToHome()
    {
        SaveController.Save();
        LoadingController.instance.LoadScene("house");
        UpdateTime();
    }

    /// <summary>
    /// Once no load is in progress, the exit door of the scene's TravelObject vehicle is toggled
    /// after the window closes.
    /// </summary>
    public override void CloseWindow()
    {
        PauseCanvasWindow.instance.CloseTravelMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
        if(!LoadingController.instance.isLoading){
        TravelObject travelObject = FindObjectOfType<TravelObject>();
        if (travelObject != null)
        {
            travelObject.GetComponent<ControllableVehicle>().openOnExitDoor.ToggleOpen();
            }
        }
    }

    /// <summary>
    /// Restores normal time after the pause. Leaving one of the four non-neighbourhood scenes puts
    /// the player in the thief vehicle and resets floor items, house paranoia and warning counters.
    /// Leaving any other scene marks a summary as pending instead.
    /// </summary>
    void UpdateTime()
    {
        Time.timeScale = 1;
        if (SceneManager.GetActiveScene().name == "house" || SceneManager.GetActiveScene().name == "pawn" || SceneManager.GetActiveScene().name == "junkyard_done" || SceneManager.GetActiveScene().name == "hideout_scene")
        {
            PlayerController.instance.OnEnterVehicle(PlayerController.instance.thiefVehicle);
            SaveController.instance.ResetItemsOnFloorInNeighborhoods();
            foreach(HouseAsset houseAsset in GameController.instance.housesAssets)
            {
                houseAsset.paranoidPercent = 0;
            }
            GameController.maxWarning = 0;
            GameController.timesNoticed = 0;
        }
        else
        {
            PlayerInventory.isSummaryPending = true;
        }
    }

    public void PlusOne()
    {
        SetHour(1);
    }

    public void MinusOne()
    {
        SetHour(-1);
    }

    /// <summary>
    /// Wrapping only catches results of 24 and −1, so steps must be ±1 as PlusOne and MinusOne
    /// pass: 23+1 becomes 0, and 0−1 becomes 23.
    /// </summary>
    void SetHour(int hourToSet)
    {
        this.hourArrivalTime = this.hourArrivalTime + hourToSet;
        if (this.hourArrivalTime == 24)
        {
            this.hourArrivalTime = 0;
        }
        if (this.hourArrivalTime == -1)
        {
            this.hourArrivalTime = 23;
        }

    }
}
