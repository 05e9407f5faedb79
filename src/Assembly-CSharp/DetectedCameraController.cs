/*
 * Shows a camera from the viewpoint of a given object for three seconds: SetTarget parents the
 * camera to it with zero local offset and enables it, and Update later disables and unparents it.
 * The instance is found lazily.
 */
using UnityEngine;

public class DetectedCameraController : MonoBehaviour
{
	public Camera cameraObject;

	private static DetectedCameraController _instance;

	private GameObject target;

	private float disableTime;

	public static DetectedCameraController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType<DetectedCameraController>();
			}
			return _instance;
		}
	}

	public void SetTarget(GameObject nTarget)
	{
		cameraObject.transform.parent = nTarget.transform;
		cameraObject.transform.localPosition = Vector3.zero;
		cameraObject.transform.localEulerAngles = Vector3.zero;
		cameraObject.enabled = true;
		// Calling again before expiry moves the camera and restarts the three seconds.
		disableTime = Time.time + 3f;
	}

	private void Update()
	{
		if (disableTime < Time.time && cameraObject.enabled)
		{
			cameraObject.enabled = false;
			cameraObject.transform.parent = null;
		}
	}
}
