/*
 * A first-person minigame for car interiors and hiding spots. TurnOn shows the content, instantly
 * closes the listed doors and aligns the mouse-look rig with the player camera. While running, the
 * minigame ignores input until door animations and the control timeout settle. It then casts a ray
 * from the screen centre, highlights layer-14 objects and clicks them on FunctionE. Opening any
 * listed door while this is the current minigame exits it. TurnOff toggles closed doors, hides the
 * content and plays a return animation from the minigame camera's pose. MinigameDone exits and
 * sends doneMessage to doneMessageObject.
 */
using System;
using System.Linq;
using UnityEngine;

public class CarStealMinigameController : MiniGameController
{
    public GameObject minigameContentContainer;
    public GameObject doneMessageObject;
    public string doneMessage = "OnInteractEnterVehicle";
    private bool messageSent = false;
    public bool allowStrafe = false;
    public DoorObject doorToCloseOnDone;
    public Sprite minimapSprite;
    public DoorObject[] doorsToCloseOnStart;
    public MainVehicle parentMainVehicle;
    /// <summary>
    /// Player 0 from Rewired, fetched in Start when not assigned; the click button is read from it.
    /// </summary>
    protected Rewired.Player player;

    public bool closeSameDoorsOnExit = true;
    private PlayerAnimationScript playerExitAnimation;

    /// <summary>
    /// The first TurnOn records the rig's start direction and local position; later TurnOns reuse
    /// those values instead of re-reading the moved rig.
    /// </summary>
    private bool startPositionSet = false;

    void Update()
    {
        if (currentState == State.isRunning)
        {
            PerformRaycasts();
        }
        if (MinigamesContainer.instance.currentMinigame == this)
        {
            // The loop stops at the first open door, since one exit is enough.
            foreach (DoorObject o in doorsToCloseOnStart)
            {
                if (o.opened)
                {
                    MinigamesContainer.instance.ExitMinigame();
                    break;
                }
            }
        }
    }

    void Start()
    {
        // The raycast reaches 5 units.
        maxRaycastDepth = 5f;
        // This runtime animation script only plays the return motion. If it is the only
        // PlayerAnimationScript here, CarMinigameSwitch sees onlyReturnAnimation and starts
        // without an entry animation.
        playerExitAnimation = gameObject.AddComponent<PlayerAnimationScript>();
        playerExitAnimation.onlyReturnAnimation = true;
        if (isSafeSpot)
        {
            Instantiate(GameController.instance.hideIconPrefab, transform.position, Quaternion.identity);
        }
        if (this.player == null)
        {
            this.player = Rewired.ReInput.players.GetPlayer(0);
        }
    }

    protected override void TurnOn()
    {
        base.TurnOn();
        if (isSafeSpot)
        {
            // At safe spots the interact button leaves the minigame.
            exitOnInteract = true;
        }
        minigameContentContainer.SetActive(true);
        foreach (DoorObject o in doorsToCloseOnStart)
        {
            if (o.opened)
            {
                // Slow opening is stopped, the animation rewound, the door force-closed and its
                // sound muted, so each open door closes at once and silently.
                o.isOpeningSlowly = false;
                o.RewindAnimation();
                o.ForceClose();
                o.MuteSound();
            }
        }
        if (doneMessageObject != null)
        {
            if (doneMessageObject.GetComponent<ControllableVehicle>() != null)
            {
                // Records the vehicle's mainVehicle when the done target is a ControllableVehicle.
                parentMainVehicle = doneMessageObject.GetComponent<ControllableVehicle>().mainVehicle;
            }
        }
        messageSent = false;
        MinigameMouseLook look = GetComponentInChildren<MinigameMouseLook>();
        if (look != null)
        {
            if (!startPositionSet)
            {
                startPositionSet = true;
                look.canStrafe = allowStrafe;
                look.startRight = look.transform.right;
                look.startPosition = look.transform.localPosition;
            }
            look.parentMinigameController = this;
            // A zero start position is treated as not recorded, so positionToGo keeps its previous
            // value.
            if (look.startPosition != Vector3.zero)
            {
                look.positionToGo = look.startPosition;
            }
            Debug.Log("ROOOTTAOTOAOTA");
            // Starting the rig at the player's eye avoids a jump. At safe spots the player camera
            // takes the rig's view; elsewhere the rig takes the player's view.
            look.transform.position = PlayerController.instance.fpCamera.transform.position;
            if (isSafeSpot)
            {
                PlayerController.instance.fpCamera.transform.rotation = look.transform.rotation;
                PlayerController.instance.fpCamera.Angle = new Vector2(look.transform.eulerAngles.x, look.transform.eulerAngles.y);
            }
            else
            {
                look.transform.rotation = PlayerController.instance.fpCamera.transform.rotation;
            }
        }
    }

