using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns input from Rewired player 0 into a VehiclePart's inputX, inputX2, inputY and inputY2 each
/// frame. controlAxis picks the source for the X inputs and controlAxis2 picks the source for the Y
/// inputs. Update first zeroes the part's inputs. It reads the stick and button only when the
/// parent vehicle's mode matches this part and the vehicle isn't in passenger mode. It writes
/// values only when a chain of control, damage and game-state checks passes. RegisterHelpKeys
/// separately builds lists of input names for help display from the same axis settings.
/// </summary>
public class PartControl : MonoBehaviour
{

    /// <summary>
    /// Drive and Operate are matched against the parent vehicle's mode. Both makes the part respond
    /// in either mode.
    /// </summary>
    public enum ControlModes
    {
        Drive,
        Operate,
        Both,
    }

    /// <summary>
    /// Special fires only on the frame the SpecialFunction button is released, while SpecialRepeat
    /// fires on every frame it is held. VerticalKey uses the Accelerate and Reverse buttons instead
    /// of an analog axis.
    /// </summary>
    public enum ControlAxis
    {
        None,
        Horizontal,
        Horizontal2,
        Vertical,
        Vertical2,
        Special,
        SpecialRepeat,
        VerticalKey,
    }

    public bool showInHelp;
    public bool showInHelpSpecialOnly;

    public string helpAxisName = "Operate";

    public bool isUnderControl;
    public bool vehicleDamaged;

    public ControlModes mode;

    public VehiclePart vehiclePart;

    /// <summary>
    /// axisModifier and axis2Modifier scale the analog value, so -1 inverts a direction.
    /// </summary>
    public ControlAxis controlAxis = ControlAxis.Horizontal;
    public float axisModifier = 1f;
    public ControlAxis controlAxis2 = ControlAxis.Vertical;
    public float axis2Modifier = 1f;

    /// <summary>
    /// Assigned in Start. Update calls it without a null check, so Start must run first.
    /// </summary>
    Rewired.Player player;

    List<string> keyReg;
    List<string> keyRegSpecial;

    public bool clientControlled;

    public bool cSpecialFunction;
    public bool cSpecialFunctionUp;
    public float cHorizontal;
    public float cVertical;
    public float cHorizontal2;
    public float cVertical2;

    void Start()
    {
        player = Rewired.ReInput.players.GetPlayer(0);

        vehiclePart = GetComponent<VehiclePart>();
    }

    /// <summary>
    /// Both lists are rebuilt on each call and stay empty unless isUnderControl is set. If both
    /// axes are Special, "SpecialFunction" is added twice. keyRegSpecial only collects the
    /// special-button entries.
    /// </summary>
    public void RegisterHelpKeys()
    {
        keyReg = new List<string>();
        keyRegSpecial = new List<string>();

        if (isUnderControl)
        {
            if (controlAxis == ControlAxis.Special)
            {
                keyReg.Add("SpecialFunction");
                keyRegSpecial.Add("SpecialFunction");
            }
            if (controlAxis2 == ControlAxis.Special)
            {
                keyReg.Add("SpecialFunction");
                keyRegSpecial.Add("SpecialFunction");
            }

            if (controlAxis == ControlAxis.SpecialRepeat)
            {
                keyReg.Add("SpecialFunction");
                keyRegSpecial.Add("SpecialFunction");
            }
            if (controlAxis2 == ControlAxis.SpecialRepeat)
            {
                keyReg.Add("SpecialFunction");
                keyRegSpecial.Add("SpecialFunction");
            }
            if (controlAxis == ControlAxis.Horizontal)
            {
                keyReg.Add("Left");
                keyReg.Add("Right");
            }
            // VerticalKey is listed under Up/Down here, like the analog vertical axis.
            if (controlAxis == ControlAxis.Vertical || controlAxis == ControlAxis.VerticalKey)
            {
                keyReg.Add("Up");
                keyReg.Add("Down");
            }
            if (controlAxis == ControlAxis.Vertical2)
            {
                keyReg.Add("Function0");
                keyReg.Add("Function1");
            }

            if (controlAxis2 == ControlAxis.Horizontal)
            {
                keyReg.Add("Left");
                keyReg.Add("Right");
            }
            if (controlAxis2 == ControlAxis.Vertical)
            {
                keyReg.Add("Up");
                keyReg.Add("Down");
            }
            if (controlAxis2 == ControlAxis.Vertical2)
            {
                keyReg.Add("Function0");
                keyReg.Add("Function1");
            }
        }
    }

