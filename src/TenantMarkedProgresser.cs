/*
 * Completes the story step once every routine section selected by the req flags is known for the
 * house.
 */
using UnityEngine;

public class TenantMarkedProgresser : StoryProgresser
{
	public HouseAsset houseAsset;

	public bool reqFirst;

	public bool reqSecond;

	public bool reqThird;

	public bool reqFourth;

	protected override void StoryUpdate()
	{
		// With no flags set, the step completes immediately. For example, setting reqFirst and
		// reqThird requires only the first and third sections to be known.
		bool allRemembered = true;
		
		if(reqFirst && !this.houseAsset.firstRoutineSectionKnown)
		{
			allRemembered = false;
		}
		if(reqSecond && !this.houseAsset.secondRoutineSectionKnown)
		{
			allRemembered = false;
		}
		if(reqThird && !this.houseAsset.thirdRoutineSectionKnown)
		{
			allRemembered = false;
		}
		if(reqFourth && !this.houseAsset.fourthRoutineSectionKnown)
		{
			allRemembered = false;
		}
		
		if(allRemembered)
		{
			StoryDone();
		}
	}
}
