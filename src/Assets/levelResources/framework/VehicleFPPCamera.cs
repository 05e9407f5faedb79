using UnityEngine;

/// <summary>
/// First-person camera for the vehicle cockpit. Start applies the "fov" setting, sets the far clip
/// plane to 1000 and records the starting local position. Each frame Update returns early if the
/// camera is off. In debug builds keys adjust the offset, field of view and culling mask. Then it
/// rotates the view for the chosen axes mode with the pitch clamped. Finally it attaches the camera
/// to the drive or operate container matching the current controlled vehicle's mode, or places it
/// relative to its start position.
/// </summary>
public class VehicleFPPCamera : VehicleCamera
{
    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2
    }

    public RotationAxes axes = RotationAxes.MouseXAndY;

    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -60F;
    public float maximumY = 60F;

    float rotationY = 0F;

    Vector3 localstartPosition;

    /// <summary>
    /// Debug offset that builds up while keys are held, adding moveOffsetSpeed (0.1 units by
    /// default) per frame. It is added to every position set below.
    /// </summary>
    Vector3 offset;

    void Update()
    {
        if (!camera.enabled)
        {
            return;
        }

        if (GameController.instance.isDebug)
        {
            if (Input.GetKey(KeyCode.Insert))
            {
                // Adds the "Driver" layer to the culling mask so the driver model becomes visible.
                GetComponent<Camera>().cullingMask |= 1 << LayerMask.NameToLayer("Driver");
            }

            if (Input.GetKey(KeyCode.Delete))
            {
                offset += new Vector3(-1 * moveOffsetSpeed, 0, 0);
            }
            if (Input.GetKey(KeyCode.PageDown))
            {
                offset += new Vector3(1 * moveOffsetSpeed, 0, 0);
            }
            if (Input.GetKey(KeyCode.Home))
            {
                offset += new Vector3(0, 0, 1 * moveOffsetSpeed);
            }
            if (Input.GetKey(KeyCode.End))
            {
                offset += new Vector3(0, 0, -1 * moveOffsetSpeed);
            }
            if (Input.GetKeyUp(KeyCode.KeypadMinus))
            {
                GetComponent<Camera>().fieldOfView += 1f;
            }
            if (Input.GetKeyUp(KeyCode.KeypadPlus))
            {
                GetComponent<Camera>().fieldOfView -= 1f;
            }
        }

        if (GameStatesController.isPaused)
        {
            return;
        }

        if (GameStatesController.state != GameStatesController.States.Playing)
        {
            return;
        }

        if (axes == RotationAxes.MouseXAndY)
        {
            float rotationX = 0;
            rotationX = transform.localEulerAngles.y + (Input.GetAxis("Mouse X") + player.GetAxis("Look Horizontal")) * sensitivityX * (GameController.instance.settingValues["camSpeed"].GetFloat() * 2);
            rotationX = transform.localEulerAngles.y + MouseLook(GameController.instance.settingValues["camSpeed"].GetFloat() * 1).x;

            float pitchInvert = 1;

            if (GameController.instance.settingValues["gameReverseYVehicle"].GetBool())
            {
                pitchInvert = -1;
            }
            // The "gameReverseYVehicle" setting flips the sign on top of MouseLook's own Y
            // negation. Pitch is then held between minimumY and maximumY (±60 by default).
            rotationY += MouseLook(GameController.instance.settingValues["camSpeed"].GetFloat() * 1).y * 2 * pitchInvert;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(rotationY, rotationX, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX * (GameController.instance.settingValues["camSpeed"].GetFloat() * 2), 0);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY * (GameController.instance.settingValues["camSpeed"].GetFloat() * 1);
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }

        // PlayerController.currentControllableVehicle is dereferenced without a null check, so a
        // controlled vehicle must be set whenever this camera is enabled and playing.
        if (PlayerController.currentControllableVehicle.mode == PartControl.ControlModes.Drive && driveContainer != null)
        {
            transform.parent = driveContainer.transform;
            transform.localPosition = Vector3.zero + offset;
        }
        if (PlayerController.currentControllableVehicle.mode == PartControl.ControlModes.Operate && operateContainer != null)
        {
            transform.parent = operateContainer.transform;
            transform.localPosition = Vector3.zero + offset;
        }

        // Without containers the camera stays under its current parent. In passenger mode it is
        // shifted 0.8 units along local X from the start position.
        if (operateContainer == null && driveContainer == null)
        {
            if (PlayerController.currentControllableVehicle.isPassanger)
            {
                transform.localPosition = localstartPosition + new Vector3(0.8f, 0, 0) + offset;
            }
            else
            {
                transform.localPosition = localstartPosition + offset;
            }
        }
    }

    void LateUpdate()
    {
    }

    void Start()
    {
        player = Rewired.ReInput.players.GetPlayer(0);

        // The field of view is applied only if the settings exist, contain "fov" with a value, and
        // a Camera component is present.
        if (GameController.instance.settingValues != null
            && GameController.instance.settingValues.ContainsKey("fov")
            && GameController.instance.settingValues["fov"].floatValue != null
            && GetComponent<Camera>() != null)
        {
            GetComponent<Camera>().fieldOfView = GameController.instance.settingValues["fov"].GetFloat();
        }

        GetComponent<Camera>().farClipPlane = 1000f;

        // Recorded after any reparenting done before Start and used as the anchor for positions
        // when no containers are set.
        localstartPosition = transform.localPosition;

        isInCockpit = true;
    }
}
