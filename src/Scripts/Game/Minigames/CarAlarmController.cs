/*
 * Runs a parked car's alarm each frame. While armed, an opened door or a destroyed watched object
 * turns on the alarm lights, raises the sound and shows the visuals. Finishing the removal
 * minigame disarms it, and so does being within 10 units with the car's key. StartAlarm sets off
 * the same effect directly and also marks the car-alarm tutorial known. Update only ever sets
 * isEnabled to false. Once it is false, the lights go off, the visuals hide and the icon is
 * removed. StartAlarmRemoveMinigame plays a player animation and passes it the name DelayedStart,
 * which opens the removal minigame.
 */
using UnityEngine;

public class CarAlarmController : HintedObject
{
    public bool isEnabled;
    public ControllableVehicle parentControllableVehicle;
    private MiniGameController disableAlarmMinigame;
    public GameObject disableAlarmMinigameSwitch;
    public CarLightController[] carLights;
    public GameObject alarmVisuals;
    public DoorObject doorObject;
    /// <summary>
    /// Watched objects. While armed, any entry that reads as null sets off the alarm every frame.
    /// </summary>
    public GameObject[] soundAlarmOnDestroy;
    public GameObject alarmIcon;
    public PlayerAnimationScript playerAnimationScript;
    /// <summary>
    /// Set by DelayedStart. Its done state is what disarms the alarm in Update.
    /// </summary>
    private MiniGameController alarmRemoveMinigame;

    public void StartAlarm()
    {
        // When linked to a vehicle, the lights are collected again from its children, replacing
        // any array assigned in the inspector.
        if (this.parentControllableVehicle != null)
        {
            this.carLights = parentControllableVehicle.GetComponentsInChildren<CarLightController>();
        }

        foreach (CarLightController clc in carLights)
        {
            clc.isAlarmOn = true;
        }

        // The sound values are raised only if the visuals hold an AudioSourceController. The
        // visuals are shown either way.
        if (alarmVisuals.GetComponentInChildren<AudioSourceController>() != null)
        {
            alarmVisuals.GetComponentInChildren<AudioSourceController>().alertAmount = 500000;
            alarmVisuals.GetComponentInChildren<AudioSourceController>().soundStrength = 150000;
        }

        alarmVisuals.SetActive(true);
        GameController.instance.carAlarmTutorial.isKnown = true;
    }

    void Update()
    {
        // An open door on an armed car applies the alarm state again on every frame, not just
        // once.
        if (doorObject.opened)
        {
            if (isEnabled)
            {
                foreach (CarLightController clc in carLights)
                {
                    clc.isAlarmOn = true;
                }

                if (alarmVisuals.GetComponentInChildren<AudioSourceController>() != null)
                {
                    alarmVisuals.GetComponentInChildren<AudioSourceController>().alertAmount = 500000;
                    alarmVisuals.GetComponentInChildren<AudioSourceController>().soundStrength = 150000;
                }

                alarmVisuals.SetActive(true);
            }
        }

        if (isEnabled)
        {
            foreach (GameObject go in soundAlarmOnDestroy)
            {
                // A destroyed Unity object compares equal to null, so removing a watched object
                // trips the alarm. The state is applied once for each missing entry, each frame.
                if (go == null)
                {
                    foreach (CarLightController clc in carLights)
                    {
                        clc.isAlarmOn = true;
                    }

                    if (alarmVisuals.GetComponentInChildren<AudioSourceController>() != null)
                    {
                        alarmVisuals.GetComponentInChildren<AudioSourceController>().alertAmount = 500000;
                        alarmVisuals.GetComponentInChildren<AudioSourceController>().soundStrength = 150000;
                    }

                    alarmVisuals.SetActive(true);
                }
            }
        }

        // Finishing the removal minigame disarms the car and hides its switch if the switch is
        // still shown.
        if (alarmRemoveMinigame != null && alarmRemoveMinigame.currentState == MiniGameController.State.isDone)
        {
            isEnabled = false;

            if (disableAlarmMinigameSwitch != null && disableAlarmMinigameSwitch.activeSelf)
            {
                disableAlarmMinigameSwitch.SetActive(false);
            }
        }

        // The key check runs only for cars with a radio key. For example, a player 8 units away
        // holding the car's keyAsset, or having it remembered, disarms the alarm and unlocks the
        // door.
        if (isEnabled && parentControllableVehicle != null && parentControllableVehicle.stealableCarAsset.hasRadioKey)
        {
            if (Mathf.Abs((PlayerController.instance.GetPlayerPosition() - this.transform.position).magnitude) < 10)
            {
                bool unlockCar = false;

                // The whole inventory is scanned, and any item whose asset matches the car's key
                // counts.
                foreach (PlayerInventory.InventoryItem item in PlayerInventory.itemsList)
                {
                    if (item.itemAsset == parentControllableVehicle.stealableCarAsset.keyAsset)
                    {
                        unlockCar = true;
                    }
                }

                if (PlayerController.carStealKeyRemembered != null && PlayerController.carStealKeyRemembered == parentControllableVehicle.stealableCarAsset.keyAsset
                || unlockCar)
                {
                    isEnabled = false;
                    doorObject.locked = false;
                }
            }
        }
        // Cleanup runs only while the visuals are still active, so it happens once after each
        // activation.
        if (alarmVisuals.activeSelf && !isEnabled)
        {
            foreach (CarLightController clc in carLights)
            {
                clc.isAlarmOn = false;
            }

            alarmVisuals.SetActive(false);
        }

        if (!isEnabled && alarmIcon != null)
        {
            alarmIcon.SetActive(false);
        }
    }

    private void EnableAlarm()
    {

    }

    private void DisableAlarm()
    {

    }

    /// <summary>
    /// The animation starts only when one is assigned and the required skill is either absent or
    /// learned.
    /// </summary>
    private void StartAlarmRemoveMinigame()
    {
        if (playerAnimationScript != null)
        {
            if (requiredSkill == null || requiredSkill.isLearned)
            {
                playerAnimationScript.StartAnimation(gameObject, "DelayedStart", 1);
            }
        }
    }

    void DelayedStart()
    {
        // The null check stops a repeated call from opening a second removal minigame.
        if (alarmRemoveMinigame == null)
        {
            alarmRemoveMinigame = MinigamesContainer.instance.StartMinigame(MinigamesContainer.MinigameTypes.AlarmRemoval);
        }
    }    


}
