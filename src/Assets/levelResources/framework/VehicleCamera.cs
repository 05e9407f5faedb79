using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for vehicle cameras. Activating or deactivating a camera toggles both its Camera and
/// its AudioListener. MouseLook adds the mouse axes to the Rewired look axes and averages recent
/// samples with decaying weights. It then scales the result by sensitivity and optional
/// acceleration. The result is cached per frame, so every call in the same frame gets the first
/// call's result. The shared player field is created lazily here or by a subclass's Start.
/// </summary>
public class VehicleCamera : MonoBehaviour
{
    public GameObject driveContainer;
    public GameObject operateContainer;

    protected Vector3 driveContainerStartPosition;
    protected Vector3 operateContainerStartPosition;
    protected Rewired.Player player;

    /// <summary>
    /// Static step added to a subclass's debug offset on each frame a move key is held.
    /// </summary>
    public static float moveOffsetSpeed = 0.1f;
    public static float cameraSpeed = 1f;

    public bool activeOnDefault;

    Camera _camera;

    /// <summary>
    /// Looks up the Camera once and caches it in _camera.
    /// </summary>
    protected Camera camera
    {
        get
        {
            if (_camera == null)
                _camera = GetComponent<Camera>();
            return _camera;
        }
    }

    public bool isInCockpit;

    protected bool MouseLookMutePitch = false;
    protected bool MouseLookMuteYaw = false;
    protected bool MouseLookAcceleration = false;
    protected bool MouseLookInvert = false;
    protected Vector2 MouseLookSensitivity = new Vector2(5f, 5f);
    protected int MouseLookSmoothSteps = 10;
    protected float MouseLookSmoothWeight = 0.5f;
    protected float MouseLookAccelerationThreshold = 0.4f;
    protected Vector2 m_MouseLookSmoothMove = Vector2.zero;
    protected Vector2 m_MouseLookRawMove = Vector2.zero;
    protected List<Vector2> m_MouseLookSmoothBuffer = new List<Vector2>();
    protected int m_LastMouseLookFrame = -1;
    protected Vector2 m_CurrentMouseLook = Vector2.zero;

    public virtual void OnActivateCamera()
    {
        GetComponent<Camera>().enabled = true;
        GetComponent<AudioListener>().enabled = true;
    }

    public virtual void OnDeactivateCamera()
    {
        GetComponent<Camera>().enabled = false;
        GetComponent<AudioListener>().enabled = false;
    }

    public virtual void ShakeCamera(float duration, float intensity)
    {
    }

    /// <summary>
    /// Frame-rate factor that equals 1 at 60 fps and 2 at 30 fps.
    /// </summary>
    protected float Delta
    {
        get { return Time.deltaTime * 60.0f; }
    }

    protected Vector2 MouseLook(float inputModifier)
    {
        if (GameStatesController.isPaused)
            return Vector2.zero;

        // A second call in the same frame returns the cached value, so the inputModifier passed by
        // that later call has no effect.
        if (m_LastMouseLookFrame == Time.frameCount)
            return m_CurrentMouseLook;

        if (m_LastMouseLookFrame == Time.frameCount)
            return m_CurrentMouseLook;

        m_LastMouseLookFrame = Time.frameCount;

        if (player == null)
            player = Rewired.ReInput.players.GetPlayer(0);

        if (player != null)
        {
            // While the circle menu is open, zero input is still pushed into the buffer, so the
            // smoothed look eases out instead of freezing.
            if (CircleUiController.instance.circle.IsOpened)
            {
                m_MouseLookSmoothMove.x = 0;
                m_MouseLookSmoothMove.y = 0;
            }
            else
            {
                m_MouseLookSmoothMove.x = (vp_Input.GetAxisRaw("Mouse X") + player.GetAxis("Look Horizontal")) * Time.timeScale * inputModifier;
                m_MouseLookSmoothMove.y = (vp_Input.GetAxisRaw("Mouse Y") + player.GetAxis("Look Vertical")) * Time.timeScale * inputModifier;
            }
        }
        else
        {
            Debug.Log("PLAYER NULL");
        }

        MouseLookSmoothSteps = Mathf.Clamp(MouseLookSmoothSteps, 1, 20);
        MouseLookSmoothWeight = Mathf.Clamp01(MouseLookSmoothWeight);

        // The buffer is trimmed to MouseLookSmoothSteps before the new sample is added, so it can
        // hold one more entry than that count.
        while (m_MouseLookSmoothBuffer.Count > MouseLookSmoothSteps)
            m_MouseLookSmoothBuffer.RemoveAt(0);

        m_MouseLookSmoothBuffer.Add(m_MouseLookSmoothMove);

        float weight = 1.0f;
        Vector2 average = Vector2.zero;
        float weightSum = 0.0f;

        // Samples are weighted from newest to oldest, starting at 1 and multiplied by
        // SmoothWeight/Delta each step. At 60 fps with weight 0.5 that gives 1, 0.5, 0.25 and so
        // on.
        for (int i = m_MouseLookSmoothBuffer.Count - 1; i > 0; i--)
        {
            average += m_MouseLookSmoothBuffer[i] * weight;

            weightSum += 1.0f * weight;
            weight *= MouseLookSmoothWeight / Delta;
        }

        // Clamping to at least 1 keeps the division defined when the loop adds no weight.
        weightSum = Mathf.Max(1.0f, weightSum);

        m_CurrentMouseLook = vp_MathUtility.NaNSafeVector2(average / weightSum);

        float acceleration = 0f;

        float absMouseX = Mathf.Abs(m_CurrentMouseLook.x);
        float absMouseY = Mathf.Abs(m_CurrentMouseLook.y);

        if (MouseLookAcceleration)
        {
            // Acceleration is the look speed per 60-fps frame. When a threshold is set, speeds at
            // or below it add nothing.
            acceleration = Mathf.Sqrt((absMouseX * absMouseX) + (absMouseY * absMouseY)) / Delta;
            acceleration = ((acceleration <= MouseLookAccelerationThreshold) && (MouseLookAccelerationThreshold != 0)) ? 0 : acceleration;
        }

        // scale the smoothed input by the sensitivity setting and the acceleration
        m_CurrentMouseLook.x = m_CurrentMouseLook.x * (MouseLookSensitivity.x + acceleration);
        m_CurrentMouseLook.y = m_CurrentMouseLook.y * (MouseLookSensitivity.y + acceleration);
        // Y is negated unless MouseLookInvert is set, so by default moving up produces a negative
        // value.
        m_CurrentMouseLook.y = (MouseLookInvert) ? m_CurrentMouseLook.y :
            -m_CurrentMouseLook.y;

        return m_CurrentMouseLook;
    }
}
