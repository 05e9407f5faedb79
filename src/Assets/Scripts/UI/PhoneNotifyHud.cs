/*
 * Rings the phone for the current story's phone dialog. RingPhone clears currentDialog when there
 * is no story, no phone dialog or the dialog is done. Otherwise it keeps the dialog as current,
 * spawns the ring sound when starting from no current dialog, and on SpecialFunction opens the
 * call either in the quick-call HUD or in the full phone window.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneNotifyHud : MonoBehaviour
{
	private static PhoneNotifyHud _instance;
	public GameObject container;
	public Text phoneText;
	public DialogAsset currentDialog;
	Vector3 startPosition = Vector3.zero;

	public static PhoneNotifyHud instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PhoneNotifyHud> ();
			}
			return _instance;
		}
	}

	void Start ()
	{
		container.GetComponent<Animator> ().SetBool ("isRinging", false);
	}

	public void RingPhone ()
	{
		if (GameController.instance.currentStory == null || GameController.instance.currentStory.phoneDialog == null) {
			currentDialog = null;
			return;
		}

		if (GameController.instance.currentStory.phoneDialog != null && GameController.instance.currentStory.phoneDialog.isDone) {
			currentDialog = null;
			return;
		}

		// currentDialog also marks that the phone is already ringing, so repeated calls don't
		// spawn the sound again.
		if (currentDialog == null) {
			Instantiate(GameController.instance.phoneSound);
		}
		currentDialog = GameController.instance.currentStory.phoneDialog;
		if(GameController.player.GetButtonDown("SpecialFunction")){
			// jumpBlockTime is pushed one second past now before the call opens.
			vp_ThiefInput.jumpBlockTime = Time.time + 1;
			if(GameController.instance.currentStory.phoneDialog.isQuickCall){
				QuickPhoneHud.instance.OnShowDialog(GameController.instance.currentStory.phoneDialog);
			} else {
				GameGuiController.instance.OpenPhoneWindow (GameController.instance.currentStory.phoneDialog);
			}
			// Clearing this after answering means a later RingPhone on a dialog that is still
			// unfinished spawns the sound again.
			currentDialog = null;
		}
	}
}
