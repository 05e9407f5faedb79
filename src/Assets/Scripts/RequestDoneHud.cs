/*
 * Plays a notification animation with one of three messages: a custom text with no icon, a
 * translated request-done text with the request icon, or a tenant-routine text with the tenant
 * icon. The last two also ask QuestHintHud to rebuild its journal one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequestDoneHud : MonoBehaviour
{
    public Text messageText;
    public Image tenantIcon;
    public Image requestIcon;

    /// <summary>
    /// The custom-message variant leaves the journal list untouched.
    /// </summary>
    public void ShowDone(string message)
    {
        GetComponent<Animation>().Play();
        messageText.text = message; 
        tenantIcon.enabled = false;
        requestIcon.enabled = false;
    }
    public void ShowDone()
    {
        GetComponent<Animation>().Play();
        QuestHintHud.instance.RefreshListLater();
        messageText.text = TranslationController.Gt("REQUEST DONE");
        tenantIcon.enabled = false;
        requestIcon.enabled = true;
    }

    public void ShowDoneTenant()
    {
        GetComponent<Animation>().Play();
        messageText.text = TranslationController.Gt("TENANT ROUTINE DISCOVERED");
        QuestHintHud.instance.RefreshListLater();
        tenantIcon.enabled = true;
        requestIcon.enabled = false;
    }

    private static RequestDoneHud _instance;
    public static RequestDoneHud instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RequestDoneHud>();
            }
            return _instance;
        }
    }
}
