using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reference to a star icon image that shows the level of alert a player has with per location
/// </summary>
public class HouseLocationState : MonoBehaviour
{
    public HouseLocationAsset locationAsset;
    public Image starImage;

    void OnEnable()
    {
        // Below 0.3 the star is fully transparent (alpha 0), below 0.8 it is orange, and from 0.8
        // up it is red. The colour is only set on enable, so alert changes show the next time the
        // object is enabled.
        if (locationAsset.alertPercent < 0.3f)
        {
            starImage.color = new Color(0.33f, 0.8f, 1f, 0f);
        }
        else if (locationAsset.alertPercent < 0.8f)
        {
            starImage.color = new Color(1f, 0.7f, 0.2f, 1f);
        }
        else
        {
            starImage.color = new Color(1f, 0f, 0f, 1f);
        }
    }
}
