/*
 * Drives the shop window in two modes, chosen by isJunkyard: a pawn shop that lists one loot
 * category, and a junkyard with three category tabs that also lists stolen cars and stored items.
 * Opening the window or switching category calls RefreshItemList, which destroys and rebuilds the
 * item buttons from world items and the player inventory, plus stolen cars and storage objects in
 * the junkyard, then selects the first button. Each SelectItem overload fills the name, price and
 * description texts, spawns a 3D preview for items, and keeps only its own kind of selection in
 * currentItem, currentItemObject or currentStealableCar, clearing the other two. SellItem pays out
 * for whichever of those is set, updates the save and rebuilds the list. Update maps controller
 * buttons onto these calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Gameplay/Canvas Windows/Shop Canvas Window")]
public class ShopCanvasWindow : CanvasWindow
{
    [Header("Main Settings")]
    public Button currentCategoryButton;
    public GameObject categoriesContainter;
    public bool isJunkyard;
    public GameObject previewSpot;
    /// <summary>
    /// Spawned preview of the selected item; it is destroyed before each new preview, on each list
    /// rebuild and on close, so only one exists at a time.
    /// </summary>
    private GameObject previewObj;
    public GameObject itemsSpot;
    public GameObject itemButtonPrefab;
    public Text itemNameText;
    public Text itemDescText;
    public Text itemLoadText;
    public GameObject itemButtonsContainer;
    public Button sellButton;
    public GameObject noItems;
    public GameObject itemMenu;
    /// <summary>
    /// Together with currentItemObject and currentStealableCar this holds the selection; SellItem
    /// checks them in the order car, world object, inventory item.
    /// </summary>
    public PlayerInventory.InventoryItem currentItem;
    public ItemObject currentItemObject;
    /// <summary>
    /// The item button that Up/Down navigation starts from and that SetValue scrolls to; it is set
    /// by SelectFirstItem and by each move.
    /// </summary>
    public GameObject currentButton;
    public ScrollRect scrollRect;
    /// <summary>
    /// Order matters: index 0 is parts, 1 is cars and 2 is other, as used by the OnCategory
    /// handlers and the filters in RefreshItemList.
    /// </summary>
    public List<Button> categoryButtons = new List<Button>();
    /// <summary>
    /// Buttons built by the last RefreshItemList, in list order; the first one is auto-selected,
    /// and the position of the current one drives scrolling.
    /// </summary>
    public List<GameObject> itemButtons = new List<GameObject>();
    public StealableCarAsset currentStealableCar;
    /// <summary>
    /// Grey used as the normal color of the junkyard category tabs that are not selected.
    /// </summary>
    Color normalCatColor = new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Tells the pause window the shop is closed and resumes the game before the base class closes
    /// the window.
    /// </summary>
    public override void CloseWindow()
    {
        PauseCanvasWindow.instance.CloseShopMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
    }
    /// <summary>
    /// Scrolls so the current button is in view, using how many buttons lie above it. With 10
    /// buttons and the third selected, two lie above it, 2/10 = 0.2, and the vertical position
    /// becomes 0.8, where 1 is the top. Null entries are not counted as above but still count in
    /// the total; if currentButton is not found, every non-null button counts as above.
    /// </summary>
    IEnumerator SetValue()
    {
        // Waits until the end of the frame, so the scroll position is set after this frame's UI
        // work.
        yield return new WaitForEndOfFrame();
        if (itemButtons.Count > 0)
        {
            float buttonsAbove = 0;
            foreach (GameObject button in itemButtons)
            {
                if (button != null)
                {
                    if (button == currentButton)
                        break;
                    else
                        buttonsAbove = buttonsAbove + 1;
                }
            }
            float buttonCount = itemButtons.Count;
            float scrolledFraction = buttonsAbove / buttonCount;
            scrollRect.verticalNormalizedPosition = 1f - scrolledFraction;
        }
        yield return null;
    }
    /// <summary>
    /// Starts SetValue; Update calls this after every Up or Down press, even when the selection did
    /// not move.
    /// </summary>
    public void SnapTo()
    {
        StartCoroutine(SetValue());
    }
    /// <summary>
    /// Each category handler only changes the selected tab and rebuilds the list; the tab highlight
    /// is repainted inside RefreshItemList.
    /// </summary>
    public void OnCategoryOther()
    {
        currentCategoryButton = categoryButtons[2];
        RefreshItemList();
    }
    public void OnCategoryCars()
    {
        currentCategoryButton = categoryButtons[1];
        RefreshItemList();
    }
    public void OnCategoryParts()
    {
        currentCategoryButton = categoryButtons[0];
        RefreshItemList();
    }
    void Update()
    {
        // Left and Right step through the junkyard tabs and stop at the first and last instead of
        // wrapping: from tab 0, Left gives -1, which is clamped back to 0.
        if (isJunkyard)
        {
            if (GameController.player.GetButtonDown("Left"))
            {
                int categoryIndex = categoryButtons.IndexOf(currentCategoryButton);
                categoryIndex--;
                if (categoryIndex < 0)
                    categoryIndex = 0;
                currentCategoryButton = categoryButtons[categoryIndex];
                RefreshItemList();
            }
            if (GameController.player.GetButtonDown("Right"))
            {
                int categoryIndex = categoryButtons.IndexOf(currentCategoryButton);
                categoryIndex++;
                if (categoryIndex >= categoryButtons.Count - 1)
                    categoryIndex = categoryButtons.Count - 1;
                currentCategoryButton = categoryButtons[categoryIndex];
                RefreshItemList();
            }
        }
        // Moving follows the Selectable navigation links between item buttons. The target's
        // ItemUiButton decides which SelectItem overload runs: a stolen car first, then a world
        // object, else an inventory item.
        if (itemButtons.Count >= 1)
        {
            if (GameController.player.GetButtonDown("Down"))
            {
                if (currentButton != null)
                {
                    if (currentButton.GetComponent<Button>().FindSelectableOnDown() != null)
                    {
                        GameObject nextButton = currentButton.GetComponent<Button>().FindSelectableOnDown().gameObject;
                        if (nextButton.GetComponent<ItemUiButton>().stealableCar != null)
                            SelectItem(nextButton.GetComponent<ItemUiButton>().stealableCar);
                        else
                        if (nextButton.GetComponent<ItemUiButton>().itemObject == null)
                        {
                            SelectItem(nextButton.GetComponent<ItemUiButton>().invItem);
                        }
                        else
                        {
                            SelectItem(nextButton.GetComponent<ItemUiButton>().itemObject);
                        }
                        currentButton = nextButton;
                    }
                }
                SnapTo();
            }
            if (GameController.player.GetButtonDown("Up"))
            {
                if (currentButton != null)
                {
                    if (currentButton.GetComponent<Button>().FindSelectableOnUp() != null)
                    {
                        GameObject nextButton = currentButton.GetComponent<Button>().FindSelectableOnUp().gameObject;
                        if (nextButton.GetComponent<ItemUiButton>().stealableCar != null)
                            SelectItem(nextButton.GetComponent<ItemUiButton>().stealableCar);
                        else
                        if (nextButton.GetComponent<ItemUiButton>().itemObject == null)
                        {
                            SelectItem(nextButton.GetComponent<ItemUiButton>().invItem);
                        }
                        else
                        {
                            SelectItem(nextButton.GetComponent<ItemUiButton>().itemObject);
                        }
                        currentButton = nextButton;
                    }
                }
                SnapTo();
            }
            if (GameController.player.GetButtonDown("SpecialFunction"))
            {
                // Sells only while the sell button is showing, so controller selling obeys the
                // same rules PrepareDesc used to show or hide the button.
                if (sellButton.gameObject.activeSelf == true)
                {
                    SellItem();
                }
            }
        }
        if (GameController.player.GetButtonDown("FunctionC"))
        {
            CloseWindow();
        }
    }
    /// <summary>
    /// Builds a display-only copy of the item at previewSpot, scaled by the asset's previewScale.
    /// </summary>
    public void PreparePreview(ItemAsset itemAsset)
    {
        GameObject spawnedThing = Instantiate(itemAsset.itemPrefab, previewSpot.transform.position, previewSpot.transform.rotation);
        // Layer 5 is Unity's built-in UI layer; every child is moved as well, so the whole model
        // is on it.
        ChangeLayerRecursively(spawnedThing.transform, 5);
        previewObj = spawnedThing;
        previewObj.transform.parent = previewSpot.transform;
        previewObj.transform.localScale = itemAsset.previewScale;
        if (previewObj.GetComponentInChildren<BoxCollider>() != null)
        {
            // Shifts the model by its offset from its box collider's center, so that center lands
            // on the spot: if the collider center sits 0.3 above the pivot, the model is lowered
            // by 0.3.
            previewObj.transform.position = previewObj.transform.position + previewObj.transform.position - previewObj.GetComponentInChildren<BoxCollider>().bounds.center;
        }
        // Removing grabbing, the ItemObject and the Rigidbody leaves a static copy that is not
        // driven by physics or treated as a world item.
        Destroy(previewObj.GetComponent<vp_ThiefGrab>());
        Destroy(previewObj.GetComponent<ItemObject>());
        Destroy(previewObj.GetComponent<Rigidbody>());
    }
    /// <summary>
    /// Picks the description text and whether the sell button shows. In the junkyard, only a
    /// positive base junkyard price matters. In the pawn shop the first match wins: Hackables, then
    /// CarPart, then Jewelry, then items not sellable at a pawn shop, else the will-buy text.
    /// </summary>
    public void PrepareDesc(ItemAsset itemAsset)
    {
        if (isJunkyard)
        {
            if (itemAsset.baseJunkyardPrice > 0)
            {
                itemDescText.text = TranslationController.Gt("Shop will buy");
                sellButton.gameObject.SetActive(true);
            }
            else
            {
                itemDescText.text = TranslationController.Gt("Shop wont buy 2");
                sellButton.gameObject.SetActive(false);
            }
        }
        else
        {
            if (itemAsset.itemGroup == ItemAsset.ItemGroups.Hackables)
                {
                    itemDescText.text = TranslationController.Gt("Shop prepare device");
                }
            else
                if (itemAsset.itemGroup == ItemAsset.ItemGroups.CarPart)
                {
                    itemDescText.text = TranslationController.Gt("Shop wont buy car parts");
                }
            else
                if (itemAsset.itemGroup == ItemAsset.ItemGroups.Jewelry)
            {
                itemDescText.text = TranslationController.Gt("Shop prepare first");
            }
            else
                if (itemAsset.canBeSoldAtPawn == false)
            {
                itemDescText.text = TranslationController.Gt("Shop wont buy 2");
            }
            else
            {
                itemDescText.text = TranslationController.Gt("Shop will buy");
            }
            if (isJunkyard)
            {
                if(itemAsset.baseJunkyardPrice > 0)
                sellButton.gameObject.SetActive(true);
                else
                sellButton.gameObject.SetActive(false);
            }
            else if (itemAsset.canBeSoldAtPawn == true && itemAsset.itemGroup != ItemAsset.ItemGroups.Hackables && itemAsset.itemGroup != ItemAsset.ItemGroups.CarPart && itemAsset.disassebleTo == null)
            {
                // The pawn shop sell button needs all four conditions: sellable at a pawn shop,
                // not Hackables, not CarPart, and no disassebleTo asset. So an item can get the
                // will-buy text and still have no button.
                sellButton.gameObject.SetActive(true);
            }
            else
            {
                sellButton.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Car selections spawn no preview; the price shown is the car's junkPrice, and selling is
    /// always offered.
    /// </summary>
    public void SelectItem(StealableCarAsset stealableCarN)
    {
        currentStealableCar = stealableCarN;
        currentItem = null;
        currentItemObject = null;
        Debug.Log("loading car name " + stealableCarN + " soName " + stealableCarN.localizedCarName + " soText " + stealableCarN.localizedCarName.Text);
        itemNameText.text = stealableCarN.localizedCarName.Text;
        itemLoadText.text = "$" + stealableCarN.junkPrice;
        sellButton.gameObject.SetActive(true);
        itemDescText.text = TranslationController.Gt("Shop will buy");

    }
    /// <summary>
    /// Clears the other selection fields and replaces the preview. The price shown is the base
    /// junkyard price in the junkyard; in the pawn shop it is the price scaled by durability, or
    /// blank if pawn shops won't buy the item.
    /// </summary>
    public void SelectItem(PlayerInventory.InventoryItem inventoryItem)
    {
        if (previewObj != null)
        {
            // DestroyImmediate removes the old preview at once, before PreparePreview spawns the
            // new one in the same spot this frame.
            DestroyImmediate(previewObj);
        }
        currentItemObject = null;
        currentStealableCar = null;
        currentItem = inventoryItem;
        itemNameText.text = currentItem.itemAsset.GetItemName();
        // In the pawn shop the price is GetPrice() times durability over 100: a price of 200 at
        // durability 75 shows $150.
        if (isJunkyard)
            itemLoadText.text = "$" + Mathf.RoundToInt(currentItem.itemAsset.baseJunkyardPrice);
        else
            if (currentItem.itemAsset.canBeSoldAtPawn)
            itemLoadText.text = "$" + Mathf.RoundToInt((currentItem.itemAsset.GetPrice() * currentItem.durability) / 100);
        else
            itemLoadText.text = string.Empty;
        PreparePreview(currentItem.itemAsset);
        PrepareDesc(currentItem.itemAsset);
    }
    /// <summary>
    /// Same as the inventory overload, but for an item lying in the world; its durability is read
    /// from the ItemObject.
    /// </summary>
    public void SelectItem(ItemObject itemObject)
    {
        Debug.Log("SELECTIGN " + itemObject);
        if (previewObj != null)
        {
            DestroyImmediate(previewObj);
        }
        currentItemObject = itemObject;
        currentItem = null;
        currentStealableCar = null;
        itemNameText.text = currentItemObject.itemAsset.GetItemName();
        if (isJunkyard)
            itemLoadText.text = "$" + Mathf.RoundToInt(currentItemObject.itemAsset.baseJunkyardPrice);
        else
            if (currentItemObject.itemAsset.canBeSoldAtPawn)
            itemLoadText.text = "$" + Mathf.RoundToInt((currentItemObject.itemAsset.GetPrice() * currentItemObject.durability) / 100);
        else
            itemLoadText.text = string.Empty;
        PreparePreview(currentItemObject.itemAsset);
        PrepareDesc(currentItemObject.itemAsset);
    }
    /// <summary>
    /// Rebuilds the whole button list for the current shop and tab, then selects the first button.
    /// Sources are read in this order: world ItemObjects, the player inventory, and in the junkyard
    /// stolen cars and the contents of every StorageObject.
    /// </summary>
    void RefreshItemList()
    {
        foreach (GameObject item in itemButtons)
        {
            // Destroy takes effect at the end of the frame, but the list is cleared at once, so
            // only the new buttons are tracked.
            Destroy(item);
        }
        itemButtons.Clear();
        ShopObject shopObject = FindObjectOfType<ShopObject>();
        foreach (ItemObject item in FindObjectsOfType<ItemObject>())
        {
            // Junkyard items with no junkyard price are never listed.
            if (isJunkyard && item.itemAsset.baseJunkyardPrice == 0)
            {
                continue;
            }
            // In the junkyard, world items are skipped under parts and cars, so they appear only
            // under the other tab.
            if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 0) // parts
            {
                continue;
            }
            else if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 1) // cars
            {
                continue;
            }
            if (item.itemAsset.isWallpaper)
            {
                continue;
            }
            else if (item.itemAsset.isBigItem == true && Vector3.Distance(shopObject.transform.position, item.transform.position) < 25f && GameController.instance.lootCategoryForShops == item.itemAsset.itemCategory)
            {
                GameObject btn = Instantiate(itemButtonPrefab);
                btn.transform.SetParent(itemsSpot.transform);
                btn.transform.localPosition = Vector3.zero;
                // Junkyard buttons show the base junkyard price; pawn shop buttons show the price
                // times durability over 100.
                if (isJunkyard && item.itemAsset.baseJunkyardPrice >= 0)
                {
                    btn.GetComponent<ItemUiButton>().Initialize(item, Mathf.RoundToInt(item.itemAsset.baseJunkyardPrice));
                }
                else
                {
                    btn.GetComponent<ItemUiButton>().Initialize(item, Mathf.RoundToInt((item.itemAsset.GetPrice() * item.durability) / 100));
                }
                btn.GetComponent<ItemUiButton>().listParent = gameObject;
                itemButtons.Add(btn);
            }
        }
        foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
        {
            if (isJunkyard && inventoryItem.itemAsset.baseJunkyardPrice == 0)
            {
                continue;
            }
            // Inventory entries are filtered by tab: parts lists only entries with a
            // stealableCarName, cars lists no inventory entries, and other lists only entries
            // without one. An empty name counts as no car.
            if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 0 && inventoryItem.stealableCarName == string.Empty) // parts
            {
                continue;
            }
            else if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 1) // cars
            {
                continue;
            }
            else if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 2 && inventoryItem.stealableCarName != string.Empty)
            {
                continue;
            }
            if (inventoryItem.itemAsset.isWallpaper)
            {
                continue;
            }
            else if (GameController.instance.lootCategoryForShops == inventoryItem.itemAsset.itemCategory)
            {
                GameObject btn = Instantiate(itemButtonPrefab);
                btn.transform.SetParent(itemsSpot.transform);
                btn.transform.localPosition = Vector3.zero;
                if (isJunkyard && inventoryItem.itemAsset.baseJunkyardPrice >= 0)
                {
                    btn.GetComponent<ItemUiButton>().Initialize(inventoryItem, Mathf.RoundToInt(inventoryItem.itemAsset.baseJunkyardPrice));
                }
                else
                {
                    btn.GetComponent<ItemUiButton>().Initialize(inventoryItem, Mathf.RoundToInt((inventoryItem.itemAsset.GetPrice() * inventoryItem.durability) / 100));
                }
                btn.GetComponent<ItemUiButton>().listParent = gameObject;
                // invItem is stored on the button because the selection code reads the inventory
                // entry back from it.
                btn.GetComponent<ItemUiButton>().invItem = inventoryItem;
                itemButtons.Add(btn);
            }
        }
        if (isJunkyard)
        {

            // Gives the selected tab its highlighted color as its normal color and greys the rest,
            // so the current tab stays marked without focus.
            foreach (Button cat in categoryButtons)
            {
                ColorBlock cb = cat.colors;
                cb.normalColor = normalCatColor;
                ColorBlock cb2 = cat.colors;
                cb2.normalColor = cb2.highlightedColor;
                if (cat == currentCategoryButton)
                {
                    cat.colors = cb2;
                }
                else
                {
                    cat.colors = cb;
                }
            }
            StorageObject[] storageObjects = FindObjectsOfType<StorageObject>();
            // Only cars marked wasStolen are offered; selling one clears the flag, so it drops out
            // of the list on the rebuild.
            if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 1)
            {
                foreach (StealableCarAsset stealableCar in GameController.instance.stealableCarsList)
                {
                    if (stealableCar.wasStolen == true)
                    {
                        GameObject btn = Instantiate(itemButtonPrefab);
                        btn.transform.SetParent(itemsSpot.transform);
                        btn.transform.localPosition = Vector3.zero;
                        btn.GetComponent<ItemUiButton>().Initialize(stealableCar);
                        btn.GetComponent<ItemUiButton>().listParent = gameObject;
                        itemButtons.Add(btn);
                    }
                }

            }
            // Storage contents are listed only in the junkyard, with the same tab, price and
            // category filters as the inventory.
            foreach (StorageObject storageObject in storageObjects)
            {
                foreach (PlayerInventory.InventoryItem inventoryItem in storageObject.itemsList)
                {
                    if (isJunkyard && inventoryItem.itemAsset.baseJunkyardPrice == 0)
                    {
                        continue;
                    }
                    if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 0 && inventoryItem.stealableCarName == string.Empty) // parts
                    {
                        continue;
                    }
                    else if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 1) // cars
                    {
                        continue;
                    }
                    else if (isJunkyard && categoryButtons.IndexOf(currentCategoryButton) == 2 && inventoryItem.stealableCarName != string.Empty)
                    {
                        continue;
                    }
                    if (inventoryItem.itemAsset.isWallpaper)
                    {
                        continue;
                    }
                    else if (GameController.instance.lootCategoryForShops == inventoryItem.itemAsset.itemCategory)
                    {
                        GameObject btn = Instantiate(itemButtonPrefab);
                        btn.transform.SetParent(itemsSpot.transform);
                        btn.transform.localPosition = Vector3.zero;
                        if (isJunkyard && inventoryItem.itemAsset.baseJunkyardPrice >= 0)
                        {
                            btn.GetComponent<ItemUiButton>().Initialize(inventoryItem, Mathf.RoundToInt(inventoryItem.itemAsset.baseJunkyardPrice));
                        }
                        else
                        {
                            btn.GetComponent<ItemUiButton>().Initialize(inventoryItem, Mathf.RoundToInt((inventoryItem.itemAsset.GetPrice() * inventoryItem.durability) / 100));
                        }
                        btn.GetComponent<ItemUiButton>().listParent = gameObject;
                        btn.GetComponent<ItemUiButton>().invItem = inventoryItem;
                        itemButtons.Add(btn);
                    }
                }
            }
            
        }
        // The preview belongs to the old selection; SelectFirstItem spawns a fresh one if the new
        // first button is an item.
        if (previewObj != null)
        {
            DestroyImmediate(previewObj);
        }
        SelectFirstItem();
    }
    /// <summary>
    /// The junkyard always reopens on the parts tab; the pawn shop hides the tab container
    /// entirely.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        if (isJunkyard)
        {
            currentCategoryButton = categoryButtons[0];
        }
        else
        {
            categoriesContainter.SetActive(false);
        }
        RefreshItemList();
    }
    /// <summary>
    /// With buttons present, shows the item menu and selects the first one. With none, shows the
    /// empty notice, blanks the texts and hides the sell button, so nothing can be sold.
    /// </summary>
    void SelectFirstItem()
    {
        if (itemButtons.Count > 0)
        {
            itemMenu.SetActive(true);
            noItems.SetActive(false);
            currentButton = itemButtons[0];
            if (itemButtons[0].GetComponent<ItemUiButton>().stealableCar != null)
                SelectItem(itemButtons[0].GetComponent<ItemUiButton>().stealableCar);
            else
            if (itemButtons[0].GetComponent<ItemUiButton>().itemObject == null)
            {
                SelectItem(itemButtons[0].GetComponent<ItemUiButton>().invItem);
            }
            else
            {
                SelectItem(itemButtons[0].GetComponent<ItemUiButton>().itemObject);
            }
        }
        else
        {
            itemMenu.SetActive(false);
            noItems.SetActive(true);
            sellButton.gameObject.SetActive(false);
            itemNameText.text = string.Empty;
            itemDescText.text = string.Empty;
            itemLoadText.text = string.Empty;
        }
    }
    /// <summary>
    /// Removes the preview, then saves, so sales made while the window was open are stored.
    /// </summary>
    protected override void OnClose()
    {
        if (previewObj != null)
            DestroyImmediate(previewObj);
        base.OnClose();
        SaveController.Save();
    }
    /// <summary>
    /// Sells the current selection, checking car, then world object, then inventory item. Items
    /// that respawn after sale are removed from the save; others are marked sold by id.
    /// </summary>
    public void SellItem()
    {
        if (currentStealableCar != null)
        {
            // Clearing wasStolen takes the car out of the junkyard car list; the disassembled-car
            // reference is cleared as well.
            currentStealableCar.wasStolen = false;
            PlayerInventory.instance.EarnCash(currentStealableCar.junkPrice);
            currentStealableCar = null;
            PlayerInventory.currentDisassembledCar = null;
        }
        else
        if (currentItemObject != null)
        {
            if (currentItemObject.itemAsset.respawnsAfterSale == true)
            {
                SaveController.RemoveItemFromSave(currentItemObject.GetComponent<UniqueId>().uniqueId);
            }
            else
            {
                SaveController.SetToSold(currentItemObject.GetComponent<UniqueId>().uniqueId);
            }
            if (isJunkyard)
                PlayerInventory.instance.EarnCash(Mathf.RoundToInt(currentItemObject.itemAsset.baseJunkyardPrice));
            else
                PlayerInventory.instance.EarnCash(Mathf.RoundToInt((currentItemObject.itemAsset.GetPrice() * currentItemObject.durability) / 100));
            // DestroyImmediate makes sure the object is already gone when RefreshItemList scans
            // the world for items below.
            DestroyImmediate(currentItemObject.gameObject);

        }
        else if (currentItem != null)
        {
            if (currentItem.itemAsset.respawnsAfterSale == true)
            {
                SaveController.RemoveItemFromSave(currentItem.id);
            }
            else
            {
                SaveController.SetToSold(currentItem.id);
            }
            if (isJunkyard)
                PlayerInventory.instance.EarnCash(Mathf.RoundToInt(currentItem.itemAsset.baseJunkyardPrice));
            else
                PlayerInventory.instance.EarnCash(Mathf.RoundToInt((currentItem.itemAsset.GetPrice() * currentItem.durability) / 100));
            // Entries in the player inventory are removed from it. Otherwise, in the junkyard, the
            // first storage holding the entry loses one item of that asset and car name.
            if (PlayerInventory.itemsList.Contains(currentItem))
            {
                PlayerInventory.instance.RemoveItem(currentItem);
            }
            else
            if (isJunkyard)
            {
                StorageObject[] storageObjects = FindObjectsOfType<StorageObject>();
                foreach (StorageObject storageObject in storageObjects)
                {
                    if (storageObject.itemsList.Contains(currentItem))
                    {
                        storageObject.RemoveItemByAsset(currentItem.itemAsset, currentItem.stealableCarName);
                        break;
                    }
                }
            }
        }
        // Selling while the pawn shop sell story is the current story reports that story as done.
        if (GameController.instance.currentStory == GameController.instance.pawnShopSellStoryAsset)
        {
            GameController.instance.RaportStoryDone(GameController.instance.pawnShopSellStoryAsset);
        }
        Instantiate(GameController.instance.cashSound);
        // Rebuilding drops the sold entry from view and selects the new first item.
        RefreshItemList();
    }
    /// <summary>
    /// Sets the layer on this transform and then, depth first, on every descendant.
    /// </summary>
    void ChangeLayerRecursively(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;

        if (trans.GetChildCount() > 0)
        {
            foreach (Transform t in trans)
            {
                ChangeLayerRecursively(t, layer);
            }
        }
    }
}
