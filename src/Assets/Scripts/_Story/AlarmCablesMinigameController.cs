/*
 * Runs the alarm-cable minigame. Start hides the power cable on every pin, then marks random pins
 * as power and shows their power cable instead. Update selects a pin with the mouse ray or by
 * stepping with Up and Down, tilts the board with the mouse and pulls the selected pin on
 * Function1. Pulling every power pin disarms the alarm, while pulling any other pin alerts the
 * police. Either way, the game sets isDone 2 or 3 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlarmCablesMinigameController : MiniGameController
{
	List<AlarmCablesPin> pins = new List<AlarmCablesPin> ();
	public GameObject sparksPrefab;
	public GameObject pullPrefab;
	public GameObject alarmedPoliceText;
	public GameObject armed;
	public bool isFinished;
	AlarmCablesPin currentPin;
	public Material[] materials;
	public StoryAsset storyLockpickDone;
	bool isGamepad;
	float lastMouseX;
	int pinIndex;
	/// <summary>
	/// Once set, no further pins can be pulled. The game ends after autoDisableTime.
	/// </summary>
	bool autoDisable;
	float autoDisableTime;
	void Start ()
	{
	
		pins.AddRange (GetComponentsInChildren<AlarmCablesPin> ());
		foreach (AlarmCablesPin pin in pins) {
			pin.powerCable.GetComponentInChildren<SkinnedMeshRenderer> ().enabled = false;
			pin.otherCable.GetComponentInChildren<SkinnedMeshRenderer> ().enabled = true;
			pin.powerCable.GetComponentInChildren<SkinnedMeshRenderer> ().material = materials [Random.Range (0, materials.Length)];
			pin.otherCable.GetComponentInChildren<SkinnedMeshRenderer> ().material = materials [Random.Range (0, materials.Length)];
		}
		// The four picks may repeat, so between one and four pins end up as power pins.
		for (int i = 0; i < 4; i++) {
			int randomPin = Random.Range (0, pins.Count);
			pins [randomPin].isPower = true;
			pins [randomPin].powerCable.GetComponentInChildren<SkinnedMeshRenderer> ().enabled = true;
			pins [randomPin].otherCable.GetComponentInChildren<SkinnedMeshRenderer> ().enabled = false;
		}
		alarmedPoliceText.SetActive (false);
	}

	void Update ()
	{
		// Any horizontal mouse movement switches back to ray selection, and Up or Down switches to
		// stepping.
		if (lastMouseX != Input.mousePosition.x) {
			isGamepad = false;
			lastMouseX = Input.mousePosition.x;
		}
		if (GameController.player.GetButtonDown ("Down") || GameController.player.GetButtonDown ("Up")) {
			isGamepad = true;

		}
		if (!isGamepad) {
			CastRay ();
		}else {
			// The pin is read before the index moves, so a step takes effect on the next frame.
			// The index wraps around at both ends.
			currentPin = pins [pinIndex];
			if (GameController.player.GetButtonDown ("Down")) {
				pinIndex += 1;
			}
			if (GameController.player.GetButtonDown ("Up")) {
				pinIndex -= 1;
			}
			if (pinIndex >= pins.Count) {
				pinIndex = 0;
			}
			if (pinIndex < 0) {
				pinIndex = pins.Count - 1;
			}
		}
		float mousePosX = Input.mousePosition.x / Screen.width;
		mousePosX = Mathf.Clamp (mousePosX, 0f, 1f);
		float mousePosY = Input.mousePosition.y / Screen.height;
		mousePosY = Mathf.Clamp (mousePosY, 0f, 1f);

		// Maps the mouse position to a small tilt: pitch from -4 to 4 degrees and yaw from -2 to
		// 2. A centred mouse gives (0, 0).
		transform.eulerAngles = new Vector3 ((mousePosY) * 8 - 4, (mousePosX) * 4 - 2, 0f);
		foreach (AlarmCablesPin pin in pins) {
			if (currentPin == pin) {
				pin.StartHighlight ();
			} else {
				pin.StopHighlight ();
			}
		}
		if (currentPin != null && GameController.player.GetButtonDown ("Function1")) {
			if (!autoDisable) {
				if (!currentPin.isRemoved) {
					currentPin.isRemoved = true;
					currentPin.PlayAnimation ();
					if (currentPin.isPower) {
						Instantiate (pullPrefab, currentPin.transform.position, Quaternion.identity);
						// The alarm is disarmed only when every power pin has been removed.
						bool allGrounded = true;
						foreach (AlarmCablesPin pin in pins) {
							if (pin.isPower) {
								if (!pin.isRemoved) {
									allGrounded = false;
								}
							}
						}
						if (allGrounded) {
							armed.SetActive (false);
							autoDisable = true;
							autoDisableTime = Time.time + 2;
							isFinished = true;
							// The story is reported only while this minigame's story is the
							// current one.
							if (storyLockpickDone == GameController.instance.currentStory) {
								GameController.instance.RaportStoryDone (storyLockpickDone);
							}
						}
					} else {
						alarmedPoliceText.SetActive (true);
						armed.SetActive (false);
						// Training runs show the alarm but do not raise police stars or call the
						// police.
						if (!isTraining) {
							PlayerController.instance.isPoliceStars = 2;
							PlayerController.instance.CallPolice (TranslationController.Gt ("Alarm notified the police!"));
						}
						Instantiate (sparksPrefab, currentPin.transform.position, Quaternion.identity);
						autoDisable = true;
						autoDisableTime = Time.time + 3;
					}
				}
			}
		}
		if (autoDisable) {
			if (autoDisableTime < Time.time) {
				currentState = State.isDone;
			}
		}

	}

	/// <summary>
	/// Selects the pin under the cursor, checking only colliders on the Minigames layer. It selects
	/// nothing when the ray misses.
	/// </summary>
	void CastRay ()
	{
		currentPin = null;
		Ray ray = GetMiniGameCamera ().ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 10000, LayerMask.GetMask ("Minigames"))) {
			if (hit.collider.gameObject.GetComponent<AlarmCablesPin> () != null) {
				currentPin = hit.collider.gameObject.GetComponent<AlarmCablesPin> ();
			}
		}
	}
}
