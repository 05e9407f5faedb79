/*
 * Holds a waypoint's sub points, taken from its children or from itself when childless, and hands
 * one out at random. It prefers a point whose HouseSubWaypoint has no claiming human.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseWaypoint : MonoBehaviour {
	Transform[] subWaypoints = new Transform[0];
	private int currentIndex = 0;
	private float nextIndexChange = 0;

	void Awake() {
		if(transform.childCount > 0) {
			subWaypoints = new Transform[transform.childCount];
			for(int i = 0; i < transform.childCount; i++) {
				subWaypoints[i] = transform.GetChild(i);
			}
		} else {
			subWaypoints = new Transform[1];
			subWaypoints[0] = GetComponent<Transform>();
		}
	}

	void Update() {
	}

	public Transform GetCurrentWaypoint() {
		if(subWaypoints.Length < 1) {
			return transform;
		}
		int cIndex = Random.Range(0, subWaypoints.Length);
		// If the random pick is claimed, the first free child in order is used instead. If all are
		// claimed, the random pick is returned anyway.
		if(subWaypoints[cIndex].GetComponent<HouseSubWaypoint>().currentHumanAi != null) {
			for(int i = 0; i < subWaypoints.Length; i++) {
				if(subWaypoints[i].GetComponent<HouseSubWaypoint>().currentHumanAi == null) {
					cIndex = i;
					break;
				}
			}
		}
		return subWaypoints[cIndex];
	}
	
	public List<LightDynamicController> lightControllers = new List<LightDynamicController>();
}
