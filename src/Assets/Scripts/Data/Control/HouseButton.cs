/*
 * Represents one house in a HousesWindow list. Initialize fills in the name and photo, and Select
 * reports the house to the list owner. Update redraws the selection background, favourite icon,
 * to-do marker and new-hint badge every frame from the house's current state.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseButton : MonoBehaviour
{
    private Text buttonText;
    public HouseAsset houseAsset;
    public Text houseName;
    public GameObject listParent;
    public Image houseImage;
    public GameObject todoImage;
    public Image favIcon;
    public GameObject selectedBg;
    public GameObject newHintNotificationIcon;

    public void Initialize(HouseAsset houseAsset)
    {
        this.houseAsset = houseAsset;
        this.houseName.text = houseAsset.GetAdressName();
        this.houseImage.sprite = houseAsset.housePhoto;
    }

    public void Select()
    {
        // SendMessage calls any SelectItem method on the parent's components by name, private ones
        // included. By default Unity logs an error if none exists.
        this.listParent.SendMessage("SelectItem", this.houseAsset);
    }

    private void Update()
    {
        // listParent must carry a HousesWindow; the background shows while that window's selected
        // house is this one.
        if (listParent != null && listParent.GetComponent<HousesWindow>().currentSelectedHouse == this.houseAsset)
        {
            selectedBg.SetActive(true);
        }
        else
        {
            selectedBg.SetActive(false);
        }

        favIcon.enabled = houseAsset.isFav;

        // The to-do marker is cleared first, then shown if any hint is doable, known and not yet
        // done.
        todoImage.SetActive(false);

        foreach (HouseHintAsset hinta in houseAsset.hintAssets)
        {
            if (hinta.isDoable)
            {
                if (!hinta.isDone)
                {
                    if (hinta.isKnown)
                    {
                        todoImage.SetActive(true);
                    }
                }
            }
        }

        if (houseAsset != null)
        {
            if (houseAsset.HasNotSeenHints())
            {
                newHintNotificationIcon.SetActive(true);
            }
            else
            {
                newHintNotificationIcon.SetActive(false);
            }
        }
    }
}
