/*
 * Turns Rewired player 0 input into vp_FPPlayer activities for a first-person thief: look, move,
 * lean, run, jump, crouch, attack, zoom, interact and weapon cycling. Each hook first returns
 * while loading, a cutscene, the console or a minigame is active, so those gates must stay ahead
 * of any input reads. The static fields publish state to other classes, and InputMove reads
 * isRunning as InputRun last wrote it. The player field is only set in Awake, so every hook needs
 * Awake to have run first.
 */
using UnityEngine;
using System;
using Rewired;

public class vp_ThiefInput : vp_FPInput
{

	/// <summary>
	/// Rewired player 0, fetched in Awake; every axis and button read in this class goes through
	/// it.
	/// </summary>
	private Rewired.Player player;

	/// <summary>
	/// Static and shared by every instance; InputCamera sets it when binocular zoom starts and
	/// clears it when zoom stops.
	/// </summary>
	public static bool binocularsOn;
	/// <summary>
	/// Written as a side effect each time OnValue_InputClimbVector is read.
	/// </summary>
	public static float climbVector;

	/// <summary>
	/// Lean roll angle passed to the camera each frame; SmoothDamp eases it toward the lean target
	/// or back to zero.
	/// </summary>
	private float currentAngle;
	/// <summary>
	/// Game time before which a new jump press is ignored; InputMove pushes it 0.5 s ahead on each
	/// jump.
	/// </summary>
	public static float jumpBlockTime;

	public static bool isLeaning;

	/// <summary>
	/// SmoothDamp velocity shared by the release and lean calls, so switching between them carries
	/// the current roll speed over.
	/// </summary>
	float velOut;

	public static bool crouching;
	public static bool isRunning;

	/// <summary>
	/// True while the gamepad sticks rest; GetMouseLook uses the change from moved to resting to
	/// unlock the cursor once.
	/// </summary>
	private bool wasAxisZero = true;

	/// <summary>
	/// Calls the base Awake before fetching the Rewired player.
	/// </summary>
	protected virtual void Awake()
	{
		base.Awake();
		player = Rewired.ReInput.players.GetPlayer(0);
	}

