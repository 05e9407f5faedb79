/*
 * A shared modal window that asks a yes/no question or shows a plain confirmation.
 * OpenQuestionWindow remembers a target object and a method name. OK sends that name to the target
 * with SendMessage and then closes the window, while Cancel only closes it. The SpecialFunction
 * and FunctionC buttons of GameController.player act as OK and Cancel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuestionCanvasWindow : CanvasWindow
{
    string returnMessage;
    GameObject returnObject;
    public Text titleText;
    public Text descText;
    public GameObject cancelButton;

    void Update()
    {
        if (GameController.player.GetButtonDown("SpecialFunction"))
        {
            OnOkayButton();
        }

        if (GameController.player.GetButtonDown("FunctionC"))
        {
            OnCancelButton();
        }
    }

    public void OpenQuestionWindow(GameObject nreturnObject, string nreturnMessage, string ntitleText, string ndescText)
    {
        OpenWindow();
        returnMessage = nreturnMessage;
        returnObject = nreturnObject;
        titleText.text = ntitleText;
        descText.text = ndescText;
        cancelButton.SetActive(true);
    }

    public void OpenConfirmWindow(string ntitleText, string ndescText)
    {
        OpenWindow();
        // With a null target, OK only closes the window and the old returnMessage is never sent;
        // the cancel button is hidden.
        returnObject = null;
        titleText.text = ntitleText;
        descText.text = ndescText;
        cancelButton.SetActive(false);
    }

    public void OnOkayButton()
    {
        if (returnObject != null)
        {
            // SendMessage calls the method with that name on every component of the target,
            // private ones included; for example, RemoveProfile on ProfileSelectButton.
            returnObject.SendMessage(returnMessage);
        }

        CloseWindow();
    }

    public void OnCancelButton()
    {
        CloseWindow();

    }

    private static QuestionCanvasWindow _instance;
    public static QuestionCanvasWindow instance
    {
        get
        {
            if (_instance == null)
            {
                // Searched under GameGuiController with inactive children included, so the window
                // is found even while its object is inactive.
                _instance = GameGuiController.instance.GetComponentInChildren<QuestionCanvasWindow>(true);
            }
            return _instance;
        }
    }
}
