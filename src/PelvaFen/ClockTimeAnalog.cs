/*
 * Turns a clock hand every frame from WeatherController time. Hours fold to 0–11 at 30 degrees
 * each and minutes turn 6 degrees each; the rotation is about X, or about Z with X fixed at -180.
 * Example: 15:20 gives hours 3, so the hour hand is at 90 and the minute hand at 120. The hour
 * hand jumps once per hour. If both flags are set, the minute angle wins because it is written
 * last.
 */
using UnityEngine;


public class ClockTimeAnalog : MonoBehaviour
{
    public bool isHour;
    public bool isMinutes;

    public bool xAxis;

    float hoursEuler;
    float minutesEuler;

    int hours;
    void Update()
    {
        hours = WeatherController.hours;
        if (hours > 11)
        {
            hours = hours - 12;
        }

        hoursEuler = hours * 30;

        minutesEuler = WeatherController.minutes * 6;

        if(xAxis)
        {
            if (isHour)
            {
                transform.eulerAngles = new Vector3(-hoursEuler,0, 0);
            }

            if (isMinutes)
            {
                transform.eulerAngles = new Vector3(-minutesEuler, 0,0);
            }
        }
        else
        {
            if (isHour)
            {
                transform.eulerAngles = new Vector3(-180, 0, -hoursEuler);
            }

            if (isMinutes)
            {
                transform.eulerAngles = new Vector3(-180, 0, -minutesEuler);
            }
        }
    }
}