	/// <summary>
	/// Returns zero look under every blocking state, otherwise mixes mouse and right stick, smooths
	/// over several frames, applies acceleration and sensitivity, and caches the result per frame.
	/// </summary>
	protected override Vector2 GetMouseLook()
	{
		if (LoadingController.instance.isLoading)
		{
			return Vector2.zero;
		}

		if (MinigamesContainer.instance.minigameCloseTimeOut > Time.time)
		{
			return Vector2.zero;
		}

		if (LoadingController.instance.isLoading || ConsoleHud.isConsoleVisible || (PlayerController.instance.blockInputTime > Time.time))
		{
			return Vector2.zero;
		}

		if (MinigamesContainer.instance.currentMinigame != null || PlayerController.instance.isCutscene)
		{
			return Vector2.zero;
		}

		if (GameController.instance.isGamepad)
		{
			// Any of the four stick axes past the 0.04 dead zone marks the pad as moved.
			if (Mathf.Abs(player.GetAxis("Look Vertical")) > 0.04f || Mathf.Abs(player.GetAxis("Move Vertical")) > 0.04f
				|| Mathf.Abs(player.GetAxis("Look Horizontal")) > 0.04f || Mathf.Abs(player.GetAxis("Move Horizontal")) > 0.04f)
			{
				wasAxisZero = false;
			}
		}

		if (GameController.instance.isGamepad && wasAxisZero == false)
		{

			// Only when all four axes come back under 0.04 after having moved is the cursor
			// unlocked, so this fires once per release.
			if (Mathf.Abs(player.GetAxis("Look Vertical")) < 0.04f && Mathf.Abs(player.GetAxis("Move Vertical")) < 0.04f
				&& Mathf.Abs(player.GetAxis("Look Horizontal")) < 0.04f && Mathf.Abs(player.GetAxis("Move Horizontal")) < 0.04f)
			{
				wasAxisZero = true;
				PlayerController.instance.UnlockCursor();
			}
		}

		if (MouseCursorBlocksMouseLook && !vp_Utility.LockCursor)
		{
			return Vector2.zero;
		}

		// in case multiple scripts request the mouselook
		if (m_LastMouseLookFrame == Time.frameCount)
		{
			return m_CurrentMouseLook;
		}

		// to simulate visible mouse cursor outside unity game window
		if (MouseCursorBlocksMouseLook && !vp_Utility.LockCursor)
		{
			return Vector2.zero;
		}

		// in case multiple scripts request the mouselook
		if (m_LastMouseLookFrame == Time.frameCount)
		{
			return m_CurrentMouseLook;
		}

		// Stamping the frame here makes later calls in the same frame return the cached value.
		m_LastMouseLookFrame = Time.frameCount;

		// The reverse-Y setting flips only the vertical input.
		float dir = 1f;
		if (GameController.instance.settingValues["gameReverseYPlayer"].GetBool())
		{
			dir = -1f;
		}

		// With the circle UI open a zero move still enters the buffer, so the smoothed look eases
		// out instead of freezing.
		if (CircleUiController.instance.circle.IsOpened)
		{
			m_MouseLookSmoothMove.x = 0f;
			m_MouseLookSmoothMove.y = 0f;
		}
		else
		{
			// Mouse and stick are added together, scaled by timeScale (zero while paused) and by
			// twice camSpeed; for example, mouse 3, stick 0 and camSpeed 1 give 6.
			m_MouseLookSmoothMove.x = (vp_Input.GetAxisRaw("Mouse X") + player.GetAxis("Look Horizontal")) * Time.timeScale * (GameController.instance.settingValues["camSpeed"].GetFloat() * 2);
			m_MouseLookSmoothMove.y = (vp_Input.GetAxisRaw("Mouse Y") + player.GetAxis("Look Vertical")) * Time.timeScale * dir * (GameController.instance.settingValues["camSpeed"].GetFloat() * 2);
		}

		// Keeps the step count in 1..20 and the weight in 0..1 before the buffer is trimmed.
		MouseLookSmoothSteps = Mathf.Clamp(MouseLookSmoothSteps, 1, 20);
		MouseLookSmoothWeight = Mathf.Clamp01(MouseLookSmoothWeight);

		// Trimming to MouseLookSmoothSteps before the Add leaves at most Steps + 1 entries; with 3
		// steps the buffer ends at 4.
		while (m_MouseLookSmoothBuffer.Count > MouseLookSmoothSteps)
		{
			m_MouseLookSmoothBuffer.RemoveAt(0);
		}

		m_MouseLookSmoothBuffer.Add(m_MouseLookSmoothMove);

		// recurency method to smooth movement by
		// an even stepped curve, over multiple frames
		float currentWeight = 1f;
		Vector2 move = Vector2.zero;
		float weightCount = 0;
		// Walks from newest to oldest but stops before index 0, so the oldest entry never counts;
		// each step multiplies the weight by MouseLookSmoothWeight / Delta, giving 1, 0.5, 0.25
		// for weight 0.5 and Delta 1.
		for (int v = m_MouseLookSmoothBuffer.Count - 1; v > 0; v--)
		{
			move += m_MouseLookSmoothBuffer[v] * currentWeight;
			weightCount += 1 * currentWeight;
			currentWeight *= MouseLookSmoothWeight / Delta;
		}

		// this is done to compensate for the multiple steps
		weightCount = Mathf.Max(1, weightCount);
		// With a single buffered entry the loop never runs, so move is zero, weightCount rises
		// from 0 to 1, and the look is zero.
		m_CurrentMouseLook = vp_MathUtility.NaNSafeVector2(move / weightCount);

		// speed up mouse(s) based on how fast it is already moving
		float mouseLookAcceleration = 0.0F;
		float mouseX = Mathf.Abs(m_CurrentMouseLook.x);
		float mouseY = Mathf.Abs(m_CurrentMouseLook.y);

		if (MouseLookAcceleration)
		{
			// Speed is the look vector's length divided by Delta; it is dropped when at or under
			// the threshold or when the threshold is 0, else added to both sensitivities.
			mouseLookAcceleration = Mathf.Sqrt(mouseX * mouseX + mouseY * mouseY) / Delta;

			mouseLookAcceleration = (mouseLookAcceleration <= MouseLookAccelerationThreshold || MouseLookAccelerationThreshold == 0) ? 0 : mouseLookAcceleration;
		}

		m_CurrentMouseLook.x *= MouseLookSensitivity.x + mouseLookAcceleration;
		m_CurrentMouseLook.y *= MouseLookSensitivity.y + mouseLookAcceleration;

		// Screen-up mouse movement is negated here unless MouseLookInvert is set.
		if (!MouseLookInvert)
		{
			m_CurrentMouseLook.y *= -1.0F;
		}

		return m_CurrentMouseLook;
	}

