/*
 * A slot button in the profile list, bound to profileId, that shows either the saved profile name
 * with a remove button or a translated new-profile label. Selecting it stores the id as the
 * current profile, then opens the new-profile window for an empty slot, or loads the profile and
 * opens game mode selection. Removal goes through a confirmation question that later calls
 * RemoveProfile by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileSelectButton : MonoBehaviour
{
    public GameObject removeButton;
    public Text profileName;
    public int profileId;
    /// <summary>
    /// Set by Refresh; OnSelectProfile uses it to choose between creating and loading a profile.
    /// </summary>
    bool isEmpty;

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        // if profile is empty change the button text
        if (SaveController.GetProfileName(profileId) == string.Empty)
        {
            removeButton.SetActive(false);
            profileName.text = TranslationController.Gt("new profile");
            isEmpty = true;
        }
        else
        {
            removeButton.SetActive(true);
            profileName.text = SaveController.GetProfileName(profileId);
            isEmpty = false;
        }
    }

    public void OnSelectProfile()
    {
        // The id is stored before either branch, so it already holds this slot when the
        // new-profile window opens.
        SaveController.currentProfileId = profileId;
        Debug.Log("SaveController.currentProfileId " + SaveController.currentProfileId);

        if (isEmpty)
        {
            MainMenuCanvasWindow.instance.OpenNewProfileWindow();
        }
        else
        {
            SaveController.LoadProfile(SaveController.currentProfileId);
            MainMenuCanvasWindow.instance.OpenGameModeSelectWindow();
        }
    }

    public void OnRemoveProfile()
    {
        // On confirmation, QuestionCanvasWindow sends the message RemoveProfile to this object,
        // which reaches the private method below.
        QuestionCanvasWindow.instance.OpenQuestionWindow(gameObject, "RemoveProfile", TranslationController.Gt("Are you sure you want to remove this profile"), string.Empty);
    }

    void RemoveProfile()
    {
        SaveController.RemoveProfile(profileId);
        MainMenuCanvasWindow.instance.profileSelectWindow.gameObject.SetActive(false);
        // The selection window is hidden at once, and the list window is reopened 0.4 seconds
        // later through Invoke by method name.
        MainMenuCanvasWindow.instance.Invoke("OpenProfileListWindow", 0.4f);
    }
}
