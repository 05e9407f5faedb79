/*
 * Moves this object toward a point height units above the player's last seen position at speed
 * units per second while the player has 3 or more police stars. Below that it deactivates itself,
 * which also stops its own Update.
 */
using UnityEngine;

public class HelicopterController : MonoBehaviour
{
	public float height = 40f;
	public float speed = 20f;

	private void Update()
	{
		if (PlayerController.instance.isPoliceStars < 3)
		{
			base.gameObject.SetActive(false);
			return;
		}
		base.transform.position = Vector3.MoveTowards(base.transform.position, PlayerController.instance.lastSeenPosition + Vector3.up * height, speed * Time.deltaTime);
	}
}