	/// <summary>
	/// Controls binocular zoom while the current weapon is "3Binoculars": a gamepad press toggles
	/// it, while keyboard and mouse zoom only as long as Function1 is held.
	/// </summary>
	protected override void InputCamera()
	{
		if (LoadingController.instance.isLoading || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible)
		{
			return;
		}

		if (MinigamesContainer.instance.currentMinigame != null || CircleUiController.instance.circle.IsOpened)
		{
			return;
		}

		if (GameController.instance.isGamepad)
		{
			// Gamepad toggle-on needs a fresh Function1 press and the binoculars equipped.
			if (!binocularsOn && player.GetButtonDown("Function1") && PlayerController.instance.fpsObject.GetComponent<vp_PlayerInventory>().CurrentWeaponIdentifier != null && PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponName.Get() == "3Binoculars")
			{
				FPPlayer.Zoom.TryStart(true);
				binocularsOn = true;
			}
			else if ((binocularsOn && player.GetButtonDown("Function1")) || PlayerController.instance.fpsObject.GetComponent<vp_PlayerInventory>().CurrentWeaponIdentifier == null || PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponName.Get() != "3Binoculars")
			{
				FPPlayer.Zoom.TryStop(true);
				binocularsOn = false;
			}
		}
		else
		{
			// Function1 is also the attack button in InputAttack, so holding it here both zooms
			// and attacks.
			if (player.GetButton("Function1") && PlayerController.instance.fpsObject.GetComponent<vp_PlayerInventory>().CurrentWeaponIdentifier != null && PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponName.Get() == "3Binoculars")
			{
				FPPlayer.Zoom.TryStart(true);
				binocularsOn = true;
			}
			else
			{
				FPPlayer.Zoom.TryStop(true);
				binocularsOn = false;
			}
		}
	}

	/// <summary>
	/// Keeps Run in step with FunctionShift and refreshes isRunning.
	/// </summary>
	protected override void InputRun()
	{
		if (LoadingController.instance.isLoading || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible)
		{
			return;
		}
		// Cleared after the first gate only, so during loading, cutscenes or the console the last
		// value stays, while a minigame leaves it false.
		isRunning = false;

		if (MinigamesContainer.instance.currentMinigame != null)
		{
			return;
		}

		// Reflects Run.Active before this frame's start or stop, so InputMove lags one frame
		// behind.
		if(FPPlayer.Run.Active)
        {
			isRunning = true;
        }

		if (GameController.instance.isGamepad)
		{
			// On gamepad run latches on the button and ends only when the forward stick falls
			// below 0.5.
			if (player.GetButton("FunctionShift"))
			{
				FPPlayer.Run.TryStart(true);
			}

			if (Mathf.Abs(player.GetAxis("Move Vertical")) < 0.5f)
			{
				FPPlayer.Run.TryStop(true);
			}
		}
		else
		{
			if (player.GetButton("FunctionShift"))
			{
				FPPlayer.Run.TryStart(true);
			}
			else
			{
				FPPlayer.Run.TryStop(true);
			}
		}
	}


	/// <summary>
	/// Starts Interact on the frame FunctionE is pressed and stops it on every other frame; skipped
	/// while something is held in the left hand.
	/// </summary>
	protected override void InputInteract()
	{
		if (LoadingController.instance.isLoading || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible || PlayerController.instance.holdingInLeftHand != null)
		{
			return;
		}

		if (MinigamesContainer.instance.currentMinigame != null)
		{
			return;
		}

		{
			if (player.GetButtonDown("FunctionE"))
			{

				FPPlayer.Interact.TryStart(true);
			}
			else
			{
				FPPlayer.Interact.TryStop(true);
			}
		}

	}

	protected virtual float OnValue_InputClimbVector
    {
		get
        {
			// Stores the forward axis for other classes, then returns a fresh read of the same
			// axis.
			climbVector = player.GetAxis("Move Vertical");
			return player.GetAxis("Move Vertical");
		}
    }

