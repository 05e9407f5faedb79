/*
 * Orbits the transform around target with the Left, Right, Up and Down buttons, in LateUpdate. The
 * angles start from the current rotation, and any Rigidbody on the object has its rotation frozen.
 */
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour
{
	public Transform target;

	public bool canControl = true;

	public float distance = 5f;

	public float xSpeed = 120f;

	public float ySpeed = 120f;

	public float yMinLimit = -20f;

	public float yMaxLimit = 80f;

	public float distanceMin = 0.5f;

	public float distanceMax = 15f;

	private Rigidbody rigidbody;

	private float x;

	private float y;

	private void Start()
	{
		Vector3 eulerAngles = transform.eulerAngles;
		x = eulerAngles.y;
		y = eulerAngles.x;
		rigidbody = GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			rigidbody.freezeRotation = true;
		}
	}

	private void LateUpdate()
	{
		if (target && canControl)
		{
			if (GameController.player.GetButton("Left"))
			{
				// Turn rate scales with distance: xSpeed 120 at distance 5 gives 600 degrees per
				// second.
				x += xSpeed * distance * Time.deltaTime;
			}
			if (GameController.player.GetButton("Right"))
			{
				x -= xSpeed * distance * Time.deltaTime;
			}
			if (GameController.player.GetButton("Down"))
			{
				y -= ySpeed * distance * Time.deltaTime;
			}
			if (GameController.player.GetButton("Up"))
			{
				y += ySpeed * distance * Time.deltaTime;
			}
			// Only the pitch is clamped, -20..80 by default; yaw keeps growing.
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			Quaternion rotation = Quaternion.Euler(y, x, 0f);
			Vector3 offset = new Vector3(0f, 0f, -distance);
			// Places the camera distance units behind the target along the rotated forward; with
			// no rotation and distance 5 it sits at target minus 5 on z.
			Vector3 position = rotation * offset + target.position;
			transform.rotation = rotation;
			transform.position = position;
		}
	}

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
