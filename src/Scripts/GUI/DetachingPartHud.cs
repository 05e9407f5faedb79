/*
 * Shows a "Detaching: N%" readout from the shared static percent; the panel is fully transparent
 * whenever percent is 0, and Start resets percent to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetachingPartHud : MonoBehaviour
{
	public static int percent;

	public CanvasGroup cGroup;
	public Text nameText;
	public Text amountText;

	// Use this for initialization
	void Start()
	{
		percent = 0;

		cGroup = GetComponent<CanvasGroup>();
	}

	void Update()
	{
		if (percent == 0)
		{
			cGroup.alpha = 0.0f;
		}
		else
		{
			cGroup.alpha = 1.0f;
		}
		
		nameText.text = TranslationController.Gt("Detaching") + ": ";
		amountText.text = percent + "%";


	}
}
