/*
 * Moves gamepad selection between the UI elements under this object and clicks buttons with
 * SpecialFunction. OnEnable collects every child Selectable, and Update starts at the first one
 * and follows each element's navigation neighbours. Moves onto input fields are refused, and all
 * such input is ignored while an input field is current. Nothing is handled while
 * SimpleControlRemapping.isBindingTime lies in the future.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Rewired.Demos;

public class CanvasCustomInput : MonoBehaviour
{
	public Selectable currentButton;
	public List<Selectable> buttons = new List<Selectable>();
	void OnEnable()
	{
		// Cleared first so that re-enabling rebuilds the list instead of appending duplicates.
		buttons.Clear();
		buttons.AddRange (GetComponentsInChildren<Selectable> ());

		int k = 0;
		foreach (Selectable s in buttons) {
			if (s.GetComponent<InputField>() != null) {
				break;
			}
			k++;
		}
	}

	void Update()
	{
		if (SimpleControlRemapping.isBindingTime > Time.time) {
			return;
		}

		// Starts from the first collected element whenever no element is current, for example on
		// the first frame after enabling.
		if (currentButton == null && buttons.Count > 0) {
			currentButton = buttons [0];
			currentButton.Select ();
		}
		if (currentButton.GetComponent<InputField> () == null) {
			if (GameController.player.GetButtonDown ("Down")) {
				// The move happens only when a neighbour exists and is not an input field; Select
				// is still called, so the current element is selected again even when it does not
				// change.
				if (currentButton != null && currentButton.GetComponent<Selectable> ().FindSelectableOnDown () != null &&
					currentButton.GetComponent<Selectable> ().FindSelectableOnDown ().GetComponent<InputField> () == null) {
					currentButton = currentButton.FindSelectableOnDown ().GetComponent<Selectable> ();
				}
				currentButton.Select ();
			}
			if (GameController.player.GetButtonDown ("Up")) {
				if (currentButton != null && currentButton.GetComponent<Selectable> ().FindSelectableOnUp () != null &&
					currentButton.GetComponent<Selectable> ().FindSelectableOnUp ().GetComponent<InputField> () == null) {
					currentButton = currentButton.FindSelectableOnUp ().GetComponent<Selectable> ();
				}
				currentButton.Select ();
			}
			if (GameController.player.GetButtonDown ("Left")) {
				if (currentButton != null && currentButton.GetComponent<Selectable> ().FindSelectableOnLeft () != null &&
					currentButton.GetComponent<Selectable> ().FindSelectableOnLeft ().GetComponent<InputField> () == null) {
					currentButton = currentButton.FindSelectableOnLeft ().GetComponent<Selectable> ();
				}
                currentButton.Select();
            }
            if (GameController.player.GetButtonDown("Right"))
            {
                if (currentButton != null && currentButton.GetComponent<Selectable>().FindSelectableOnRight() != null &&
                    currentButton.GetComponent<Selectable>().FindSelectableOnRight().GetComponent<InputField>() == null)
                {
                    currentButton = currentButton.FindSelectableOnRight().GetComponent<Selectable>();
                }
                currentButton.Select();
            }
            // Invokes the button's onClick handlers directly, so only elements with a Button
            // component respond to this input.
            if (GameController.player.GetButtonDown("SpecialFunction") && currentButton != null && currentButton.GetComponent<Button>() != null)
            {
                currentButton.GetComponent<Button>().onClick.Invoke();
            }
        }
	}
}
