/*
 * A trigger that ends a fading pursuit: while the wanted level is exactly 1, a police car inside
 * it clears the level and returns to its start.
 */
using UnityEngine;

public class LastWaypoint : MonoBehaviour
{
	private void OnTriggerStay(Collider other)
	{
		if (PlayerController.instance.isPoliceStars == 1 && other.attachedRigidbody != null && other.attachedRigidbody.GetComponent<PoliceCarController>())
		{
			PlayerController.instance.isPoliceStars = 0;
			PlayerController.instance.isPoliceIncoming = false;
			other.attachedRigidbody.GetComponent<PoliceCarController>().ResetToStart();
		}
	}
}
