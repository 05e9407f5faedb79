/*
 * Turns nearby noises into a police alarm. Start registers the detector with the player
 * controller. RaportSound raises the wanted level to at least 2 and starts the siren for any sound
 * within maxDistance, and Update silences the siren once the level falls below 2.
 */
using UnityEngine;

public class SoundDetector : MonoBehaviour
{
	public GameObject diod;

	public HouseController parentHouse;

	public AudioSourceController alarmSound;

	public bool isOn = true;

	public bool alarmed;

	public float maxDistance = 10f;

	private void Start()
	{
		PlayerController.instance.soundDetectors.Add(this);
		alarmSound = GetComponent<AudioSourceController>();
	}

	private void Update()
	{
		if (alarmed && !(PlayerController.instance.isPoliceStars >= 2))
		{
			alarmed = false;
			alarmSound.isSourceEnabled = false;
		}
	}

	public void RaportSound(Vector3 soundPosition, float soundStrength)
	{
		if (Mathf.Abs((base.transform.position - soundPosition).magnitude) < maxDistance)
		{
			PlayerController.instance.CallPolice();
			PlayerController.instance.lastSeenPosition = soundPosition;
			if (PlayerController.instance.isPoliceStars < 2)
			{
				PlayerController.instance.isPoliceStars = 2;
			}
			alarmSound.isSourceEnabled = true;
			alarmed = true;
		}
	}
}
