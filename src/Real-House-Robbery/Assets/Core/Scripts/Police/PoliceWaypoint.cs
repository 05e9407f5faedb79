/*
 * A node of the police road graph, whose parentForSearch serves as route-search scratch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PoliceWaypoint : MonoBehaviour
{
	public List<PoliceWaypoint> joinedWaypoints;

	public PoliceWaypoint parentForSearch;
}
