/*
 * Builds one house card for the forum's hint mode. Initialize fills the name, location and photo
 * from the house, then calls RefreshHints. RefreshHints creates a HintForumElement for each
 * purchasable, unlocked Hint-type hint that passes the forum window's current tab. It also adds
 * each row to that window's allButtons so pad and keyboard navigation reaches it. listParent must
 * be the HintForumWindow and must be set before Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseElementForum : MonoBehaviour
{
    public GameObject listParent;
    private HouseAsset houseAsset;
    public Text nameText;
    public Text adressText;
    public Image houseSprite;
    public GameObject noHints;

    public GameObject hintElementPrefab;
    public GameObject hintElementSpot;

    public System.Collections.Generic.List<GameObject> hintElements = new System.Collections.Generic.List<GameObject>();

    public void Initialize(HouseAsset nhouseAsset)
    {
        this.houseAsset = nhouseAsset;

        nameText.text = houseAsset.GetAdressName();
        adressText.text = houseAsset.houseLocationAsset.GetLocalizedLocationName();

        houseSprite.sprite = houseAsset.housePhoto;

        RefreshHints();
    }

    private void RefreshHints()
    {
        // Old rows are destroyed before the new ones are built.
        foreach (GameObject element in hintElements)
        {
            Destroy(element);
        }

        foreach (HouseHintAsset houseHintAsset in houseAsset.hintAssets)
        {
            if (houseHintAsset.unlocksHouseRoutines || houseHintAsset.unlocksRoutineFirst || houseHintAsset.unlocksRoutineSecond || houseHintAsset.unlocksRoutineThird || houseHintAsset.unlocksRoutineFourth)
            {
                // In New Game Plus, any hint that unlocks a tenant routine is skipped here.
                if (GameController.isNewGamePlus) continue;
            }

            if (houseHintAsset.isPurchasable)
            {
                // Only Hint-type hints are listed here; Request hints appear in the jobs view
                // instead.
                if (houseHintAsset.hintType != HouseHintAsset.HintTypes.Hint)
                {
                    continue;
                }

                if ((houseHintAsset.availableAfterDialog != null && houseHintAsset.availableAfterDialog.isDone || houseHintAsset.availableAfterDialog == null && houseHintAsset.availableToBuyOnLevel <= PlayerInventory.GetCurrentLevel()))
                {
                    // Same tab rule as the window: New hides known hints and Known hides unknown
                    // ones.
                    if (listParent.GetComponent<HintForumWindow>().currentTab == HintForumWindow.HintTabs.New && houseHintAsset.isKnown && houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint)
                    {
                        continue;
                    }

                    else if (listParent.GetComponent<HintForumWindow>().currentTab == HintForumWindow.HintTabs.Known && !houseHintAsset.isKnown && houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint)
                    {
                        continue;
                    }

                    GameObject tempButton = Instantiate(hintElementPrefab);
                    tempButton.transform.SetParent(hintElementSpot.transform);
                    tempButton.transform.localPosition = Vector3.zero;
                    tempButton.GetComponent<HintForumElement>().Initialize(houseAsset, houseHintAsset);
                    tempButton.GetComponent<HintForumElement>().listParent = this.gameObject;
                    // The row's listParent is this card, but parentWindow is the forum window, so
                    // the row's highlight follows the window's currentButton.
                    tempButton.GetComponent<HintForumElement>().parentWindow = listParent;
                    hintElements.Add(tempButton);

                    // Rows join allButtons in creation order, house by house, and that is the
                    // order Up/Down steps through.
                    listParent.GetComponent<HintForumWindow>().allButtons.Add(tempButton);
                }
            }
        }
    }

    public enum HouseElementForumTab
    {
        New,
        Known,
        All,
    }
}
