/*
 * Shows HUD info for whatever the crosshair finds and picks up small items on FunctionE. A pickup
 * disables the item's colliders and gravity, plays the hand grab, records stealing data, then
 * invokes LateGrab and LateDestroy on the item's vp_ThiefGrab. The hand animations set
 * PlayerController.blockInputTime 0.5 s ahead, and the pickup branch checks that time, so presses
 * during the grab are ignored. LateUpdate forces the weapon camera on at FOV 35 each frame.
 */
using UnityEngine;

public class vp_ThiefInteractManager : vp_FPInteractManager {

    /// <summary>
    /// Every clip here is played together by HandAnimation and HandAnimationDoor.
    /// </summary>
    public Animation[] handAnimations;
    public string grabAnimationName = string.Empty;

    /// <summary>
    /// Moved to layer 31 when an item is picked up.
    /// </summary>
    public GameObject handMesh;

    public Camera weaponCamera;


    /// <summary>
    /// Running after the base LateUpdate makes these camera settings the last ones applied each
    /// frame.
    /// </summary>
    public override void LateUpdate()
    {
        base.LateUpdate();

        weaponCamera.enabled = true;
        weaponCamera.fieldOfView = 35;
    }

    /// <summary>
    /// Stop and Rewind restart the grab clip from the start, and input is then blocked for 0.5 s.
    /// </summary>
    public void HandAnimation()
    {
        foreach (Animation anim in handAnimations)
        {
            anim.Stop();
            anim.Rewind();
            anim.Play(grabAnimationName);
        }

        PlayerController.instance.blockInputTime = Time.time + 0.5f;
    }

    /// <summary>
    /// Plays "GrabDoor" without stopping or rewinding first; input is also blocked for 0.5 s.
    /// </summary>
    public void HandAnimationDoor()
    {
        foreach (Animation anim in handAnimations)
        {
            anim.Play("GrabDoor");
        }

        PlayerController.instance.blockInputTime = Time.time + 0.5f;
    }

