/*
 * Drives a reflection probe's rendering. Fixed probes render once at start and are enabled only
 * during daytime hours. Player-following probes hover 15 units above the player and re-render
 * every 50 to 120 seconds while night vision is off. Baked probes stop after the daytime toggle.
 */
using UnityEngine;

public class ReflectionProbeUpdate : MonoBehaviour
{ 
	private ReflectionProbe probe;
	public bool followPlayer = false;
	private float nextUpdateTime = 1f;

	void Start()
	{
		probe = GetComponent<ReflectionProbe>();
		// A random 1 to 2 second delay staggers the first refresh between probes.
		nextUpdateTime = Time.time + Random.Range(1f, 2f);
		probe.farClipPlane = 100.0f;
		probe.hdr = false;

		if (!followPlayer) {
			probe.RenderProbe ();
		}
		else {
			probe.intensity = 0.7f;
		}
	}

	public void ForceRefresh() {
		// Zero makes the next Update render, provided the probe follows the player and the other
		// conditions hold.
		nextUpdateTime = 0.0f;
	}

	public void ForceRefreshNow() {
		if (probe == null) {
			probe = GetComponent<ReflectionProbe>();
		}

		probe.RenderProbe ();
		nextUpdateTime = Time.time + Random.Range(50f, 120f);
	}

	public void SetNextUpdateTime(float time) {
		nextUpdateTime = time;
	}

	void Update() {
		if (!followPlayer) {
			if (WeatherController.hours >= WeatherController.instance.dayHourStart && WeatherController.hours < WeatherController.instance.dayHourEnd) {
				probe.enabled = true;
			}
			else {
				probe.enabled = false;
			}
		}

		if (probe.mode == UnityEngine.Rendering.ReflectionProbeMode.Baked) {
			return;
		}

		if (followPlayer) {
			transform.position = PlayerController.instance.GetPlayerPosition() + new Vector3(0.0f, 15.0f, 0.0f);
		}

		if (GameController.instance.isDebug && Input.GetKeyDown (KeyCode.KeypadMinus)) {
			probe.RenderProbe ();
		}

		if (followPlayer && Time.time > nextUpdateTime && !NightVisionPostprocessingController.nightvisionOn && probe.enabled) {
			probe.RenderProbe ();
			nextUpdateTime = Time.time + Random.Range(50f, 120f);
		}

	}

}
