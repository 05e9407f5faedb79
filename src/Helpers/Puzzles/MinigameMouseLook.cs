/*
 * Minigame camera. Each frame, unless the parent minigame is disabled or the game is paused, it
 * rotates the transform according to axes. It then smoothly moves the camera object toward
 * positionToGo, which ESC resets to startPosition. Start falls back to its own Camera, applies the
 * fov setting, records the original rotation and hides turnOffObject.
 */
using UnityEngine;

public class MinigameMouseLook : VehicleCamera
{
	public enum RotationAxes
	{
		MouseXAndY,
		MouseX,
		MouseY
	}

	[SerializeField]
	private GameObject turnOffObject;

	public RotationAxes axes;

	private float sensitivityX = 5f;

	private float sensitivityY = 5f;

	private float minimumX = -180f;

	private float maximumX = 180f;

	public float minimumY = -60f;

	public float maximumY = 60f;

	private float rotationX;

	private float rotationY;

	private Quaternion originalRotation;

	[SerializeField]
	private HighlightedObject currentHighlightedObject;

	[SerializeField]
	private GameObject camera;

	public Vector3 positionToGo;

	private Vector3 velocity = Vector3.zero;

	private float smoothTime = 0.3f;

	public bool canStrafe;

	public MiniGameController parentMinigameController;

	public Vector3 startPosition;

	public Vector3 startRight;

	private void Update()
	{
		if (parentMinigameController != null && parentMinigameController.currentState == MiniGameController.State.disabled)
		{
			return;
		}
		if (GameStatesController.isPaused)
		{
			return;
		}
		if (GameController.player.GetButtonDown("FunctionESC"))
		{
			positionToGo = startPosition;
		}
		if (axes == RotationAxes.MouseXAndY)
		{
			// Yaw adds the MouseLook x to the current euler y without a clamp. Pitch is
			// accumulated in rotationY, doubled, optionally inverted and clamped to
			// minimumY..maximumY.
			float yaw = transform.localEulerAngles.y + MouseLook(GameController.instance.settingValues["camSpeed"].GetFloat() * 1f).x;
			float invertY = 1f;
			if (GameController.instance.settingValues["gameReverseYVehicle"].GetBool())
			{
				// With inversion, a MouseLook y of 1.5 adds -3 to rotationY.
				invertY = -1f;
			}
			float pitchDelta = MouseLook(GameController.instance.settingValues["camSpeed"].GetFloat() * 1f).y * 2f * invertY;
			rotationY += pitchDelta;
			rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
			transform.localEulerAngles = new Vector3(rotationY, yaw, 0f);
		}
		else if (axes == RotationAxes.MouseX)
		{
			// Raw Mouse X times 5, applied relative to originalRotation rather than accumulated on
			// the current rotation.
			rotationX += Input.GetAxis("Mouse X") * sensitivityX;
			rotationX = ClampAngle(rotationX, minimumX, maximumX);
			Quaternion xRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
			transform.localRotation = originalRotation * xRotation;
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = ClampAngle(rotationY, minimumY, maximumY);
			Quaternion yRotation = Quaternion.AngleAxis(-rotationY, Vector3.right);
			transform.localRotation = originalRotation * yRotation;
		}
		if (canStrafe)
		{
			// Strafing shifts the target's local z by horizontal input times 0.1, e.g. full input
			// gives +0.1; SmoothDamp eases toward it over about 0.3 s.
			camera.transform.localPosition = Vector3.SmoothDamp(camera.transform.localPosition, positionToGo + new Vector3(0f, 0f, GameController.player.GetAxisRaw("Move Horizontal") * 0.1f), ref velocity, smoothTime);
		}
		else
		{
			camera.transform.localPosition = Vector3.SmoothDamp(camera.transform.localPosition, positionToGo, ref velocity, smoothTime);
		}
	}

	private void Start()
	{
		if (camera == null)
		{
			// Without an assigned camera, the object must carry its own Camera component.
			camera = GetComponent<Camera>().gameObject;
		}
		// The fov is applied only when the setting exists, has a value and a Camera is present.
		if (GameController.instance.settingValues != null && GameController.instance.settingValues.ContainsKey("fov") && GameController.instance.settingValues["fov"].floatValue.HasValue && GetComponent<Camera>() != null)
		{
			GetComponent<Camera>().fieldOfView = GameController.instance.settingValues["fov"].GetFloat();
		}
		originalRotation = transform.localRotation;
		if (turnOffObject)
		{
			turnOffObject.SetActive(false);
		}
	}

	/// <summary>
	/// Wraps by 360 only once, then clamps; e.g. 370 in -180..180 gives 10, and -400 gives -40.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}
}
