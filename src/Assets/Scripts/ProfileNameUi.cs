/*
 * Shows the build number and platform type, plus the current profile's name, on the main menu,
 * fading the panel out while LoadingController reports loading and back in otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ProfileNameUi : MonoBehaviour
{
    public Text vNumber;
    public GameObject logOutContainer;
    public Text profileName;
    CanvasGroup cGroup;
    float velAlpha;

    void Start()
    {
        // Outside the scene named mainmenu the object deactivates itself, so its Update does not
        // run there.
        if (SceneManager.GetActiveScene().name != "mainmenu")
        {
            gameObject.SetActive(false);
        }

        vNumber.text = GameController.instance.vNumber + " " + GameController.instance.platformType;
        cGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {

        if (LoadingController.instance.isLoading)
        {
            cGroup.alpha = Mathf.SmoothDamp(cGroup.alpha, 0, ref velAlpha, 0.1f);
        }
        else
        {
            cGroup.alpha = Mathf.SmoothDamp(cGroup.alpha, 1, ref velAlpha, 0.1f);
        }

        // While loading, the alpha is snapped to 0 right after the SmoothDamp step, so the
        // smoothing is only visible when the panel fades back in.
        if (LoadingController.instance.isLoading)
        {
            cGroup.alpha = 0;
        }

        // A profile id of -1 means no profile is selected: the name is cleared and the log-out
        // container is hidden.
        if (SaveController.currentProfileId > -1)
        {
            profileName.text = SaveController.GetProfileName(SaveController.currentProfileId);
            logOutContainer.SetActive(true);
        }
        else
        {
            profileName.text = string.Empty;
            logOutContainer.SetActive(false);
        }
    }
}
