/*
 * Completes the story step once the required skill is learned.
 */
using UnityEngine;

public class SkillStoryProgresser : StoryProgresser
{
	public SkillAsset requiredSkill;

	protected override void StoryUpdate()
	{
		if(this.requiredSkill.isLearned)
		{
			StoryDone();
		}
	}
}