	/// <summary>
	/// Applies lean, movement and jump. isLeaning comes from last frame's angle, before any gate.
	/// </summary>
	protected override void InputMove()
	{
		if (Mathf.Abs(currentAngle) > 0.02f)
		{
			isLeaning = true;
		}
		else
		{
			isLeaning = false;
		}


		// Lean easing runs ahead of every gate, so the camera returns upright even while input is
		// blocked.
		if (!player.GetButton("Function2"))
		{
			currentAngle = Mathf.SmoothDamp(currentAngle, 0, ref velOut, 0.5f);
			if (currentAngle != 0)
			{
				PlayerController.instance.fpCamera.AddRoll(currentAngle);
			}
		}

		// Returns without touching InputMoveVector, so the previous move vector stays in place
		// during the minigame close timeout.
		if (MinigamesContainer.instance.minigameCloseTimeOut > Time.time)
		{
			return;
		}

		if (LoadingController.instance.isLoading || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible ||
		PlayerController.instance.slowOpenTime > Time.time)
		{
			FPPlayer.InputMoveVector.Set(new Vector2(0.0f, 0.0f));
			return;
		}

		if (MinigamesContainer.instance.currentMinigame != null || (PhoneNotifyHud.instance.currentDialog != null && PhoneNotifyHud.instance.currentDialog.stopMovement) || PlayerController.instance.blockInputTime > Time.time)
		{
			FPPlayer.InputMoveVector.Set(new Vector2(0.0f, 0.0f));
			return;
		}

		// While Function2 is held the camera rest point shifts 0.4 × horizontal axis sideways and
		// the roll eases toward -20 × axis degrees; a full right stick gives offset 0.4 and roll
		// -20. Walking and jumping are skipped.
		if (player.GetButton("Function2"))
		{
			PlayerController.instance.fpCamera.m_PositionSpring.RestState = new Vector3(player.GetAxis("Move Horizontal") * 0.4f, PlayerController.instance.fpCamera.PositionOffset.y, PlayerController.instance.fpCamera.PositionOffset.z);
			currentAngle = Mathf.SmoothDamp(currentAngle, -player.GetAxis("Move Horizontal") * 20, ref velOut, 0.5f);
			PlayerController.instance.fpCamera.AddRoll(currentAngle);
			FPPlayer.InputMoveVector.Set(new Vector2(0.0f, 0.0f));
			return;
		}
		else
		{
			// Recenters the sideways offset while keeping the camera's own y and z offsets.
			PlayerController.instance.fpCamera.m_PositionSpring.RestState = new Vector3(0.0f, PlayerController.instance.fpCamera.PositionOffset.y, PlayerController.instance.fpCamera.PositionOffset.z);
		}


		if (isRunning)
		{
			// Running cuts strafe to 0.4 × |forward|; horizontal 1 with vertical 0.5 gives x 0.2.
			FPPlayer.InputMoveVector.Set(new Vector2(player.GetAxis("Move Horizontal") * 0.4f * Mathf.Abs(player.GetAxis("Move Vertical")), player.GetAxis("Move Vertical")));

		}
		else
		{
			FPPlayer.InputMoveVector.Set(new Vector2(player.GetAxis("Move Horizontal"), player.GetAxis("Move Vertical")));

		}


		// A press is accepted only after jumpBlockTime; every other frame calls Jump.Stop.
		if (player.GetButtonDown("SpecialFunction") && ((jumpBlockTime < Time.time)))
		{
			jumpBlockTime = Time.time + 0.5f;
			FPPlayer.Jump.TryStart(true);
		}
		else
		{
			FPPlayer.Jump.Stop();
		}
	}

	/// <summary>
	/// Jumping is driven from InputMove, so this override does nothing.
	/// </summary>
	protected override void InputJump()
	{

	}

	/// <summary>
	/// Toggles crouch on FunctionC after mirroring Crouch.Active into the static crouching flag.
	/// </summary>
	protected override void InputCrouch()
	{
		if (LoadingController.instance.isLoading || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible || PlayerController.instance.blockInputTime > Time.time)
		{
			return;
		}

		if (MinigamesContainer.instance.currentMinigame != null || (PhoneNotifyHud.instance.currentDialog != null && PhoneNotifyHud.instance.currentDialog.stopMovement))
		{
			return;
		}

		crouching = FPPlayer.Crouch.Active;

		if (player.GetButtonDown("FunctionC"))
		{
			if (!crouching)
			{
				FPPlayer.Crouch.TryStart(true);
			}
			else
			{
				// While vp_ThiefGrab reports something held, crouch ends through Stop rather than
				// TryStop.
				if (vp_ThiefGrab.holdingSomething)
				{
					FPPlayer.Crouch.Stop();
				}
				else
				{
					FPPlayer.Crouch.TryStop(true);
				}
			}
		}
	}

