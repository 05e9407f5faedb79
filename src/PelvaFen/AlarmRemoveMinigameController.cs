/*
 * Runs a timing minigame in which a marker shuttles between pointA and pointB and the player
 * presses Function1 while it sits in the middle window. Start turns the difficulty into a count of
 * extra hits (easy 1, medium 2, hard 3). Update checks the window, handles the press and then
 * moves the marker. A hit at stage zero ends the game and sets isRemoved, which also freezes the
 * marker.
 */
using UnityEngine;

public class AlarmRemoveMinigameController : MiniGameController
{
    [SerializeField]
    private AudioClip audioClipDetach;

    public GameObject pointA;

    public GameObject pointB;

    public GameObject pointAMoved;

    public GameObject pointBMoved;

    public GameObject movablePart;

    [SerializeField]
    private GameObject hotSpot;

    [SerializeField]
    private GameObject checkPoint;

    /// <summary>
    /// Start overwrites this with 0.6, and each hit lowers it by 0.2; it is copied into hotSpot's
    /// local Z scale.
    /// </summary>
    public float winSpaceInPercentage;

    private float distanceMovableToA;

    private float distanceMovableToB;

    private float distanceMAtoA;

    private float distanceMBtoB;

    private bool fromAToB = true;

    private float speed = 0.3f;

    private bool sendMessage;

    private UnityEngine.AudioSource audioSource;

    /// <summary>
    /// Hits still needed before the finishing one; medium starts at 2, so three in-window hits are
    /// needed in all.
    /// </summary>
    public int stage;

    public bool isRemoved;

    public UnityEngine.GameObject minigameContentContainer;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (currentDifficulty == Difficulty.easy)
        {
            stage = 1;
        }
        if (currentDifficulty == Difficulty.medium)
        {
            stage = 2;
        }
        if (currentDifficulty == Difficulty.hard)
        {
            stage = 3;
        }
        winSpaceInPercentage = 0.6f;
        // Example on hard: 0.6 here, then 0.4, 0.2 and about 0 after three hits, and the fourth
        // hit finishes.
        hotSpot.transform.localScale = new Vector3(hotSpot.transform.localScale.x, hotSpot.transform.localScale.y, winSpaceInPercentage);
    }

    private void Update()
    {
        if (currentState == State.isRunning)
        {
            // The marker counts as inside when it is at least as far from pointA as pointAMoved
            // is, and at least as far from pointB as pointBMoved is. The distances are recomputed
            // every frame, so moving those objects at runtime moves the window.
            distanceMAtoA = Vector3.Distance(pointA.transform.position, pointAMoved.transform.position);
            distanceMBtoB = Vector3.Distance(pointB.transform.position, pointBMoved.transform.position);
            distanceMovableToA = Vector3.Distance(movablePart.transform.position, pointA.transform.position);
            distanceMovableToB = Vector3.Distance(movablePart.transform.position, pointB.transform.position);
            if (distanceMovableToA >= distanceMAtoA && distanceMovableToB >= distanceMBtoB)
            {
                if (GameController.player.GetButtonDown("Function1") && stage > 0)
                {
                    ChangeSizeHotSpot();
                }
                else if (GameController.player.GetButtonDown("Function1") && stage == 0)
                {
                    currentState = State.isDone;
                    isRemoved = true;
                    sendMessage = true;
                }
            }

            MarkerMoving();
        }
    }

    private void ChangeSizeHotSpot()
    {
        winSpaceInPercentage -= 0.2f;
        hotSpot.transform.localScale = new Vector3(hotSpot.transform.localScale.x, hotSpot.transform.localScale.y, winSpaceInPercentage);
        stage--;
    }

    /// <summary>
    /// Plays the detach clip only when the source is silent, so calls in quick succession don't
    /// stack the sound.
    /// </summary>
    private void RemoveSecurity()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(audioClipDetach);
        }
    }

    private void MarkerMoving()
    {
        if (!isRemoved)
        {
            // While fromAToB is true the marker heads toward pointA. It turns around within 0.02
            // units of either end, moving 0.3 units per second scaled by frame time.
            if (fromAToB)
            {
                movablePart.transform.position = Vector3.MoveTowards(movablePart.transform.position, pointA.transform.position, speed * Time.deltaTime);
                if (Vector3.Distance(movablePart.transform.position, pointA.transform.position) <= 0.02f)
                {
                    fromAToB = false;
                }
            }
            else if (!fromAToB)
            {
                movablePart.transform.position = Vector3.MoveTowards(movablePart.transform.position, pointB.transform.position, speed * Time.deltaTime);
                if (Vector3.Distance(movablePart.transform.position, pointB.transform.position) <= 0.02f)
                {
                    fromAToB = true;
                }
            }
        }
    }

    protected override void TurnOn()
    {
        base.TurnOn();
    }

    protected override void TurnOff()
    {
        base.TurnOff();
    }
}
