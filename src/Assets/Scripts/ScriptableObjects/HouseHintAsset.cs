/*
 * Defines a house hint or a paid request and tracks whether it is known, seen and done. Discover
 * marks it known, can show it on the HUD, unlocks routine sections of the linked house and
 * refreshes the quest list. SetToDone completes single-step hints and pays hintPrice for requests.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/HouseHintAsset")]
public class HouseHintAsset : ScriptableObject
{
	public enum HintTypes
	{
		Hint,
		Request
	}

	public HouseAsset unlocksHouseRoutines;

	public bool unlocksRoutineFirst;

	public bool unlocksRoutineSecond;

	public bool unlocksRoutineThird;

	public bool unlocksRoutineFourth;

	public int hintPrice;

	public string hintDescription;

	public SoLocalizationText localizedHintDescription;

	public bool isKnown;

	public bool isPurchasable;

	public bool isStoryQuest;

	public DialogAsset availableAfterDialog;

	public int cameraUnlockDay;

	public int cameraUnlockHour;

	public int currentProgress;

	public bool spawnsMarker = true;

	public int maxProgress = 1;

	public bool showMarker = true;

	public bool isDoable;

	public bool isDone;

	public Sprite photo;

	public bool wasSeen;

	public int availableToBuyOnLevel = 1;

	public HintTypes hintType;

	public bool showInJournal = true;

	public string GetHintDescription()
	{
		if (localizedHintDescription != null)
		{
			return localizedHintDescription.Text;
		}
		return "--MISSING--";
	}

	/// <summary>
	/// In new game plus every section of the linked house is unlocked; otherwise only those whose
	/// unlock flags are set.
	/// </summary>
	public void Discover(bool hasGuiShowHint)
	{
		isKnown = true;
		if (hasGuiShowHint)
		{
			HintHud.instance.Discover(this);
		}
		if (unlocksHouseRoutines != null)
		{
			Debug.Log("unlocking rutine info");
			if (GameController.isNewGamePlus)
			{
				unlocksHouseRoutines.firstRoutineSectionKnown = true;
				unlocksHouseRoutines.secondRoutineSectionKnown = true;
				unlocksHouseRoutines.thirdRoutineSectionKnown = true;
				unlocksHouseRoutines.fourthRoutineSectionKnown = true;
			}
			if (unlocksRoutineFirst)
			{
				unlocksHouseRoutines.firstRoutineSectionKnown = true;
			}
			if (unlocksRoutineSecond)
			{
				unlocksHouseRoutines.secondRoutineSectionKnown = true;
			}
			if (unlocksRoutineThird)
			{
				unlocksHouseRoutines.thirdRoutineSectionKnown = true;
			}
			if (unlocksRoutineFourth)
			{
				unlocksHouseRoutines.fourthRoutineSectionKnown = true;
			}
		}
		// The quest HUD may be absent, so it is refreshed only when present.
		if (QuestHintHud.instance != null)
		{
			QuestHintHud.instance.RefreshList();
		}
	}

	public void SetToDone()
	{
		// Hints with a maxProgress above 1 are left unchanged by this call.
		if (maxProgress <= 1)
		{
			isDone = true;
			if (hintType == HintTypes.Request)
			{
				// Spawns the cash-sound prefab and adds hintPrice to the player's cash.
				Object.Instantiate(GameController.instance.cashSound);
				PlayerInventory.cash += hintPrice;
			}
			if (QuestHintHud.instance != null)
			{
				QuestHintHud.instance.RefreshList();
			}
		}
	}
}
