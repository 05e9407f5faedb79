/*
 * Drives the in-game HUD. It works out whether the player is using the mouse or a gamepad, moves a
 * fake cursor with the look axes during the car disassembly minigame, and fades the CanvasGroup in
 * or out. Update runs in a fixed order and later writes win in the same frame: the final check
 * hides the HUD and minimap at once while loading, while paused, outside the Playing state, or
 * when the minigame sets hideGui.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerHudController : MonoBehaviour
{
	public Image fakeCursor;
	public Image fakeCursor2;
	CanvasGroup cGroup;
	public GameObject minimap;
	float velAlpha;
	float lastMouseX;

	public bool isGamepad;
	public float cursorSpeed;

	void Start ()
	{
		cGroup = GetComponent<CanvasGroup> ();
	}

	void Update ()
	{
		// Horizontal mouse movement selects mouse mode, and a look axis past 0.1 selects gamepad
		// mode; when both happen in one frame the gamepad wins because it is checked second.
		if (lastMouseX != Input.mousePosition.x) {
			isGamepad = false;
			lastMouseX = Input.mousePosition.x;
		}
		if (Mathf.Abs (GameController.player.GetAxis ("Look Vertical")) > 0.1f || Mathf.Abs (GameController.player.GetAxis ("Look Horizontal")) > 0.1f) {
			isGamepad = true;
		}
	

		// Hiding also moves the cursor back to the centre, so the next gamepad session starts
		// there.
		if (SceneManager.GetActiveScene ().name == "mainmenu" || MinigamesContainer.instance.currentMinigame == null || !isGamepad) {
			fakeCursor.enabled = false;
			fakeCursor.transform.localPosition = new Vector3 (0, 0, 0);
		} else if (MinigamesContainer.instance.currentMinigame.GetComponent<CarDisasembleMiniGameController> () != null) {
			fakeCursor.enabled = true;
			// A stick deflection of 0.5 with cursorSpeed 400 moves the cursor 200 units per
			// second.
			fakeCursor.transform.localPosition += new Vector3 (GameController.player.GetAxis ("Look Horizontal") * Time.deltaTime * cursorSpeed, GameController.player.GetAxis ("Look Vertical") * Time.deltaTime * cursorSpeed, 0);

			// Each axis is clamped to plus or minus half of this RectTransform's sizeDelta; a
			// width of 1920 limits x to between -960 and 960.
			if (fakeCursor.transform.localPosition.x < (-GetComponent<RectTransform> ().sizeDelta.x / 2)) {
				fakeCursor.transform.localPosition = new Vector3 (-GetComponent<RectTransform> ().sizeDelta.x / 2, fakeCursor.transform.localPosition.y, fakeCursor.transform.localPosition.z);
			}
			if (fakeCursor.transform.localPosition.x > (GetComponent<RectTransform> ().sizeDelta.x / 2)) {
				fakeCursor.transform.localPosition = new Vector3 (GetComponent<RectTransform> ().sizeDelta.x / 2, fakeCursor.transform.localPosition.y, fakeCursor.transform.localPosition.z);
			}

			if (fakeCursor.transform.localPosition.y < (-GetComponent<RectTransform> ().sizeDelta.y / 2)) {
				fakeCursor.transform.localPosition = new Vector3 (fakeCursor.transform.localPosition.x, -GetComponent<RectTransform> ().sizeDelta.y / 2, fakeCursor.transform.localPosition.z);
			}
			if (fakeCursor.transform.localPosition.y > (GetComponent<RectTransform> ().sizeDelta.y / 2)) {
				fakeCursor.transform.localPosition = new Vector3 (fakeCursor.transform.localPosition.x, GetComponent<RectTransform> ().sizeDelta.y / 2, fakeCursor.transform.localPosition.z);
			}
		}

		// Cutscenes fade the HUD out only when no minigame is running.
		if (LoadingController.instance.isLoading || GameStatesController.isPaused || (PlayerController.instance.isCutscene && MinigamesContainer.instance.currentMinigame == null)) {
			cGroup.alpha = Mathf.SmoothDamp (cGroup.alpha, 0, ref velAlpha, 0.1f);
		} else {
			// The minimap is hidden in hard mode.
			if (GameController.hardmode) {
				minimap.SetActive (false);
			} else {
				minimap.SetActive (true);
			}
			// SmoothDamp with 0.1 second smoothing eases alpha toward 1, and velAlpha keeps the
			// speed between frames.
			cGroup.alpha = Mathf.SmoothDamp (cGroup.alpha, 1, ref velAlpha, 0.1f);
		}
		
		if (LoadingController.instance.isLoading || GameStatesController.isPaused || GameStatesController.state != GameStatesController.States.Playing || (MinigamesContainer.instance != null && MinigamesContainer.instance.currentMinigame != null && MinigamesContainer.instance.currentMinigame.hideGui)) {
			minimap.SetActive (false);
			// Setting alpha straight to 0 overrides the fade above in this frame.
			cGroup.alpha = 0;
		}
	}

}
