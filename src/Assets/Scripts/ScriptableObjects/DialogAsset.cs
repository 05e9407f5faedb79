/*
 * Defines a dialog: its owner, voiceover, flags, lines and the hints it unlocks. Each getter
 * returns the localized text, or --MISSING-- when that localization is unassigned, and never reads
 * the plain dialogText or dialogOwner strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/DialogAsset")]
public class DialogAsset : ScriptableObject
{
	[Serializable]
	public class DialogItem
	{
		public string dialogText;

		public SoLocalizationText localizedText;

		public string GetDialogText()
		{
			if (localizedText != null)
			{
				return localizedText.Text;
			}
			return "--MISSING--";
		}
	}

	public string dialogOwner = "Caller";

	public bool isDone;

	public bool stopMovement;

	public bool isQuickCall;

	public AudioClip voiceover;

	public bool showOnMission;

	public SoLocalizationText localizedDialogOwner;

	public List<DialogItem> texts = new List<DialogItem>();

	public List<HouseHintAsset> unlocksHints;

	public string GetDialogOwner()
	{
		if (localizedDialogOwner != null)
		{
			return localizedDialogOwner.Text;
		}
		return "--MISSING--";
	}
}
