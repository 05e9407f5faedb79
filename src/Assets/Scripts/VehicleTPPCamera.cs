/*
 * Third-person orbit camera for the player's current vehicle. Start creates helper objects:
 * fakeCameraPosition, plus fake parents that take the places of the drive and operate containers
 * in the hierarchy while the containers are detached to world space. FixedUpdate then smooth-damps
 * each container toward its fake parent, so the camera trails the vehicle. Update parents the
 * camera to the container for the current mode, applies orbit, pan and scroll input, then raycasts
 * from the target toward the camera to pull it in front of obstacles. Orbit distance follows an
 * ellipse with axes a and b around the target's forward direction, and scrolling rescales that
 * ellipse.
 */
using UnityEngine;

public class VehicleTPPCamera : VehicleCamera 
{
  public Transform target;
  public float a = 10f; // horizontal axis of ellipse
  public float b = 10f; // vertical axis of ellipse

  public float xSpeed = 250.0f;
  public float ySpeed = 120.0f;

  public float yMinLimit = -20f;
  public float yMaxLimit = 80f;

  public bool isScrolling = true;
  public float scrollSpeed = 1f;

  public float scrollMinDistance = 1f;
  public float scrollMaxDistance = 10f;

  /// <summary>
  /// Start rescales distance to 7 and calcDistance recomputes it on each orbit. Scrolling and the
  /// obstacle raycast in Update change it between orbits.
  /// </summary>
  private float distance = 10f;

  public bool automaticParentTarget;
  public MOUSE_BUTTON mouseButtonOrbit = MOUSE_BUTTON.MOUSE_RIGHT;

  public bool isPanning;
  public int panningLayer;

  public MOUSE_BUTTON mouseButtonPan = MOUSE_BUTTON.MOUSE_CENTER;
  public float panningSpeed = 5f;

  private float x = 0f;
  private float y = 0f;

  private Vector2 currentShakeDirection = Vector2.zero;
  private float shakeDuration = 1f;  
  private float shakeIntensity = 1f;
  private float shakeCyclesPerSecond = 3f;  
  /// <summary>
  /// Null means no shake is running.
  /// </summary>
  private float? shakeTimeRemaining;

  private float angle = 0.0f;
  private Vector3 newTargetPosition;

  private Vector3 angles;

  public override void ShakeCamera (float duration, float intensity)
  {
    base.ShakeCamera (duration, intensity);
    ShakeNow (duration, intensity);
  }

  /// <summary>
  /// Shifts two random values from [0,1] to [-0.5,0.5] and normalizes them. For example (0.9, 0.5)
  /// becomes (0.4, 0) and then (1, 0). A near-zero vector normalizes to zero in Unity.
  /// </summary>
  void ShakeNow(float duration, float intensity)
  {
    shakeDuration = duration;
    shakeIntensity = intensity;
    currentShakeDirection = (new Vector2(Random.value, Random.value));
    currentShakeDirection.x -= 0.5f;
    currentShakeDirection.y -= 0.5f;
    currentShakeDirection = currentShakeDirection.normalized;
    shakeTimeRemaining = shakeDuration;
  }

  private GameObject fakeCameraPosition;
  private GameObject fakeParentOperate;
  private GameObject fakeParentDrive;

  void Awake ()
  {
    angles = transform.eulerAngles;
    // The configured minimum is halved once per instance, so 1 becomes 0.5.
    scrollMinDistance /= 2f;
    player = Rewired.ReInput.players.GetPlayer (0);
  }

  public override void OnActivateCamera ()
  {
    base.OnActivateCamera ();
    GetComponent<Camera> ().nearClipPlane = 1.2f;
    GetComponent<Camera> ().farClipPlane = 1000f;
    if (PlayerController.currentControllableVehicle != null)
    {
      // x is the yaw offset that calcRotation adds to lastRot. Resetting it makes the view face
      // along the player's heading.
      x = 0f; 
    }
  }

