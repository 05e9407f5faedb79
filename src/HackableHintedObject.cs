/*
 * Lets the player disable a hinted device through a hacking or cable minigame, and passes the
 * result on to connected objects. Unless the object can only be hacked locally, Start adds it to
 * HackerComputerLaptopTool's static hackables list. Update shows the status text, polls the
 * running minigame and calls OnHacked when it finishes, and undoes the hack once police are
 * incoming. OnHacked and ResetHacked send "Hacked" and "Unhacked" to every connected object, which
 * DoorObject answers by unlocking or locking.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HackableHintedObject : HintedObject
{

    public AchievementAsset achievementAsset;

    public bool isHacked;

    public int difficultyLevel = 1;
    /// <summary>
    /// Each non-null entry gets "Hacked" or "Unhacked" through SendMessage.
    /// </summary>
    public List<GameObject> connectedObjects = new List<GameObject>();
    public bool activatedOnTenantEscape;


    public StoryAsset storyAssetToCompleteOnHack;

    public Text text;

    public bool isHackableLocally;

    public ItemAsset giveItemOnHacked;

    private MiniGameController currentMinigame;

    void Start()
    {
        if (!isHackableLocally)
        {
            HackerComputerLaptopTool.hackables.Add(this);
        }
    }

    void Update()
    {

        if (isHacked)
        {
            if (text != null)
            {
                text.text = "DISABLED";
            }
            if (storyAssetToCompleteOnHack!=null)
            {
                if (storyAssetToCompleteOnHack.isDone)
                {
                    GameController.instance.RaportStoryDone(storyAssetToCompleteOnHack);
                }
            }
        }
        else
        {
            if (text != null)
            {
                text.text = "ENABLED";
            }
        }
        // currentMinigame is never cleared, so after it finishes OnHacked runs every frame, and no
        // new minigame can start.
        if (currentMinigame !=null)
        {
            if (currentMinigame.currentState == MiniGameController.State.isDone)
            {
                OnHacked();
            }
        }

        // Checked every frame. Once police are incoming, the hack is undone and connected objects
        // are locked again.
        if (PlayerController.instance.isPoliceIncoming)
        {
            ResetHacked();
        }
    }

    /// <summary>
    /// Needs a minigame not yet started, the required item in the inventory and the required skill
    /// learned.
    /// </summary>
    public void HackManually()
    {
        if (currentMinigame ==null)
        {
            if (PlayerInventory.instance.GetAmountOf(this.requiredItem)>0)
            {
                if (requiredSkill.isLearned)
                {
                    currentMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.Hacking);
                    currentMinigame.minigameParameter = 1;
                }
            }
        }
    }

    /// <summary>
    /// The cable minigame skips the item check and needs only the learned skill.
    /// </summary>
    public void HackManuallyCables()
    {
        if (currentMinigame == null)
        {
            if (requiredSkill.isLearned)
            {
                currentMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.AlarmCables);
                currentMinigame.minigameParameter = 1;
            }
        }
    }

    public void OnHacked()
    {
        // The item is given only on the first hack, and only while the story is not yet done.
        // Random.Range on ints excludes its maximum, so the id suffix runs from 100000 to 999998.
        // The item is also recorded for saving under that id.
        if (!isHacked && giveItemOnHacked != null)
        {
            if (storyAssetToCompleteOnHack == null || !storyAssetToCompleteOnHack.isDone)
            {
                string newId = "story item" + Random.Range(100000, 999999);
                PlayerInventory.instance.AddItem(giveItemOnHacked, 100, newId, string.Empty, true, true);
                SaveController.RaportBoughtObjectForSave(newId,giveItemOnHacked, string.Empty);
            }
        }

        isHacked = true;
        if (storyAssetToCompleteOnHack != null)
        {
            if (!storyAssetToCompleteOnHack.isDone)
            {
                GameController.instance.RaportStoryDone(storyAssetToCompleteOnHack);
            }
        }

        foreach (GameObject go in connectedObjects)
        {
            if (go != null)
            {
                // This call sets no DontRequireReceiver option, unlike Unhacked, so Unity reports
                // an error for an object without a Hacked method.
                go.SendMessage("Hacked");
            }
        }
    }

    public void ResetHacked()
    {
        if (isHacked)
        {
            isHacked = false;

            foreach (GameObject go in connectedObjects)
            {
                if (go != null)
                {
                    go.SendMessage("Unhacked", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
