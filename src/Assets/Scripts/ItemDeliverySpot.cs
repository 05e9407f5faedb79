/*
 * Lets the player complete a delivery objective by bringing a required item to this spot, tied to
 * a house hint asset, a story asset, or both. Update works out every frame which of two containers
 * is shown and whether the box collider is on, from the done and known state of those assets and
 * the game's current story. An item delivered through the trigger is stored in
 * toDisableLaterObject. It is destroyed only in a later Update, once the player holds nothing, and
 * that step starts the cutscene and may save. OnPlaceItem is the inventory path: it consumes the
 * item, marks progress and may grant itemToGive.
 */
using UnityEngine;

public class ItemDeliverySpot : HintedObject
{
    public StoryAsset storyAsset;
    public GameObject enableContainer;
    public GameObject disableContainer;
    public GameObject disableOnDoneContainer;
    public bool saveAfter;
    public CutsceneMinigame cutscene;
    public ItemAsset itemToGive;
    public bool hideBeforeStoryKnown;

    /// <summary>
    /// Item object delivered through the trigger, kept until vp_ThiefGrab.holdingSomething turns
    /// false.
    /// </summary>
    private GameObject toDisableLaterObject;

    private void Update()
    {
        // The state blocks below run in sequence and later ones overwrite earlier ones; e.g. a
        // done hint plus a current unfinished story ends in the enabled state set by the third
        // block.
        if ((houseHintAsset != null && houseHintAsset.isDone) || (storyAsset != null && storyAsset.isDone))
        {
            enableContainer.SetActive(false);
            disableContainer.SetActive(true);

            if (GetComponent<BoxCollider>() != null)
            {
                GetComponent<BoxCollider>().enabled = false;
            }
        }
        // A hint that is neither done nor known hides both containers and turns off the collider,
        // so nothing can be delivered yet.
        if (houseHintAsset != null && (!houseHintAsset.isDone && !houseHintAsset.isKnown))
        {
            enableContainer.SetActive(false);
            disableContainer.SetActive(false);

            if (GetComponent<BoxCollider>() != null)
            {
                GetComponent<BoxCollider>().enabled = false;
            }
        }
        // Active objective: a known unfinished hint, or an unfinished story that is the game's
        // current story, shows enableContainer and turns the collider back on.
        if ((houseHintAsset != null && (!houseHintAsset.isDone && houseHintAsset.isKnown)) || (storyAsset != null && (!storyAsset.isDone && GameController.instance.currentStory == storyAsset)))
        {
            enableContainer.SetActive(true);
            disableContainer.SetActive(false);

            if (GetComponent<BoxCollider>() != null)
            {
                GetComponent<BoxCollider>().enabled = true;
            }
        }
        if (toDisableLaterObject != null && !vp_ThiefGrab.holdingSomething)
        {
            // Unity compares a destroyed object equal to null, so this block runs once per
            // delivery even though the field is never cleared.
            DestroyImmediate(toDisableLaterObject);
            if (cutscene != null)
            {
                cutscene.StartCutscene();
            }
            if (saveAfter)
            {
                SaveController.Save();
            }
        }
        // The hint asset is checked first; the story asset is checked only when the hint branch
        // does not match.
        if (houseHintAsset != null && houseHintAsset.isDone && disableOnDoneContainer != null)
        {
            disableOnDoneContainer.SetActive(false);
        }
        else if (storyAsset != null && storyAsset.isDone && disableOnDoneContainer != null)
        {
            disableOnDoneContainer.SetActive(false);
        }
        // Overrides the blocks above: an unfinished story that is not yet the current story keeps
        // both containers hidden.
        if (hideBeforeStoryKnown)
        {
            if (!storyAsset.isDone && storyAsset != GameController.instance.currentStory)
            {
                enableContainer.SetActive(false);
                disableContainer.SetActive(false);
            }
        }
    }

    public void PushStory()
    {
        // Does nothing unless the story asset is the game's current story and is not yet done.
        if (storyAsset != null && !storyAsset.isDone && GameController.instance.currentStory == storyAsset)
        {
            GameController.instance.RaportStoryDone(storyAsset);
            enableContainer.SetActive(false);
            disableContainer.SetActive(true);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Accepts the collider only while the spot is active and the collider carries an
        // ItemObject whose asset equals requiredItem.
        if (enableContainer.activeSelf && other.GetComponent<ItemObject>() != null && other.GetComponent<ItemObject>().itemAsset == requiredItem)
        {
            // Refused while isPoliceIncoming is set or before isSeenTime has passed; the player
            // gets the suspiciousness message instead.
            if (!PlayerController.instance.isPoliceIncoming && PlayerController.instance.isSeenTime < Time.time)
            {
                if (houseHintAsset != null)
                {
                    houseHintAsset.SetToDone();
                    RequestDoneHud.instance.ShowDone();
                }

                enableContainer.SetActive(false);
                disableContainer.SetActive(true);

                if (GetComponent<BoxCollider>() != null)
                {
                    GetComponent<BoxCollider>().enabled = false;
                }
                // The delivered object is recorded as broken and sold under its UniqueId, so it
                // needs UniqueId and vp_ThiefGrab components.
                SaveController.instance.SetToBroken(other.GetComponent<UniqueId>().uniqueId);
                SaveController.SetToSold(other.GetComponent<UniqueId>().uniqueId);
                // Zeroing onCollision and stopping the interaction let go of the item; its
                // destruction waits for Update.
                other.GetComponent<vp_ThiefGrab>().onCollision = 0f;
                PlayerController.instance.fpsObject.SendMessage("StopInteraction");
                toDisableLaterObject = other.gameObject;
            }
            else
            {
                SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Police was called!"));
            }
        }
    }

    public void OnPlaceItem()
    {
        if (!PlayerController.instance.isPoliceIncoming && PlayerController.instance.isSeenTime < Time.time)
        {
            // Needs at least one requiredItem in the inventory; a null requiredItem makes the call
            // do nothing.
            if (requiredItem != null && PlayerInventory.instance.GetAmountOf(requiredItem) > 0)
            {
                if (houseHintAsset != null)
                {
                    houseHintAsset.SetToDone();
                    RequestDoneHud.instance.ShowDone();
                }
                if (storyAsset != null)
                {
                    GameController.instance.RaportStoryDone(storyAsset);
                }

                // Only the first matching inventory entry is marked sold before the asset is
                // removed.
                foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
                {
                    if (inventoryItem.itemAsset == requiredItem)
                    {
                        SaveController.SetToSold(inventoryItem.id);
                        break;
                    }
                }

                PlayerInventory.instance.RemoveItemByAsset(requiredItem);

                if (itemToGive != null)
                {
                    // Id such as "story item482913"; the same id goes to the inventory entry and
                    // the save record, which ties the two together.
                    string itemID = "story item" + Random.Range(100000, 999999);

                    PlayerInventory.instance.AddItem(itemToGive, 100f, itemID, string.Empty);
                    SaveController.RaportBoughtObjectForSave(itemID, itemToGive, string.Empty);
                }

                enableContainer.SetActive(false);
                disableContainer.SetActive(true);
                // Only the hint asset is checked here; Update hides disableOnDoneContainer for a
                // done story on a later frame.
                if (houseHintAsset != null && houseHintAsset.isDone && disableOnDoneContainer != null)
                {
                    disableOnDoneContainer.SetActive(false);
                }
            }
        }
        else
        {
            SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Police was called!"));
        }
    }
}
