/*
 * Fills one journal row from a HouseHintAsset: the description text, a colour and suffix by kind,
 * a check mark when the hint is done, and a progress bar for hints with several steps. The second
 * overload sets only plain text and hides the note icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestHintUiElement : MonoBehaviour
{
    public HouseHintAsset houseHintAsset;
    public Text hintText;
    public GameObject checkedIcon;
    public GameObject checkedBgIcon;
    public GameObject noteIcon;
    public GameObject progressBar;
    public GameObject progressBarProgress;

    public void Initialize(HouseHintAsset nHouseHintAsset)
    {
        houseHintAsset = nHouseHintAsset;
        hintText.text = houseHintAsset.GetHintDescription();

        // Doable requests get a Job suffix with their price, and other doable hints get a Loot
        // suffix. Story quests are tinted orange and non-story requests green.
        if (houseHintAsset.isDoable)
        {
            noteIcon.SetActive(false);

            if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Request)
            {
                if (houseHintAsset.isStoryQuest)
                {
                    hintText.color = new Color(1, 0.8f, 0.5f, 1);
                }
                else
                {
                    hintText.color = new Color(0.5f, 1, 0.5f, 1);                    
                }

                hintText.text = houseHintAsset.GetHintDescription() + " ( " +  TranslationController.Gt("Job") + " $" + houseHintAsset.hintPrice + " )";
            }
            else
            {
                if (houseHintAsset.isStoryQuest)
                {
                    hintText.color = new Color(1, 0.8f, 0.5f, 1);
                }
                hintText.text = houseHintAsset.GetHintDescription() + " ( " + TranslationController.Gt("Loot") + " )";

            }

            // The grey done colour overrides the kind-based tint set just above.
            if (houseHintAsset.isDone)
            {
                checkedIcon.SetActive(true);
                hintText.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }

            // The bar width is the progress fraction; for example, 2 of 5 gives an x scale of 0.4,
            // and the float cast keeps the division fractional.
            if (houseHintAsset.maxProgress > 1)
            {
                progressBar.SetActive(true);
                progressBarProgress.transform.localScale = new Vector3(houseHintAsset.currentProgress / (float)houseHintAsset.maxProgress, 1, 1);
            }
        }
        else
        {
            checkedBgIcon.SetActive(false);
            noteIcon.SetActive(false);
        }
    }

    public void Initialize(string text)
    {
        hintText.text = text;
        noteIcon.SetActive(false);
    }



}