  void Start () 
  {
    if (GameController.instance.settingValues != null
      && GameController.instance.settingValues.ContainsKey("fov")
      && GameController.instance.settingValues["fov"].floatValue.HasValue
      && GetComponent<Camera> () != null)
    {
      GetComponent<Camera>().fieldOfView = GameController.instance.settingValues["fov"].GetFloat();
    }
    GetComponent<Camera> ().farClipPlane = 1000f;
    newTargetPosition = target.position;
    fakeCameraPosition = new GameObject ();
    fakeCameraPosition.transform.position = transform.position;
    fakeCameraPosition.transform.rotation = transform.rotation;
    // The helper is a sibling of the camera and copies the camera's pose each Update for the
    // obstacle ray direction.
    fakeCameraPosition.transform.parent = transform.parent;
    x = angles.y;
    y = angles.x;

    if (operateContainer != null)
    {
      operateContainerStartPosition = operateContainer.transform.localPosition;
    }
    // With no driveContainer assigned, the camera's own parent is used.
    if (driveContainer == null)
    {
      driveContainer = transform.parent.gameObject;
    }
    if (driveContainer != null)
    {
      driveContainerStartPosition = driveContainer.transform.localPosition;
    }

    // Each fake parent keeps the container's original place and pose in the hierarchy. Each
    // container is then detached so it can lag behind the vehicle.
    if (operateContainer != null)
    {
      fakeParentOperate = new GameObject ();
      fakeParentOperate.transform.position = operateContainer.transform.position;
      fakeParentOperate.transform.rotation = operateContainer.transform.rotation;
      fakeParentOperate.transform.parent = operateContainer.transform.parent;
      operateContainer.transform.parent = null;
    }

    fakeParentDrive = new GameObject ();
    fakeParentDrive.transform.position = driveContainer.transform.position;
    fakeParentDrive.transform.rotation = driveContainer.transform.rotation;
    fakeParentDrive.transform.parent = driveContainer.transform.parent;
    driveContainer.transform.parent = null;

    // The ellipse axes scale with the new distance. From 10 to 7 the ratio is 10/7, so a = 10
    // becomes 7.
    float curDistance = distance;
    distance = 7f;
    float ratio = curDistance / distance;
    a = a / ratio;
    b = b / ratio;

    if(GetComponent<Rigidbody>())
      GetComponent<Rigidbody>().freezeRotation = true;    
    orbit ();
    scroll ();
  }

  Vector3 driveSmoothSpeed;
  Vector3 operateSmoothSpeed;

  void FixedUpdate ()
  { 
    if(!camera.enabled)
      return;

    // Unwraps the smoothed heading so it never turns the long way round. If the player yaw jumps
    // from 350 to 10, the difference is -340, so lastRot becomes -10 and SmoothDamp moves only 20
    // degrees.
    if(PlayerController.instance.GetPlayerRotationEuler().y - lastRot < -260f)
      lastRot -= 360f;

    if(PlayerController.instance.GetPlayerRotationEuler().y - lastRot > 260f)
      lastRot += 360f;

    lastRot = Mathf.SmoothDamp(lastRot, PlayerController.instance.GetPlayerRotationEuler().y, ref velOut, 0.1f);

    // After fakeParentDrive is destroyed it compares equal to null, and the detached containers,
    // which nothing else parents, are destroyed too.
    if (fakeParentDrive == null)
    {
      if (operateContainer != null)
      {
        Destroy (operateContainer);
      }
      if (driveContainer != null)
      {
        Destroy (driveContainer);
      }
    }
    else
    {
      if (operateContainer != null)
      {
        // The operate container lags with a 0.2 s smoothing time and the drive container with 0.02
        // s.
        operateContainer.transform.position = Vector3.SmoothDamp (operateContainer.transform.position, fakeParentOperate.transform.position, ref operateSmoothSpeed, 0.2f);
      }

      if (driveContainer != null)
      {
        driveContainer.transform.position = Vector3.SmoothDamp (driveContainer.transform.position, fakeParentDrive.transform.position, ref driveSmoothSpeed, 0.02f);
      }
    }
  }

