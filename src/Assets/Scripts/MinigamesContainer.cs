/*
 * Opens, tracks and closes minigames one at a time through currentMinigame. Starting by type
 * spawns the mapped prefab, moves the shared minigame camera to its camera spot and adds its HUD
 * UI. Starting with an existing controller resumes that controller without spawning anything.
 * Update runs every frame and handles exit on the FunctionE button, auto-close of finished
 * minigames and switching the camera on or off. A minigame started with a predecessor stores that
 * predecessor in previousMinigame, and Update restarts it once the sub-minigame has closed.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;

public class MinigamesContainer : MonoBehaviour {

	public Camera 							minigamesCamera;

	public MiniGameController 				currentMinigame;
	public MiniGameController				previousMinigame;

	public List<MinigameTypePrefab>			minigamePrefabs;

	public float 							minigameCloseTimeOut; 
	/// <summary>
	/// Earliest time at which FunctionE may close the minigame. Each start sets it 0.5 s ahead, so
	/// presses in the first half second are ignored.
	/// </summary>
	public float							minigameControlTimeout;

	/// <summary>
	/// Seconds that a finished dynamic-camera minigame has stayed open. It is reset on every start.
	/// </summary>
	float 	autoCloseCounter;

	private Rewired.Player player;

	[System.Serializable]
	public class MinigameTypePrefab
	{
		public MinigameTypes minigameType;
		public GameObject 	minigamePrefab;
		public ItemAsset	lockpickTool;
	}

	/// <summary>
	/// The values are explicit because Unity serializes enum fields as integers. Renumbering them
	/// would remap the types stored in the minigamePrefabs entries.
	/// </summary>
	public enum MinigameTypes
	{
		LockSimple=0, 
		LockHard=1,
		Hacking=2,
		Car=3,
		Jevelry=4,
		Safe=5,
		CarLockKey=6,
		AlarmRemoval=7,
		Hotwire=8,
		GlassKnife=9,
		AdvancedLock=10,
		AlarmCables=11
	}

	/// <summary>
	/// Linear search that returns the prefab of the first entry matching the type, or null if no
	/// entry matches.
	/// </summary>
	public GameObject GetMinigamePrefab (MinigameTypes minigameType) {
		foreach (MinigameTypePrefab mt in minigamePrefabs) {
			if (mt.minigameType == minigameType) {
				return mt.minigamePrefab;
			}
		}
		return null;
	}

	/// <summary>
	/// Opens a sub-minigame. It remembers the caller for later resumption and clears
	/// currentMinigame, so the overload below does not refuse to start.
	/// </summary>
	public MiniGameController StartMinigame (MinigameTypes minigameType, MiniGameController previousController) {
		autoCloseCounter = 0f;
		previousMinigame = previousController;
		currentMinigame = null;
		PlayerController.instance.RefreshHelpKeys ();
		return StartMinigame (minigameType);
	}

	public MiniGameController StartMinigame (MinigameTypes minigameType) {
		autoCloseCounter = 0;

		// Only one minigame may be open at a time, so callers get null while another is open.
		if (currentMinigame != null) {
			return null;
		}

		minigameControlTimeout = Time.time + 0.5f;
		// An unmapped type gives a null prefab here, and Instantiate rejects a null prefab with an
		// exception.
		GameObject newMinigame = Instantiate (GetMinigamePrefab (minigameType), Vector3.zero, Quaternion.identity);
		newMinigame.GetComponent<MiniGameController> ().camera = minigamesCamera;
		minigamesCamera.transform.position = newMinigame.GetComponent<MiniGameController> ().cameraSpot.transform.position;
		minigamesCamera.transform.rotation = newMinigame.GetComponent<MiniGameController> ().cameraSpot.transform.rotation;
		currentMinigame = newMinigame.GetComponent<MiniGameController> ();

		if (currentMinigame.minigameUiPrefab != null) {
			currentMinigame.spawnedMinigameUi = GameObject.Instantiate (currentMinigame.minigameUiPrefab, GameGuiController.instance.hudCanvas.transform);
			currentMinigame.spawnedMinigameUi.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		}

		PlayerController.instance.ToggleCursorLocked (currentMinigame.lockCursor);
		PlayerController.instance.RefreshHelpKeys ();

		if (currentMinigame.hideCursor) {
			PlayerController.instance.fpsObject.GetComponent<vp_SimpleCrosshair> ().enabled = false;
		}

		if (currentMinigame.hideCursorReal) {
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}

		// Outside the debug GUI, the system cursor is hidden and locked whatever the minigame's
		// flags say.
		if (!GameGuiController.debugGuiVisible) {
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}

		return currentMinigame;
	}

	/// <summary>
	/// Resumes an existing controller without spawning it or moving the camera. Unlike the type
	/// overload, it also turns off the FPS controller.
	/// </summary>
	public void StartMinigame (MiniGameController mgController) {
		autoCloseCounter = 0;

		if (currentMinigame != null) {
			return;
		}

		PlayerController.instance.ToggleFPSActive (false);
		PlayerController.instance.ToggleCursorLocked (mgController.lockCursor);

		minigameControlTimeout = Time.time + 0.5f;
		currentMinigame = mgController;

		if (currentMinigame.minigameUiPrefab != null) {
			currentMinigame.spawnedMinigameUi = GameObject.Instantiate (currentMinigame.minigameUiPrefab, GameGuiController.instance.hudCanvas.transform);
			currentMinigame.spawnedMinigameUi.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		}

		PlayerController.instance.RefreshHelpKeys ();

		if (currentMinigame.hideCursor) {
			PlayerController.instance.fpsObject.GetComponent<vp_SimpleCrosshair> ().enabled = false;
		}

		if (currentMinigame.hideCursorReal) {
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}

		if (!GameGuiController.debugGuiVisible) {
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}
	}

	/// <summary>
	/// Expects currentMinigame to be set. Both it and any predecessor receive TurnOff, but
	/// previousMinigame is left set so that Update can resume it.
	/// </summary>
	public void ExitMinigame () {
		minigameCloseTimeOut = Time.time + 0.5f;

		PlayerController.instance.isCutscene = false;

		//turn off previous minigame
		if (previousMinigame != null) {
			previousMinigame.gameObject.SendMessage ("TurnOff");
		}

		Debug.Log ("closing current minigame " + currentMinigame);
		currentMinigame.SendMessage ("TurnOff");

		PlayerController.instance.ToggleFPSActive(true);
		PlayerController.instance.fpsObject.GetComponent<vp_SimpleCrosshair> ().enabled = true;

		PlayerController.instance.ToggleCursorLocked(true);

		if (currentMinigame.spawnedMinigameUi != null) {
			Destroy (currentMinigame.spawnedMinigameUi);
		}

		// Only minigames without their own camera are destroyed. Own-camera minigames stay in the
		// scene.
		if (currentMinigame != null && !currentMinigame.hasOwnCamera) {
			Destroy (currentMinigame.gameObject);
		}

		currentMinigame = null;
		PlayerController.instance.RefreshHelpKeys ();
	}

	void Update () {

		if (player == null) {
			player = ReInput.players.GetPlayer (0);
		}

		if (currentMinigame != null) {
			if (currentMinigame.hasOwnCamera) {
				
				// Pushes the player's visibility window 1 s ahead only while it has not yet
				// expired. An expired window is not renewed.
				if (PlayerController.instance.visibleByOthersTime > Time.time) {
					PlayerController.instance.visibleByOthersTime = Time.time + 1;
				}

				if (currentMinigame.exitOnInteract) {
					if (minigameControlTimeout < Time.time && player.GetButtonDown ("FunctionE")) {
						if (currentMinigame.spawnedMinigameUi != null) {
							Destroy (currentMinigame.spawnedMinigameUi);
						}
						ExitMinigame ();
						PlayerController.instance.RefreshHelpKeys ();
					}
				}
			}
		}

		//dynamic camera
		if (currentMinigame != null && !currentMinigame.hasOwnCamera) 
		{
			if (!minigamesCamera.gameObject.activeSelf) {
				minigamesCamera.gameObject.SetActive (true);
			}

			if (minigameControlTimeout < Time.time && currentMinigame.exitOnInteract && player.GetButtonDown ("FunctionE")) {
				// FunctionE is ignored once a pipe, lockpick or alarm-cable component reports that
				// its minigame is finished.
				if (currentMinigame.GetComponent<PipeMiniGameController> () == null || !currentMinigame.GetComponent<PipeMiniGameController> ().isMinigameDone) {

					if (currentMinigame.GetComponent<LockpickObvController>() == null || !currentMinigame.GetComponent<LockpickObvController>().isFinished) {
						if (currentMinigame.GetComponent<AlarmCablesMinigameController>() == null || !currentMinigame.GetComponent<AlarmCablesMinigameController>().isFinished) {
							if (currentMinigame.spawnedMinigameUi != null) {
								Destroy (currentMinigame.spawnedMinigameUi);
							}
							PlayerController.instance.RefreshHelpKeys ();
							ExitMinigame ();
						}
					}
				}
			}
		} else if (minigamesCamera.gameObject.activeSelf) {
			// With no dynamic-camera minigame open, the shared camera is switched off.
			minigamesCamera.gameObject.SetActive (false);
			PlayerController.instance.RefreshHelpKeys ();
		}

		// When a sub-minigame opened with a predecessor closes, currentMinigame becomes null and
		// this block restarts the stored parent as running. This happens in the same frame if the
		// exit came from the code above.
		if (currentMinigame == null && previousMinigame != null) {
			StartMinigame (previousMinigame);
			currentMinigame.SetState (MiniGameController.State.isRunning);
			previousMinigame = null;

			PlayerController.instance.RefreshHelpKeys ();
		}

		if (currentMinigame != null && !currentMinigame.hasOwnCamera && currentMinigame.currentState == MiniGameController.State.isDone) {
			// The counter is tested before it grows. At 60 fps (about 0.0167 s per frame), 13
			// frames add up to about 0.217 s, so the exit comes on the 14th isDone frame.
			if (autoCloseCounter > 0.2f) {
				ExitMinigame ();
			}
			autoCloseCounter += Time.deltaTime;
		}

		// Time-pass minigames close as soon as police are flagged as incoming.
		if (currentMinigame != null && currentMinigame.GetComponent<TimePassMinigame> () != null && PlayerController.instance.isPoliceIncoming) {
			PlayerController.instance.RefreshHelpKeys ();
			ExitMinigame ();
		}
	}

	public MinigameTypePrefab GetMinigameTypePrefab (MinigameTypes minigameType) {
		foreach (MinigameTypePrefab typePrefab in minigamePrefabs) {
			if (typePrefab.minigameType == minigameType) {
				return typePrefab;
			}
		}
		return null;
	}
	static MinigamesContainer _instance;

	/// <summary>
	/// Lazily finds the first MinigamesContainer in the scene and caches it, returning null when
	/// none exists.
	/// </summary>
	public static MinigamesContainer instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<MinigamesContainer> ();
			}
			return _instance;
		}
	}
}
