/*
 * After each frame's updates, shows the tutorial items only while the current minigame is in
 * training. They are left unchanged when no minigame is running.
 */
using UnityEngine;

public class MinigameHud : MonoBehaviour
{
	public GameObject tutorialItems;

	void LateUpdate()
	{
		if (tutorialItems != null) {
			if (MinigamesContainer.instance.currentMinigame != null) {
				if (MinigamesContainer.instance.currentMinigame.isTraining) {
					this.tutorialItems.SetActive (true);
				} else {
					this.tutorialItems.SetActive (false);
				}
			}
		}

	}	
}
