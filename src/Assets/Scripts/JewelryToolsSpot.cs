/*
 * Workbench spot that opens an item selection window for jewelry or hackable items and runs a
 * minigame on the chosen item. It also has training entries that start alarm, lock or safe
 * minigames. OnSelectedId stores the chosen id in hackedId, which OnSelectedReturn and Update both
 * read, so it has to be called before OnSelectedReturn. With carMinigame set, the selection goes
 * to that controller. Otherwise a hacking minigame is started, and Update polls it until it is
 * done, then swaps the item for its disassebleTo asset and saves.
 */
using UnityEngine;

public class JewelryToolsSpot : HintedObject
{
    public CarDisasembleMiniGameController carMinigame;

    public PipeMiniGameController hackMinigame;
    public MiniGameController hackSpawnedMinigame;
    /// <summary>
    /// Asset chosen for the running hack; set only when this spot starts a hacking minigame.
    /// </summary>
    private ItemAsset hackedItem;
    public string hackedId;

    private void Update()
    {
        // Polled every frame; hackSpawnedMinigame is non-null only while a hack started by this
        // spot is pending.
        if (hackSpawnedMinigame != null && hackSpawnedMinigame.currentState == MiniGameController.State.isDone)
        {
            Debug.Log("hackedId " + hackedId);
            PlayerInventory.instance.RemoveItemByAsset(hackedItem);

            SaveController.SetToSold(hackedId);

            // A new random id such as "decrafted 345678" links the new inventory entry to its save
            // record.
            string newItemID = "decrafted " + Random.Range(111111, 999999);
            PlayerInventory.instance.AddItem(hackedItem.disassebleTo, 100f, newItemID, string.Empty, true, true);
            SaveController.RaportBoughtObjectForSave(newItemID, hackedItem.disassebleTo, string.Empty);

            MinigamesContainer.instance.ExitMinigame();

            // Cleared before saving so the finished minigame is not handled again on the next
            // frame.
            hackSpawnedMinigame = null;

            SaveController.Save();
        }

        // The collider is off while any minigame is open and comes back on once none is.
        if (GetComponent<BoxCollider>() != null && MinigamesContainer.instance.currentMinigame != null)
        {
            GetComponent<BoxCollider>().enabled = false;
        }
        else if (GetComponent<BoxCollider>() != null)
        {
            GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void OnUse()
    {
        // Every OnUse method has the same gate: it returns early when the required item is missing
        // from the inventory or the required skill is not learned. Without a HintedObject there is
        // no gate.
        HintedObject ho = GetComponent<HintedObject>();

        if (ho != null)
        {
            if ((ho.requiredItem != null && PlayerInventory.instance.GetAmountOf(ho.requiredItem) < 1) || (ho.requiredSkill != null && !ho.requiredSkill.isLearned))
            {
                return;
            }
        }

        // carMinigame picks the item group: Jewelry when it is set, Hackables when it is not.
        if (carMinigame != null)
        {
            GameGuiController.instance.OpenItemSelectWindow(gameObject, ItemAsset.ItemGroups.Jewelry);
        }
        else
        {
            GameGuiController.instance.OpenItemSelectWindow(gameObject, ItemAsset.ItemGroups.Hackables);
        }
    }

    public void OnUseAlarmPanel()
    {
        HintedObject ho = GetComponent<HintedObject>();

        if (ho != null)
        {
            if ((ho.requiredItem != null && PlayerInventory.instance.GetAmountOf(ho.requiredItem) < 1) || (ho.requiredSkill != null && !ho.requiredSkill.isLearned))
            {
                return;
            }
        }

        MiniGameController miniGame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.AlarmCables);
        // The training entries differ only in minigame type; each sets isTraining on the
        // controller it gets back.
        miniGame.isTraining = true;
    }

    public void OnUseSimpleLock()
    {
        HintedObject ho = GetComponent<HintedObject>();

        if (ho != null)
        {
            if ((ho.requiredItem != null && PlayerInventory.instance.GetAmountOf(ho.requiredItem) < 1) || (ho.requiredSkill != null && !ho.requiredSkill.isLearned))
            {
                return;
            }
        }

        MiniGameController miniGame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.LockSimple);
        miniGame.isTraining = true;
    }

    public void OnUseLock()
    {
        HintedObject ho = GetComponent<HintedObject>();

        if (ho != null)
        {
            if ((ho.requiredItem != null && PlayerInventory.instance.GetAmountOf(ho.requiredItem) < 1) || (ho.requiredSkill != null && !ho.requiredSkill.isLearned))
            {
                return;
            }
        }

        MiniGameController miniGame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.LockHard);
        miniGame.isTraining = true;
    }

    public void OnUseSafe()
    {
        HintedObject ho = GetComponent<HintedObject>();

        if (ho != null)
        {
            if ((ho.requiredItem != null && PlayerInventory.instance.GetAmountOf(ho.requiredItem) < 1) || (ho.requiredSkill != null && !ho.requiredSkill.isLearned))
            {
                return;
            }
        }

        MiniGameController miniGame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.Safe);
        miniGame.isTraining = true;
    }

    public void OnSelectedId(string itemId)
    {
        hackedId = itemId;
    }

    public void OnSelectedReturn(ItemAsset selectedItem)
    {
        if (carMinigame != null)
        {
            carMinigame.SetCurrentItemJewelryAsset(selectedItem, hackedId);
            carMinigame.SendMessage("StartMinigame");
        }
        else
        {
            // A hack starts only when this spot has none pending and no other minigame is open;
            // otherwise the selection is ignored.
            if (hackSpawnedMinigame == null)
            {
                if (MinigamesContainer.instance.currentMinigame == null)
                {
                    hackedItem = selectedItem;
                    hackSpawnedMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.Hacking);
                    hackSpawnedMinigame.minigameParameter = 0;
                }
            }
        }
    }
}
