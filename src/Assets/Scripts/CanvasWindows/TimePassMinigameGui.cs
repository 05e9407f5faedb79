/*
 * Lets the player choose an hour with Left and Right, wrapping from 0 to 23, then sleep until it
 * arrives. Sleeping runs the game at five times speed with a large sky time compression until
 * WeatherController.hours equals the chosen hour, then restores normal speed and zeroes the
 * minutes. The sleeping flag blocks the hour buttons and a second sleep. Disabling the panel
 * restores time settings, refreshes follow-player reflection probes and saves. The static
 * converters format hours for other HUDs as well.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TimePassMinigameGui : MonoBehaviour
{
	public int hourArrivalTime = 11;
	private bool sleeping;

	public Text hourText;
	public Text minutesText;
	private bool today = true;

	void OnEnable()
	{
		// Each time the panel opens, the chosen hour starts at the current hour.
		hourArrivalTime = WeatherController.hours;
		hourText.text = AmPmConverterHour (hourArrivalTime);
		minutesText.text = "00" + AmPmConverterHourName (hourArrivalTime);
	}

	void OnDisable()
	{
		Time.timeScale = 1;
		// Both the controller instance and its tenkoku reference are checked, so disabling also
		// works when weather objects are absent.
		if (WeatherController.instance != null)
		{
			if (WeatherController.instance.tenkoku != null)
			{
				WeatherController.instance.tenkoku.timeCompression = WeatherController.instance.timeCompression;
			}
		}
        ReflectionProbeUpdate[] probes = FindObjectsOfType<ReflectionProbeUpdate>();
        foreach (ReflectionProbeUpdate probe in probes)
        {
            if (probe.followPlayer)
            {
                probe.ForceRefreshNow();
            }
        }
        SaveController.Save();
	}

	public void ExitMinigameButton()
	{
		MinigamesContainer.instance.ExitMinigame();
	}

	void UpdateTime()
	{
		if (WeatherController.hours > hourArrivalTime)
		{
			WeatherController.turnDay++;
		}
		WeatherController.hours = hourArrivalTime;
		WeatherController.instance.tenkoku.currentHour = hourArrivalTime;
	}

	public void SleepButton()
	{
		if (sleeping)
		{
			return;
		}

		// An hour earlier than the current one means waking the next day. In the "house" scene,
		// every location's alert then drops by 0.03, floored at 0.
		if (hourArrivalTime < WeatherController.hours)
		{
			today = false;
			if (SceneManager.GetActiveScene().name == "house")
			{
				foreach (HouseLocationAsset locationAsset in GameController.instance.housesLocationAssets)
				{
					locationAsset.alertPercent -= 0.03f;
					if (locationAsset.alertPercent < 0)
					{
						locationAsset.alertPercent = 0;
					}
				}
			}
		}
		else
		{
			today = true;
		}
		sleeping = true;
		// Choosing the current hour ends the sleep on the next Update, since the arrival check
		// tests only equality.
		Time.timeScale = 5;
        WeatherController.minutes = 0;
		WeatherController.instance.tenkoku.timeCompression = 3000;

		// Sleeping counts as finishing either sleep story when it is the current story.
		if (GameController.instance.currentStory == GameController.instance.sleepStoryAsset)
		{
			GameController.instance.RaportStoryDone(GameController.instance.sleepStoryAsset);
		}
		if (GameController.instance.currentStory == GameController.instance.sleepStoryAsset2)
		{
			GameController.instance.RaportStoryDone(GameController.instance.sleepStoryAsset2);
		}
	}

	void ZeroTheMinutesHack()
	{
		WeatherController.instance.tenkoku.currentMinute = 0;
	}

	void Update()
	{
		if (sleeping)
		{
			// On arrival, normal speed and compression are restored, and the minute is cleared
			// again 0.2 seconds later through the invoked method.
			if (hourArrivalTime == WeatherController.hours)
			{
				sleeping = false;
				Time.timeScale = 1;
				WeatherController.instance.tenkoku.currentMinute = 0;
				WeatherController.minutes = 0;
				WeatherController.instance.tenkoku.useMinute = 0;
				WeatherController.instance.tenkoku.timeCompression = 
					WeatherController.instance.timeCompression;
				Invoke("ZeroTheMinutesHack", 0.2f);
			}
		}
		else
		{
			if (GameController.player.GetButtonDown("Left"))
			{
				MinusOne();
			}
			if (GameController.player.GetButtonDown("Right"))
			{
				PlusOne();
			}
			if (GameController.player.GetButtonUp("SpecialFunction"))
			{
				SleepButton();
			}
			if (GameController.player.GetButtonUp("FunctionC"))
			{
				ExitMinigameButton();
			}
		}

	}

	public void PlusOne()
	{
		if (sleeping)
		{
			return;
		}
		SetHour(1);
		hourText.text = AmPmConverterHour (hourArrivalTime);
		minutesText.text = "00" + AmPmConverterHourName (hourArrivalTime);
	}

	public void MinusOne()
	{
		if (sleeping)
		{
			return;
		}
		SetHour(-1);
		hourText.text = AmPmConverterHour (hourArrivalTime);
		minutesText.text = "00" + AmPmConverterHourName (hourArrivalTime);
	}

	/// <summary>
	/// Twelve-hour output pads single digits: 0 gives "12", 9 gives "09", 12 gives "12" and 15
	/// gives "03". On a 24-hour clock it returns the number unpadded, e.g. "9".
	/// </summary>
	public static string AmPmConverterHour(int hour24Clock)
	{
		if (GameController.is24Clock)
		{
			return hour24Clock + "";
		}
		if (hour24Clock == 0)
		{
			return "12";
		}
		if (hour24Clock < 12)
		{
			if (hour24Clock < 10)
			{
				return "0"+hour24Clock+"";
			}
			return hour24Clock + "";
		}
		if (hour24Clock == 12)
		{
			return hour24Clock + "";
		}
		if (hour24Clock-12 < 10)
		{
			return "0"+(hour24Clock-12)+"";
		}
		return (hour24Clock - 12)+"";
	}

	/// <summary>
	/// Hours 0 to 11 are am and 12 to 23 are pm, with an empty suffix on a 24-hour clock.
	/// </summary>
	public static string AmPmConverterHourName(int hour24Clock)
	{
		if (GameController.is24Clock)
		{
			return string.Empty;
		}
		if (hour24Clock == 0)
		{
			return "am";
		}
		if (hour24Clock < 12)
		{
			return "am";
		}
		if (hour24Clock == 12)
		{
			return "pm";
		}
		return "pm";
	}

	/// <summary>
	/// The wrap handles only steps of one: 24 becomes 0 and -1 becomes 23.
	/// </summary>
	void SetHour(int hourToSet)
	{
		hourArrivalTime += hourToSet;
		if (hourArrivalTime == 24)
		{
			hourArrivalTime = 0;
		}
		if (hourArrivalTime == -1)
		{
			hourArrivalTime = 23;
		}
	}
}
