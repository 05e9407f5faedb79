/*
 * Shows or hides a notification image; one overload also asks the info cursor to mark a far-off
 * object. The Image is cached in Start, so ShowNotification is called after Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintableNotificationHud : MonoBehaviour
{
    public static HintableNotificationHud instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HintableNotificationHud>();
            }

            return _instance;
        }
    }

    private Image image;
    private static HintableNotificationHud _instance;

    private void Start()
    {
        image = GetComponent<Image>();
    }

    public void ShowNotification(bool show)
    {
        image.enabled = show;
    }

    /// <summary>
    /// The gameObject parameter hides this component's own gameObject. When an object is given and
    /// lies more than 6 units from the player, the info cursor marks it; nearer objects and null
    /// only toggle the image.
    /// </summary>
    public void ShowNotification(bool show, GameObject gameObject)
    {
        image.enabled = show;
        if (gameObject != null)
        {
            if (Vector3.Distance(gameObject.transform.position, PlayerController.instance.GetPlayerPosition()) > 6)
            {
                InfoCursorHud.instance.ShowInfoMarked();
            }
        }
    }
}
