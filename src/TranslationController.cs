/*
 * Looks up localized text. Waypoint object names map to translation keys, and those keys map to
 * localized text assets by asset name. The inspector lists are copied into dictionaries in Awake,
 * or lazily on the first lookup if they are still empty. A static instance property finds the
 * scene's controller on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TranslationController : MonoBehaviour
{
	[Serializable]
	public class TranslationWaypoint
	{
		public string objectName;

		public string translation;
	}

	public List<TranslationController.TranslationWaypoint> waypointsList = new List<TranslationController.TranslationWaypoint>();

	public Dictionary<string, string> waypoints = new Dictionary<string, string>();

	public List<SoLocalizationText> uiLocalizedList = new List<SoLocalizationText>();

	public Dictionary<string, SoLocalizationText> uiLocalized = new Dictionary<string, SoLocalizationText>();

	private static TranslationController _instance;

	private void CopyContent()
	{
		// Dictionary.Add throws on a repeated objectName or asset name, so each list must hold
		// unique keys.
		this.waypoints.Clear();
		foreach (TranslationController.TranslationWaypoint waypoint in this.waypointsList)
		{
			this.waypoints.Add(waypoint.objectName, waypoint.translation);
		}
		this.uiLocalized.Clear();
		foreach (SoLocalizationText localizedText in this.uiLocalizedList)
		{
			this.uiLocalized.Add(localizedText.name, localizedText);
		}
	}

	private void Awake()
	{
		this.CopyContent();
	}

	public string GetWaypointTranslation(string gWaypointName)
	{
		if (this.waypoints.Count == 0)
		{
			this.CopyContent();
		}
		// An unknown waypoint name throws KeyNotFoundException. The value found is then translated
		// as a key through Gt.
		return Gt(this.waypoints[gWaypointName]);
	}

	public static string Gt(string translationName)
	{
		// Goes through the static instance, so it needs a TranslationController in the scene.
		return instance.GetTranslation(translationName);
	}

	public string GetTranslation(string translationName)
	{
		if(this.uiLocalized.Count == 0)
		{
			this.CopyContent();
		}

		// Null or empty keys give an empty string. A key with no asset comes back in brackets, so
		// key abc gives "[abc]".
		if(translationName == string.Empty || String.IsNullOrEmpty(translationName))
			return string.Empty;

		if (!this.uiLocalized.ContainsKey(translationName))
		{
			return "[" + translationName + "]";
		}
		return this.uiLocalized[translationName].Text;
	}

	public static TranslationController instance
	{
		get
		{
			// Unity's null check also treats a destroyed controller as null, so a new search runs
			// after the old one is destroyed.
			if (_instance == null)
			{
				_instance = FindObjectOfType<TranslationController>();
			}

			return _instance;
		}
	}
}
