/*
 * Lists a resident's schedule as hour ranges mapped to waypoint names, with a new-game-plus name
 * and a story that disables it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HumanRoutineAsset : ScriptableObject
{
	[Serializable]
	public class RoutineElement
	{
		public int hourStart = 0;

		public int hourEnd;

		public string waypointName = "Saloon";

		public string ngPlusWaypointName = string.Empty;
	}

	public StoryAsset disableAfterStory;

	public List<RoutineElement> routines;
}
