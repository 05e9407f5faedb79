/*
 * Shows a phone dialog one text at a time. OnShowDialog resets to the first text, and OnNextDialog
 * advances until the last text and then closes. A voiceover plays only when the dialog differs
 * from the current one and has a clip, so reopening the same dialog doesn't replay it. Closing
 * marks the dialog done and hands the stored closeOther flag to PauseCanvasWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneCanvasWindow : CanvasWindow
{
	public Text dialogTitle;
	public Text dialogDesc;
	public Image avatar;
	public DialogAsset currentDialog;
	private int index;

	private bool closeOtherOnClose = true;


	public void OnShowDialog (DialogAsset dialogAsset)
	{
		OnShowDialog (dialogAsset, true);
	}

	void Update(){
		// FunctionC closes the dialog from any text, not only the last.
		if (GameController.player.GetButtonDown ("FunctionC")) {
			CloseWindow();
		}
	}

	public void OnShowDialog (DialogAsset dialogAsset, bool closeOther)
	{
		closeOtherOnClose = closeOther;
		if (dialogAsset != currentDialog && dialogAsset.voiceover != null) {
			GetComponent<AudioSource> ().clip = dialogAsset.voiceover;
			GetComponent<AudioSourceController> ().PlayOneTime ();
		}
		currentDialog = dialogAsset;
		index = 0;
		ShowCurrentDialogText ();
	}

	public void ShowCurrentDialogText ()
	{
		dialogTitle.text = currentDialog.GetDialogOwner ();
		dialogDesc.text = currentDialog.texts [index].GetDialogText ();
	}

	public override void CloseWindow ()
	{
		// PhoneNotifyHud checks isDone and stops ringing once it is set.
		currentDialog.isDone = true;
		PauseCanvasWindow.instance.ClosePhoneWindow (closeOtherOnClose);
		if(closeOtherOnClose){
			// The game resumes and the base close runs only when the whole pause window closes;
			// otherwise only the dialog container was hidden.
			GameStatesController.ResumeGame ();
			base.CloseWindow ();
		}
	}

	public void OnNextDialog ()
	{
		// With three texts, index goes 0, 1, 2, and the next press closes the window.
		if (index < currentDialog.texts.Count - 1) {
			index++;
			ShowCurrentDialogText ();
		} else {
			CloseWindow ();
		}
	} 
}
