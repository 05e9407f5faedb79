/*
 * Location tab button: Initialize stores the owning window and location and shows the localized
 * location name. OnButtonPress sends SelectLocation to that window, which for HintForumWindow
 * switches the location and rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseCategoryButton : MonoBehaviour
{
    public GameObject parentWindow;
    public HouseLocationAsset locationAsset;
    public Text houseLocationText;

    public void Initialize(GameObject nParent, HouseLocationAsset nLocation)
    {
        this.parentWindow = nParent;
        this.locationAsset = nLocation;
        houseLocationText.text = nLocation.GetLocalizedLocationName();
    }

    public void OnButtonPress()
    {
        // A tab without a location does nothing when pressed.
        if (locationAsset != null)
        {
            parentWindow.SendMessage("SelectLocation", locationAsset);
        }
    }
}
