/*
 * Spawns the press particle at the bell's position and rotation.
 */
using UnityEngine;

public class DoorBell : MonoBehaviour
{
    public GameObject pressParticle;

    private void PressButton()
    {
        Instantiate(pressParticle, transform.position, transform.rotation);
    }
}