    private void Update()
    {
        // While the parent vehicle is asleep, the part's inputs are left at whatever values the
        // last active frame wrote.
        if (vehiclePart.parentVehicle != null && vehiclePart.parentVehicle.isAsleep)
        {
            return;
        }

        // Inputs are cleared on every active frame, so any check that fails below leaves the part
        // with zero input.
        vehiclePart.inputX = 0f;
        vehiclePart.inputX2 = 0f;
        vehiclePart.inputY = 0f;
        vehiclePart.inputY2 = 0f;

        bool cSpecialFunctionU = false;
        bool cSpecialFunctionUpU = false;
        float cHorizontalU = 0f;
        float cVerticalU = 0f;
        float cHorizontal2U = 0f;
        float cVertical2U = 0f;

        // Stick and button values are read only for the driver side and a matching mode; otherwise
        // the locals stay false or 0.
        if (vehiclePart.parentVehicle != null && !vehiclePart.parentVehicle.isPassanger)
        {
            if (mode == vehiclePart.parentVehicle.mode || mode == ControlModes.Both)
            {
                cSpecialFunctionU = player.GetButton("SpecialFunction");
                cSpecialFunctionUpU = player.GetButtonUp("SpecialFunction");
                cHorizontalU = player.GetAxis("Move Horizontal");
                cVerticalU = player.GetAxis("Move Vertical");
                cHorizontal2U = 0f;
                cVertical2U = 0f;
            }
        }

        if (clientControlled || isUnderControl)
        {
            if (!vehicleDamaged)
            {
                // clientControlled bypasses GameStatesController.isProgressHolded, while local
                // control is frozen while progress is held.
                if (clientControlled || !GameStatesController.isProgressHolded)
                {
                    if (GameStatesController.state == GameStatesController.States.Playing)
                    {
                        // Each axis holds one enum value, so at most one branch below writes
                        // inputX and at most one writes inputY.
                        if (controlAxis == ControlAxis.Special)
                        {
                            if (cSpecialFunctionUpU)
                            {
                                vehiclePart.inputX = 1f;
                            }
                            else
                            {
                                vehiclePart.inputX = 0;
                            }
                        }
                        if (controlAxis2 == ControlAxis.Special)
                        {
                            if (cSpecialFunctionUpU)
                            {
                                vehiclePart.inputY = 1f;
                            }
                            else
                            {
                                vehiclePart.inputY = 0;
                            }
                        }
                        if (controlAxis == ControlAxis.SpecialRepeat)
                        {
                            if (cSpecialFunctionU)
                            {
                                vehiclePart.inputX = 1f;
                            }
                            else
                                vehiclePart.inputX = 0;
                        }
                        if (controlAxis2 == ControlAxis.SpecialRepeat)
                        {
                            if (cSpecialFunctionU)
                            {
                                vehiclePart.inputY = 1f;
                            }
                            else
                                vehiclePart.inputY = 0;
                        }

                        if (controlAxis == ControlAxis.Horizontal)
                        {
                            vehiclePart.inputX = cHorizontalU * axisModifier;
                        }
                        if (controlAxis2 == ControlAxis.Horizontal)
                        {
                            vehiclePart.inputY = cHorizontalU * axis2Modifier;
                        }
                        if (controlAxis == ControlAxis.Vertical)
                        {
                            vehiclePart.inputX = cVerticalU * axisModifier; ;
                        }
                        if (controlAxis2 == ControlAxis.Vertical)
                        {
                            vehiclePart.inputY = cVerticalU * axis2Modifier;
                        }
                        // These buttons are read from player directly, so this branch doesn't
                        // depend on the mode and passenger check above.
                        if (controlAxis == ControlAxis.VerticalKey)
                        {
                            if (player.GetButton("Accelerate"))
                            {
                                vehiclePart.inputX = 1f;
                            }
                            else
                            {
                                vehiclePart.inputX = 0f;
                            }

                            if (player.GetButton("Reverse"))
                            {
                                vehiclePart.inputX2 = 1f;
                            }
                            else
                            {
                                vehiclePart.inputX2 = 0f;
                            }
                        }
                        if (controlAxis2 == ControlAxis.VerticalKey)
                        {
                            if (player.GetButton("Accelerate"))
                            {
                                vehiclePart.inputY = 1f;
                            }
                            else
                            {
                                vehiclePart.inputY = 0f;
                            }

                            if (player.GetButton("Reverse"))
                            {
                                vehiclePart.inputY2 = 1f;
                            }
                            else
                            {
                                vehiclePart.inputY2 = 0f;
                            }
                        }
                        if (controlAxis == ControlAxis.Horizontal2)
                        {
                            vehiclePart.inputX = cHorizontal2U * axisModifier;
                        }
                        if (controlAxis2 == ControlAxis.Horizontal2)
                        {
                            vehiclePart.inputY = cHorizontal2U * axis2Modifier;
                        }
                        if (controlAxis2 == ControlAxis.Vertical2)
                        {
                            vehiclePart.inputY = cVertical2U * axis2Modifier;
                        }
                        if (controlAxis == ControlAxis.Vertical2)
                        {
                            vehiclePart.inputX = cVertical2U * axisModifier;
                        }
                    }
                }
            }
        }

        cSpecialFunctionUp = false;
    }
}
