/*
 * Controls entry to the minigame on this object. Update enables the trigger collider only while no
 * minigame is running and the optional door is settled in the required open or closed state.
 * StartMinigame refuses entry for a thief's vehicle that is not bought. Otherwise it may play a
 * player animation and then calls LateStartMinigame, which sends TurnOn to this object's
 * components and hands its MiniGameController to the minigame container.
 */
using UnityEngine;

public class CarMinigameSwitch : MonoBehaviour
{
    /// <summary>
    /// Cached in Start; if the object has no BoxCollider, Update leaves everything untouched.
    /// </summary>
    private BoxCollider boxCollider;
    public DoorObject requiredDoorObject;
    public bool requiredOpen = false;
    public float animationTime = 2f;
    // Use this for initialization
    void Start ()
    {
        boxCollider = GetComponent<BoxCollider>();

    }

    private void StartMinigame()
    {
        // Each link in the chain is null-checked. Entry is blocked only when the done target is a
        // thief's vehicle whose asset is not marked bought.
        if (GetComponent<CarStealMinigameController>() != null)
        {
            if (GetComponent<CarStealMinigameController>().doneMessageObject != null)
            {
                if (GetComponent<CarStealMinigameController>().doneMessageObject.GetComponent<ControllableVehicle>() != null)
                {
                    if (GetComponent<CarStealMinigameController>().doneMessageObject.GetComponent<ControllableVehicle>().thiefsVehicle)
                    {
                        if (!GetComponent<CarStealMinigameController>().doneMessageObject.GetComponent<ControllableVehicle>().vehicleAsset.isBought)
                        {
                            return;
                        }
                    }
                }
            }
        }
        if (GetComponent<PlayerAnimationScript>() != null)
        {
            if (!GetComponent<PlayerAnimationScript>().onlyReturnAnimation)
            {
                // LateStartMinigame is passed by name as a string, so this text must match that
                // method's name.
                GetComponent<PlayerAnimationScript>().StartAnimation(this.gameObject, "LateStartMinigame", animationTime);
            }
            else
            {
                LateStartMinigame();
            }

        }
        else
        {
            LateStartMinigame();
        }
    }

    private void LateStartMinigame()
    {
        
        // SendMessage reaches every component on this object that has a TurnOn method, including
        // non-public ones such as the minigame controller's TurnOn.
        this.gameObject.SendMessage("TurnOn");
        MinigamesContainer.instance.StartMinigame(GetComponent<MiniGameController>());
    }

    private void StartMinigameSimpleLock()
    {
        MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.LockSimple);
    }

    // Update is called once per frame
    void Update ()
    {
        if (boxCollider != null)
        {
            if (MinigamesContainer.instance.currentMinigame == null)
            {
                if (requiredDoorObject == null)
                {
                    boxCollider.enabled = true;
                }
                else
                {
                    // For example, with requiredOpen false the switch works only when the door is
                    // closed and not mid-animation.
                    if (requiredDoorObject.opened == requiredOpen && !requiredDoorObject.isChangingState)
                    {
                        boxCollider.enabled = true;
                    }
                    else
                    {
                        boxCollider.enabled = false;
                    }
                }
            }
            else
            {
                // A running minigame disables the collider so the switch cannot be triggered
                // again.
                boxCollider.enabled = false;
            }
        }
    }
}
