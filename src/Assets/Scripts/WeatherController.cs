/*
 * Keeps the static hours and minutes in step with Tenkoku. Start pushes the stored time and
 * timeCompression into Tenkoku, and Update reads the time back each frame.
 */
using Tenkoku.Core;
using UnityEngine;

public class WeatherController : MonoBehaviour
{
	public static int hours = 12;
	public static int minutes;
	public static int days = 1;
	public static int turnDay;

	public TenkokuModule tenkoku;
	public float timeCompression = 60f;
	public int dayHourStart = 6;
	public int dayHourEnd = 20;
	public float insideTimeForWindows;

	private static WeatherController _instance;

	public static WeatherController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<WeatherController>();
			}
			return _instance;
		}
	}

	void Start()
	{
		tenkoku.currentHour = hours;
		tenkoku.currentMinute = minutes;
		tenkoku.timeCompression = timeCompression;
	}

	void Update()
	{
		// An hour lower than last frame's means midnight has passed, for example 23 to 0, so days
		// and turnDay go up.
		if (tenkoku.currentHour < hours)
		{
			days++;
			turnDay++;
		}
		hours = tenkoku.currentHour;
		minutes = tenkoku.currentMinute;
	}
}
