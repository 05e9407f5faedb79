/*
 * Writes a localization asset's text into the UI Text on the same object, or into a TextMesh if
 * there is no Text. Start registers the component in GameController's list and fills the text
 * once.
 */
using UnityEngine;
using UnityEngine.UI;




public class LocalizedUIText : MonoBehaviour
{
	public SoLocalizationText soText;

	public void Refresh()
	{
        
		Text myText = this.GetComponent<Text>();
        TextMesh textMesh = this.GetComponent<TextMesh>();
		if (this.soText != null && myText!=null)
        {

			myText.text = this.soText.Text;
        }
        else if (this.soText != null && textMesh != null)
        {
			textMesh.text = this.soText.Text;
        }
    }

    void Start()
    {
        GameController.instance.localizedText.Add(this);
		Refresh ();

    }
}