	/// <summary>
	/// Handles attack, flashlight, night vision, car stealer and cloaking inputs. Blocking states
	/// also stop any attack in progress.
	/// </summary>
	protected override void InputAttack()
	{
		if (LoadingController.instance.isLoading || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible)
		{
			FPPlayer.Attack.TryStop(true);
			return;
		}

		if (MinigamesContainer.instance.currentMinigame != null || CircleUiController.instance.circle.IsOpened || (PhoneNotifyHud.instance.currentDialog != null && PhoneNotifyHud.instance.currentDialog.stopMovement))
		{
			FPPlayer.Attack.TryStop(true);
			return;
		}

		// With the cursor unlocked nothing below runs, including the forced cloak shutdown.
		if (!vp_Utility.LockCursor)
		{
			return;
		}

		if (player.GetButton("Function1"))
		{
			FPPlayer.Attack.TryStart(true);
		}
		else
		{
			FPPlayer.Attack.TryStop(true);
		}

		if (player.GetButtonDown("Flashlight"))
		{
			// The flashlight toggles only if the inventory holds at least one flashlightAsset.
			if (PlayerInventory.instance.GetAmountOf(GameController.instance.flashlightAsset) > 0)
			{
				FlashlightObject.instance.ToggleLight();
			}
		}

		if (player.GetButtonDown("Nightvision"))
		{
			// Night vision needs the item and is refused inside a weather-change interior zone.
			if (PlayerInventory.instance.GetAmountOf(GameController.instance.nightvisionAsset) > 0 && !InteriorZoneController.isInsideWeatherChange)
			{
				NightVisionPostprocessingController.nightvisionOn = !NightVisionPostprocessingController.nightvisionOn;
			}
		}

		// The same Function1 press can also start Attack above, as the tool checks are separate.
		if (player.GetButtonDown("Function1"))
		{
			if (PlayerController.instance.fpsObject.GetComponent<vp_PlayerInventory>().CurrentWeaponIdentifier != null && PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponName.Get() == "4CarStealer")
			{
				CarStealerTool.instance.TryRegister();
			}
		}

		if (player.GetButtonDown("Function1"))
		{
			if (PlayerController.instance.fpsObject.GetComponent<vp_PlayerInventory>().CurrentWeaponIdentifier != null && PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponName.Get() == "6CloakingDevice")
			{
				if (!PlayerController.instance.isCloaked)
				{
					PlayerController.instance.TurnOnTheCloakingDevice();
				}
				else
				{
					PlayerController.instance.TurnOffTheCloakingDevice();
				}
			}
		}

		// Runs every frame past the cursor gate: the cloak turns off once another weapon is
		// selected or anything is grabbed.
		if((PlayerController.instance.isCloaked && PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponName.Get() != "6CloakingDevice") || vp_ThiefGrab.holdingSomething)
        {
			PlayerController.instance.TurnOffTheCloakingDevice();
		}

	}

	/// <summary>
	/// No reload action; the override does nothing.
	/// </summary>
	protected override void InputReload()
	{

	}

