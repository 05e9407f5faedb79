/*
 * Plays the left or right Animation of a lockpick minigame HUD on request.
 */
using UnityEngine;

public class SimpleLockpickHud : MinigameHud
{
    public Animation leftAnim;
    public Animation rightAnim;

    public void PlayLeft()
    {
        leftAnim.Play();
    }

    public void PlayRight()
    {
        rightAnim.Play();
    }
}
