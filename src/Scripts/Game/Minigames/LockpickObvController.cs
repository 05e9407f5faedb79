/*
 * A lockpicking minigame over a row of pins. The player moves between pins, raises the current
 * one, and locks it with Function1 while it falls through its sweet spot. A miss unlocks and drops
 * every pin. Once all pins are locked, the state turns to isDone a second later.
 */
using UnityEngine;

public class LockpickObvController : MiniGameController
{
    public float pinFallSpeed = 1f;
    public float sweetSpotSize = 0.2f;
    public int currentPin;
    public float[] pinHeights;
    public float[] sweetSpots;
    public bool[] lockedPins;
    public bool isFinished;
    private float finishTime;
    private bool wasInSweetSpot;
    private SimpleLockpickHud simpleHud;
    private StandardLockpickHud standardHud;

    void Start()
    {
        // Difficulty value 0 gives 3 pins and a 0.2 sweet spot; 1 gives 4 pins and 0.15.
        int pinsAmount = 3 + (int)currentDifficulty;
        sweetSpotSize -= 0.05f * (int)currentDifficulty;
        pinHeights = new float[pinsAmount];
        lockedPins = new bool[pinsAmount];
        sweetSpots = new float[pinsAmount];
        for (int i = 0; i < pinsAmount; i++)
        {
            // Each target height lies between 0.3 and 0.7, inside the pin's 0 to 1 travel.
            sweetSpots[i] = Random.Range(0.3f, 0.7f);
        }
        if (spawnedMinigameUi != null)
        {
            simpleHud = spawnedMinigameUi.GetComponentInChildren<SimpleLockpickHud>();
            standardHud = spawnedMinigameUi.GetComponentInChildren<StandardLockpickHud>();
        }
    }

    void Update()
    {
        // This is checked before the running test, so the finish delay still ends after isFinished
        // has stopped all input.
        if (isFinished && finishTime < Time.time)
        {
            currentState = State.isDone;
        }
        if (currentState != State.isRunning || isFinished)
        {
            return;
        }
        if (GameController.player.GetButtonDown("Left") && currentPin > 0)
        {
            currentPin--;
            if (simpleHud != null)
            {
                simpleHud.PlayLeft();
            }
        }
        if (GameController.player.GetButtonDown("Right") && currentPin < pinHeights.Length - 1)
        {
            currentPin++;
            if (simpleHud != null)
            {
                simpleHud.PlayRight();
            }
        }
        if (GameController.player.GetButtonDown("Down") && !lockedPins[currentPin])
        {
            pinHeights[currentPin] = 1f;
        }
        for (int i = 0; i < pinHeights.Length; i++)
        {
            if (!lockedPins[i])
            {
                // At pinFallSpeed 1, a raised pin drops from 1 to 0 in one second.
                pinHeights[i] = Mathf.Max(0f, pinHeights[i] - pinFallSpeed * Time.deltaTime);
            }
        }
        // With a size of 0.2 and a target of 0.5, heights strictly between 0.4 and 0.6 count.
        bool inSweetSpot = !lockedPins[currentPin] && Mathf.Abs(pinHeights[currentPin] - sweetSpots[currentPin]) < sweetSpotSize / 2f;
        // Comparing with last frame plays the cue once on entry, not every frame.
        if (inSweetSpot && !wasInSweetSpot && standardHud != null)
        {
            standardHud.PlayNow();
        }
        wasInSweetSpot = inSweetSpot;
        if (GameController.player.GetButtonDown("Function1"))
        {
            if (inSweetSpot)
            {
                lockedPins[currentPin] = true;
                isFinished = true;
                foreach (bool locked in lockedPins)
                {
                    if (!locked)
                    {
                        isFinished = false;
                    }
                }
                finishTime = Time.time + 1f;
            }
            else if (!lockedPins[currentPin])
            {
                // A miss on an unlocked pin drops and unlocks every pin; pressing on a locked pin
                // does nothing.
                for (int i = 0; i < pinHeights.Length; i++)
                {
                    lockedPins[i] = false;
                    pinHeights[i] = 0f;
                }
            }
        }
    }
}
