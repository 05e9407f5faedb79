/*
 * Fills one summary row with the name, XP as "N XP" and which icons show, plus a "$" reward label
 * that stays empty unless the reward is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class SummaryListUiElement : MonoBehaviour
{
	public Text itemName;
	public Text expText;
	public Text rewardText;

	public GameObject expBonusIcon;
	public GameObject lootIcon;
	public GameObject carIcon;
	public GameObject jobIcon;
	public void Initialize(string itemN, int exp, bool isExpBonus, bool isCar, bool isJob, bool isLoot, int reward)
	{
		itemName.text = itemN;
		expText.text = exp + " XP";
		expBonusIcon.SetActive(isExpBonus);
		lootIcon.SetActive(isLoot);
		carIcon.SetActive(isCar);
		jobIcon.SetActive(isJob);
		if (reward > 0)
		{
			rewardText.text = "$"+reward;
		}
		else
		{
			rewardText.text = string.Empty;
		}
	}
}
