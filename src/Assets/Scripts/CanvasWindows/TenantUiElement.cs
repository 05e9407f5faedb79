/*
 * Draws one tenant's 24-hour routine as coloured timeline segments, labels the hour markers with
 * the location for each hour, and periodically shows where the tenant is now. Initialize must run
 * first, because Update reads routineAsset and houseAsset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TenantUiElement : MonoBehaviour
{
    public HumanRoutineAsset routineAsset;
	public HouseAsset houseAsset;
    public Text currentWaypointText;
    public GameObject timelineSpot;
    public GameObject timelinePrefab;
    public GameObject hourMarker;
    public float size = 1;

    private float nextUpdate;

    //waypoint, time
    private string[] hourLocation = new string[24];

    public void Initialize(HumanRoutineAsset newRoutine, HouseAsset house)
    {
        routineAsset = newRoutine;
		houseAsset = house;

        // For each hour, only the first routine covering it creates a segment. Ranges include the
        // start and exclude the end, and wrap when start is greater than end, so 22 to 6 covers
        // 22, 23 and 0 to 5. An hour that no routine covers gets no segment and its hourLocation
        // entry stays null.
        for (int j = 0; j < 24; j++)
        {
            foreach (HumanRoutineAsset.RoutineElement routine in routineAsset.routines)
            {
                if ((routine.hourStart < routine.hourEnd && routine.hourStart <= j && routine.hourEnd > j) ||
                    routine.hourStart > routine.hourEnd && ((j >= routine.hourStart || j < routine.hourEnd)))
                {
                    GameObject newTimeFrame = Instantiate(
                        timelinePrefab, 
                        timelineSpot.transform.position, 
                        timelineSpot.transform.rotation, 
                        timelineSpot.transform);
					
						// A known hour is coloured blue for "Outside" and red for any other
						// waypoint, using ngPlusWaypointName in New Game Plus. An unknown hour is
						// a half-transparent grey labelled Unknown.
						if (houseAsset.IsTimeSectionKnown(j))
						{
							if (GameController.isNewGamePlus)
							{
								
								if (routine.ngPlusWaypointName == "Outside")
								{
									hourLocation[j] = routine.ngPlusWaypointName;
									newTimeFrame.GetComponent<Image>().color = new Color(0.33f, 0.8f, 1.0f);					
								}
								else
								{
									hourLocation[j] = routine.ngPlusWaypointName;
									newTimeFrame.GetComponent<Image>().color = new Color(0.9f, 0.2f, 0.3f);					
								}

							}
							else
							{
                               
								if (routine.waypointName == "Outside")
								{
									hourLocation[j] = routine.waypointName;
									newTimeFrame.GetComponent<Image>().color = new Color(0.33f, 0.8f, 1.0f);					
								}
								else
								{
									hourLocation[j] = routine.waypointName;
									newTimeFrame.GetComponent<Image>().color = new Color(0.9f, 0.2f, 0.3f);					
								}
							}
						}
						else
						{
							hourLocation[j] = "Unknown";
							newTimeFrame.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						}
                    break;
                }
            }
        }


        // Markers are labelled in child order, with index ii standing for the hour, so there must
        // be at most 24 of them. Labels read 0 as 12am, 12 as 12pm and 13 as 1pm, or the plain
        // index on a 24-hour clock.
        CursorOverPreviewImage[] hourMarkers = GetComponentsInChildren<CursorOverPreviewImage>();
        int ii = 0;
        foreach(CursorOverPreviewImage marker in hourMarkers)
        {
            string am = "am";
            int hour = ii == 0 ? 12 : ii;
            if (ii > 12)
            {
                hour = ii - 12;
                am = "pm";
            }
            if (ii == 12)
            {
                am = "pm";
            }
            if (GameController.is24Clock)
            {
                am = string.Empty;
                hour = ii;
            }

            marker.GetComponentInChildren<Text>(true).text = hour + am + " - " + 
                TranslationController.instance.GetWaypointTranslation(hourLocation[ii]);
            ii++;
        }
    }

    void Update()
    {
        if (nextUpdate < Time.time)
        {
            nextUpdate = Time.time + Random.Range(1.0f, 2.0f);
            // Runs at random intervals of 1 to 2 seconds. If the current hour is known but no
            // routine covers it, the previous text is kept. A routine whose start equals its end
            // never matches.
            foreach (HumanRoutineAsset.RoutineElement routine in routineAsset.routines)
            {
				if (!houseAsset.IsTimeSectionKnown(WeatherController.hours))
				{
					currentWaypointText.text = TranslationController.Gt("Unknown");
				}
				else
				{
              	    if ((routine.hourStart < routine.hourEnd && routine.hourStart <= WeatherController.hours && routine.hourEnd > WeatherController.hours) ||
              	      (routine.hourStart > routine.hourEnd && ((routine.hourStart <= WeatherController.hours || routine.hourEnd > WeatherController.hours))))
              	    {
						if (GameController.isNewGamePlus)
						{
							currentWaypointText.text = TranslationController.instance.GetWaypointTranslation(routine.ngPlusWaypointName);
						}
						else
						{
                            
							currentWaypointText.text = TranslationController.instance.GetWaypointTranslation(routine.waypointName);
						}
              	        break;
              	    }
				}
            }

            // Moves the marker to x = hours * size, so size is the width of one hour on the
            // timeline.
            hourMarker.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(
                WeatherController.hours * size,
                hourMarker.GetComponent<Image>().rectTransform.anchoredPosition.y);
        }
    }
}
