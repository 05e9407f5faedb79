/*
 * Minigame HUD whose PlayNow plays the assigned nowAnim animation.
 */
using UnityEngine;

public class StandardLockpickHud : MinigameHud
{
    public Animation nowAnim;

    public void PlayNow()
    {
        nowAnim.Play();
    }
}