    protected override void TurnOff()
    {
        Debug.Log("TurnOff");
        if (closeSameDoorsOnExit)
        {
            foreach (DoorObject o in doorsToCloseOnStart)
            {
                // Toggling reopens doors the minigame closed, but only those still closed.
                if (!o.opened)
                {
                    o.ToggleOpen(false, false, false);
                    o.MuteSound();
                }
            }
        }
        base.TurnOff();
        minigameContentContainer.SetActive(false);
        playerExitAnimation.StartReturnAnimation();
        playerExitAnimation.animationReturnSmoothTime = 0.3f;
        playerExitAnimation.animationEndLength = 1f;
        // The return animation starts from the minigame camera pose, and the player camera is
        // moved there too so the handover shows no jump.
        playerExitAnimation.onlyReturnStartPos = GetMiniGameCamera().transform.position;
        playerExitAnimation.onlyReturnStartRot = GetMiniGameCamera().transform.rotation;
        PlayerController.instance.fpCamera.transform.position = GetMiniGameCamera().transform.position;
        PlayerController.instance.fpCamera.transform.rotation = GetMiniGameCamera().transform.rotation;
    }

    private void MinigameTurnOff()
    {
        TurnOff();
        foreach (DoorObject o in doorsToCloseOnStart)
        {
            // These doors were possibly already toggled in TurnOff when closeSameDoorsOnExit is
            // set.
            if (!o.opened)
            {
                o.ToggleOpen(false, false, false);
            }
        }
        // With listed doors the container is not exited here; Update exits once it sees a listed
        // door opened.
        if (doorsToCloseOnStart.Length == 0)
        {
            MinigamesContainer.instance.ExitMinigame();
        }
    }

    private void MinigameDone()
    {
        // The container exits before the done message is sent, so the receiver sees no active
        // minigame.
        MinigamesContainer.instance.ExitMinigame();
        doneMessageObject.SendMessage(doneMessage);
        if (doorToCloseOnDone != null)
        {
            doorToCloseOnDone.SendMessage("ToggleOpen");
        }
    }

    protected override void PerformRaycasts()
    {
        //Deal with door animation
        bool gladToGo = true;
        foreach (DoorObject o in doorsToCloseOnStart)
        {
            if (o != null)
            {
                if (o.GetComponent<Animation>() != null)
                {
                    // Any listed door still animating blocks input for this frame.
                    if (o.GetComponent<Animation>().isPlaying)
                    {
                        gladToGo = false;
                    }
                }
            }
        }
        // Input waits 0.5 s after the control timeout stamp. With a timeout of 10.0, at time 10.3
        // the check 10 > 9.8 returns early, and at 10.6 the check 10 > 10.1 fails, so input
        // proceeds.
        if ((MinigamesContainer.instance.minigameControlTimeout > Time.time - 0.5f) || !gladToGo)
        {
            return;
        }
        //Deal with door animation - end


        if (screenRectAtStartRay.Contains(Input.mousePosition))
        {
            // Viewport (0.5, 0.5) is the centre of the minigame camera's view.
            Ray ray = GetMiniGameCamera().ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            if (RaycastForHighlightedObject(ray))
            {
                return;
            }
        }
    }

    protected override bool RaycastForHighlightedObject(Ray ray)
    {
        RaycastHit hit;

        // The mask 1 << 14 limits hits to layer 14 within maxRaycastDepth.
        if (Physics.Raycast(ray, out hit, maxRaycastDepth, 1 << 14))
        {
            HighlightedObject currentObject = hit.collider.gameObject.GetComponent<HighlightedObject>();
            // Successfull hit
            if (currentObject != null)
            {
                InfoCursorHud.instance.ShowInfo(string.Empty, null, null, currentObject.gameObject);
                HandleHighlighting(currentObject);

                if (currentHighlightObject != null)
                {
                    // When the aim moves to another object, the old one is deselected.
                    if (currentHighlightObject != currentObject)
                    {
                        currentHighlightObject.isSelected = false;
                    }
                }

                if (player.GetButtonDown("FunctionE") && !GameStatesController.isPaused)
                {
                    // OnClick receives a single-element array holding the object's local position.
                    currentObject.OnClick(new Vector3[] { currentObject.transform.localPosition});
                }

                currentHighlightObject = currentObject;
                return true;
            }
            else
            {
                if (currentHighlightObject != null)
                {
                    currentHighlightObject.isSelected = false;
                }
                return false;
            }
        }
        // A miss deselects the last object but keeps it as currentHighlightObject.
        if (currentHighlightObject != null)
        {
            currentHighlightObject.isSelected = false;
        }
        return false;
    }

    protected override void HandleHighlighting(HighlightedObject highlightedObject)
    {
        base.HandleHighlighting(highlightedObject);
    }
}
