/*
 * Turns a lock while Right is held and lets it spring back toward zero at returnSpeed per second
 * when released; reaching 90 finishes the minigame.
 */
using UnityEngine;

public class PicklockMinigame : MiniGameController
{
    public float rotateSpeed = 45f;
    public float returnSpeed = 90f;
    public float rotation;

    void Update()
    {
        if (currentState != State.isRunning)
        {
            return;
        }
        if (GameController.player.GetButton("Right"))
        {
            rotation += rotateSpeed * Time.deltaTime;
        }
        else
        {
            rotation = Mathf.Max(0f, rotation - returnSpeed * Time.deltaTime);
        }
        if (rotation >= 90f)
        {
            currentState = State.isDone;
        }
    }
}
