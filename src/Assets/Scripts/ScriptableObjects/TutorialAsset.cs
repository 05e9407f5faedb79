/*
 * Holds a tutorial's title, description, sprites and its known and shown flags. Each getter
 * returns localized text, or --MISSING-- when that localization is unassigned, and never reads the
 * plain tutorialTitle or tutorialDesc strings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/TutorialAsset")]
public class TutorialAsset : ScriptableObject
{
	public bool isKnown;

	public bool wasShown;

	public Sprite sprite;

	public Sprite loadingSprite;

	public string tutorialTitle;

	public SoLocalizationText localizedTutorialTitle;

	public string tutorialDesc;

	public SoLocalizationText localizedTutorialDesc;

	public string GetTutorialTitle()
	{
		if (localizedTutorialTitle != null)
		{
			return localizedTutorialTitle.Text;
		}
		return "--MISSING--";
	}

	public string GetTutorialDesc()
	{
		if (localizedTutorialDesc != null)
		{
			return localizedTutorialDesc.Text;
		}
		return "--MISSING--";
	}
}
