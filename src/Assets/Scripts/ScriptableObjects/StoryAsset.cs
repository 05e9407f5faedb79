/*
 * Defines a story step with its quest text, dialog, tutorial and unlocked hint.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/StoryAsset")]
public class StoryAsset : ScriptableObject
{
	public bool unlocksNewGamePlus;

	public string questText = string.Empty;

	public SoLocalizationText localizedQuestText;

	public HouseHintAsset unlockHint;

	public bool dontSave;

	public DialogAsset phoneDialog;

	public bool isDone;

	public bool isTutorial;

	public TutorialAsset showTutorialAsset;

	public bool isAutoShowDialog;

	public bool isFreeplay;

	public bool badabababa = true;

	/// <summary>
	/// With localization present, returns END OF BETA when GameController.instance.badabagabadababa
	/// is true and badabababa is false, and the localized text otherwise.
	/// </summary>
	public string GetQuestText()
	{
		if (localizedQuestText != null)
		{
			bool flag = false;
			if (GameController.instance.badabagabadababa && !badabababa)
			{
				flag = true;
			}
			if (flag)
			{
				return "END OF BETA";
			}
			return localizedQuestText.Text;
		}
		return "--MISSING--";
	}
}