    /// <summary>
    /// Skips the search when there is no crosshair or an interactable is already set.
    /// </summary>
    protected override void InteractCrosshair()
    {

        vp_Interactable interactable = null;

        if (m_Player.Crosshair.Get() == null)
        {
            return;
        }
        if (m_Player.Interactable.Get() != null)
        {
            return;
        }

        if (FindInteractable(out interactable))
        {
            if (interactable.GetComponent<ItemObject>() == null)
            {
                // The text is cleared on the component itself, so later frames see it empty too.
                if (interactable.InteractText == "Open / Close")
                {
                    interactable.InteractText = string.Empty;
                }
                {
                    // Car switches, vp_Switch and hinted objects pass their GameObject to the HUD;
                    // other plain interactables pass null.
                    if (interactable.GetComponent<CarMinigameSwitch>() != null)
                    {
                        InfoCursorHud.instance.ShowInfo(TranslationController.Gt(interactable.InteractText), null, null, interactable.gameObject);
                    }
                    else
                    {
                        if (interactable.GetComponent<HintedObject>() == null)
                        {
                            if (interactable.GetComponent<vp_Switch>() != null)
                            {
                                InfoCursorHud.instance.ShowInfo(TranslationController.Gt(interactable.InteractText), null, null, interactable.gameObject);
                            }
                            else
                            {
                                InfoCursorHud.instance.ShowInfo(TranslationController.Gt(interactable.InteractText), null, null, null);
                            }
                        }
                    else
                        {
                            // Hinted objects append their hint text and pass the required item and
                            // skill.
                            InfoCursorHud.instance.ShowInfo(TranslationController.Gt(interactable.InteractText) + interactable.GetComponent<HintedObject>().iteractHintText, interactable.GetComponent<HintedObject>().requiredItem, interactable.GetComponent<HintedObject>().requiredSkill, interactable.gameObject);
                        }
                    }
                }
            }
            else
            {
                interactable.GetComponent<ItemObject>().StartHighlight();

                string price = string.Empty;

                // A price is shown only when IsApprisal accepts it and the item is neither cash
                // nor hold-only.
                if (PlayerInventory.instance.IsApprisal(interactable.GetComponent<ItemObject>().itemAsset.GetPrice())
                    && !interactable.GetComponent<ItemObject>().isCash && interactable.GetComponent<ItemObject>().itemAsset.isHoldOnly == false)
                {
                    // The price is scaled by durability as a percent; price 200 at durability 75
                    // shows "$150".
                    price = "$" + Mathf.RoundToInt(interactable.GetComponent<ItemObject>().itemAsset.GetPrice() * interactable.GetComponent<ItemObject>().durability / 100.0f);
                }

                InfoCursorHud.instance.ShowInfo(
                    interactable.GetComponent<ItemObject>().itemAsset.GetItemName(),
                    price,
                    interactable.GetComponent<ItemObject>().itemAsset.weight + TranslationController.Gt("Ld"),
                    GameController.instance.CheckIfItemInFav(interactable.GetComponent<ItemObject>().itemAsset),
                    PlayerInventory.instance.WasItemStolen(interactable.GetComponent<UniqueId>().uniqueId),
                    interactable.GetComponent<ItemObject>());
            }

            if (GameController.player.GetButtonDown("FunctionE"))
            {
                if (PlayerController.instance.blockInputTime < Time.time)
                {
                    // Only small items are picked up: neither tempBigItem nor itemAsset.isBigItem,
                    // with inventory room and any purchase skill learned.
                    if (interactable.GetComponent<ItemObject>() != null && interactable.GetComponent<ItemObject>().tempBigItem == false && interactable.GetComponent<ItemObject>().itemAsset.isBigItem == false)
                    {
                        if (PlayerInventory.instance.CanAddItem(interactable.GetComponent<ItemObject>().itemAsset))
                        {
                            if (interactable.GetComponent<ItemObject>().itemAsset.requiredSkillToPurchase == null || interactable.GetComponent<ItemObject>().itemAsset.requiredSkillToPurchase.isLearned)
                            {
                                // Colliders are disabled and gravity switched off so the item
                                // stops blocking and falling while LateGrab moves it.
                                if (interactable.GetComponent<BoxCollider>() != null)
                                {
                                    interactable.GetComponent<BoxCollider>().enabled = false;
                                }

                                if (interactable.GetComponent<MeshCollider>() != null)
                                {
                                    interactable.GetComponent<MeshCollider>().enabled = false;
                                }

                                if (interactable.GetComponent<Rigidbody>() != null)
                                {
                                    interactable.GetComponent<Rigidbody>().useGravity = false;
                                    interactable.GetComponent<Rigidbody>().isKinematic = false;
                                }

                                weaponCamera.enabled = true;
                                weaponCamera.fieldOfView = 35;
                                handMesh.layer = 31;
                                HandAnimation();

                                interactable.GetComponent<ItemObject>().stolenPosition = interactable.GetComponent<ItemObject>().transform.position;
                                interactable.GetComponent<ItemObject>().PlayTakeSound();
                                interactable.GetComponent<ItemObject>().stealingPlayer = PlayerController.instance.GetCurrentCamera().gameObject;
                                // LateDestroy at 0.5 s lines up with the 0.5 s input block set by
                                // HandAnimation.
                                interactable.GetComponent<vp_ThiefGrab>().Invoke("LateDestroy", 0.5f);
                                interactable.GetComponent<vp_ThiefGrab>().Invoke("LateGrab", 0.1f);
                            }
                        }
                    }

                    // Checked separately so a full inventory reports "Inventory full!" instead of
                    // silently ignoring the press.
                    if (interactable.GetComponent<ItemObject>() != null && interactable.GetComponent<ItemObject>().tempBigItem == false && interactable.GetComponent<ItemObject>().itemAsset.isBigItem == false)
                    {
                        if (!PlayerInventory.instance.CanAddItem(interactable.GetComponent<ItemObject>().itemAsset))
                        {
                            SuspiciousnessInfoHud.instance.RaportSuspiciousness(TranslationController.Gt("Inventory full!"));
                        }
                    }
                }
            }

            // Within CrosshairTimeoutTimer a new target of the same type as the last is ignored.
            if (interactable != m_LastInteractable)
            {
                if (CrosshairTimeoutTimer > Time.time)
                {
                    if (m_LastInteractable != null && interactable.GetType() == m_LastInteractable.GetType())
                    {
                        return;
                    }
                }

                m_CanInteract = true;
                m_LastInteractable = interactable;

                if (interactable.InteractText != string.Empty)
                {
                    // The HUD text is sent after DelayShowingText through m_ShowTextTimer, and
                    // only if that timer is not already pending.
                    if (m_ShowTextTimer.Active == false)
                    {
                        vp_Timer.In(interactable.DelayShowingText, delegate ()
                        {
                            m_Player.HUDText.Send(interactable.InteractText);
                        }, m_ShowTextTimer);
                    }
                }

                // m_LastInteractable is already updated here, so a target without its own
                // crosshair keeps the current one.
                if (interactable.m_InteractCrosshair == null)
                    return;
                m_Player.Crosshair.Set(interactable.m_InteractCrosshair);
            }
        }
        else
        {
            // Nothing under the crosshair disables interaction and resets the crosshair.
            m_CanInteract = false;
            ResetCrosshair(true);
        }
    }

    /// <summary>
    /// Logs, then ends the current interaction through the base ShouldFinishInteraction.
    /// </summary>
    public void StopInteraction()
    {
        Debug.Log("stopping");
        ShouldFinishInteraction();
    }
}
