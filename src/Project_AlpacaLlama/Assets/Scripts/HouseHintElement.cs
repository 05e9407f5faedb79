using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Element instance of a House Hint, found from holding an Items Loved object. Each hint keeps track of it's own checkedIcon
/// GameObject, assigned in the Editor.
/// 
/// This Class handles setting The Hint Text of a HouseHintElement based on the HouseHintAsset and when the asset is done
/// </summary>
public class HouseHintElement : MonoBehaviour
{
    [SerializeField] private Text hintText;
    public HouseHintAsset houseHintAsset;
    public GameObject checkedIcon;
    public GameObject checkedBg;
    public GameObject noteIcon;
    public Image photo;
    public GameObject photoContainer;
    public GameObject newHintNotificationIcon;

    /// <summary>
    ///  How the element is initialized with a HouseHintAsset
    /// </summary>
    /// <param name="houseHintAsset">The asset that will comand how the text is shown</param>
    public void Initialize(HouseHintAsset houseHintAsset)
    {
        // Stored so later reads of this element get the asset its text and icons were built from.
        this.houseHintAsset = houseHintAsset;

        // Both icons start hidden so that only the checks below decide whether they show.
        checkedIcon.SetActive(false);
        newHintNotificationIcon.SetActive(false);

        // Setting wasSeen here means the new-hint marker shows only the first time a known hint is
        // displayed.
        if (houseHintAsset.isKnown && !houseHintAsset.wasSeen)
        {
            houseHintAsset.wasSeen = true;
            newHintNotificationIcon.SetActive(true);
        }

        hintText.text = houseHintAsset.GetHintDescription();

        if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Request)
        {
            // A price of 50 appends " [$50]" to the description.
            hintText.text += " [$" + houseHintAsset.hintPrice + "]";
        }

        if (houseHintAsset.photo != null)
        {
            photoContainer.SetActive(true);
            photo.sprite = houseHintAsset.photo;
        }
        else
        {
            photoContainer.SetActive(false);
        }

        // Colours apply only to doable hints. A done story quest ends up grey, because the done
        // colour is assigned after the story tint.
        if (houseHintAsset.isDoable)
        {
            if (houseHintAsset.isStoryQuest)
            {
                hintText.color = new Color(1f, 0.8f, 0.5f, 1f);
            }

            if (houseHintAsset.isDone)
            {
                checkedIcon.SetActive(true);
                hintText.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
        }
    }
}
