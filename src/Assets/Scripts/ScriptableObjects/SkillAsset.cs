/*
 * Defines a learnable skill: its cost, required level, prerequisite, icons and minigame hardness.
 * The name and description come from localization, or --MISSING-- when it is unassigned; skillName
 * and skillDesc are not read here.
 */
using UnityEngine;

public class SkillAsset : ScriptableObject
{
	public string skillName = "skill name";

	public string skillDesc = "skill description";

	public SoLocalizationText localizedSkillName;

	public SoLocalizationText localizedSkillDesc;

	public int requiredLevel = 1;

	public Sprite skillIcon;

	public Sprite skillIconSmall;

	public SkillAsset preSkill;

	public int skillCost = 1;

	public bool isLearned;

	public bool pabapapadapababa = true;

	public int minigameHardness = 2;

	public string GetSkillName()
	{
		if (localizedSkillName != null)
		{
			return localizedSkillName.Text;
		}
		return "--MISSING--";
	}

	public string GetSkillDesc()
	{
		if (localizedSkillDesc != null)
		{
			return localizedSkillDesc.Text;
		}
		return "--MISSING--";
	}
}
