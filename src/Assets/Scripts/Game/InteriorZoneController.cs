/*
 * A trigger that sets static flags. While the player stays inside, it keeps WeatherController's
 * insideTimeForWindows one second ahead, and leaving clears the player flag. Police inside set
 * policeIsInside.
 */
using UnityEngine;

public class InteriorZoneController : MonoBehaviour
{
	public static bool isInsideWeatherChange;
	public static bool policeIsInside;

	void OnTriggerStay(Collider other)
	{
		if (other.GetComponent<vp_FPController>() != null)
		{
			isInsideWeatherChange = true;
			WeatherController.instance.insideTimeForWindows = Time.time + 1f;
		}
		if (other.GetComponent<HumanAIObject>() != null && other.GetComponent<HumanAIObject>().isPolice)
		{
			policeIsInside = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<vp_FPController>() != null)
		{
			isInsideWeatherChange = false;
		}
	}
}