  private float idleTime = 0f;
  void OnEnable ()
  {
  } 
  private Vector3 offset;
  void Update ()
  {
    if(!camera.enabled)
      return;
    // In debug builds, Delete, PageDown, Home and End nudge the position offset, and keypad minus
    // and plus widen or narrow the field of view by 1.
    if(GameController.instance.isDebug)
    {
      if(Input.GetKey(KeyCode.Delete))
      {
        offset += new Vector3(-1 * moveOffsetSpeed, 0 , 0);
      }
      if(Input.GetKey(KeyCode.PageDown))
      {
        offset += new Vector3(1 * moveOffsetSpeed, 0 , 0);
      }
      if(Input.GetKey(KeyCode.Home))
      {
        offset += new Vector3(0, 0 , 1 * moveOffsetSpeed);
      }
      if(Input.GetKey(KeyCode.End))
      {
        offset += new Vector3(0, 0 , -1 * moveOffsetSpeed);
      }

      if(Input.GetKeyUp(KeyCode.KeypadMinus))
      {
        GetComponent<Camera> ().fieldOfView += 1f;
      }
      if(Input.GetKeyUp(KeyCode.KeypadPlus))
      {
        GetComponent<Camera> ().fieldOfView -= 1f;
      }
    }

    Vector2 pos = Vector2.zero;
    // The shake value is a sine at shakeCyclesPerSecond that fades linearly with the remaining
    // time. With duration 1 and 0.75 s remaining, elapsed is 0.25, sin(1.5π) = -1 and the factor
    // is 0.75, giving -0.75 times direction and intensity.
    if(shakeTimeRemaining != null)
    {
      pos = currentShakeDirection;
      float elapsedTime = shakeDuration - shakeTimeRemaining.Value;  
      float newValue = Mathf.Sin(elapsedTime * shakeCyclesPerSecond * Mathf.PI*2);
      newValue = newValue*(shakeTimeRemaining.Value/shakeDuration);
      pos = pos * newValue  * shakeIntensity;
           
      shakeTimeRemaining -= Time.deltaTime;
      if(shakeTimeRemaining < 0)
      {
        shakeTimeRemaining = null;
      }
    }

    // The camera is re-parented every frame, so switching modes moves it between containers at
    // once.
    if (PlayerController.currentControllableVehicle.mode == PartControl.ControlModes.Drive
      && driveContainer != null)
    {
      transform.parent = driveContainer.transform;
    }
    if (PlayerController.currentControllableVehicle.mode == PartControl.ControlModes.Operate
      && operateContainer != null)
    {
      transform.parent = operateContainer.transform;
    }

    if (automaticParentTarget)
    {
      target = transform.parent;
    }

    // Orbiting runs only while the configured mouse button is held, or every frame when the button
    // is NONE.
    if (mouseButtonOrbit == MOUSE_BUTTON.NONE || (mouseButtonOrbit == MOUSE_BUTTON.MOUSE_LEFT && Input.GetMouseButton(0)) || (mouseButtonOrbit == MOUSE_BUTTON.MOUSE_RIGHT && Input.GetMouseButton(1)) || (mouseButtonOrbit == MOUSE_BUTTON.MOUSE_CENTER && Input.GetMouseButton(2)))
    {
      orbit ();
    }

    if (isPanning)
    {
      panning ();
    }
  
    if (isScrolling)
      scroll ();

    fakeCameraPosition.transform.position = transform.position;
    fakeCameraPosition.transform.rotation = transform.rotation;

    // Hits on layers 12 and 14 and on "Player Sensor" colliders are ignored. Distance only shrinks
    // here and grows back only when calcDistance runs inside orbit.
    Ray ray = new Ray(target.transform.position, (fakeCameraPosition.transform.position - target.transform.position).normalized);
    RaycastHit[] hits = Physics.RaycastAll(ray, distance);

    foreach (RaycastHit hit in hits)
    {
      if(hit.transform.gameObject.layer != 12
      && hit.transform.gameObject.layer != 14
      && hit.collider.gameObject.name != "Player Sensor")
      {
        distance = Mathf.Min (distance, Mathf.Abs ((target.transform.position - hit.point).magnitude));
      }
    }
    // Places the camera behind its local rotation at 0.2 less than the distance, plus the debug
    // offset.
    transform.localPosition = transform.localRotation * new Vector3 (0f, 0f, -distance + 0.2f) + offset;
  }

  /// <summary>
  /// Does nothing outside the Playing state. Input above 0.1 pushes idleTime one second ahead, and
  /// paused or Done states zero the input. Both axes end up taken from MouseLook, and each frame's
  /// input is scaled by speed times 0.02 before being added to the angles.
  /// </summary>
  void orbit ()
  {
    if (GameStatesController.state != GameStatesController.States.Playing)
    {
      return;
    }
    float horizontalAxis = Input.GetAxis("Mouse X");
    horizontalAxis += player.GetAxis("Look Horizontal");
    horizontalAxis *= cameraSpeed * GameController.instance.settingValues["camSpeedVehicle"].GetFloat() * 2;

    Vector2 mouseAxis = MouseLook (GameController.instance.settingValues["camSpeedVehicle"].GetFloat() * 0.25f * cameraSpeed);
    horizontalAxis = mouseAxis.x;

    float invertYAxis = 1f;
    if (GameController.instance.settingValues["gameReverseYVehicle"].GetBool())
    {
      invertYAxis = -1f;
    }

    float verticalAxis = Input.GetAxis("Mouse Y");
    verticalAxis += player.GetAxis ("Look Vertical");
    verticalAxis *= invertYAxis;
    verticalAxis *= cameraSpeed * GameController.instance.settingValues["camSpeedVehicle"].GetFloat () * 2;  

    verticalAxis = MouseLook (GameController.instance.settingValues["camSpeedVehicle"].GetFloat() * 0.25f * cameraSpeed).y;
    verticalAxis *= -invertYAxis;

    if (Mathf.Abs (horizontalAxis) > 0.1f || Mathf.Abs (verticalAxis) > 0.1f)
    {
      idleTime = Time.time + 1f;
    }
    if (GameStatesController.isPaused || GameStatesController.state == GameStatesController.States.Done)
    {
      horizontalAxis = 0f;
      verticalAxis = 0f;
    }

    if (target)
    {
      x += horizontalAxis * xSpeed * 0.02f;
      y -= verticalAxis * ySpeed * 0.02f;

      // The pitch is kept between yMinLimit and yMaxLimit, by default -20 and 80 degrees.
      y = clampAngle(y, yMinLimit, yMaxLimit);

      calcRotation (x, y);
      calcDistance ();
    }
  }