	/// <summary>
	/// Cycles through PlayerInventory.slottedItems on scroll, skipping empty slots and slots
	/// without an itemAsset, and falls back to slot 0 and tool 0.
	/// </summary>
	protected override void InputSetWeapon()
	{
		if (LoadingController.instance.isLoading || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible)
		{
			return;
		}

		if (MinigamesContainer.instance.currentMinigame != null)
		{
			return;
		}

		// Picks the first filled slot after the current one; with five slots, current 2, slot 3
		// empty and slot 4 filled it picks 4, and from 4 it wraps to 0.
		if (player.GetButtonDown("ScrollUp"))
		{

			bool isSelected = false;

			for (int i = 0; i < PlayerInventory.slottedItems.Length; i++)
			{
				if (i > PlayerInventory.instance.currentSelectedSlotId)
				{
					if (PlayerInventory.slottedItems[i] != null && PlayerInventory.slottedItems[i].itemAsset != null)
					{
						PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().SetWeapon.TryStart(PlayerInventory.slottedItems[i].itemAsset.toolId);
						PlayerInventory.instance.currentSelectedSlotId = i;
						isSelected = true;
						break;
					}
				}
			}

			if (!isSelected)
			{
				PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().SetWeapon.TryStart(0);
				PlayerInventory.instance.currentSelectedSlotId = 0;
			}
		}

		if (player.GetButtonDown("ScrollDown"))
		{
			bool isSelected = false;

			// Setting the current slot to Length lets the downward search start at the top slot.
			if (PlayerInventory.instance.currentSelectedSlotId == 0)
			{
				PlayerInventory.instance.currentSelectedSlotId = PlayerInventory.slottedItems.Length;
			}


			// Picks the highest filled slot below the current one, slot 0 included; from 3 with
			// slot 2 empty and slot 1 filled it picks 1.
			for (int i = (PlayerInventory.slottedItems.Length - 1); i >= 0; i--)
			{
				if (i < PlayerInventory.instance.currentSelectedSlotId)
				{
					if (PlayerInventory.slottedItems[i] != null && PlayerInventory.slottedItems[i].itemAsset != null)
					{
						PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().SetWeapon.TryStart(PlayerInventory.slottedItems[i].itemAsset.toolId);
						PlayerInventory.instance.currentSelectedSlotId = i;
						isSelected = true;
						break;
					}
				}
			}

			if (!isSelected)
			{
				PlayerController.instance.fpsObject.GetComponent<vp_FPPlayerEventHandler>().SetWeapon.TryStart(0);
				PlayerInventory.instance.currentSelectedSlotId = 0;
			}
		}
	}

	/// <summary>
	/// Does no pause handling; every path just returns.
	/// </summary>
	protected override void UpdatePause()
	{
		if (LoadingController.instance.isLoading || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible)
		{
			return;
		}

		if (MinigamesContainer.instance.currentMinigame != null)
		{
			return;
		}
	}

	/// <summary>
	/// Forces crouch off and clears the flag at once, without waiting for the next InputCrouch.
	/// </summary>
	public void StopCrouch()
	{
		FPPlayer.Crouch.Stop();
		crouching = false;
	}

	/// <summary>
	/// Locks or unlocks the cursor from mouse clicks and menu buttons, except in blocking states or
	/// with the circle UI open.
	/// </summary>
	protected override void UpdateCursorLock()
	{
		if (LoadingController.instance.isLoading || MinigamesContainer.instance.currentMinigame != null || PlayerController.instance.isCutscene || ConsoleHud.isConsoleVisible)
		{
			return;
		}

		if (CircleUiController.instance.circle.IsOpened)
		{
			return;
		}

		m_MousePos.x = Input.mousePosition.x;
		// Unity's mouse position starts at the bottom-left, so y is flipped to the top-left origin
		// the MouseCursorZones rects are tested in.
		m_MousePos.y = Screen.height - Input.mousePosition.y;

		// if forced cursor
		if (MouseCursorForced)
		{
			// A forced cursor always unlocks and returns before clicks or menu buttons are
			// checked.
			if (vp_Utility.LockCursor)
			{
				vp_Utility.LockCursor = false;
			}
			return;
		}

		// if any mouse button is being pushed while
		// cursor is invisible, then make it visible as
		// long as the player holds one of the buttons down
		if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
		{
			bool insideZone = false;

			// if we are inside a rect where we are not allowed
			// to make the cursor invisible, then don't do that!
			if (MouseCursorZones.Length > 0)
			{
				foreach (Rect r in MouseCursorZones)
				{
					if (r.Contains(m_MousePos))
					{
						if (vp_Utility.LockCursor)
						{
							vp_Utility.LockCursor = false;
						}
						insideZone = true;
						break;
					}
				}
			}

			if (!insideZone && !vp_Utility.LockCursor)
			{
				vp_Utility.LockCursor = true;
			}
		}
		// Each release of Accept1, Accept2 or Menu flips the lock, even right after a click locked
		// it.
		if (vp_Input.GetButtonUp("Accept1") || vp_Input.GetButtonUp("Accept2") || vp_Input.GetButtonUp("Menu"))
		{
			vp_Utility.LockCursor = !vp_Utility.LockCursor;
		}
	}
}
