/*
 * Drives one hint or job card in the forum window. Initialize fills the card from a house and one
 * of its hints, and sets up the buy or accept controls by the hint's type and by whether it is
 * already known. OnBuy performs the purchase or acceptance. Update runs every frame and keeps the
 * price colour, the buy button state and the selection highlight in step with the player's cash
 * and the parent window's currentButton. The highlight only shows once the creator sets
 * parentWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintForumElement : MonoBehaviour
{
    public HouseHintAsset houseHintAsset;
    public HouseAsset houseAsset;
    public Text priceText;

    public Image hintIcon;
    public Sprite hintIconHint;
    public Sprite hintIconLoot;
    public Sprite hintIconTenant;

    public Text hintText;
    public Text adressText;
    public GameObject buyButton;
    public GameObject acceptButton;
    public Image houseSprite;
    public Image hintPhotoSprite;
    public GameObject listParent;
    public GameObject acceptedText;
    public Text priceAwardText;
    public GameObject highlightSelection;
    public GameObject parentWindow;

    private void Update()
    {
        // Only Hint-type cards have a price check. With hintPrice 50 and 40 cash, the price turns
        // red and the buy button is disabled; at 50 cash it is enabled again.
        if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint)
        {
            if (houseHintAsset.hintPrice > PlayerInventory.cash)
            {
                priceText.color = new Color(0.6f, 0.2f, 0.2f);
                buyButton.GetComponent<Button>().interactable = false;

            }
            else
            {
                priceText.color = new Color(0.33f, 0.33f, 0.33f);
                buyButton.GetComponent<Button>().interactable = true;
            }
        }

        // The card is highlighted, and its child KeyButtonUi prompt shown, only while the parent
        // HintForumWindow's currentButton is this object. The true argument finds the prompt even
        // while it is inactive, so it can be switched back on.
        if (parentWindow != null && parentWindow.GetComponent<HintForumWindow>() != null && parentWindow.GetComponent<HintForumWindow>().currentButton == this.gameObject)
        {
            highlightSelection.SetActive(true);
            GetComponentInChildren<KeyButtonUi>(true).gameObject.SetActive(true);
        }
        else
        {
            highlightSelection.SetActive(false);
            GetComponentInChildren<KeyButtonUi>(true).gameObject.SetActive(false);
        }
    }

    public void OnBuy()
    {
        if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint)
        {
            // The price is checked again here, so a purchase can never leave cash below zero. Cash
            // is deducted after the hint is discovered and the card is revealed.
            if (houseHintAsset.hintPrice <= PlayerInventory.cash)
            {
                houseHintAsset.Discover(true);
                hintText.text = houseHintAsset.GetHintDescription();
                buyButton.SetActive(false);
                priceText.text = string.Empty;
                PlayerInventory.cash -= houseHintAsset.hintPrice;
                Instantiate(GameController.instance.cashSound);
            }
        }
        else
        {
            // Any other type is treated as a job. Accepting costs nothing: it queues the hint for
            // the HintHud pop-up, marks it known and swaps the accept button for the accepted
            // label.
            HintHud.instance.Discover(houseHintAsset);
            houseHintAsset.isKnown = true;
            acceptButton.SetActive(false);
            acceptedText.SetActive(true);
        }
    }

    public void Initialize(HouseAsset houseAsset, HouseHintAsset houseHintAsset)
    {
        this.houseAsset = houseAsset;
        this.houseHintAsset = houseHintAsset;

        // Request cards show their full description, photos, price and address at once. Other
        // types only pick an icon here and leave the text to the known/unknown step below.
        if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Request)
        {
            hintText.text = houseHintAsset.GetHintDescription();

            if (houseHintAsset.photo != null)
            {
                hintPhotoSprite.sprite = houseHintAsset.photo;
            }
            else
            {
                hintPhotoSprite.gameObject.SetActive(false);
            }

            houseSprite.sprite = houseAsset.housePhoto;
            priceText.text = "$" + houseHintAsset.hintPrice.ToString();
            adressText.text = houseAsset.GetAdressName();
        }
        else
        {
            // Icon choice: a doable hint gets the loot icon. Otherwise a hint with
            // unlocksHouseRoutines set gets the tenant icon, and the rest get the plain hint icon.
            if (houseHintAsset.isDoable == false)
            {
                if (houseHintAsset.unlocksHouseRoutines != null)
                {
                    hintIcon.sprite = hintIconTenant;

                }
                else
                {
                    hintIcon.sprite = hintIconHint;
                }
            }
            else
            {
                hintIcon.sprite = hintIconLoot;
            }
        }

        // A known hint shows its real description with no price or buy button, and a known job
        // shows the accepted label. This matches the state OnBuy leaves, so a card rebuilt after a
        // purchase looks the same.
        if (houseHintAsset.isKnown)
        {
            if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint)
            {
                hintText.text = houseHintAsset.GetHintDescription();
                buyButton.SetActive(false);
                priceText.text = string.Empty;
            }
            else
            {
                acceptButton.SetActive(false);
                acceptedText.SetActive(true);
            }
        }
        else
        {
            if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint)
            {
                // Unknown hints show only a generic category label until bought. The label is
                // picked in the same order as the icon: loot, then tenant routines, then security
                // tips.
                if (houseHintAsset.isDoable == true)
                {
                    hintText.text = TranslationController.Gt("Possible loot location");
                }
                else if (houseHintAsset.unlocksHouseRoutines != null)
                {
                    hintText.text = TranslationController.Gt("Tenant routines");
                }
                else
                {
                    hintText.text = TranslationController.Gt("House security tips");
                }

                buyButton.SetActive(true);

                priceText.text = "$" + houseHintAsset.hintPrice.ToString();
            }
            else
            {
                acceptButton.SetActive(true);
                acceptedText.SetActive(false);
            }
        }
    }
}
