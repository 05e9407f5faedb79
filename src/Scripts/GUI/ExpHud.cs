/*
 * Updates the level label, experience text and a horizontally scaled experience bar at most once
 * per second; for example, 250 of 1000 XP scales the bar to 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpHud : MonoBehaviour
{
    public Text expText;
	public Text levelText;

	public GameObject expBar;

	private float nextUpdate = 0;


	void Start()
	{
		
	}

	void Update()
	{

		if (Time.time > nextUpdate)
		{
			nextUpdate = Time.time + 1;
			
			levelText.text = TranslationController.Gt("LVL") + " " + PlayerInventory.GetCurrentLevel();
			expText.text = PlayerInventory.experience + " / " + PlayerInventory.GetNextLevelExp() + TranslationController.Gt("XP");
			expBar.transform.localScale = new Vector3(PlayerInventory.experience /(float)PlayerInventory.GetNextLevelExp(), 1, 1);
		}
	}
}
