/*
 * Each frame shows the clock as the converted hour, a colon, minutes padded to two digits and an
 * am/pm suffix (empty on a 24-hour clock), e.g. 14:05 becomes "02:05pm".
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeHud : MonoBehaviour
{
	public Text timeText;
	public Image icon;

    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update()
	{
		string timeStringHours = WeatherController.hours + string.Empty;
		if (WeatherController.hours < 10)
		{
			timeStringHours = "0"+timeStringHours;
		}

		string timeStringMinutes = WeatherController.minutes+string.Empty;

		if (WeatherController.minutes < 10)
		{
			timeStringMinutes = "0"+timeStringMinutes;
		}
		timeText.text = TimePassMinigameGui.AmPmConverterHour(WeatherController.hours)
            + ":" + timeStringMinutes + TimePassMinigameGui.AmPmConverterHourName(WeatherController.hours);
	}
}
