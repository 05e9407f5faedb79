/*
 * Picks one behaviour per frame for a vehicle light. An active alarm blinks closeLight and
 * overrides everything else. Reverse and brake lights set closeLight directly from the vehicle's
 * forward local speed and input. Interior and head lights only set isLightOn and isNightOnly and
 * leave the switching to the base controller. Interior lights turn on when the player is not
 * driving this vehicle, and head lights when they are.
 */
using UnityEngine;

public class CarLightController: LightDynamicController
{

    public ControllableVehicle parentControllableVehicle;
    public bool isInteriorLight;
    public bool isHeadLight;
    public bool isBrake;
    public bool isReverse;

    public bool isAlarmOn;
    /// <summary>
    /// Starting at the threshold makes the first alarm frame toggle at once, because 0.5 plus any
    /// positive deltaTime exceeds 0.5.
    /// </summary>
    private float alarmAnimationTime = 0.5f;

    protected override void Update()
    {
        if (isAlarmOn)
        {
            alarmAnimationTime = alarmAnimationTime + Time.deltaTime;
            if (farLight != null)
            {
                farLight.SetActive(false);
            }
            if (alarmAnimationTime > 0.5f)
            {
                closeLight.SetActive(!closeLight.activeSelf);
                alarmAnimationTime = 0f;
            }
            // Returning here skips base.Update, so the base logic cannot undo the blink.
            return;
        }
        if (isReverse)
        {
            // The 0.2 dead zone keeps the reverse light off while the car creeps or rolls near
            // standstill.
            if (parentControllableVehicle.localSpeed.z < -0.2f)
            {
                closeLight.SetActive(true);
            }
            else
            {
                closeLight.SetActive(false);
            }
        }
        else if(isBrake)
        {
            
            // Braking means input opposing motion. For example, z = 3 with inputY = -1 lights it,
            // and z = -1 with inputY = 1 also lights it; inputY = 0 never does.
            if(parentControllableVehicle.localSpeed.z > 0.2f && GetComponent<VehiclePart>().inputY < 0f)
            {
                closeLight.SetActive(true);
            }
            else if (parentControllableVehicle.localSpeed.z < -0.2f && GetComponent<VehiclePart>().inputY > 0f)
            {
                closeLight.SetActive(true);
            }
            else
            {
                closeLight.SetActive(false);
            }
        }
        else
        {
            if (isInteriorLight)
            {
                if (PlayerController.currentControllableVehicle != parentControllableVehicle)
                {
                    isLightOn = true;
                    isNightOnly = true;
                }
                else
                {
                    isLightOn = false;
                    isNightOnly = false;
                }
            }
            if (isHeadLight)
            {
                if (PlayerController.currentControllableVehicle == parentControllableVehicle)
                {
                    isLightOn = true;
                    isNightOnly = true;
                }
                else
                {
                    isLightOn = false;
                    isNightOnly = false;
                }
            }

            // Only the non-reverse, non-brake lights reach the base update.
            base.Update();
        }
        
    }

}
