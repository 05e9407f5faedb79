/*
 * Binds a UI Toggle to one of four boolean sources, chosen by the inspector flags in this order:
 * new game plus, hard mode, fullscreen, then a named setting. OnEnable copies the current value
 * into the toggle, and ValueChanged writes the toggle's state back. Update keeps the new game plus
 * and hard mode toggles in step with their static flags every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleUiElement : MonoBehaviour {

    public bool isFullscreenButton;
    public bool isHardMode;
    public bool isNewGamePlus;
    public string settingName = string.Empty;
    private Toggle toggle;

    private void OnEnable()
    {
        if (isNewGamePlus && !GameController.instance.settingValues["ngPlusUnlocked"].GetBool())
        {
            // Deactivates the grandparent object, not just this toggle, when new game plus is not
            // unlocked; the rest of OnEnable still runs.
            base.transform.parent.parent.gameObject.SetActive(false);
        }
        this.toggle = base.GetComponent<Toggle>();
        if (isNewGamePlus)
        {
            this.toggle.isOn = GameController.isNewGamePlus;
        }
        else if (isHardMode)
        {
            this.toggle.isOn = GameController.hardmode;
        }
        else if (isFullscreenButton)
        {
            this.toggle.isOn = Screen.fullScreen;
        }
        else
        {
            this.toggle = base.GetComponent<Toggle>();
            this.toggle.isOn = GameController.instance.settingValues[settingName].boolValue.Value;
        }
    }

    public void ValueChanged()
    {
        if (isNewGamePlus)
        {
            GameController.isNewGamePlus = this.toggle.isOn;
        }
        else if (isHardMode)
        {
            GameController.hardmode = this.toggle.isOn;
        }
        else if (isFullscreenButton)
        {
            if (Application.isEditor)
            {
                return;
            }
            // Inverts the screen's current fullscreen state instead of copying toggle.isOn; in the
            // editor the method has already returned.
            Screen.fullScreen = !Screen.fullScreen;
        }
        else
        {
            GameController.instance.settingValues[settingName].SetBool(this.toggle.isOn);
            // Named settings are saved to disk right after each change.
            GameController.instance.SaveSettings();
        }
    }
    private void Update()
    {
        if (isNewGamePlus)
        {
            this.toggle.isOn = GameController.isNewGamePlus;
        }
        else if (isHardMode)
        {
            this.toggle.isOn = GameController.hardmode;
        }
        else if (isFullscreenButton && Application.isEditor)
        {
            // In the editor, where ValueChanged skips fullscreen, the Insert key flips only the
            // toggle's displayed state.
            if (Input.GetKeyDown(KeyCode.Insert))
            {
                this.toggle.isOn = !this.toggle.isOn;
            }
        }
    }
}
