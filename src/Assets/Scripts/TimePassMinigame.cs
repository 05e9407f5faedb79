/*
 * Restores normal time scale and weather time compression on TurnOff, and can force the camera
 * pose on TurnOn.
 */
using UnityEngine;
using UnityEngine.UI;
using FullSerializer;
using HighlightingSystem;

public class TimePassMinigame : MiniGameController {

	public Vector3		forcedCameraPosition = Vector3.zero;
	public Vector3		forcedCameraRotation = Vector3.zero;

	protected override void TurnOff () {
		base.TurnOff ();

		Time.timeScale = 1f;
		WeatherController.instance.tenkoku.timeCompression = WeatherController.instance.timeCompression;
		PlayerController.instance.RefreshTenantPositions ();
	}

	protected override void TurnOn () {
		base.TurnOn ();
		// An x outside [-1, 1] marks the position as set. The zero default leaves the camera
		// unchanged.
		if (forcedCameraPosition.x > 1f || forcedCameraPosition.x < -1f) {
			camera.transform.position = forcedCameraPosition;
			camera.transform.eulerAngles = forcedCameraRotation;
		}
	}
}
