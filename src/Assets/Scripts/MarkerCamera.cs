/*
 * Copies position, rotation and field of view from the active view: the current minigame's camera
 * when that minigame has its own camera, otherwise the player's current camera.
 */
using UnityEngine;

public class MarkerCamera : MonoBehaviour
{
    private Camera cam;

    private void Start()
    {
        cam = GetComponent<Camera>();
    }

    private void UpdateCamera()
    {
        if (MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.hasOwnCamera)
        {
            transform.position = MinigamesContainer.instance.currentMinigame.GetMiniGameCamera().transform.position;
            transform.rotation = MinigamesContainer.instance.currentMinigame.GetMiniGameCamera().transform.rotation;
            cam.fieldOfView = MinigamesContainer.instance.currentMinigame.GetMiniGameCamera().fieldOfView;
        }
        else
        {
            transform.position = PlayerController.instance.GetCurrentCamera().transform.position;
            transform.rotation = PlayerController.instance.GetCurrentCamera().transform.rotation;
            cam.fieldOfView = PlayerController.instance.GetCurrentCamera().fieldOfView;
        }
    }

    /// <summary>
    /// UpdateCamera runs from both LateUpdate and FixedUpdate, so the pose is refreshed after
    /// normal updates and on every physics step.
    /// </summary>
    private void LateUpdate()
    {
        UpdateCamera();
    }

    private void FixedUpdate()
    {
        UpdateCamera();
    }
}
