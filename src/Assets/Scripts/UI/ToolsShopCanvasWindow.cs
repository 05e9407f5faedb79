/*
 * Runs the tools shop window. Opening it builds one button per shop asset from GameController,
 * skipping new-game-plus-only items outside new game plus, and selects the first item. SelectItem
 * fills the name, description, price and buy-button state, and replaces the preview with a
 * UI-layer copy of the item's prefab under previewSpot. Update moves the selection through the
 * buttons' Up/Down neighbours, scrolls the list to it through the SetValue coroutine, and buys on
 * SpecialFunction. BuyItem spends cash, adds the item and reports it for saving; closing destroys
 * the preview and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolsShopCanvasWindow : CanvasWindow
{
    private static ToolsShopCanvasWindow _instance;
    public List<GameObject> itemButtons = new List<GameObject>();
    public GameObject previewSpot;
    private GameObject previewObj;
    public GameObject itemsSpot;
    public GameObject itemButtonPrefab;
    public Text itemNameText;
    public Text itemDescText;
    public Text itemLoadText;
    public Text accountBalanceText;
    public GameObject itemButtonsContainer;
    public Button buyButton;
    /// <summary>
    /// The item last passed to SelectItem; BuyItem and a non-forced refresh both reuse it.
    /// </summary>
    public PlayerInventory.InventoryItem currentItem;
    public ScrollRect scrollRect;
    /// <summary>
    /// The button that keyboard navigation moves from; SelectItem does not set it, only
    /// SelectFirstItem and the Up/Down handling in Update do.
    /// </summary>
    private GameObject currentButton;

    /// <summary>
    /// Lazily found with FindObjectOfType on first access, then cached.
    /// </summary>
    public static ToolsShopCanvasWindow instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ToolsShopCanvasWindow>();
            }
            return _instance;
        }
    }

    public override void CloseWindow()
    {
        PauseCanvasWindow.instance.CloseShopMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
    }

    public void SelectItem(PlayerInventory.InventoryItem inventoryItem)
    {
        if (previewObj != null)
        {
            // DestroyImmediate removes the old preview at once rather than at the end of the
            // frame, before the new one is spawned under the same spot.
            DestroyImmediate(previewObj);
        }
        this.currentItem = inventoryItem;
        this.itemNameText.text = this.currentItem.itemAsset.GetItemName();
        this.itemDescText.text = this.currentItem.itemAsset.itemDesc;
        // The skill requirement is checked first, so a locked item shows "Requires" even if it
        // would also count as sold out.
        if (this.currentItem.itemAsset.requiredSkillToPurchase != null && !this.currentItem.itemAsset.requiredSkillToPurchase.isLearned)
        {
            this.itemDescText.text = this.itemDescText.text + " " + TranslationController.Gt("Requires") + ": " + this.currentItem.itemAsset.requiredSkillToPurchase.GetSkillName() + string.Empty;
            this.itemDescText.color = new Color(0.8f, 0f, 0f);
        }
        else if (PlayerInventory.instance.GetAmountOf(inventoryItem.itemAsset) >= inventoryItem.itemAsset.maxAmountCarry)
        {
            // Sold out means the player already carries maxAmountCarry of this asset.
            this.itemDescText.text = this.itemDescText.text + " " + TranslationController.Gt("SOLD OUT") + string.Empty;
            this.itemDescText.color = new Color(0.8f, 0f, 0f);
        }
        else
        {
            this.itemDescText.color = new Color(0.2f, 0.2f, 0.2f);
        }
        // Shown price is scaled by durability as a percentage: a price of 250 at durability 40
        // shows $100. Shop items are built at durability 100, so this equals GetPrice.
        this.itemLoadText.text = "$" + Mathf.RoundToInt((float)this.currentItem.itemAsset.GetPrice() * this.currentItem.durability / 100f);
        // Buying needs all three: the full unscaled price is affordable, any required skill is
        // learned, and the carry limit is not reached.
        if (this.currentItem.itemAsset.GetPrice() <= PlayerInventory.cash 
            && (this.currentItem.itemAsset.requiredSkillToPurchase == null || this.currentItem.itemAsset.requiredSkillToPurchase.isLearned) 
            && PlayerInventory.instance.GetAmountOf(inventoryItem.itemAsset) < inventoryItem.itemAsset.maxAmountCarry)
        {
            this.buyButton.interactable = true;
        }
        else
        {
            this.buyButton.interactable = false;

        }
        // The price colour depends only on affordability, independently of the skill and carry
        // checks above.
        if (this.currentItem.itemAsset.GetPrice() <= PlayerInventory.cash)
        {
            this.itemLoadText.color = new Color(0f, 0.5f, 0f);
        }
        else
        {
            this.itemLoadText.color = new Color(0.8f, 0f, 0f);
        }
        GameObject go = Instantiate(this.currentItem.itemAsset.itemPrefab, this.previewSpot.transform.position, this.previewSpot.transform.rotation);
        // Layer 5 is Unity's built-in UI layer; the whole hierarchy of the preview is moved onto
        // it.
        ChangeLayerRecursively(go.transform, 5);
        this.previewObj = go;
        // Setting transform.parent keeps the world position from Instantiate; the scale is then
        // replaced with the asset's previewScale.
        this.previewObj.transform.parent = this.previewSpot.transform;
        this.previewObj.transform.localScale = this.currentItem.itemAsset.previewScale;
        if (this.previewObj.GetComponentInChildren<BoxCollider>() != null)
        {
            // Shifts the object by (pivot − collider centre), which places the collider centre on
            // the old pivot. For example, a centre 0.5 above the pivot moves the object down 0.5.
            this.previewObj.transform.position += this.previewObj.transform.position - this.previewObj.GetComponentInChildren<BoxCollider>().bounds.center; //vizualizare in magazin la obiecte
        }
        // Removes grab, item and physics behaviour so the preview is only a visual; Destroy takes
        // effect at the end of the frame.
        Destroy(this.previewObj.GetComponent<vp_ThiefGrab>());
        Destroy(this.previewObj.GetComponent<ItemObject>());
        Destroy(this.previewObj.GetComponent<Rigidbody>());
        
        // Matching is by asset rather than by InventoryItem instance, because each list build and
        // SelectFirstItem create new instances.
        foreach (GameObject button in this.itemButtons)
        {
            // Skips entries whose objects have been destroyed.
            if (button == null)
            {
                continue;
            }

            if (button.GetComponent<ItemUiButton>().invItem.itemAsset == this.currentItem.itemAsset)
            {
                button.GetComponentInChildren<Text>().fontStyle = FontStyle.Bold;
                ColorBlock cb = button.GetComponent<ButtonTexted>().colors;
                // The selected button's resting colour becomes its pressed colour so it stays
                // visibly highlighted.
                cb.normalColor = cb.pressedColor;

                button.GetComponent<ButtonTexted>().colors = cb;
            }
            else
            {
                button.GetComponentInChildren<Text>().fontStyle = FontStyle.Normal;
                if (button.GetComponent<ItemUiButton>().itemAsset.itemAsset.requiredSkillToPurchase == null || button.GetComponent<ItemUiButton>().itemAsset.itemAsset.requiredSkillToPurchase.isLearned)
                {
                    ColorBlock cb = button.GetComponent<ButtonTexted>().colors;
                    cb.normalColor = new Color(0.4f,0.4f,0.4f);
                    button.GetComponent<Button>().colors = cb;
                }
                else
                {
                    ColorBlock cb = button.GetComponent<ButtonTexted>().colors;
                    // Buttons whose skill is not learned get their disabled colour as the normal
                    // colour; the others get plain grey.
                    cb.normalColor = cb.disabledColor;

                    button.GetComponent<Button>().colors = cb;
                }

            }
        }
    }

    /// <summary>
    /// A forced refresh rebuilds every button and reselects the first item. A non-forced one only
    /// reruns SelectItem on the current item, so texts, colours and the buy state update after a
    /// purchase. The balance text is updated in both cases.
    /// </summary>
    private void RefreshItemList(bool isForced)
    {
        if (isForced)
        {
            foreach (GameObject go in this.itemButtons)
            {
                // Destroy is deferred, but the list is cleared right away so no stale entries
                // remain.
                Destroy(go);
            }
            this.itemButtons.Clear();

            List<PlayerInventory.InventoryItem> shopItems = new List<PlayerInventory.InventoryItem>();
            foreach (ItemAsset itemAsset in GameController.instance.toolsForShopAssets)
            {
                if (itemAsset.onlyOnNGPlus && !GameController.isNewGamePlus)
                {
                    continue;
                }
                // Each shop entry gets durability 100 and an id in 100000–999998, because the
                // integer Random.Range excludes its maximum.
                PlayerInventory.InventoryItem inventoryItem = new PlayerInventory.InventoryItem(itemAsset, 100f, "shoptool" + Random.Range(100000, 999999), string.Empty);
                shopItems.Add(inventoryItem);
            }
            foreach (PlayerInventory.InventoryItem inventoryItem in shopItems)
            {
                GameObject go = Instantiate(this.itemButtonPrefab);
                go.transform.SetParent(this.itemsSpot.transform);
                go.transform.localPosition = Vector3.zero;
                // The displayed button price uses the same durability scaling as SelectItem.
                go.GetComponent<ItemUiButton>().Initialize(inventoryItem, Mathf.RoundToInt((float)inventoryItem.itemAsset.GetPrice() * inventoryItem.durability / 100f));
                go.GetComponent<ItemUiButton>().listParent = base.gameObject;
                go.GetComponent<ItemUiButton>().invItem = inventoryItem;

                this.itemButtons.Add(go);

            }
            if (this.previewObj != null)
            {
                DestroyImmediate(this.previewObj);
            }
            this.SelectFirstItem();
        }
        else
        {
            this.SelectItem(this.currentItem);
        }
        this.accountBalanceText.text = "$" + PlayerInventory.cash;
    }

    /// <summary>
    /// Waits for the end of the frame, then counts the non-null buttons before currentButton to get
    /// its index. The scroll is set to 1 − index/count, where 1 is the top. With 10 buttons and
    /// index 4 this gives 0.6. The last button gives 0.1, so the list never scrolls fully to 0. If
    /// currentButton is not found, the index equals the count and the scroll goes to 0.
    /// </summary>
    IEnumerator SetValue()
    {
        yield return new WaitForEndOfFrame();
        if (this.itemButtons.Count > 0)
        {
            float selectedButtonNumber = 0;
            foreach (GameObject itemButton in this.itemButtons)
            {
                if (itemButton != null)
                {
                    if (itemButton == this.currentButton)
                    {
                        break;
                    }
                    selectedButtonNumber++;
                }
            }

            float numberOfButtons = this.itemButtons.Count;

            float positionExpectedForSelectedButton = selectedButtonNumber / numberOfButtons;

            this.scrollRect.verticalNormalizedPosition = 1 - positionExpectedForSelectedButton;
        }
        yield return null;

    }

    public void SnapTo()
    {
        StartCoroutine(SetValue());
    }

    private void Update()
    {
        // The balance is refreshed every frame, not only after purchases.
        accountBalanceText.text = "$" + PlayerInventory.cash;
        if (this.itemButtons.Count > 0)
        {
            if (GameController.player.GetButtonDown("Down"))
            {
                // Follows Unity's explicit or automatic navigation to the next selectable, which
                // must carry an ItemUiButton. SnapTo runs even when there is no neighbour.
                if (this.currentButton != null && this.currentButton.GetComponent<UnityEngine.UI.Button>().FindSelectableOnDown() != null)
                {
                    SelectItem(this.currentButton.GetComponent<UnityEngine.UI.Button>().FindSelectableOnDown().gameObject.GetComponent<ItemUiButton>().invItem);
                    this.currentButton = this.currentButton.GetComponent<UnityEngine.UI.Button>().FindSelectableOnDown().gameObject;
                }
                SnapTo();
            }
            if (GameController.player.GetButtonDown("Up"))
            {
                if (this.currentButton != null && this.currentButton.GetComponent<UnityEngine.UI.Button>().FindSelectableOnUp() != null)
                {
                    SelectItem(this.currentButton.GetComponent<UnityEngine.UI.Button>().FindSelectableOnUp().gameObject.GetComponent<ItemUiButton>().invItem);
                    this.currentButton = this.currentButton.GetComponent<UnityEngine.UI.Button>().FindSelectableOnUp().gameObject;
                }
                SnapTo();
            }
            // Pressing buy by input is gated on the same interactable state that SelectItem
            // computed.
            if (GameController.player.GetButtonDown("SpecialFunction") && this.buyButton.interactable)
            {
                this.BuyItem();
            }
        }
    }

    /// <summary>
    /// The list is rebuilt each time the window opens, so NG+ filtering and new assets apply.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        this.RefreshItemList(true);

    }

    /// <summary>
    /// Rebuilds new InventoryItems with the same filter used for the buttons, so shopItems[0]
    /// matches the first button by asset. Navigation is pointed at that first button.
    /// </summary>
    private void SelectFirstItem()
    {
        List<PlayerInventory.InventoryItem> shopItems = new List<PlayerInventory.InventoryItem>();
        foreach (ItemAsset itemAsset in GameController.instance.toolsForShopAssets)
        {
            if (itemAsset.onlyOnNGPlus && !GameController.isNewGamePlus)
            {
                continue;
            }
            PlayerInventory.InventoryItem inventoryItem = new PlayerInventory.InventoryItem(itemAsset, 100f, "shoptool" + Random.Range(100000, 999999), string.Empty);
            shopItems.Add(inventoryItem);
            this.currentButton = this.itemButtons[0];
        }

        this.SelectItem(shopItems[0]);


    }

    /// <summary>
    /// The preview is destroyed before the base close, and the game is saved after every close.
    /// </summary>
    protected override void OnClose()
    {
        if (this.previewObj != null)
        {
            DestroyImmediate(this.previewObj);
        }
        base.OnClose();
        SaveController.Save();
    }

    /// <summary>
    /// If the inventory has no room, only a message is shown and no cash is spent. Otherwise the
    /// item is charged at its full GetPrice and added with the shop item's durability.
    /// </summary>
    public void BuyItem()
    {
        if (!PlayerInventory.instance.CanAddItem(this.currentItem.itemAsset))
        {
            QuestionCanvasWindow.instance.OpenConfirmWindow(TranslationController.Gt("No space"), TranslationController.Gt("Inventory full!"));
            return;
        }

        if (currentItem.itemAsset.thiefToolAchievementAsset != null)
        { 
            currentItem.itemAsset.thiefToolAchievementAsset.RaportProgress(1);
        }
        PlayerInventory.instance.SpendCash(this.currentItem.itemAsset.GetPrice());
        // A fresh id, separate from the shop entry's, shared by AddItem and the save report so
        // both refer to the same object.
        string objectId = "shoptool" + Random.Range(100000, 999999);
        PlayerInventory.instance.AddItem(this.currentItem.itemAsset, this.currentItem.durability, objectId, this.currentItem.stealableCarName);

        SaveController.RaportBoughtObjectForSave(objectId, this.currentItem.itemAsset, string.Empty);

        // A non-forced refresh keeps the same item selected, so the buy button can become disabled
        // once the carry limit or cash runs out.
        RefreshItemList(false);
        Instantiate(GameController.instance.cashSound);
    }

    /// <summary>
    /// Walks the transform hierarchy depth-first and sets the layer on every descendant.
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
