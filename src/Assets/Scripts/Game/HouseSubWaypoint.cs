/*
 * Claims a sub waypoint for one human AI. Each SetHumanAiObject keeps the claim for one second,
 * after which Update clears it.
 */
using UnityEngine;

public class HouseSubWaypoint : MonoBehaviour {
	public HumanAIObject currentHumanAi;
	private float humanClearTime = 0f;
	public float stayTimeMin = 5f;
	public float stayTimeMax = 20f;

	public void SetHumanAiObject(HumanAIObject nHuman) {
		currentHumanAi = nHuman;
		humanClearTime = Time.time + 1f;
	}

	void Start() {
	}
	void Update() {
		if(currentHumanAi != null && humanClearTime < Time.time ) {
			currentHumanAi = null;

		}
	}
}
