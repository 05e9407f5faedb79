/*
 * Switches a far and a close light object by player distance. Beyond farMaxDistance both are off,
 * between closeMaxDistance and farMaxDistance only the far light is on, and within
 * closeMaxDistance only the close light is on. isLightOn is set in turn by the auto-disable timer,
 * the night-only hours and emergencyDisabled, so each later step overrides the earlier ones.
 * Distance switching runs at random intervals. Each light registers itself with PlayerController
 * on Start.
 */
using UnityEngine;

public class LightDynamicController : MonoBehaviour {
    public bool isNightOnly;
    public bool isLightOn;
    public bool emergencyDisabled;
    public bool humanEnableOnRaycast;
    public bool distanceFade;
    public float customPlayerVisibilityDistance;
    public float farMaxDistance = 30f;
    public float closeMaxDistance = 10f;
    public AnimationCurve lightFadeCurve;
    public GameObject farLight;
    public GameObject closeLight;
    private float nextUpdate;
    private float autoDisableTime;
    private bool autoDisable;

    void Start () {
        // The Light components are enabled once here. After that, visibility is controlled by
        // SetActive on the GameObjects.
        if (farLight != null && farLight.GetComponent<Light>() != null) farLight.GetComponent<Light>().enabled = true;
        if (closeLight != null && closeLight.GetComponent<Light>() != null) closeLight.GetComponent<Light>().enabled = true;
        if (PlayerController.instance != null)
            PlayerController.instance.dynamicLights.Add(this);
    }

    public void SetAutoDisableTime (float nTime) {
       autoDisable = true;
       // Example: a call with 5 at Time 50 turns the light off at the first Update after 55, and
       // only once. With isNightOnly set, the hour check overwrites that value in the same Update.
       autoDisableTime = Time.time + nTime;
    }

    protected virtual void Update () {
        if (LoadingController.instance.isLoading) {
            return;
        }
        
        if (autoDisableTime < Time.time && autoDisable) {
            autoDisable = false;
            isLightOn = false;
        }

        // Without a WeatherController, everything below is skipped, including distance switching.
        if (WeatherController.instance == null) return;
        if (isNightOnly) {
            // Day is hours at or after dayHourStart and before dayHourEnd. Example: with a start
            // of 6 and an end of 20, hour 20 counts as night and the light turns on.
            if (WeatherController.hours >= WeatherController.instance.dayHourStart && WeatherController.hours < WeatherController.instance.dayHourEnd) {
                isLightOn = false;
            } else {
                isLightOn = true;
            }
        }

        if (emergencyDisabled) isLightOn = false;
        
        if (nextUpdate < Time.time) {
            // Each light waits a random 0.1 to 0.4 s, which staggers the checks across frames and
            // across lights.
            nextUpdate = Time.time + Random.Range(.1f,.4f);
            if (isLightOn) {
                // If the player is far away, stop calculations for the light
                Vector3 distanceVector = PlayerController.instance.GetPlayerPosition() - transform.position;
                // A distance of exactly farMaxDistance falls into the middle band.
                if (Mathf.Abs(distanceVector.magnitude) > farMaxDistance) {
                    if (farLight.activeSelf) {
                        farLight.SetActive(false);
                    }

                    if (closeLight.activeSelf) {
                        closeLight.SetActive(false);
                    }
                    // Player is in the middle, so enable the distant light, but not the close light
                } else if (Mathf.Abs((PlayerController.instance.GetPlayerPosition() - transform.position).magnitude) > closeMaxDistance) {
                    if (!farLight.activeSelf) {
                        farLight.SetActive(true);
                    }

                    if (closeLight.activeSelf) {
                        closeLight.SetActive(false);
                    }
                    // When the player is close, enable only the close light
                } else {    
                    if (farLight.activeSelf) {
                        farLight.SetActive(false);
                    }

                    if (!closeLight.activeSelf) {
                        closeLight.SetActive(true);
                    }
                }
            } else {
                if (farLight.activeSelf) {
                    farLight.SetActive(false);
                }

                if (closeLight.activeSelf) {
                    closeLight.SetActive(false);
                }
            }
        }

        if (distanceFade && closeLight.activeSelf) {
            // The curve maps distance in world units to light range. This runs every frame,
            // outside the throttled block.
            closeLight.GetComponent<Light>().range = lightFadeCurve.Evaluate((PlayerController.instance.GetPlayerPosition() - transform.position).magnitude);
        }
    }
}
