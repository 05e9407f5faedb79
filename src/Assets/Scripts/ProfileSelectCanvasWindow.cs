/*
 * When the profile screen starts, it frees and shows the cursor and clears the current profile to
 * -1. Half a second later it refreshes every profile button and every localized text registered in
 * GameController, which rebuilds their labels.
 */
using UnityEngine;

public class ProfileSelectCanvasWindow : CanvasWindow
{
    void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        vp_Utility.LockCursor = false;
        SaveController.currentProfileId = -1; // quit profile
        Invoke("LateLanguageUpdate", 0.5f);
    }

    void LateLanguageUpdate()
    {
        ProfileSelectButton[] profileButtons = GameObject.FindObjectsOfType<ProfileSelectButton>();

        foreach (ProfileSelectButton profileButton in profileButtons)
        {
            profileButton.Refresh();
        }

        foreach (LocalizedUIText ui in GameController.instance.localizedText)
        {
            ui.Refresh();
        }
    }
}
