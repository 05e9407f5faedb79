/*
 * Runs a combination dial: Start picks numberAmount random numbers from 0 to 99 into shared static
 * state, and Update turns the dial, sets a closeness level for sound and checks each reversal of
 * direction against the current number.
 */
using UnityEngine;

public class SafeMinigameController : MiniGameController
{
    public static float staticSoundSizeY;
    public static int staticNumberAmount;
    public static int staticListPosition;
    public static int[] staticCombinationNumbers = new int[0];
    public static bool directionLeft;

    public int numberAmount = 3;
    public float rotateSpeed = 10f;
    public float dialNumber;

    void Start()
    {
        staticNumberAmount = numberAmount;
        staticListPosition = 0;
        directionLeft = false;
        staticCombinationNumbers = new int[numberAmount];
        for (int i = 0; i < numberAmount; i++)
        {
            staticCombinationNumbers[i] = Random.Range(0, 100);
        }
    }

    void Update()
    {
        if (currentState != State.isRunning)
        {
            return;
        }
        float turn = GameController.player.GetButton("Left") ? -1f : GameController.player.GetButton("Right") ? 1f : 0f;
        // Circular distance on the 100-step dial. Example: dial 10, target 95 gives Repeat(-85) =
        // 15, min(15, 85) = 15, so the level is 1 - 15/50 = 0.7.
        float distance = Mathf.Repeat(dialNumber - staticCombinationNumbers[staticListPosition], 100f);
        distance = Mathf.Min(distance, 100f - distance);
        staticSoundSizeY = Mathf.Abs(turn) * (1f - Mathf.Min(distance, 50f) / 50f);
        // Turning against directionLeft counts as a reversal, tested before this frame's move:
        // within 1 of the number it advances and flips direction, elsewhere it restarts from the
        // first number.
        if (turn != 0f && turn < 0f != directionLeft)
        {
            if (distance < 1f)
            {
                staticListPosition++;
                directionLeft = !directionLeft;
                if (staticListPosition >= staticNumberAmount)
                {
                    currentState = State.isDone;
                    return;
                }
            }
            else
            {
                staticListPosition = 0;
                directionLeft = false;
            }
        }
        dialNumber = Mathf.Repeat(dialNumber + turn * rotateSpeed * (GameController.player.GetButton("FunctionShift") ? 3f : 1f) * Time.deltaTime, 100f);
    }
}
