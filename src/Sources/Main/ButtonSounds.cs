/*
 * Extends the UI button with a click sound and text coloring: ButtonSound spawns a sound object
 * before passing the click to the base button, and ButtonTexted also tints its child text each
 * frame to match the button's color for the current selection state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
#pragma warning disable 0219
public class ButtonSound : Button
{
    public GameObject pressSound; 

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Falls back to the shared default click sound on GameController when no prefab is
        // assigned on this button.
        if (pressSound != null)
        {
            Instantiate(pressSound);
        }
        else 
        {
            Instantiate(GameController.instance.defaultGuiClickSound);
        }

        base.OnPointerClick(eventData);
    }
}

public class ButtonTexted : ButtonSound
{
    public void Update()
    {
        var button = GetComponent<Button>();
        var text = button.GetComponentInChildren<Text>();
        var colors = this.colors;
        switch (currentSelectionState)
        {
            case SelectionState.Normal:
                    text.color = colors.normalColor;
            break;
            case SelectionState.Highlighted:
                text.color = colors.highlightedColor;
                break;
            case SelectionState.Pressed:
                    text.color = colors.pressedColor;
                break;
            case SelectionState.Disabled:
                    text.color = colors.disabledColor;
                break;
        }
    }
}
