/*
 * Drives the inventory screen: a row of category tabs, a list with one button per distinct item
 * asset and its count, and a 3D preview with the selected item's details. RefreshItemList rebuilds
 * the tabs and buttons from PlayerInventory.itemsList for currentCategory. It links each button to
 * its inventory entry through itemButtonObject and selects the first matching item. Update moves
 * between categories with Left/Right and between buttons with Up/Down, reselecting by inventory id
 * and scrolling through SnapTo. Drop, hold and quick-slot act on currentItem, and drop and hold
 * rebuild the list afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemsCanvasWindow : CanvasWindow
{
    public GameObject noItems;
    public GameObject previewSpot;
    /// <summary>
    /// A display copy of the selected item's prefab under previewSpot, or null when nothing is
    /// selected and after close.
    /// </summary>
    private GameObject previewObj;
    public GameObject itemsSpot;
    public GameObject itemButtonPrefab;
    public Text itemNameText;
    public Text itemLoadText;
    public Text currentLoadText;
    public Text maxLoadText;
    public Text categoryNameListText;
    public Text categoryNameItemText;
    public Text itemPriceText;
    public GameObject itemFav;
    public GameObject itemButtonsContainer;
    public Button quickslotButton;
    public Button dropButton;
    public GameObject holdButton;
    /// <summary>
    /// Holds one button per distinct ItemAsset in the current category, in the order each asset
    /// first appears in the inventory.
    /// </summary>
    public List<GameObject> itemButtons = new List<GameObject>();
    public PlayerInventory.InventoryItem currentItem;
    public Scrollbar itemScrollbar;
    public ScrollRect scrolledItemList;
    public GameObject categorySpot;
    public ItemCategoryAsset currentCategory;
    /// <summary>
    /// Category tabs in GameController.instance.itemCategoryAssets order; the All tab is not added
    /// here, so Left/Right indexes cover only real categories.
    /// </summary>
    private List<ItemCategoryButton> itemCatButtons = new List<ItemCategoryButton>();
    public ScrollRect scrollRect;
    public RectTransform contentPanel;

    private void SwitchCategory(ItemCategoryAsset nCategory)
    {
        // Both switches rebuild the whole list, which also selects the first item of the new
        // category.
        this.currentCategory = nCategory;
        this.RefreshItemList();
    }

    private void SwitchCategoryNone()
    {
        this.currentCategory = null;
        this.RefreshItemList();
    }

    private void FillCategoryList()
    {
        // Old tabs are queued for destruction at the end of the frame before the new ones are
        // instantiated.
        for (int i = 0; i < this.categorySpot.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.categorySpot.transform.GetChild(i).gameObject);
        }
        this.itemCatButtons.Clear();
        // The first tab is the All tab, initialized without a category.
        ItemCategoryButton itemCategoryButton = UnityEngine.Object.Instantiate<ItemCategoryButton>(GameGuiController.instance.itemCategoryButtonPrefab, this.categorySpot.transform);
        itemCategoryButton.Initialize(base.gameObject);
        if (this.currentCategory == null)
        {
            // The active tab is marked by copying its pressed color into its normal color; a null
            // currentCategory marks the All tab.
            ColorBlock colors = itemCategoryButton.GetComponent<Button>().colors;
            colors.normalColor = colors.pressedColor;
            itemCategoryButton.GetComponent<Button>().colors = colors;
        }
        foreach (ItemCategoryAsset itemCategoryAsset in GameController.instance.itemCategoryAssets)
        {
            ItemCategoryButton itemCategoryButton2 = UnityEngine.Object.Instantiate<ItemCategoryButton>(GameGuiController.instance.itemCategoryButtonPrefab, this.categorySpot.transform);
            itemCategoryButton2.Initialize(base.gameObject, itemCategoryAsset);
            this.itemCatButtons.Add(itemCategoryButton2);
            if (this.currentCategory == itemCategoryAsset)
            {
                ColorBlock colors2 = itemCategoryButton2.GetComponent<Button>().colors;
                colors2.normalColor = colors2.pressedColor;
                itemCategoryButton2.GetComponent<Button>().colors = colors2;
            }
        }
    }

    private IEnumerator SetValue()
    {
        // Waits for the end of the frame, so the rebuilt layout exists before the scroll position
        // is set.
        yield return new WaitForEndOfFrame();

        if (this.itemButtons.Count > 0)
        {
            // Counts the non-null buttons before the one whose entry has the current asset. For
            // example, 4 buttons with the current item third give 2/4 = 0.5, and 1 - 0.5 puts the
            // view halfway, since 1 is the top. When no button matches, every non-null button is
            // counted, giving 0, the bottom.
            float nullBuffer = 0f;
            foreach (GameObject gameObject in this.itemButtons)
            {
                if (gameObject != null)
                {
                    if (gameObject.GetComponent<ItemUiButton>().itemAsset.itemAsset == this.currentItem.itemAsset)
                    {
                        break;
                    }
                    nullBuffer++;
                }
            }
            float buttonCount = (float)this.itemButtons.Count;
            float scrolledFraction = nullBuffer / buttonCount;
            this.scrollRect.verticalNormalizedPosition = 1f - scrolledFraction;
        }
        yield return null;
    }

    public void SnapTo()
    {
        this.StartCoroutine(this.SetValue());
    }

    private void Update()
    {
        // Input is ignored while a question dialog or the circle menu is open.
        if (QuestionCanvasWindow.instance.gameObject.activeSelf)
        {
            return;
        }
        if (CircleUiController.instance.circle.IsOpened)
        {
            return;
        }
        if (this.itemCatButtons.Count > 0)
        {
            if (GameController.player.GetButtonDown("Right"))
            {
                // Looks for the current category's tab; with All active (null) nothing matches,
                // the index stays -1 and Right goes to the first category.
                int categoryIndex = -1;
                for (int i = 0; i < this.itemCatButtons.Count; i++)
                {
                    if (this.currentCategory == this.itemCatButtons[i].category)
                    {
                        categoryIndex = i;
                        break;
                    }
                }
                categoryIndex++;
                // At the last category, Right clamps the index and switches nothing.
                if (categoryIndex >= this.itemCatButtons.Count)
                {
                    categoryIndex = this.itemCatButtons.Count - 1;
                }
                else
                {
                    // Switches only if the tab's category is found in GameController's category
                    // list; the return skips the rest of Update for this frame.
                    foreach (ItemCategoryAsset itemCategoryAsset in GameController.instance.itemCategoryAssets)
                    {
                        if (itemCategoryAsset == this.itemCatButtons[categoryIndex].category)
                        {
                            this.SwitchCategory(this.itemCatButtons[categoryIndex].category);
                            return;
                        }
                    }
                }
            }
            if (GameController.player.GetButtonDown("Left"))
            {
                int categoryIndex = -1;
                for (int j = 0; j < this.itemCatButtons.Count; j++)
                {
                    if (this.currentCategory == this.itemCatButtons[j].category)
                    {
                        categoryIndex = j;
                        break;
                    }
                }
                // Left from the first category, or from All (-1 becomes -2), goes to All, which
                // rebuilds the list.
                categoryIndex--;
                if (categoryIndex < 0)
                {
                    this.SwitchCategoryNone();
                    categoryIndex = -1;
                }
                else
                {
                    foreach (ItemCategoryAsset itemCategoryAsset in GameController.instance.itemCategoryAssets)
                    {
                        if (itemCategoryAsset == this.itemCatButtons[categoryIndex].category)
                        {
                            this.SwitchCategory(this.itemCatButtons[categoryIndex].category);
                            return;
                        }
                    }
                }
            }
        }
        if (this.itemButtons.Count >= 1)
        {
            if (GameController.player.GetButtonDown("Down"))
            {
                // Finds the current button through itemButtonObject; Down past the last button
                // wraps to the first, so index 4 of 5 becomes 0. An item with no button gives -1,
                // so Down lands on the first button.
                int itemIndex = this.itemButtons.IndexOf(this.currentItem.itemButtonObject);
                itemIndex++;
                if (itemIndex >= this.itemButtons.Count)
                {
                    itemIndex = 0;
                }
                // Reselects by the id of the inventory entry the button was built from, which is
                // that asset's first entry in the inventory.
                foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
                {
                    if (inventoryItem.id == this.itemButtons[itemIndex].GetComponent<ItemUiButton>().itemAsset.id)
                    {
                        this.SelectItem(inventoryItem);
                        this.SnapTo();
                        return;
                    }
                }
            }
            if (GameController.player.GetButtonDown("Up"))
            {
                int itemIndex = this.itemButtons.IndexOf(this.currentItem.itemButtonObject);
                itemIndex--;
                // Up from the first button, or from an item with no button, wraps to the last.
                if (itemIndex < 0)
                {
                    itemIndex = this.itemButtons.Count - 1;
                }
                foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
                {
                    if (inventoryItem.id == this.itemButtons[itemIndex].GetComponent<ItemUiButton>().itemAsset.id)
                    {
                        this.SelectItem(inventoryItem);
                        this.SnapTo();
                        return;
                    }
                }
            }
            // Each action key works only while its on-screen button is enabled for the selected
            // item.
            if (GameController.player.GetButtonDown("FunctionE") && this.quickslotButton.interactable)
            {
                this.QuickSlotItem();
            }
            if (GameController.player.GetButtonDown("SpecialFunction") && this.dropButton.interactable)
            {
                this.DropItem();
            }
            if (GameController.player.GetButtonDown("FunctionC") && this.holdButton.activeSelf)
            {
                this.HoldItem();
            }
        }
    }

    public void SelectItem(PlayerInventory.InventoryItem inventoryItem)
    {
        if (this.previewObj != null)
        {
            UnityEngine.Object.DestroyImmediate(this.previewObj);
        }
        this.currentItem = inventoryItem;
        // Dropping is enabled only for droppable assets and quick-slot only for Tool items. Hold
        // appears only for shelf, wall or wallpaper placeable items while the active scene is
        // house or hideout_scene.
        if (!inventoryItem.itemAsset.canBeDropped)
        {
            dropButton.interactable = false;
        }
        else
        {
            dropButton.interactable = true;
        }
        this.itemFav.SetActive(false);
        this.categoryNameItemText.text = this.currentItem.itemAsset.itemCategory.GetLocalizedCategoryName();
        if (this.currentCategory == null)
        {
            // With no category chosen, the list header shows the translated All label.
            this.categoryNameListText.text = TranslationController.Gt("All");
        }
        else
        {
            this.categoryNameListText.text = this.currentCategory.GetLocalizedCategoryName();
        }
        this.itemNameText.text = this.currentItem.itemAsset.GetItemName();
        // Items that have a stealable car name get that car's name appended to the item name.
        if (inventoryItem.stealableCarName != string.Empty)
        {
            this.itemNameText.text = this.itemNameText.text + string.Empty + ItemAsset.GetCarName(inventoryItem.stealableCarName);
        }
        this.itemLoadText.text = this.currentItem.itemAsset.weight + TranslationController.Gt("Ld");
        if (this.currentItem.itemAsset.itemType != ItemAsset.ItemTypes.Tool)
        {
            quickslotButton.interactable = false;
        }
        else
        {
            quickslotButton.interactable = true;
        }
        bool showHoldButton = false;
        if (this.currentItem.itemAsset.isShelfPlaceble || this.currentItem.itemAsset.isWallPlaceble || this.currentItem.itemAsset.isWallpaper)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "house"|| UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "hideout_scene")
            {
                showHoldButton = true;
            }
        }
        this.holdButton.SetActive(showHoldButton);
        // The preview goes on Unity's UI layer 5 and is scaled by previewScale. It is shifted so
        // the box collider center sits where the pivot was, then stripped of pickup, item and
        // physics components at the end of the frame.
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.currentItem.itemAsset.itemPrefab, this.previewSpot.transform.position, this.previewSpot.transform.rotation);
        this.ChangeLayerRecursively(gameObject.transform, 5);
        this.previewObj = gameObject;
        this.previewObj.transform.parent = this.previewSpot.transform;
        this.previewObj.transform.localScale = currentItem.itemAsset.previewScale;
        if (this.previewObj.GetComponentInChildren<BoxCollider>() != null)
        {
            this.previewObj.transform.position = this.previewObj.transform.position + this.previewObj.transform.position - this.previewObj.GetComponentInChildren<BoxCollider>().bounds.center;
        }
        UnityEngine.Object.Destroy(this.previewObj.GetComponent<vp_ThiefGrab>());
        UnityEngine.Object.Destroy(this.previewObj.GetComponent<ItemObject>());
        UnityEngine.Object.Destroy(this.previewObj.GetComponent<Rigidbody>());
        // The price is cleared first and shown only when IsApprisal accepts this price.
        this.itemPriceText.text = string.Empty;
        if (PlayerInventory.instance.IsApprisal(inventoryItem.itemAsset.GetPrice()))
        {
            this.itemPriceText.text = "$" + inventoryItem.itemAsset.GetPrice();
        }
        // The favourite marker was hidden above and reappears only for assets in the favourites.
        if (GameController.instance.CheckIfItemInFav(inventoryItem.itemAsset))
        {
            this.itemFav.SetActive(true);
        }
    }

    private void RefreshItemList()
    {
        // The weight labels refresh on every rebuild, so they follow drops and holds.
        this.currentLoadText.text = PlayerInventory.instance.GetCurrentWeight()+ string.Empty;
        this.maxLoadText.text = PlayerInventory.instance.currentMaxWeight + string.Empty;
        this.FillCategoryList();
        foreach (GameObject button in this.itemButtons)
        {
            // After DestroyImmediate the buttons compare equal to null at once, so RemoveAll
            // empties the list before the rebuild.
            UnityEngine.Object.DestroyImmediate(button);
        }
        this.itemButtons.RemoveAll((GameObject button) => button == null);
        List<ItemAsset> listedAssets = new List<ItemAsset>();
        foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
        {
            // Gives one button per distinct asset: listedAssets skips later entries of an asset
            // already shown, and the inner loop counts every entry of it. For example, three
            // entries of asset A and one of B give button A with 3 and button B with 1.
            if ((this.currentCategory == null || this.currentCategory == inventoryItem.itemAsset.itemCategory) && !listedAssets.Contains(inventoryItem.itemAsset))
            {
                listedAssets.Add(inventoryItem.itemAsset);
                int amount = 0;
                foreach (PlayerInventory.InventoryItem inventoryItem2 in PlayerInventory.itemsList)
                {
                    if (inventoryItem2.itemAsset == inventoryItem.itemAsset)
                    {
                        amount++;
                    }
                }
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.itemButtonPrefab);
                gameObject.transform.SetParent(this.itemsSpot.transform);
                gameObject.transform.localPosition = Vector3.zero;
                // The button wraps the asset's first inventory entry, and that entry keeps a link
                // back to the button for Up/Down navigation.
                gameObject.GetComponent<ItemUiButton>().Initialize(inventoryItem);
                gameObject.GetComponent<ItemUiButton>().SetAmount(amount);
                gameObject.GetComponent<ItemUiButton>().listParent = base.gameObject;
                inventoryItem.itemButtonObject = gameObject;
                this.itemButtons.Add(gameObject);
            }
        }
        if (this.previewObj != null)
        {
            UnityEngine.Object.DestroyImmediate(this.previewObj);
        }
        // Selecting the first item after each rebuild moves the cursor back to the top, for
        // example after a drop.
        this.SelectFirstItem();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Every opening starts on the All category.
        this.SwitchCategoryNone();
        this.RefreshItemList();
    }

    private void SelectFirstItem()
    {
        // Picks the first inventory entry in the current category, which is the entry that got the
        // asset's button. With none, the empty panel is shown and every detail text is cleared.
        foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
        {
            if (this.currentCategory == null || this.currentCategory == inventoryItem.itemAsset.itemCategory)
            {
                this.SelectItem(inventoryItem);
                this.itemButtonsContainer.SetActive(true);
                this.noItems.SetActive(false);
                return;
            }
        }
        this.noItems.SetActive(true);
        this.itemButtonsContainer.SetActive(false);
        this.itemNameText.text = string.Empty;
        this.itemLoadText.text = string.Empty;
        this.itemPriceText.text = string.Empty;
        this.categoryNameItemText.text = string.Empty;
        this.categoryNameListText.text = string.Empty;
        this.itemFav.SetActive(false);
    }

    protected override void OnClose()
    {
        if (this.previewObj != null)
        {
            UnityEngine.Object.DestroyImmediate(this.previewObj);
        }
        base.OnClose();
    }

    public void DropItem()
    {
        // Dropping is refused while the circle menu is open, something is held, the player
        // controls a vehicle or a minigame is running.
        if (CircleUiController.instance.circle.IsOpened)
        {
            return;
        }
        if (vp_ThiefGrab.holdingSomething)
        {
            return;
        }
        if (PlayerController.currentControllableVehicle != null)
        {
            return;
        }
        if (MinigamesContainer.instance.currentMinigame != null)
        {
            return;
        }
        // The list is rebuilt from the inventory after spawning, so counts, weights and the
        // selection follow it.
        PlayerInventory.instance.SpawnItem(this.currentItem);
        this.RefreshItemList();
    }

    public void HoldItem()
    {
        if (CircleUiController.instance.circle.IsOpened)
        {
            return;
        }
        if (vp_ThiefGrab.holdingSomething)
        {
            return;
        }

        // Holding checks only the circle menu and held objects, not vehicles or minigames.
        PlayerInventory.instance.SpawnHoldItem(this.currentItem);
        this.RefreshItemList();
    }

    public void QuickSlotItem()
    {
        if (CircleUiController.instance.circle.IsOpened)
        {
            return;
        }
        // While the circle menu is open, Update returns early, so the list takes no input.
        CircleUiController.instance.circle.Open();
    }

    public static ItemsCanvasWindow instance
    {
        get
        {
            if (ItemsCanvasWindow._instance == null)
            {
                // The result is cached after the first lookup and searched again only while the
                // cache is null.
                ItemsCanvasWindow._instance = UnityEngine.Object.FindObjectOfType<ItemsCanvasWindow>();
            }
            return ItemsCanvasWindow._instance;
        }
    }

    /// <summary>
    /// Depth-first: sets the layer on this transform, then on every descendant.
    /// </summary>
    private void ChangeLayerRecursively(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        if (trans.GetChildCount() > 0)
        {
            foreach (Transform child in trans)
            {
                this.ChangeLayerRecursively(child, layer);
            }
        }
    }

    private static ItemsCanvasWindow _instance;
}
