/*
 * Holds a house's setup and the player's knowledge of it: hints, resident routines, paranoia, and
 * which of four six-hour routine sections are known. IsTimeSectionKnown reads those sections (0–5,
 * 6–11, 12–17, 18–23) and SetTimeSectionKnown sets them. HouseHintAsset.Discover writes the same
 * flags directly.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/HouseAsset")]
public class HouseAsset : ScriptableObject
{
	public HouseLocationAsset houseLocationAsset;

	public List<HouseHintAsset> hintAssets;

	public bool bapapadapapababa = true;

	public string adressName;

	public SoLocalizationText localizedAdressName;

	public bool isFav;

	public Sprite housePhoto;

	public Sprite minimapIcon;

	/// <summary>
	/// AddParanoid adds to this and caps it at 100; a negative amount lowers it.
	/// </summary>
	public float paranoidPercent;

	public float policeArriveTime = 15f;

	public bool firstRoutineSectionKnown;

	public bool secondRoutineSectionKnown;

	public bool thirdRoutineSectionKnown;

	public bool fourthRoutineSectionKnown;

	public List<HumanRoutineAsset> routines = new List<HumanRoutineAsset>();

	public float bindsOpenTime = 6f;

	public float bindsCloseTime = 21f;

	public string debugSummary;

	public List<string> debugItems = new List<string>();

	public List<string> debugQuests = new List<string>();

	public List<string> debugHints = new List<string>();

	public string debugHintsSummary;

	public string GetAdressName()
	{
		if (localizedAdressName != null)
		{
			return localizedAdressName.Text;
		}
		return "--MISSING--";
	}

	/// <summary>
	/// True as soon as any hint or any routine section is known.
	/// </summary>
	public bool IsKnown
	{
		get
		{
			foreach (HouseHintAsset hintAsset in hintAssets)
			{
				if (hintAsset.isKnown)
				{
					return true;
				}
			}
			if (firstRoutineSectionKnown || secondRoutineSectionKnown || thirdRoutineSectionKnown || fourthRoutineSectionKnown)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Hour 13 reads thirdRoutineSectionKnown; hours outside 0–23 return false.
	/// </summary>
	public bool IsTimeSectionKnown(int hour)
	{
		if (hour >= 0 && hour < 6)
		{
			return firstRoutineSectionKnown;
		}
		if (hour >= 6 && hour < 12)
		{
			return secondRoutineSectionKnown;
		}
		if (hour >= 12 && hour < 18)
		{
			return thirdRoutineSectionKnown;
		}
		if (hour >= 18 && hour < 24)
		{
			return fourthRoutineSectionKnown;
		}
		return false;
	}

	/// <summary>
	/// The ranges don't overlap, so at most one section is set; out-of-range hours change nothing.
	/// </summary>
	public void SetTimeSectionKnown(int hour)
	{
		if (hour >= 0 && hour < 6)
		{
			firstRoutineSectionKnown = true;
		}
		if (hour >= 6 && hour < 12)
		{
			secondRoutineSectionKnown = true;
		}
		if (hour >= 12 && hour < 18)
		{
			thirdRoutineSectionKnown = true;
		}
		if (hour >= 18 && hour < 24)
		{
			fourthRoutineSectionKnown = true;
		}
	}

	/// <summary>
	/// Counts only known, unseen journal hints that unlock no routines, so routine-unlock hints
	/// never raise this flag.
	/// </summary>
	public bool HasNotSeenHints()
	{
		foreach (HouseHintAsset hintAsset in hintAssets)
		{
			if (hintAsset.isKnown && !hintAsset.wasSeen && hintAsset.showInJournal && hintAsset.unlocksHouseRoutines == null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 95 plus 10 stores 100.
	/// </summary>
	public void AddParanoid(float amount)
	{
		paranoidPercent += amount;
		if (paranoidPercent > 100f)
		{
			paranoidPercent = 100f;
		}
	}
}
