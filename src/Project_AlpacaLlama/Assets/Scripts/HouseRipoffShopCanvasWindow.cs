/*
 * Runs the hideout furniture and paint shop window. Opening it in the hideout scene builds one
 * button for each shop asset in the current category. Selecting an item fills the name,
 * description and price texts, spawns a 3D preview and decides whether the buy button is enabled.
 * Update polls player input: Left/Right change category, Up/Down move along the buttons'
 * navigation and scroll the list, and SpecialFunction buys. BuyItem spends cash and either places
 * a big item at a FurniturePickupSpot or adds the item to PlayerInventory, then refreshes the
 * selection without rebuilding the list, and saves. In any other scene the window opens with
 * buying disabled and the no-items object shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This class is the CanvasWindow that allows the player to spend his cash to buy furniture while in the hideout scene 
/// </summary>
public class HouseRipoffShopCanvasWindow : CanvasWindow
{
    //singleton instance reference to the script
    private static HouseRipoffShopCanvasWindow _instance;

    /// <summary>
    /// Returns the reference to the single HouseRipoffShopCanvasWindow instance
    /// </summary>
    public static HouseRipoffShopCanvasWindow instance
    {
        get
        {
            // The instance is looked up lazily and cached on first access. Later calls reuse the
            // cached reference until Unity reports the object destroyed, when the == null check
            // fails and the lookup runs again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<HouseRipoffShopCanvasWindow>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Anchor whose position and rotation the preview object is spawned at and parented under.
    /// </summary>
    public GameObject previewSpot;

    /// <summary>
    /// Reference to the preview object that will be shown when browsing the items
    /// </summary>
    private GameObject previewObj;
    /// <summary>
    /// Parent transform that newly spawned item buttons are attached to.
    /// </summary>
    public GameObject itemsSpot;
    /// <summary>
    /// Shown only when the window opens outside the hideout scene.
    /// </summary>
    public GameObject noItems;
    public GameObject itemButtonPrefab;

    //text references
    public Text itemNameText;
    public Text itemDescText;
    public Text itemLoadText;
    public Text accountBalanceText;

    /// <summary>
    /// Reference to the transform that contains all the spawned item buttons
    /// </summary>
    public GameObject itemButtonsContainer;
    /// <summary>
    /// Its interactable flag is the purchase gate for both a mouse click and the SpecialFunction
    /// key in Update, and SelectItem sets it each time.
    /// </summary>
    public Button buyButton;

    /// <summary>
    /// A list of references to all category buttons on the shop window screen
    /// </summary>
    public List<Button> categoryButtons = new List<Button>();

    /// <summary>
    /// A list of references to all spawned itembuttons
    /// </summary>
    public List<GameObject> itemButtons = new List<GameObject>();
    /// <summary>
    /// Compared by reference against categoryButtons: index 0 lists furniture and index 1 lists
    /// paints.
    /// </summary>
    public Button currentCategory;

    /// <summary>
    /// An instance of an InventoryObject in the shop that represents the item that Player has currently selected
    /// </summary>
    public PlayerInventory.InventoryItem currentItem;

    private Color normalCatColor = new Color(0.8f, 0.8f, 0.8f);
    public ScrollRect scrollRect;
    /// <summary>
    /// The button that keyboard navigation moves from. SelectFirstItem and the Up/Down handlers set
    /// it, and SetValue uses it to compute the scroll offset.
    /// </summary>
    private GameObject currentButton;

    /// <summary>
    /// Tells the pause menu that the shop menu closed and resumes the game before the base class
    /// closes this window.
    /// </summary>
    public override void CloseWindow()
    {
        PauseCanvasWindow.instance.CloseShopMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
    }

    /// <summary>
    /// Selects an Inventory Item and displays all required information in the UI 
    /// </summary>
    /// <param name="inventoryItem">The reference to the Inventory Item</param>
    public void SelectItem(PlayerInventory.InventoryItem inventoryItem)
    {
        // DestroyImmediate removes the old preview right away, so it is gone before the new
        // preview is instantiated below.
        if (this.previewObj != null)
        {
            DestroyImmediate(this.previewObj);
        }

        currentItem = inventoryItem;

        itemNameText.text = currentItem.itemAsset.GetItemName();
        itemDescText.text = currentItem.itemAsset.itemDesc;

        // A missing skill takes priority over the sold-out note, so only one suffix is ever
        // appended.
        if (currentItem.itemAsset.requiredSkillToPurchase != null && !currentItem.itemAsset.requiredSkillToPurchase.isLearned)
        {
            itemDescText.text += " " + TranslationController.Gt("Requires") + ": " + currentItem.itemAsset.requiredSkillToPurchase.GetSkillName() + string.Empty;
            itemDescText.color = new Color(0.8f, 0f, 0f);
        }
        else if (PlayerInventory.instance.GetAmountOf(inventoryItem.itemAsset) >= inventoryItem.itemAsset.maxAmountCarry)
        {
            itemDescText.text += " " + TranslationController.Gt("SOLD OUT") + string.Empty;
            itemDescText.color = new Color(0.8f, 0f, 0f);
        }
        else
        {
            itemDescText.color = new Color(0.2f, 0.2f, 0.2f);
        }

        // The displayed price is scaled by durability as a percentage. For example, a price of 250
        // at durability 100 shows $250, and at durability 40 it shows $100. Shop items are created
        // with durability 100, so they show the full price.
        itemLoadText.text = "$" + Mathf.RoundToInt((currentItem.itemAsset.GetPrice() * currentItem.durability) / 100f);

        // The button is enabled only when the item is affordable, its required skill is absent or
        // learned, and the player owns fewer than maxAmountCarry of it. Every other case disables
        // it.
        if (currentItem.itemAsset.GetPrice() <= PlayerInventory.cash)
        {
            if (currentItem.itemAsset.requiredSkillToPurchase == null || currentItem.itemAsset.requiredSkillToPurchase.isLearned)
            {
                if (PlayerInventory.instance.GetAmountOf(inventoryItem.itemAsset) < inventoryItem.itemAsset.maxAmountCarry)
                {
                    buyButton.interactable = true;
                }
                else
                {
                    buyButton.interactable = false;
                }
            }
            else
            {
                buyButton.interactable = false;
            }
        }
        else
        {
            buyButton.interactable = false;
        }

        // The price is green when the unscaled price fits the player's cash and red otherwise.
        if (currentItem.itemAsset.GetPrice() <= PlayerInventory.cash)
        {
            itemLoadText.color = new Color(0f, 0.5f, 0f);
        }
        else
        {
            itemLoadText.color = new Color(0.8f, 0f, 0f);
        }

        //object setup
        this.previewObj = Instantiate(currentItem.itemAsset.itemPrefab, previewSpot.transform.position, previewSpot.transform.rotation);
        // Layer 5 is Unity's built-in UI layer, so the whole preview hierarchy moves onto it.
        ChangeLayerRecursively(this.previewObj.transform, 5);
        // Assigning parent keeps the world position. localScale is then replaced with the asset's
        // preview scale.
        this.previewObj.transform.parent = previewSpot.transform;
        this.previewObj.transform.localScale = currentItem.itemAsset.previewScale;

        //Checks for and moves preview obj center to it's origin pivot
        if (this.previewObj.GetComponentInChildren<BoxCollider>() != null)
        {
            // The object is shifted by (position − collider center), so the collider center lands
            // on the spawn point. For example, with the position at (0,0,0) and the center at
            // (0,1,0), the object moves to (0,−1,0).
            this.previewObj.transform.position = this.previewObj.transform.position + this.previewObj.transform.position - this.previewObj.GetComponentInChildren<BoxCollider>().bounds.center;
        }

        // These components are removed so the preview cannot be grabbed, act as an item or be
        // moved by physics. Destroy takes effect at the end of the frame.
        Destroy(this.previewObj.GetComponent<vp_ThiefGrab>());
        Destroy(this.previewObj.GetComponent<ItemObject>());
        Destroy(this.previewObj.GetComponent<Rigidbody>());

        // Buttons are matched by asset rather than by item instance, because every refresh creates
        // new InventoryItem objects.
        foreach (GameObject item in itemButtons)
        {
            if (item == null) continue;

            // The selected button keeps its pressed colour as its normal colour and gets bold
            // text. The other buttons go grey if they are buyable, or take the disabled colour if
            // a skill is missing.
            if (item.GetComponent<ItemUiButton>().invItem.itemAsset == currentItem.itemAsset)
            {
                ColorBlock colors = item.GetComponent<ButtonTexted>().colors;
                colors.normalColor = colors.pressedColor;
                item.GetComponent<ButtonTexted>().colors = colors;
                item.GetComponentInChildren<Text>().fontStyle = FontStyle.Bold;
            }
            else
            {
                item.GetComponentInChildren<Text>().fontStyle = FontStyle.Normal;

                // This check reads the button's itemAsset field, while the match above reads
                // invItem.
                if (item.GetComponent<ItemUiButton>().itemAsset.itemAsset.requiredSkillToPurchase == null || item.GetComponent<ItemUiButton>().itemAsset.itemAsset.requiredSkillToPurchase.isLearned)
                {
                    ColorBlock colors = item.GetComponent<ButtonTexted>().colors;
                    colors.normalColor = new Color(0.4f, 0.4f, 0.4f);
                    item.GetComponent<Button>().colors = colors;
                }
                else
                {
                    ColorBlock colors = item.GetComponent<ButtonTexted>().colors;
                    colors.normalColor = colors.disabledColor;
                    item.GetComponent<Button>().colors = colors;
                }
            }
        }
    }

    //Used by unity button events to switch to furniture tab
    public void SwitchToFurniture()
    {
        // Category switching has an effect only in the hideout scene.
        if (SceneManager.GetActiveScene().name == "hideout_scene")
        {
            currentCategory = categoryButtons[0];
            RefreshItemList(true);
        }
    }

    //Used by unity button events to switch to paint tab
    public void SwitchToPaints()
    {
        if (SceneManager.GetActiveScene().name == "hideout_scene")
        {
            currentCategory = categoryButtons[1];
            RefreshItemList(true);
        }
    }

    /// <summary>
    /// With isForced set, all buttons are destroyed and rebuilt for currentCategory and the first
    /// item is selected. Without it, only the current item is selected again, so that after a
    /// purchase the sold-out state, affordability and the balance are updated.
    /// </summary>
    private void RefreshItemList(bool isForced)
    {
        // Only currentCategory gets its highlighted colour as its normal colour. Every other
        // category button is reset to normalCatColor.
        foreach (Button catButton in categoryButtons)
        {
            //Sets the button to default color
            ColorBlock colors = catButton.colors;
            colors.normalColor = normalCatColor;

            //Sets the button to highlight color
            ColorBlock colorsHightlight = catButton.colors;
            colorsHightlight.normalColor = colorsHightlight.highlightedColor;

            //Lits the current button color as highlighted
            if (catButton == currentCategory)
            {
                catButton.colors = colorsHightlight;
            }
            else
            {
                //Sets the normal colors to the rest
                catButton.colors = colors;
            }
        }

        if (isForced)
        {
            foreach (GameObject item in itemButtons)
            {
                // Destroy is deferred, but clearing the list drops the references at once, so the
                // new buttons are the only ones tracked.
                Destroy(item);
            }

            itemButtons.Clear();
            List<PlayerInventory.InventoryItem> items = new List<PlayerInventory.InventoryItem>();

            List<ItemAsset> itemAssets = GameController.instance.furnitureForShopAssets;

            // Index 1 selects paints. Any other index, including −1 when currentCategory is not in
            // the list, keeps the furniture list.
            if (categoryButtons.IndexOf(currentCategory) == 1)
            {
                itemAssets = GameController.instance.paintsForShopAssets;
            }

            foreach (ItemAsset asset in itemAssets)
            {
                // Assets marked New Game Plus only are skipped unless the game is in New Game
                // Plus.
                if (asset.onlyOnNGPlus && !GameController.isNewGamePlus) continue;

                //Spawns the InventoryItem spawns it in the shopcontroller so we can create postions are prices
                PlayerInventory.InventoryItem newItem = new PlayerInventory.InventoryItem(asset, 100f, "houseripoff" + Random.Range(100000, 999999), string.Empty);
                // Each item has durability 100 and an id of "houseripoff" plus a number from
                // 100000 to 999998, because the integer Random.Range excludes its upper bound.
                items.Add(newItem);
            }

            foreach (PlayerInventory.InventoryItem item in items)
            {
                GameObject button = Instantiate(itemButtonPrefab);
                button.transform.SetParent(itemsSpot.transform);
                button.transform.localPosition = Vector3.zero;
                // Because durability is 100, this passes the item's full price to the button.
                button.GetComponent<ItemUiButton>().Initialize(item, Mathf.RoundToInt((item.itemAsset.GetPrice() * item.durability) / 100f));
                button.GetComponent<ItemUiButton>().listParent = gameObject;
                button.GetComponent<ItemUiButton>().invItem = item;

                itemButtons.Add(button);
            }

            if (previewObj != null)
            {
                DestroyImmediate(previewObj);
            }

            // SelectFirstItem repeats the same asset filtering, so its first item has the same
            // asset as the first button.
            SelectFirstItem();
        }
        else
        {
            SelectItem(currentItem);
        }

        //Refreshes the account balance
        accountBalanceText.text = "$" + PlayerInventory.cash;
    }

    /// <summary>
    /// Waits until the end of the current frame, counts the buttons listed before currentButton and
    /// scrolls to that fraction from the top. For example, with 10 buttons and the 4th selected,
    /// shiftUp is 3, the fraction is 0.3 and the normalized position is 0.7. Null entries are
    /// skipped in the count but still included in Count.
    /// </summary>
    private IEnumerator SetValue()
    {
        yield return new WaitForEndOfFrame();

        if (itemButtons.Count > 0)
        {
            float shiftUp = 0;
            foreach (GameObject button in itemButtons)
            {
                if (button == null) continue;

                if (button != currentButton)
                {
                    shiftUp++;
                }
                else
                {
                    break;
                }
            }

            float buttonCount = itemButtons.Count;
            float scrolledFraction = shiftUp / buttonCount;
            scrollRect.verticalNormalizedPosition = 1f - scrolledFraction;
        }

        yield return null;
    }

    /// <summary>
    /// Called after each Up/Down press so the list follows the selection.
    /// </summary>
    public void SnapTo()
    {
        StartCoroutine(SetValue());
    }

    /// <summary>
    /// The balance is redrawn every frame, so changes to cash made elsewhere appear while the
    /// window is open.
    /// </summary>
    private void Update()
    {
        accountBalanceText.text = "$" + PlayerInventory.cash;
        Scene scene = SceneManager.GetActiveScene();

        if (GameController.player.GetButtonDown("Left"))
        {
            if (scene.name == "hideout_scene")
            {
                int categoryIndex = categoryButtons.IndexOf(currentCategory);
                // Left stops at the first category and Right stops at the last, so neither wraps
                // around. Each press rebuilds the list, even when the category stays the same.
                categoryIndex--;
                if (categoryIndex < 0)
                {
                    categoryIndex = 0;
                }

                currentCategory = categoryButtons[categoryIndex];
                RefreshItemList(true);
            }
        }

        if (GameController.player.GetButtonDown("Right"))
        {
            if (scene.name == "hideout_scene")
            {
                int categoryIndex = categoryButtons.IndexOf(currentCategory);
                categoryIndex++;
                if (categoryIndex >= categoryButtons.Count - 1)
                {
                    categoryIndex = categoryButtons.Count - 1;
                }

                currentCategory = categoryButtons[categoryIndex];
                RefreshItemList(true);
            }
        }

        if (itemButtons.Count > 0)
        {
            if (GameController.player.GetButtonDown("Down"))
            {
                if (scene.name == "hideout_scene")
                {
                    // The neighbour comes from the Selectable navigation of the Button component.
                    // If there is no neighbour in that direction, the selection stays unchanged.
                    if (currentButton != null)
                    {
                        if (currentButton.GetComponent<Button>().FindSelectableOnDown() != null)
                        {
                            SelectItem(currentButton.GetComponent<Button>().FindSelectableOnDown().gameObject.GetComponent<ItemUiButton>().invItem);
                            currentButton = currentButton.GetComponent<Button>().FindSelectableOnDown().gameObject;
                        }
                    }

                    SnapTo();
                }
            }

            if (GameController.player.GetButtonDown("Up"))
            {
                if (scene.name == "hideout_scene")
                {
                    if (currentButton != null)
                    {
                        if (currentButton.GetComponent<Button>().FindSelectableOnUp() != null)
                        {
                            SelectItem(currentButton.GetComponent<Button>().FindSelectableOnUp().gameObject.GetComponent<ItemUiButton>().invItem);
                            currentButton = currentButton.GetComponent<Button>().FindSelectableOnUp().gameObject;
                        }
                    }

                    SnapTo();
                }
            }

            if (GameController.player.GetButtonDown("SpecialFunction"))
            {
                // Uses the same interactable gate that SelectItem computes.
                if (buyButton.interactable)
                {
                    BuyItem();
                }
            }
        }
    }

    /// <summary>
    /// In the hideout scene the window always opens on the first category. In other scenes no list
    /// is built and buying is disabled.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name == "hideout_scene")
        {
            //Sets default cat
            currentCategory = categoryButtons[0];
            RefreshItemList(true);
        }
        else
        {
            buyButton.interactable = false;
            noItems.SetActive(true);
        }
    }

    /// <summary>
    /// Builds a new InventoryItem for each filtered asset, points currentButton at the first
    /// spawned button and selects the first item. The selected item is a new instance for the same
    /// asset, not the one stored on the button.
    /// </summary>
    private void SelectFirstItem()
    {
        List<PlayerInventory.InventoryItem> items = new List<PlayerInventory.InventoryItem>();

        List<ItemAsset> itemAssets = GameController.instance.furnitureForShopAssets;

        if (categoryButtons.IndexOf(currentCategory) == 1)
        {
            itemAssets = GameController.instance.paintsForShopAssets;
        }

        foreach (ItemAsset asset in itemAssets)
        {
            if (asset.onlyOnNGPlus && !GameController.isNewGamePlus) continue;

            //Spawns the InventoryItem spawns it in the shopcontroller so we can create postions are prices
            PlayerInventory.InventoryItem newItem = new PlayerInventory.InventoryItem(asset, 100f, "houseripoff" + Random.Range(100000, 999999), string.Empty);
            items.Add(newItem);

            currentButton = itemButtons[0];
        }

        SelectItem(items[0]);
    }

    /// <summary>
    /// The preview is destroyed and the game saved whenever the window closes.
    /// </summary>
    protected override void OnClose()
    {
        if (previewObj != null)
        {
            DestroyImmediate(previewObj);
        }

        base.OnClose();
        SaveController.Save();
    }

    /// <summary>
    /// A full inventory stops the purchase before any cash is spent or progress is reported.
    /// </summary>
    public void BuyItem()
    {
        if (!PlayerInventory.instance.CanAddItem(currentItem.itemAsset))
        {
            QuestionCanvasWindow.instance.OpenConfirmWindow(TranslationController.Gt("No space"), TranslationController.Gt("Inventory full!"));
            return;
        }

        //Adds to thief tool
        if (currentItem.itemAsset.thiefToolAchievementAsset != null)
        {
            // Progress of 1 is reported here, before the delivery-spot check for big items below.
            currentItem.itemAsset.thiefToolAchievementAsset.RaportProgress(1f);
        }

        // Big items are not added to the inventory. They are placed on a free furniture slot, and
        // cash is spent only if foundFurniturePlace reports success after the call.
        if (currentItem.itemAsset.isBigItem)
        {
            FurniturePickupSpot furniturePickupSpot = FindObjectOfType<FurniturePickupSpot>();
            furniturePickupSpot.FurniturePlaceBigItemOnEmptySlot(currentItem.itemAsset);

            if (furniturePickupSpot.foundFurniturePlace)
            {
                Debug.Log("SPAWNING " + currentItem.itemAsset + " " + Time.time);
                PlayerInventory.instance.SpendCash(currentItem.itemAsset.GetPrice());

                RefreshItemList(false);
                Instantiate(GameController.instance.cashSound);
            }
            else
            {
                QuestionCanvasWindow.instance.OpenConfirmWindow(TranslationController.Gt("No space"), TranslationController.Gt("Delivery spot full"));
                return;
            }
        }
        else
        {
            PlayerInventory.instance.SpendCash(currentItem.itemAsset.GetPrice());

            // A new id is generated for the owned item, and the same id is passed to the save
            // record so the two can be matched.
            string id = "houseripoff" + Random.Range(100000, 999999);
            PlayerInventory.instance.AddItem(currentItem.itemAsset, currentItem.durability, id, currentItem.stealableCarName);
            SaveController.RaportBoughtObjectForSave(id, currentItem.itemAsset, string.Empty);

            // A non-forced refresh keeps the current selection and re-evaluates sold-out and
            // affordability.
            RefreshItemList(false);
            Instantiate(GameController.instance.cashSound);
        }

        // Reached only after a successful purchase, because both failure paths return earlier.
        SaveController.Save();
    }

    //Recursively changes the layerof the preview obj
    private void ChangeLayerRecursively(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        if (trans.childCount > 0)
        {
            foreach (Transform child in trans)
            {
                ChangeLayerRecursively(child, layer);
            }
        }
    }
}