  /// <summary>
  /// Moves the target a fraction of the way toward newTargetPosition each frame, so it eases in.
  /// </summary>
  void panning ()
  {
    if (mouseButtonPan == MOUSE_BUTTON.NONE || (mouseButtonPan == MOUSE_BUTTON.MOUSE_LEFT && Input.GetMouseButton (0)) || (mouseButtonPan == MOUSE_BUTTON.MOUSE_RIGHT && Input.GetMouseButton (1)) || (mouseButtonPan == MOUSE_BUTTON.MOUSE_CENTER && Input.GetMouseButton (2)))
    {
      snap ();
    }

    target.position = Vector3.Lerp (target.position, newTargetPosition, Time.deltaTime * panningSpeed);

  }

  void snap ()
  { }

  /// <summary>
  /// Yaw is the orbit offset plus the smoothed player heading, with no roll.
  /// </summary>
  void calcRotation (float angX, float angY)
  {
    Quaternion rotation = Quaternion.Euler (angY, angX + lastRot, 0);
    transform.rotation = rotation;
  }

  float lastRot = 0f;
  float velOut;

  /// <summary>
  /// Polar radius of an ellipse: r = ab / sqrt(a² sin²θ + b² cos²θ), where θ is the angle between
  /// the camera offset and the target's forward. With a = 10 and b = 5, θ = 0 gives 10 and θ = 90
  /// gives 5.
  /// </summary>
  void calcDistance ()
  {
    Vector3 targetDir = transform.position - target.position;
    float angle = Vector3.Angle (targetDir, target.forward);
    float numerator = Mathf.Pow (a, 2) * Mathf.Pow (b, 2);
    float denominator = (Mathf.Pow (a, 2) * Mathf.Pow (Mathf.Sin (angle * Mathf.Deg2Rad), 2)) + (Mathf.Pow (b, 2) * Mathf.Pow (Mathf.Cos (angle * Mathf.Deg2Rad), 2));
    distance = Mathf.Sqrt (numerator / denominator);
  }

  /// <summary>
  /// Wheel up moves closer and wheel down moves away, clamped to the limits, and a and b are scaled
  /// by the same ratio. From distance 4 with wheel 0.1 and scrollSpeed 10, distance becomes 3, the
  /// ratio is 4/3 and a = 10 becomes 7.5.
  /// </summary>
  void scroll ()
  {
    if (GameStatesController.isPaused || GameStatesController.state == GameStatesController.States.Done)
    {
      return;
    }
    if (Input.GetAxis ("Mouse ScrollWheel") > 0 && distance >= scrollMinDistance)
    {
      float preDistance = distance;
      distance += -Input.GetAxis ("Mouse ScrollWheel") * scrollSpeed;
      if (distance < scrollMinDistance)
      {
        distance = scrollMinDistance;
      }
      float ratio = preDistance / distance;
      a = a / ratio;
      b = b / ratio;
    }

    if (Input.GetAxis ("Mouse ScrollWheel") < 0 && distance <= scrollMaxDistance)
    {
      float preDistance = distance;
      distance += -Input.GetAxis ("Mouse ScrollWheel") * scrollSpeed;
      if (distance > scrollMaxDistance)
      {
        distance = scrollMaxDistance;
      }
      float ratio = preDistance / distance;
      a = a / ratio;
      b = b / ratio;
    }
  }

  /// <summary>
  /// Wraps the angle once if it lies beyond ±360, then clamps it, so 370 becomes 10.
  /// </summary>
  float clampAngle (float angle, float min, float max)
  {
    if (angle < -360)
    {
      angle += 360;
    }
    if (angle > 360)
    {
      angle -= 360;
    }
    return Mathf.Clamp (angle, min, max);
  }

  /// <summary>
  /// Restores the yaw and pitch saved in Awake, then reapplies orbit and scroll.
  /// </summary>
  public void init ()
  {
    x = angles.y;
    y = angles.x;
    orbit ();
    scroll ();
  }

  public void setTargetPosition (Vector3 targetPos)
  {
    newTargetPosition = targetPos;
  }
}
