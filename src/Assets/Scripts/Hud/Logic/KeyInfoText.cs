/*
 * On start, shows the cInput text for actionName wrapped in brackets with spaces, as "[ X ]".
 */
using UnityEngine;

using UnityEngine.UI;
public class KeyInfoText : MonoBehaviour
{
    public string actionName = string.Empty;

    void Start()
    {
        Text kText = this.GetComponent<Text>();
        if (kText != null)
        {
            kText.text = "[ " + cInput.GetText(actionName) + " ]";
        }
    }
}
