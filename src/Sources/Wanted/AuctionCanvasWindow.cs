/*
 * Runs the Wanted menu, where auctions are listed by category and sold from their rows. Opening
 * builds a button for each auction type and selects the first one. Selecting a category rebuilds
 * the rows that are unlocked, not done and allowed in the current game mode. Update maps player
 * input to category changes, selling, and stepping through rows and the item previews inside them.
 * SetValue scrolls to the current row, and RefreshPreview shows an instance of an item's prefab.
 * Closing resumes the game and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AuctionCanvasWindow : CanvasWindow
{
    private static AuctionCanvasWindow _instance;

    /// <summary>
    /// Finds the window in the scene on first access and caches it; if none exists, null is
    /// returned and the search repeats on the next access.
    /// </summary>
    public static AuctionCanvasWindow instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<AuctionCanvasWindow>();
            }
            return _instance;
        }
    }

    public GameObject auctionTypeButtonPrefab;
    public GameObject auctionPrefab;
    public Text auctionCategoryText;
    public GameObject auctionTypeSpot;
    public GameObject auctionSpot;
    public GameObject previewSpot;

    public AuctionTypeAsset currentAuctionType;

    List<GameObject> auctionTypeButtons = new List<GameObject>();
    List<GameObject> auctionButtons = new List<GameObject>();

    public ScrollRect scrollRect;

    GameObject currentAuctionTypeButton;
    public GameObject currentButton;
    /// <summary>
    /// Index of the shown item preview within the current row; it is reset to 0 whenever the row or
    /// the list changes.
    /// </summary>
    int elementTimeIndex;
    /// <summary>
    /// Set after one step from the Look stick and cleared only once both Look axes return inside
    /// the 0.02 dead zone, so each push of the stick moves one step.
    /// </summary>
    bool isLookAxisTimeout;

    GameObject previewObj;

    /// <summary>
    /// Refilled with every ItemObject in the scene each time the auction list is rebuilt.
    /// </summary>
    public List<ItemObject> itemsOnTheFloor = new List<ItemObject>();

    //Hide menu
    public override void CloseWindow()
    {
        // Closes the auction menu on the pause screen and resumes the game before hiding, then
        // saves, so every close saves progress.
        PauseCanvasWindow.instance.CloseAuctionMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
        SaveController.Save();
    }
	public void SelectItem(AuctionTypeAsset auctionType)
    {
        currentAuctionType = auctionType;
        // Builds a breadcrumb such as MENU > Wanted > type name, with the fixed parts translated.
        auctionCategoryText.text = TranslationController.Gt("MENU")
            + " > " + TranslationController.Gt("Wanted") + " > " + currentAuctionType.GetTypeName();

        RefreshAuctionList();

        // The chosen category's button uses its pressed color as its normal color to mark it;
        // every other category button gets white as its normal color.
        for (int i = 0; i < auctionTypeButtons.Count; i++)
        {
            if(auctionTypeButtons[i] == null) continue;
            if (auctionTypeButtons[i].GetComponent<AuctionTypeButton>().auctionTypeAsset == auctionType)
            {
                var colorFront = auctionTypeButtons[i].GetComponent<ButtonTexted>().colors;
                colorFront.normalColor = colorFront.pressedColor;
                auctionTypeButtons[i].GetComponent<Button>().colors = colorFront;
            }
            else
            {
                var colorFront = auctionTypeButtons[i].GetComponent<ButtonTexted>().colors;
                colorFront.normalColor = new Color(1f,1f,1f);
                auctionTypeButtons[i].GetComponent<Button>().colors = colorFront;
            }
        }
        if (auctionButtons.Count >= 1)
        {
            currentButton = auctionButtons[0];
        }
    }

    /// <summary>
    /// Runs at the end of the frame and scrolls the list to the current row's share of all
    /// AuctionRequiredItemButton children.
    /// </summary>
    IEnumerator SetValue()
    {
        yield return new WaitForEndOfFrame();
        if (auctionButtons.Count > 0)
        {
            // For example, with rows holding 2, 3 and 5 items and the second row current,
            // difference is 5 and totalIndex is 10, so the scroll position becomes 1 - 0.5 = 0.5.
            float difference = 0;
            float currentIndex = 0;
            float totalIndex = 0;
            foreach (GameObject auctionButton in auctionButtons)
            {
                if (auctionButton != null)
                {
                    difference += auctionButton.GetComponentsInChildren<AuctionRequiredItemButton>().Length;
                    if (auctionButton == currentButton)
                    {
                        if (currentIndex == 0)
                        {
                            difference = 0;
                        }
                        break;
                    }
                    currentIndex++;
                }
            }
            foreach (GameObject auctionButton in auctionButtons)
            {
                if (auctionButton != null)
                {
                    totalIndex += auctionButton.GetComponentsInChildren<AuctionRequiredItemButton>().Length;
                }
            }
            float percentage = difference / totalIndex;
            // The first row always scrolls to the very top, because 1 is the top of ScrollRect's
            // vertical normalized position.
            if (currentIndex == 0)
            {
                scrollRect.verticalNormalizedPosition = 1;
            }
            else
            {
                scrollRect.verticalNormalizedPosition = 1 - percentage;
            }
        }
        yield return null;
    }

    public void SnapTo()
    {
        StartCoroutine(SetValue());
    }

    void Update()
    {
        // Up and Down change category only when more than one category exists; the new category is
        // taken from the current category button's navigation neighbour.
        if (auctionTypeButtons.Count > 1)
        {
            if (GameController.player.GetButtonDown("Down"))
            {
                if (currentAuctionTypeButton != null && currentAuctionTypeButton.GetComponent<Button>().FindSelectableOnDown() != null)
                {
                    SelectItem(currentAuctionTypeButton.GetComponent<Button>().FindSelectableOnDown().gameObject.GetComponent<AuctionTypeButton>().auctionTypeAsset);
                    currentAuctionTypeButton = currentAuctionTypeButton.GetComponent<Button>().FindSelectableOnDown().gameObject;
                }
            }
            if (GameController.player.GetButtonDown("Up"))
            {
                if (currentAuctionTypeButton != null && currentAuctionTypeButton.GetComponent<Button>().FindSelectableOnUp() != null)
                {
                    SelectItem(currentAuctionTypeButton.GetComponent<Button>().FindSelectableOnUp().gameObject.GetComponent<AuctionTypeButton>().auctionTypeAsset);
                    currentAuctionTypeButton = currentAuctionTypeButton.GetComponent<Button>().FindSelectableOnUp().gameObject;
                }
            }
        }

        // SpecialFunction sells the current row only while its sell button is visible; after that
        // the first row becomes current.
        if (GameController.player.GetButtonDown("SpecialFunction") && currentButton != null && currentButton.GetComponent<AuctionButton>().sellButton.activeSelf)
        {
            currentButton.GetComponent<AuctionButton>().OnSell();
            if (auctionButtons.Count >= 1)
            {
                currentButton = auctionButtons[0];
            }
        }

        if (auctionButtons.Count >= 1)
        {
            // A positive vertical push moves to the previous row and a negative one to the next,
            // clamped to the list ends. The preview index goes back to the row's first item, which
            // is shown after scrolling.
            if (Mathf.Abs(GameController.player.GetAxis("Look Vertical")) > 0.02f && !isLookAxisTimeout)
            {
                List<CursorOverPreviewImage> cursorPreviews = new List<CursorOverPreviewImage>();
                cursorPreviews.AddRange(GetComponentsInChildren<CursorOverPreviewImage>());
                foreach (CursorOverPreviewImage image in cursorPreviews) { image.HidePreview(); }

                isLookAxisTimeout = true;

                {
                    int buttonIndex = auctionButtons.IndexOf(currentButton);
                    List<CursorOverPreviewImage> cursorPreviews2 = new List<CursorOverPreviewImage>();
                    cursorPreviews2.AddRange(currentButton.GetComponentsInChildren<CursorOverPreviewImage>());
                    foreach (CursorOverPreviewImage image in cursorPreviews2) { image.HidePreview(); }

                    if (GameController.player.GetAxis("Look Vertical") > 0f)
                    {
                        buttonIndex--;
                        if (buttonIndex < 0)
                        {
                            buttonIndex = 0;
                        }
                        elementTimeIndex = 0;
                    }
                    if (GameController.player.GetAxis("Look Vertical") < 0f)
                    {
                        buttonIndex++;
                        if (buttonIndex > auctionButtons.Count - 1)
                        {
                            buttonIndex = auctionButtons.Count - 1;
                        }
                        elementTimeIndex = 0;
                    }
                    currentButton = auctionButtons[buttonIndex];

                    //Turn the new thing on
                    cursorPreviews2 = new List<CursorOverPreviewImage>();
                    cursorPreviews2.AddRange(currentButton.GetComponentsInChildren<CursorOverPreviewImage>());
                    foreach (CursorOverPreviewImage image in cursorPreviews2) { image.HidePreview(); }

                    SnapTo();
                    cursorPreviews2[elementTimeIndex].ShowPreview();
                }
            }

            // Horizontal Look steps the preview index within the current row, clamped to 0 and to
            // the row's last preview; for example, with 3 previews at index 2, another right push
            // keeps the index at 2.
            if (Mathf.Abs(GameController.player.GetAxis("Look Horizontal")) > 0.02f && !isLookAxisTimeout)
            {
                List<CursorOverPreviewImage> cursorPreviews = new List<CursorOverPreviewImage>();
                cursorPreviews.AddRange(GetComponentsInChildren<CursorOverPreviewImage>());
                foreach (CursorOverPreviewImage image in cursorPreviews) { image.HidePreview();}

                List<CursorOverPreviewImage> cursorPreviews2 = new List<CursorOverPreviewImage>();
                cursorPreviews2.AddRange(currentButton.GetComponentsInChildren<CursorOverPreviewImage>());

                isLookAxisTimeout = true;

                {
                    int previousTimeIndex = elementTimeIndex;

                    if (GameController.player.GetAxis("Look Horizontal") < 0f)
                    {
                        elementTimeIndex--;
                        if (elementTimeIndex < 0)
                        {
                            elementTimeIndex = 0;
                        }
                    }
                    if (GameController.player.GetAxis("Look Horizontal") > 0f)
                    {
                        elementTimeIndex++;
                        if (elementTimeIndex >= cursorPreviews2.Count)
                        {
                            elementTimeIndex = cursorPreviews2.Count - 1;
                        }
                    }

                    foreach (CursorOverPreviewImage image in cursorPreviews2) { image.HidePreview(); }
                    cursorPreviews2[previousTimeIndex].HidePreview();
                    cursorPreviews2[elementTimeIndex].ShowPreview();
                }
            }

            if (Mathf.Abs(GameController.player.GetAxis("Look Horizontal")) <= 0.02f && Mathf.Abs(GameController.player.GetAxis("Look Vertical")) <= 0.02f)
            {
                if (isLookAxisTimeout)
                {
                    isLookAxisTimeout = false;
                }
            }
        }
    }

    /// <summary>
    /// Replaces the previous preview with a new instance of the item's prefab under previewSpot.
    /// The instance is moved to layer 5 with all its children and scaled by the asset's
    /// previewScale.
    /// </summary>
    public void RefreshPreview(ItemAsset itemAsset)
    {
        if (previewObj != null)
        {
            DestroyImmediate(previewObj);
        }
        GameObject newPreviewObj = Instantiate(itemAsset.itemPrefab, previewSpot.transform.position, previewSpot.transform.rotation);
        ChangeLayerRecursively(newPreviewObj.transform, 5);
        previewObj = newPreviewObj;
        previewObj.transform.parent = previewSpot.transform;
        previewObj.transform.localScale = itemAsset.previewScale;
        if (previewObj.GetComponentInChildren<BoxCollider>() != null)
        {
            // Shifts the object by the offset from its BoxCollider bounds center to its position,
            // so the collider center lands on previewSpot; for example, a center 0.2 above the
            // pivot moves the object 0.2 down.
            previewObj.transform.position = previewObj.transform.position + previewObj.transform.position - previewObj.GetComponentInChildren<BoxCollider>().bounds.center;
        }
        // Strips these components so that the preview is left out of later ItemObject scene
        // searches such as RefreshAuctionList's, and has no Rigidbody for physics to move.
        Destroy(previewObj.GetComponent<vp_ThiefGrab>());
        Destroy(previewObj.GetComponent<ItemObject>());
        Destroy(previewObj.GetComponent<Rigidbody>());
    }

    protected override void OnClose()
    {
        // Destroyed on close so that no preview instance stays under previewSpot while the window
        // is hidden.
        if (previewObj != null)
        {
            DestroyImmediate(previewObj);
        }

        base.OnClose();
    }

    void RefreshAuctionList()
    {
        itemsOnTheFloor.Clear();
        itemsOnTheFloor.AddRange(GameObject.FindObjectsOfType<ItemObject>());

        foreach (GameObject button in auctionButtons)
        {
            Destroy(button);
        }
        auctionButtons.Clear();
        elementTimeIndex = 0;

        foreach (AuctionAsset auction in GameController.instance.auctionsList)
        {
            if (currentAuctionType != auction.auctionType) continue;
            if (auction.onlyOnNewGamePlus && !GameController.isNewGamePlus) continue;

            if (auction.isDone) continue;

            // A row is listed if it has no unlocking dialog and the player's level reaches
            // unlocksOnLevel or its event is unlocked, or if its unlocking dialog is done, or if
            // its unlocking story is done. For example, with no dialog, unlocksOnLevel 3 and level
            // 2, it shows only if the event or story condition holds.
            if (auction.unlockAfterDialog == null && PlayerInventory.GetCurrentLevel() >= auction.unlocksOnLevel ||
                auction.unlockAfterDialog == null && auction.IsEventUnlocked() ||
                    (auction.unlockAfterDialog != null && auction.unlockAfterDialog.isDone) ||
                        (auction.unlockAfterStory != null && auction.unlockAfterStory.isDone))
            {
                GameObject auctionButton = Instantiate(auctionPrefab);
                auctionButton.transform.SetParent(auctionSpot.transform);
                auctionButton.transform.localPosition = Vector3.zero;
                auctionButton.GetComponent<AuctionButton>().parentWindow = gameObject;
                auctionButton.GetComponent<AuctionButton>().Initialize(auction);
                auctionButtons.Add(auctionButton);
            }
        }
    }

    void RefreshAuctionTypesList()
    {
        foreach (GameObject button in auctionTypeButtons)
        {
            Destroy(button);
        }
        auctionTypeButtons.Clear();

        List<AuctionTypeAsset> loadedAuctionTypes = new List<AuctionTypeAsset>();
        // Collects each auction type once, in order of first appearance. New Game Plus-only
        // auctions are skipped outside that mode, so a type appears if any of its auctions is
        // allowed.
        foreach (AuctionAsset auction in GameController.instance.auctionsList)
        {
            if (!loadedAuctionTypes.Contains(auction.auctionType))
            {
                if (auction.onlyOnNewGamePlus && !GameController.isNewGamePlus) continue;

                loadedAuctionTypes.Add(auction.auctionType);
            }
        }

        foreach (AuctionTypeAsset auctionType in loadedAuctionTypes)
        {
            GameObject auctionTypeButton = Instantiate(auctionTypeButtonPrefab);
            auctionTypeButton.transform.SetParent(auctionTypeSpot.transform);
            auctionTypeButton.transform.localPosition = Vector3.zero;
            auctionTypeButton.GetComponent<AuctionTypeButton>().Initialize(auctionType);
            auctionTypeButton.GetComponent<AuctionTypeButton>().parentWindow = gameObject;
            auctionTypeButtons.Add(auctionTypeButton);
        }
        SelectFirstAuctionType();
    }

    /// <summary>
    /// base.OnOpen runs first to activate the object; rebuilding the categories then also selects
    /// the first one and rebuilds its rows.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshAuctionTypesList();
    }

    void SelectFirstAuctionType()
    {
        List<AuctionTypeAsset> loadedAuctionTypes = new List<AuctionTypeAsset>();
        foreach (AuctionAsset auction in GameController.instance.auctionsList)
        {
            if (!loadedAuctionTypes.Contains(auction.auctionType))
            {
                if (auction.onlyOnNewGamePlus && !GameController.isNewGamePlus) continue;

                loadedAuctionTypes.Add(auction.auctionType);
            }
        }
        // The first type found matches auctionTypeButtons[0], because RefreshAuctionTypesList
        // builds its buttons from the same scan in the same order.
        if (loadedAuctionTypes.Count > 0)
        {
            SelectItem(loadedAuctionTypes[0]);
            currentAuctionTypeButton = auctionTypeButtons[0];
        }
    }

    /// <summary>
    /// Sets the layer on this transform and then, depth first, on every descendant, since a layer
    /// set on a parent does not carry over to its children.
    /// </summary>
    void ChangeLayerRecursively(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        if (trans.GetChildCount() > 0)
        {
            foreach (Transform child in trans)
            {
                ChangeLayerRecursively(child, layer);
            }
        }
    }
}

/// <summary>
/// One required item inside an auction row. Start labels it with the item name plus any source car
/// name and shows checkedItem only when isInInventory is set.
/// </summary>
public class AuctionRequiredItemButton : MonoBehaviour
{
    public GameObject parentWindow;
    public ItemAsset itemAsset;
    public Text itemText;
    public float durability;
    public bool isInInventory;
    public StealableCarAsset partFromCar;
    public GameObject checkedItem;

    private void Start()
    {
        itemText.text = itemAsset.GetItemName();
        if (partFromCar != null)
        {
            itemText.text = itemText.text + " " + partFromCar.GetCarName();
        }
        if (isInInventory)
        {
            checkedItem.SetActive(true);
        }
        else
        {
            checkedItem.SetActive(false);
        }
    }

    /// <summary>
    /// Shows this item's prefab in the owning window's preview area.
    /// </summary>
    void CursorOverImage()
    {
        parentWindow.GetComponent<AuctionCanvasWindow>().RefreshPreview(itemAsset);
    }
}

/// <summary>
/// Category button. Initialize stores the type and shows its name, and OnSelect asks the owning
/// window to switch to that type.
/// </summary>
public class AuctionTypeButton : MonoBehaviour
{
    public AuctionTypeAsset auctionTypeAsset;
    public GameObject parentWindow;
    public Text nameText;

    public void Initialize(AuctionTypeAsset nauctionTypeAsset)
    {
        auctionTypeAsset = nauctionTypeAsset;
        nameText.text = auctionTypeAsset.GetTypeName();
    }

    public void OnSelect()
    {
        // SendMessage calls SelectItem on each component of parentWindow that has the method, so
        // parentWindow must be the auction window's GameObject, as RefreshAuctionTypesList sets
        // it.
        parentWindow.SendMessage("SelectItem", auctionTypeAsset);
    }
}
