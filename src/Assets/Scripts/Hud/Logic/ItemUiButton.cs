/*
 * Backs one entry in an inventory, shop or storage list. An Initialize overload fills the name,
 * the price or weight text and sometimes the icon from whichever source it is given: a stealable
 * car, an inventory item or an item object. It also records that source in a field. Select and
 * Trash later pass the stored source to the window component on listParent. Update polls each
 * known window type on listParent every frame and turns highlightObject on when that window's
 * current selection matches this button. Select and the highlight checks branch on which source
 * field is set, so Initialize must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUiButton : MonoBehaviour
{
    /// <summary>
    /// Set by both inventory-item Initialize overloads. Select and Trash use it when no car or item
    /// object is set, and Update compares it against the windows' current items.
    /// </summary>
    public PlayerInventory.InventoryItem itemAsset;
    public StealableCarAsset stealableCar;

    public ItemObject itemObject;

    public bool inPlayerInventory = true;

    public GameObject highlightObject;
    public Image icon;
    public Text itemName;
    public Text itemCapacity;
    public Text itemPrice;

    public Text itemAmount;

    public GameObject listParent;


    public GameObject decorIcon;

    /// <summary>
    /// Only the priced inventory-item overload sets this, and it then holds the same item as
    /// itemAsset.
    /// </summary>
    public PlayerInventory.InventoryItem invItem;

	public GameObject arrowRight;
	public GameObject arrowLeft;

    public GameObject trashIcon;

    /// <summary>
    /// Car entries show the car's junk price in the capacity field, e.g. a junkPrice of 250
    /// displays "$250".
    /// </summary>
    public void Initialize(StealableCarAsset sCar)
    {
        stealableCar = sCar;
        itemName.text = stealableCar.localizedCarName.Text;
        itemCapacity.text = "$" + sCar.junkPrice;
        icon.sprite = sCar.icon;
    }

    public void Initialize(PlayerInventory.InventoryItem item)
    {
        itemAsset = item;
        itemName.text = item.itemAsset.GetItemName() + string.Empty + ItemAsset.GetCarName(item.stealableCarName);
        // The capacity field shows the item's weight followed by the translated text for key "Ld",
        // e.g. weight 3 gives "3" plus that text.
        itemCapacity.text = item.itemAsset.weight + TranslationController.Gt("Ld");
        icon.sprite = item.itemAsset.itemCategory.categorySprite;
        // The decoration badge shows only for items that are shelf-placeable, wall-placeable or
        // wallpaper, and is hidden otherwise. decorIcon is optional, so both branches check it for
        // null.
        if (itemAsset != null && itemAsset.itemAsset != null && decorIcon != null
            && (itemAsset.itemAsset.isShelfPlaceble || itemAsset.itemAsset.isWallpaper || itemAsset.itemAsset.isWallPlaceble))
        {
            decorIcon.SetActive(true);
        }
        else
        {
                if (decorIcon != null)
                    decorIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Amounts of 0 or 1 leave the label blank; 2 or more show as e.g. "3x".
    /// </summary>
    public void SetAmount(int amount)
    {
        itemAmount.text = string.Empty;
        if (amount > 1)
        {
            itemAmount.text = amount+"x";
        }


    }

    /// <summary>
    /// Shop-price variant: shows "$" plus the given price instead of the weight, and sets no icon.
    /// </summary>
    public void Initialize(PlayerInventory.InventoryItem item, int price)
    {
        itemAsset = item;

        itemName.text = item.itemAsset.GetItemName() + string.Empty + ItemAsset.GetCarName(item.stealableCarName);
        itemCapacity.text = "$"+price;
        invItem = item;
    }



    /// <summary>
    /// Sets only itemObject, so Select routes this button to the shop window's item-object
    /// overload.
    /// </summary>
    public void Initialize(ItemObject itemObj, int price)
    {
        this.itemObject = itemObj;

        this.itemName.text = itemObj.itemAsset.GetItemName() + string.Empty + itemObj.GetCarName();
        this.itemCapacity.text = "$" + price;
    }


    /// <summary>
    /// Checks the sources in a fixed order: car first, then item object, then inventory item, so
    /// only the first one set is reported. The inventory case uses SendMessage, so any component on
    /// listParent with a matching SelectItem method receives it. The other two cases require a
    /// ShopCanvasWindow on listParent.
    /// </summary>
    public void Select()
    {
        if (this.stealableCar != null)
        {
            this.listParent.GetComponent<ShopCanvasWindow>().SelectItem(this.stealableCar);
        }
        else if (this.itemObject != null)
        {
            this.listParent.GetComponent<ShopCanvasWindow>().SelectItem(this.itemObject);
        }
        else if (this.itemAsset != null)
        {
            this.listParent.SendMessage("SelectItem", this.itemAsset);
        }
    }

    /// <summary>
    /// Only inventory-item buttons can be trashed, and listParent is expected to carry a
    /// StorageCanvasWindow.
    /// </summary>
    public void Trash()
    {
        if (this.itemAsset != null)
        {
            this.listParent.GetComponent<StorageCanvasWindow>().DestroyItem(this.itemAsset);
        }


    }


    // Update is called once per frame
    void Update()
    {
        // Car buttons in a shop are highlighted when they are the shop's current car. Every other
        // button falls through to the checks below. These run one after another, and each
        // overwrites the highlight state when listParent carries that window type, so if several
        // window types sit on one object the last matching check decides.
        if (this.stealableCar != null && this.highlightObject != null && this.listParent != null && this.listParent.GetComponent<ShopCanvasWindow>() != null)
        {
            if (this.listParent.GetComponent<ShopCanvasWindow>().currentStealableCar == this.stealableCar)
            {
                this.highlightObject.SetActive(true);
            }
            else
            {
                this.highlightObject.SetActive(false);
            }
        }
        else
        {


            if (this.highlightObject != null)
            {
                if (this.listParent != null)
                {
                    if (this.listParent.GetComponent<ItemsCanvasWindow>() != null)
                    {
                        // Compared by reference, so a different InventoryItem instance with equal
                        // contents does not highlight.
                        if (ReferenceEquals(this.listParent.GetComponent<ItemsCanvasWindow>().currentItem, this.itemAsset))
                        {
                            this.highlightObject.SetActive(true);
                        }
                        else
                        {
                            this.highlightObject.SetActive(false);
                        }
                    }
                }
            }

            //SIINGLE ITEM MODE
            if (this.highlightObject != null)
            {
                if (this.listParent != null)
                {
                    if (this.listParent.GetComponent<ItemSelectCanvasWindow>() != null)
                    {
                        // Single-selection windows track the selected button GameObject rather
                        // than an item.
                        if (this.listParent.GetComponent<ItemSelectCanvasWindow>().currentButton == this.gameObject)
                        {

                            this.highlightObject.SetActive(true);

                        }
                        else
                        {
                            this.highlightObject.SetActive(false);
                        }
                    }
                }
            }

            if (this.highlightObject != null)
            {
                if (this.listParent != null)
                {
                    if (this.listParent.GetComponent<ShopCanvasWindow>() != null)
                    {
                        // When the shop has a current inventory item, highlight by item identity;
                        // otherwise fall back to matching the shop's current button object.
                        if (this.listParent.GetComponent<ShopCanvasWindow>().currentItem != null)
                        {
                            if (ReferenceEquals(this.listParent.GetComponent<ShopCanvasWindow>().currentItem, this.itemAsset))
                            {
                                this.highlightObject.SetActive(true);
                            }
                            else
                            {
                                this.highlightObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (this.listParent.GetComponent<ShopCanvasWindow>().currentButton == this.gameObject)
                            {
                                this.highlightObject.SetActive(true);
                            }
                            else
                            {
                                this.highlightObject.SetActive(false);
                            }
                        }
                    }
                }
            }

			if (this.highlightObject != null)
			{
				if (this.listParent != null)
				{
					if (this.listParent.GetComponent<StorageCanvasWindow>() != null)
					{
						// Storage windows also highlight by button object rather than by item.
						if (this.listParent.GetComponent<StorageCanvasWindow>().currentItemButton == this.gameObject)
						{

							this.highlightObject.SetActive(true);

						}
						else
						{
							this.highlightObject.SetActive(false);
						}
					}
				}
			}


            if (this.highlightObject != null)
            {
                if (this.listParent != null)
                {
                    if (this.listParent.GetComponent<ToolsShopCanvasWindow>() != null)
                    {
                        if (this.listParent.GetComponent<ToolsShopCanvasWindow>().currentItem == this.itemAsset)
                        {
                            this.highlightObject.SetActive(true);
                        }
                        else
                        {
                            this.highlightObject.SetActive(false);
                        }
                    }
                }
            }

        }
    }
}
