/*
 * Drives a hold-to-open radial quick-select menu: pressing the Rewired "FunctionTAB" action opens
 * the CircleSelector, itemText names the item in the hovered segment's slot, and releasing the
 * action equips that slot through SelectAndClose. While GameStatesController.isProgressHolded is
 * true, buttons 2–4 instead store the item open in ItemsCanvasWindow into slots 1–3.
 */
using UnityEngine;
using UnityEngine.UI;
using Xamin;
using Rewired;
using UnityEngine.SceneManagement;


public class CircleUiController : MonoBehaviour
{
    public CircleSelector circle;
    public Text itemText;
    protected Player player = null;

    void Start()
    {

        if (player == null)
        {
            player = ReInput.players.GetPlayer(0);
        }

    }

    /// <summary>
    /// Button 1 has no held-progress branch; in SelectAndClose, slot 0 always equips weapon 0.
    /// </summary>
    public void OnButton1()
    {
        if (!GameStatesController.isProgressHolded)
        {
            Debug.Log("BUTTON 1");
            SelectAndClose();
        }
        
    }
    public void OnButton2()
    {
        if (!GameStatesController.isProgressHolded)
        {
            Debug.Log("BUTTON 2");
            SelectAndClose();
        }
        else
        {
            // Overwrites slot 1 even if it already holds an item.
            PlayerInventory.slottedItems[1] = ItemsCanvasWindow.instance.currentItem;
        }


    }
    public void OnButton3()
    {
        if (!GameStatesController.isProgressHolded)
        {
            Debug.Log("BUTTON 3");
            SelectAndClose();
        }
        else
        {
            PlayerInventory.slottedItems[2] = ItemsCanvasWindow.instance.currentItem;
        }

    }
    public void OnButton4()
    {
        if (!GameStatesController.isProgressHolded)
        {
            Debug.Log("BUTTON 4");
            SelectAndClose();
        }
        else
        {
            PlayerInventory.slottedItems[3] = ItemsCanvasWindow.instance.currentItem;
        }

    }



    void Update()
    {

        // Nothing runs in the main menu scene, including the TAB and Escape handling below.
        if (SceneManager.GetActiveScene().name == GameController.mainMenuSceneName)
        {
            return;
        }

        if (circle.SelectedSegment != null)
        {
            // Shows the hovered slot's item name, or the translated "Empty" for a null slot.
            if (PlayerInventory.slottedItems[circle.SelectedSegment.GetComponent<CircleUIElement>().slotId] != null)
            {
                itemText.text = PlayerInventory.slottedItems[circle.SelectedSegment.GetComponent<CircleUIElement>().slotId].itemAsset.GetItemName();
            }
            else
            {
                itemText.text = TranslationController.Gt("Empty");
            }
            
        }
        else
        {
            if (itemText.text != string.Empty)
            {
                itemText.text = string.Empty;
            }
        }


        if (!GameStatesController.isProgressHolded && MinigamesContainer.instance.currentMinigame == null)
        {
            // Needs the press edge, a closed menu and no phone dialog, so holding TAB does not
            // reopen the menu every frame.
            if (player.GetButtonDown("FunctionTAB") && !circle.IsOpened && PhoneNotifyHud.instance.currentDialog == null)
            {
                circle.Open();
                PlayerController.instance.LockCursor();
            }

        }

        // Escape closes without applying the hovered selection.
        if (player.GetButton("FunctionESC") || Input.GetKey(KeyCode.Escape))
        {
            circle.Close();


        }

        if (player.GetButtonUp("FunctionTAB"))
        {
            if (circle.IsOpened)
            {
                // On release, an open phone dialog cancels the selection instead of applying it.
                if (PhoneNotifyHud.instance.currentDialog == null)
                {
                    SelectAndClose();
                }
                else
                {
                    circle.Close();
                }

            }

        }




    }

    void SelectAndClose ()
    {

        circle.Close();

        if (circle.SelectedSegment != null)
        {
            // Slots other than 0 start their item's toolId only when both the item and its asset
            // exist, so an empty slot equips nothing.
            if (circle.SelectedSegment.GetComponent<CircleUIElement>().slotId == 0)
            {
                PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().SetWeapon.TryStart(0);

            }
            else if (PlayerInventory.slottedItems[circle.SelectedSegment.GetComponent<CircleUIElement>().slotId] != null && PlayerInventory.slottedItems[circle.SelectedSegment.GetComponent<CircleUIElement>().slotId].itemAsset != null)
            {
                PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().SetWeapon.TryStart(PlayerInventory.slottedItems[circle.SelectedSegment.GetComponent<CircleUIElement>().slotId].itemAsset.toolId);

            }

            // Recorded even when the chosen slot is empty.
            PlayerInventory.instance.currentSelectedSlotId = circle.SelectedSegment.GetComponent<CircleUIElement>().slotId;


        }



        // These run even when no segment was hovered.
        PlayerController.instance.UnlockCursor();
        PlayerController.instance.RefreshHelpKeys();
    }


    private static CircleUiController _instance;
    public static CircleUiController instance
    {
        get
        {
            // Found once and cached; if none exists it stays null and is searched again on the
            // next call.
            if (_instance == null)
            {
                _instance = FindObjectOfType<CircleUiController>();
            }
            return _instance;
        }
    }

}
