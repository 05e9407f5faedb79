/*
 * Two-column window that moves items between the player's inventory and the storage object in
 * PlayerInventory.instance.currentStorageObject. Opening the window and every successful transfer
 * or destroy rebuild both button columns in RefreshItemList. The rebuild puts the cursor back in
 * the same column at a clamped position. Update moves currentItemButton along Unity navigation
 * links, reads currentItem from it, and on SpecialFunction puts inventory items into storage or
 * takes storage items out. Scroll positions are saved before each rebuild and restored at the end
 * of the frame. Closing resumes the game and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class StorageCanvasWindow : CanvasWindow
{
    #region Logic

    public GameObject itemsSpot;
    public GameObject itemsChestSpot;

    public GameObject itemButtonPrefab;

    public Text itemNameText;
    public Text itemLoadText;
    public Text currentLoadText;
    public Text maxLoadText;

    public Text storageCurrentLoadText;
    public Text storageMaxLoadText;

    public GameObject itemButtonsContainer;

    public Button takeButton;
    public Button putButton;

    public Scrollbar inventoryScrollbar;
    public Scrollbar storageScrollbar;

    #endregion

    #region Private Variables

    private static StorageCanvasWindow _instance;

    public PlayerInventory.InventoryItem currentItem;

    public List<GameObject> itemButtons = new List<GameObject>();
    public List<GameObject> itemStorageButtons = new List<GameObject>();

    private float inventoryScrollbarValue = 1f;
    private float storageScrollbarValue = 1f;

    #endregion

    #region Buttons

    public GameObject currentItemButton;
    private int elementTimeIndex;
    private bool isLookAxisTimeout;
    private bool lastInInventory = true;
    private int lastIndex = 0;
    public ScrollRect scrollRectLeft;
    public ScrollRect scrollRectRight;

    #endregion

    #region Methods

    /// <summary>
    /// The save runs last, after the pause menu is closed and the game resumed, so it records the
    /// final storage state.
    /// </summary>
    public override void CloseWindow()
    {
        PauseCanvasWindow.instance.CloseStorageMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
        SaveController.Save();
    }

    /// <summary>
    /// Selecting an item acts on it at once: an item found by reference in the player's list is put
    /// into storage, any other is taken.
    /// </summary>
    public void SelectItem(PlayerInventory.InventoryItem inventoryItem)
    {
        currentItem = inventoryItem;
        itemNameText.text = currentItem.itemAsset.GetItemName() + string.Empty +
                            ItemAsset.GetCarName(currentItem.stealableCarName);
        itemLoadText.text = currentItem.itemAsset.weight + TranslationController.Gt("Ld");

        bool inInventory = false;

        foreach (PlayerInventory.InventoryItem item in PlayerInventory.itemsList)
        {
            if (inventoryItem == item)
            {
                inInventory = true;
            }
        }

        if (inInventory)
        {
            PutItem();
        }
        else
        {
            TakeItem();
        }
    }

    public void DestroyItem(PlayerInventory.InventoryItem inventoryItem)
    {
        // The removed item's id decides the save change: items that respawn after sale are dropped
        // from the save, others are marked sold.
        string removedId = PlayerInventory.instance.currentStorageObject.RemoveItemByAsset(inventoryItem.itemAsset,
            inventoryItem.stealableCarName);
        if (inventoryItem.itemAsset.respawnsAfterSale)
        {
            SaveController.RemoveItemFromSave(removedId);
        }
        else
        {
            SaveController.SetToSold(removedId);
        }

        // Scroll values are stored before the rebuild so SetValue can restore them.
        inventoryScrollbarValue = inventoryScrollbar.value;
        storageScrollbarValue = storageScrollbar.value;
        RefreshItemList();
    }

    private void Update()
    {
        // With both columns empty no button is current, so every input here is ignored, including
        // FunctionC.
        if (currentItemButton != null)
        {
            if (GameController.player.GetButtonDown("FunctionC"))
            {
                CloseWindow();
            }

            if (GameController.player.GetButtonDown("Up") && currentItemButton != null &&
                currentItemButton.GetComponent<Button>().FindSelectableOnUp() != null)

            {
                currentItemButton = currentItemButton.GetComponent<Button>().FindSelectableOnUp().gameObject;
                SnapTo();
            }

            if (GameController.player.GetButtonDown("Down") && currentItemButton != null &&
                currentItemButton.GetComponent<Button>().FindSelectableOnDown() != null)

            {
                currentItemButton = currentItemButton.GetComponent<Button>().FindSelectableOnDown().gameObject;
                SnapTo();
            }

            if (GameController.player.GetButtonDown("Left") && currentItemButton != null &&
                currentItemButton.GetComponent<Button>().FindSelectableOnLeft() != null)

            {
                currentItemButton = currentItemButton.GetComponent<Button>().FindSelectableOnLeft().gameObject;
                SnapTo();
            }

            if (GameController.player.GetButtonDown("Right") && currentItemButton != null &&
                currentItemButton.GetComponent<Button>().FindSelectableOnRight() != null)

            {
                currentItemButton = currentItemButton.GetComponent<Button>().FindSelectableOnRight().gameObject;
                SnapTo();
            }

            // currentItem is re-read every frame from the focused button, so Put and Take always
            // act on what the cursor shows.
            currentItem = currentItemButton.GetComponent<ItemUiButton>().itemAsset;


            if (GameController.player.GetButtonDown("SpecialFunction"))
            {
                if (CurrentlyInInventory())
                {
                    PutItem();
                }
                else
                {
                    TakeItem();
                }
            }
        }
    }

    /// <summary>
    /// True only when the focused button belongs to the inventory column.
    /// </summary>
    public bool CurrentlyInInventory()
    {
        foreach (GameObject itemButton in itemButtons)
        {
            if (itemButton.GetComponent<ItemUiButton>() == currentItemButton.GetComponent<ItemUiButton>())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs at the end of the frame so newly built buttons are laid out. The scroll position is 1
    /// minus index over count, so the third of eight buttons (index 2) gives 1 - 0.25 = 0.75, where
    /// 1 is the top.
    /// </summary>
    IEnumerator ScrollToCurrentItem()
    {
        yield return new WaitForEndOfFrame();

        // The scroll rects are always taken from the scrollbars' parents, replacing whatever the
        // fields held.
        scrollRectRight = storageScrollbar.transform.parent.GetComponent<ScrollRect>();
        scrollRectLeft = inventoryScrollbar.transform.parent.GetComponent<ScrollRect>();

        if (CurrentlyInInventory())
        {
            float posOfItem = 0;

            foreach (GameObject itemButton in itemButtons)
            {
                if (itemButton.GetComponent<ItemUiButton>() == currentItemButton.GetComponent<ItemUiButton>())
                    break;
                posOfItem++;
            }

            float scrolledFraction = posOfItem / itemButtons.Count;
            scrollRectLeft.verticalNormalizedPosition = 1f - scrolledFraction;
        }
        else
        {
            float posOfItem = 0;

            foreach (GameObject itemButton in itemStorageButtons)
            {
                if (itemButton.GetComponent<ItemUiButton>() == currentItemButton.GetComponent<ItemUiButton>())
                    break;
                posOfItem++;
            }

            float scrolledFraction = posOfItem / itemStorageButtons.Count;
            scrollRectRight.verticalNormalizedPosition = 1f - scrolledFraction;
        }

        yield return null;
    }

    public void SnapTo()
    {
        StartCoroutine(ScrollToCurrentItem());
    }

    private void RefreshItemList()
    {
        // DestroyImmediate removes the old buttons right away, so layout groups do not count them
        // alongside the new ones in the same frame.
        foreach (GameObject itemButton in itemButtons)
        {
            DestroyImmediate(itemButton);
        }

        foreach (GameObject itemButton in itemStorageButtons)
        {
            DestroyImmediate(itemButton);
        }

        itemButtons.Clear();
        itemStorageButtons.Clear();

        // Inventory buttons go under itemsSpot with the right arrow as preview. Storage buttons go
        // under itemsChestSpot with the left arrow and are flagged as not in the player inventory.
        foreach (PlayerInventory.InventoryItem item in PlayerInventory.itemsList)
        {
            GameObject itemButton = Instantiate(itemButtonPrefab);
            itemButton.transform.SetParent(itemsSpot.transform);
            itemButton.transform.localPosition = Vector3.zero;
            itemButton.GetComponent<ItemUiButton>().Initialize(item);
            itemButton.GetComponent<ItemUiButton>().listParent = gameObject;
            itemButtons.Add(itemButton);
            itemButton.GetComponentInChildren<CursorOverPreviewImage>().previewImage = itemButton.GetComponent<ItemUiButton>().arrowRight;
        }

        foreach (PlayerInventory.InventoryItem item in PlayerInventory.instance.currentStorageObject.itemsList)
        {
            GameObject itemButton = Instantiate(itemButtonPrefab);
            itemButton.transform.SetParent(itemsChestSpot.transform);
            itemButton.transform.localPosition = Vector3.zero;
            itemButton.GetComponent<ItemUiButton>().Initialize(item);
            itemButton.GetComponent<ItemUiButton>().listParent = gameObject;
            itemButton.GetComponent<ItemUiButton>().inPlayerInventory = false;
            itemStorageButtons.Add(itemButton);
            itemButton.GetComponentInChildren<CursorOverPreviewImage>().previewImage = itemButton.GetComponent<ItemUiButton>().arrowLeft;
        }

        // lastIndex comes from a zero-based IndexOf but is used here as one-based and clamped to
        // 1..Count. Putting the item at index 3 of five buttons leaves four and selects
        // itemButtons[2], the button before it; an index of 0 or -1 selects the first.
        if (lastInInventory && itemButtons.Count > 0)
        {
            if (lastIndex < 1)
            {
                lastIndex = 1;
            }

            if (lastIndex > itemButtons.Count)
            {
                lastIndex = itemButtons.Count;
            }

            currentItemButton = itemButtons[lastIndex - 1];
        }

        if (!lastInInventory && itemStorageButtons.Count > 0)
        {
            if (lastIndex < 1)
            {
                lastIndex = 1;
            }

            if (lastIndex > itemStorageButtons.Count)
            {
                lastIndex = itemStorageButtons.Count;
            }

            currentItemButton = itemStorageButtons[lastIndex - 1];
        }

        // A destroyed button compares equal to null, so when the remembered column is empty the
        // focus falls back to the first inventory button, then the first storage button.
        if (currentItemButton == null)
        {
            if (itemButtons.Count > 0)
            { 
            currentItemButton = itemButtons[0];
            }
            else if (itemStorageButtons.Count > 0)
            {
                currentItemButton = itemStorageButtons[0];
            }
        }

        // UpdateLoad must run before currentLoad is shown.
        PlayerInventory.instance.currentStorageObject.UpdateLoad();
        currentLoadText.text = PlayerInventory.instance.GetCurrentWeight() + string.Empty;
        maxLoadText.text = PlayerInventory.instance.currentMaxWeight + string.Empty;

        storageCurrentLoadText.text = PlayerInventory.instance.currentStorageObject.currentLoad + string.Empty;
        storageMaxLoadText.text = PlayerInventory.instance.currentStorageObject.limit + string.Empty;
        // Centring runs now and again 0.01 s later; each run ends by restoring the saved scroll
        // values at the end of the frame.
        LateRefreshValue();
        Invoke("LateRefreshValue", 0.01f);
    }

    void LateRefreshValue()
    {
        inventoryScrollbar.value = 0.5f;
        storageScrollbar.value = 0.5f;
        inventoryScrollbar.transform.parent.GetComponent<ScrollRect>().verticalScrollbar.value = 0.5f;
        storageScrollbar.transform.parent.GetComponent<ScrollRect>().verticalScrollbar.value = 0.5f;
        inventoryScrollbar.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.5f;
        storageScrollbar.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.5f;
        StartCoroutine(SetValue());
    }

    private void Start()
    {
    }

    IEnumerator SetValue()
    {
        yield return new WaitForEndOfFrame();
        Debug.Log("Now its setted");
        storageScrollbar.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = storageScrollbarValue;
        inventoryScrollbar.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = inventoryScrollbarValue;
        
        yield return null;
    }

    public IEnumerator LateRefreshValueEnum()
    {
        Debug.Log("Now its called");
        yield return null;
        inventoryScrollbar.value = 0.5f;
        storageScrollbar.value = 0.5f;
        Debug.Log("Now its setted");
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshItemList();
    }

    private void SelectFirstItem()
    {
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Position and column are recorded before the transfer for RefreshItemList. Only when AddItem
    /// succeeds is the item removed from storage and the lists rebuilt; otherwise nothing changes.
    /// </summary>
    public void TakeItem()
    {
        lastIndex = itemStorageButtons.IndexOf(currentItemButton);
        lastInInventory = CurrentlyInInventory();

        if (PlayerInventory.instance.AddItem(currentItem.itemAsset, currentItem.durability, currentItem.id,
            currentItem.stealableCarName, false, false))
        {
            PlayerInventory.instance.currentStorageObject.itemsList.Remove(currentItem);
            Debug.Log("take item");
            inventoryScrollbarValue = inventoryScrollbar.value;
            storageScrollbarValue = storageScrollbar.value;
            RefreshItemList();
        }
    }

    public void PutItem()
    {
        lastIndex = itemButtons.IndexOf(currentItemButton);
        lastInInventory = CurrentlyInInventory();
        // The item leaves the inventory only if the storage accepts it.
        if (PlayerInventory.instance.currentStorageObject.AddItem(currentItem.itemAsset, currentItem.durability, currentItem.id,
            currentItem.stealableCarName))
        {
            PlayerInventory.itemsList.Remove(currentItem);

            int index = 0;

            // Every equipment slot holding this same item is emptied, and PlayerInventory's
            // LateClear is scheduled 0.01 s later for each match.
            foreach (PlayerInventory.InventoryItem item in PlayerInventory.slottedItems)
            {
                if (item == currentItem)
                {
                    PlayerInventory.slottedItems[index] = null;
                    PlayerInventory.instance.Invoke("LateClear", 0.01f);
                }

                index++;
            }

            inventoryScrollbarValue = inventoryScrollbar.value;
            storageScrollbarValue = storageScrollbar.value;
            Debug.Log("put item");
            RefreshItemList();
        }
    }

    #endregion

    #region Getters

    /// <summary>
    /// Cached after the first successful scene search.
    /// </summary>
    public static StorageCanvasWindow instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StorageCanvasWindow>();
            }

            return _instance;
        }
    }
    #endregion
}
