/*
 * Shows a filtered pick list of the player's inventory items, previews the highlighted item as a
 * 3D model and hands the chosen item back to a caller. Opening the window builds one button per
 * matching entry of PlayerInventory.itemsList and selects the first match. Up and Down then move
 * along the buttons' UI navigation links and update the preview. Confirming sends the item's id
 * and then its asset to returnObject by SendMessage, so returnObject and itemGroupFilter have to
 * be set before that. The window owns the preview object and destroys it on each new selection,
 * list rebuild and close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSelectCanvasWindow : CanvasWindow
{
    /// <summary>
    /// Receives the OnSelectedId and OnSelectedReturn messages when an item is confirmed.
    /// </summary>
    public GameObject returnObject;
    /// <summary>
    /// ItemGroups.None lists every inventory item; any other value lists only items whose asset has
    /// that group.
    /// </summary>
    public ItemAsset.ItemGroups itemGroupFilter;
    public GameObject previewSpot;
    /// <summary>
    /// The current 3D preview instance under previewSpot, or null before a selection and after
    /// close.
    /// </summary>
    private GameObject previewObj;
    public GameObject itemsSpot;
    public GameObject itemButtonPrefab;
    public GameObject selectButton;
    public GameObject noItems;
    public Text itemNameText;
    public Text itemLoadText;
    public List<GameObject> itemButtons = new List<GameObject>();
    public GameObject itemButtonsContainer;
    public GameObject itemMenu;
    public PlayerInventory.InventoryItem currentItem;
    public ScrollRect scrollRect;
    /// <summary>
    /// The button the keyboard or gamepad cursor is on; Update moves from it along Selectable
    /// navigation links.
    /// </summary>
    public GameObject currentButton;

    public void SelectItem(PlayerInventory.InventoryItem inventoryItem)
    {
        // DestroyImmediate removes the old model at once, so two previews never sit in previewSpot
        // in the same frame.
        if (this.previewObj != null)
        {
            UnityEngine.Object.DestroyImmediate(this.previewObj);
        }
        this.currentItem = inventoryItem;
        this.itemNameText.text = this.currentItem.itemAsset.GetItemName();
        this.itemLoadText.text = this.currentItem.itemAsset.weight + TranslationController.Gt("Ld");
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.currentItem.itemAsset.itemPrefab, this.previewSpot.transform.position, this.previewSpot.transform.rotation);
        // Layer 5 is Unity's built-in UI layer, and the recursion puts every child of the model on
        // it, not only the root.
        this.ChangeLayerRecursively(gameObject.transform, 5);
        this.previewObj = gameObject;
        this.previewObj.transform.parent = this.previewSpot.transform;
        this.previewObj.transform.localScale = currentItem.itemAsset.previewScale;
        if (this.previewObj.GetComponentInChildren<BoxCollider>() != null)
        {
            // Shifts the model by the offset between its pivot and its box collider's world
            // center, so the center lands where the pivot was; for example, a pivot at (0,0,0) and
            // a center at (0,0.5,0) move the model to (0,-0.5,0).
            this.previewObj.transform.position = this.previewObj.transform.position + this.previewObj.transform.position - this.previewObj.GetComponentInChildren<BoxCollider>().bounds.center;
        }
        // The preview is only a display copy, so the pickup, item and physics components are
        // removed; Destroy takes effect at the end of the frame.
        UnityEngine.Object.Destroy(this.previewObj.GetComponent<vp_ThiefGrab>());
        UnityEngine.Object.Destroy(this.previewObj.GetComponent<ItemObject>());
        UnityEngine.Object.Destroy(this.previewObj.GetComponent<Rigidbody>());
    }

    private void RefreshItemList()
    {
        // Old buttons are queued for destruction and the list is cleared before it is rebuilt from
        // the inventory.
        foreach (GameObject button in this.itemButtons)
        {
            UnityEngine.Object.Destroy(button);
        }
        this.itemButtons.Clear();
        foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
        {
            if (this.itemGroupFilter == ItemAsset.ItemGroups.None || this.itemGroupFilter == inventoryItem.itemAsset.itemGroup)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.itemButtonPrefab);
                gameObject.transform.SetParent(this.itemsSpot.transform);
                gameObject.transform.localPosition = Vector3.zero;
                // Each matching inventory entry gets its own button, so several entries of one
                // asset show as separate rows.
                gameObject.GetComponent<ItemUiButton>().Initialize(inventoryItem);
                gameObject.GetComponent<ItemUiButton>().listParent = base.gameObject;
                this.itemButtons.Add(gameObject);
            }
        }
        if (this.itemButtons.Count > 0)
        {
            // The cursor starts on the first button; when nothing matches, it keeps its previous
            // value.
            this.currentButton = itemButtons[0];
        }
        if (this.previewObj != null)
        {
            UnityEngine.Object.DestroyImmediate(this.previewObj);
        }
        // Rebuilds the preview and switches the empty-state panels for the same filter.
        this.SelectFirstItem();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        this.RefreshItemList();
    }

    private void SelectFirstItem()
    {
        // One pass counts the matches and records where the first one is; IndexOf gives the first
        // position holding that entry.
        int matchCount = 0;
        int firstIndex = -1;
        foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
        {
            if (this.itemGroupFilter == ItemAsset.ItemGroups.None || this.itemGroupFilter == inventoryItem.itemAsset.itemGroup)
            {
                if(firstIndex == -1)
                {
                    firstIndex = PlayerInventory.itemsList.IndexOf(inventoryItem);
                }
                matchCount++;
            }
        }
        // With a match, the first one is previewed and the confirm button shown. With none, the
        // texts are cleared, noItems is shown and the confirm button hidden, which also blocks
        // SpecialFunction in Update.
        if (matchCount > 0)
        {
            this.SelectItem(PlayerInventory.itemsList[firstIndex]);
            this.noItems.SetActive(false);
            itemMenu.SetActive(true);
            this.selectButton.SetActive(true);
        }
        else
        {
            this.selectButton.SetActive(false);
            this.itemNameText.text = string.Empty;
            this.itemLoadText.text = string.Empty;
            this.noItems.SetActive(true);
            itemMenu.SetActive(false);
        }
    }

    public override void CloseWindow()
    {
        // Closing goes through the pause window and resumes the game before the base window
        // closes.
        PauseCanvasWindow.instance.CloseItemSelectMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
    }

    protected override void OnClose()
    {
        if (this.previewObj != null)
        {
            UnityEngine.Object.DestroyImmediate(this.previewObj);
        }
        base.OnClose();
    }

    private IEnumerator SetValue()
    {
        yield return new WaitForEndOfFrame();

        if (this.itemButtons.Count > 0)
        {
            float nullBuffer = 0f;
            foreach (GameObject gameObject in this.itemButtons)
            {
                if (gameObject != null)
                {
                    if (gameObject == this.currentButton)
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
    }

    private void Update()
    {
        if (this.itemButtons.Count > 0)
        {
            // FindSelectableOnDown returns null at the end of the navigation chain, and the cursor
            // then stays where it is.
            if (GameController.player.GetButtonDown("Down"))
            {
                if (this.currentButton != null)
                {
                    if (this.currentButton.GetComponent<Button>().FindSelectableOnDown() != null)
                    {
                        // The preview changes only when the target button's itemObject is null;
                        // the cursor moves either way.
                        if(this.currentButton.GetComponent<Button>().FindSelectableOnDown().gameObject.GetComponent<ItemUiButton>().itemObject == null)
                        {
                            this.SelectItem(this.currentButton.GetComponent<Button>().FindSelectableOnDown().gameObject.GetComponent<ItemUiButton>().itemAsset);
                        }
                        this.currentButton = this.currentButton.GetComponent<Button>().FindSelectableOnDown().gameObject;
                    }
                }
                this.SnapTo();
            }
            if (GameController.player.GetButtonDown("Up"))
            {
                if (this.currentButton != null)
                {
                    if (this.currentButton.GetComponent<Button>().FindSelectableOnUp() != null)
                    {
                        if (this.currentButton.GetComponent<Button>().FindSelectableOnUp().gameObject.GetComponent<ItemUiButton>().itemObject == null)
                        {
                            this.SelectItem(this.currentButton.GetComponent<Button>().FindSelectableOnUp().gameObject.GetComponent<ItemUiButton>().itemAsset);
                        }
                        this.currentButton = this.currentButton.GetComponent<Button>().FindSelectableOnUp().gameObject;
                    }
                }
                this.SnapTo();
            }
            if (GameController.player.GetButtonDown("SpecialFunction") && this.selectButton.gameObject.activeSelf)
            {
                this.SelectItemButton();
            }
        }
        // FunctionC closes the window even with an empty list, because it sits outside the
        // button-count check.
        if (GameController.player.GetButtonDown("FunctionC"))
        {
            this.CloseWindow();
        }
    }

    public void SelectItemButton()
    {
        // Closes and resumes first, then sends the id and after it the asset; SendMessage calls
        // the method of that name on each MonoBehaviour of returnObject.
        PauseCanvasWindow.instance.CloseItemSelectMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
        this.returnObject.SendMessage("OnSelectedId", this.currentItem.id);
        this.returnObject.SendMessage("OnSelectedReturn", this.currentItem.itemAsset);
    }

    public static ItemSelectCanvasWindow instance
    {
        get
        {
            // The result is cached after the first lookup; FindObjectOfType searches active
            // objects and returns null when none exists, so the lookup repeats on the next call.
            if (ItemSelectCanvasWindow._instance == null)
            {
                ItemSelectCanvasWindow._instance = UnityEngine.Object.FindObjectOfType<ItemSelectCanvasWindow>();
            }
            return ItemSelectCanvasWindow._instance;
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

    private static ItemSelectCanvasWindow _instance;
}
