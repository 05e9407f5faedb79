// Stand-in for UFPS (Opsive): the first-person player's input, body, camera, crosshair and weapon slots.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class vp_Component : MonoBehaviour
{
	vp_FPPlayerEventHandler m_FPPlayer;

	protected vp_FPPlayerEventHandler FPPlayer
	{
		get { if (m_FPPlayer == null) m_FPPlayer = GetComponentInParent<vp_FPPlayerEventHandler>(); return m_FPPlayer; }
	}

	protected virtual void OnEnable() { if (FPPlayer != null) FPPlayer.Register(this); }

	protected virtual void OnDisable() { if (FPPlayer != null) FPPlayer.Unregister(this); }
}

public class vp_FPInput : vp_Component
{
	public Vector2 MouseLookSensitivity = new Vector2(1f, 1f);
	public int MouseLookSmoothSteps = 10;
	public float MouseLookSmoothWeight = 0.5f;
	public bool MouseLookAcceleration;
	public float MouseLookAccelerationThreshold = 0.4f;
	public bool MouseLookInvert;
	public bool MouseCursorForced;
	public bool MouseCursorBlocksMouseLook = true;
	public Rect[] MouseCursorZones = new Rect[0];
	protected Vector2 m_MousePos, m_MouseLookSmoothMove, m_CurrentMouseLook;
	protected List<Vector2> m_MouseLookSmoothBuffer = new List<Vector2>();
	protected int m_LastMouseLookFrame = -1;

	protected float Delta { get { return Time.deltaTime * 60f; } }

	protected virtual Vector2 OnValue_InputSmoothLook { get { return GetMouseLook(); } }

	protected virtual void Awake() { }

	protected virtual void Update()
	{
		UpdateCursorLock();
		UpdatePause();
		InputMove();
		InputRun();
		InputJump();
		InputCrouch();
		InputInteract();
		InputAttack();
		InputReload();
		InputSetWeapon();
		InputCamera();
	}

	protected virtual Vector2 GetMouseLook()
	{
		// The look is only the raw axes times the sensitivity in this stub; the smoothing and
		// acceleration fields are never applied, unlike UFPS's vp_FPInput, which smooths and
		// accelerates the mouse look.
		return new Vector2(vp_Input.GetAxisRaw("Mouse X") * MouseLookSensitivity.x, vp_Input.GetAxisRaw("Mouse Y") * MouseLookSensitivity.y);
	}

	/// <summary>
	/// These input steps have empty bodies in this stub, so Update reads no player input, unlike
	/// UFPS's vp_FPInput, which reads input in them.
	/// </summary>
	protected virtual void UpdateCursorLock() { }
	protected virtual void UpdatePause() { }
	protected virtual void InputMove() { }
	protected virtual void InputRun() { }
	protected virtual void InputJump() { }
	protected virtual void InputCrouch() { }
	protected virtual void InputInteract() { }
	protected virtual void InputAttack() { }
	protected virtual void InputReload() { }
	protected virtual void InputSetWeapon() { }
	protected virtual void InputCamera() { }
}

public class vp_CharacterController : vp_Component
{
}

public class vp_FPController : vp_CharacterController
{
	public float Speed = 3f;
	const float JumpSpeed = 4f;
	Vector3 m_Velocity;
	float m_FallSpeed;
	readonly HashSet<string> m_States = new HashSet<string>();

	public Vector3 Velocity { get { return m_Velocity; } }

	protected virtual Vector3 OnValue_Velocity { get { return m_Velocity; } }

	public void SetState(string state, bool enabled = true)
	{
		if (enabled) m_States.Add(state); else m_States.Remove(state);
	}

	public void Stop()
	{
		m_Velocity = Vector3.zero;
		m_FallSpeed = 0f;
		FPPlayer.InputMoveVector.Set(Vector2.zero);
	}

	// A jump starts from the ground, as an upward speed that gravity takes away.
	protected virtual bool CanStart_Jump()
	{
		CharacterController body = GetComponent<CharacterController>();
		return body != null && body.enabled && body.isGrounded;
	}

	protected virtual void OnStart_Jump() { m_FallSpeed = JumpSpeed; }

	// Walks the body on the move vector and lets it fall under gravity until it lands, through its CharacterController.
	protected virtual void Update()
	{
		m_Velocity = Vector3.zero;
		if (m_States.Contains("Freeze") || FPPlayer.Climb.Active) { m_FallSpeed = 0f; return; }
		Vector2 move = FPPlayer.InputMoveVector.Get();
		Vector3 dir = Vector3.ClampMagnitude(transform.right * move.x + transform.forward * move.y, 1f);
		m_Velocity = dir * Speed * (FPPlayer.Run.Active ? 2f : FPPlayer.Crouch.Active ? 0.5f : 1f);
		CharacterController body = GetComponent<CharacterController>();
		if (body == null || !body.enabled) { transform.position += m_Velocity * Time.deltaTime; return; }
		m_FallSpeed += Physics.gravity.y * Time.deltaTime;
		CollisionFlags flags = body.Move((m_Velocity + Vector3.up * m_FallSpeed) * Time.deltaTime);
		if ((flags & CollisionFlags.Below) != 0 || ((flags & CollisionFlags.Above) != 0 && m_FallSpeed > 0f)) m_FallSpeed = 0f;
		m_Velocity = body.velocity;
	}
}

public class vp_Spring
{
	/// <summary>
	/// Only a rest value here: in this stub nothing springs toward it over time, unlike UFPS's
	/// vp_Spring, and vp_FPCamera copies it straight to the camera's local position.
	/// </summary>
	public Vector3 RestState;
}

public class vp_FPCamera : vp_Component
{
	public Vector3 PositionOffset;
	public vp_Spring m_PositionSpring = new vp_Spring();
	float m_Roll, m_LastRoll;
	Vector3 m_LastRest;

	public Vector2 Angle
	{
		get { return new Vector2(Pitch(transform.eulerAngles.x), transform.eulerAngles.y); }
		set { SetRotation(value); }
	}

	public void AddRoll(float roll) { m_Roll += roll; }

	public void SetRotation(Vector2 eulerAngles)
	{
		if (FPPlayer != null) FPPlayer.transform.rotation = Quaternion.Euler(0f, eulerAngles.y, 0f);
		transform.rotation = Quaternion.Euler(Mathf.Clamp(Pitch(eulerAngles.x), -89f, 89f), eulerAngles.y, m_Roll);
	}

	static float Pitch(float x) { return x > 180f ? x - 360f : x; }

	void Awake()
	{
		PositionOffset = m_LastRest = m_PositionSpring.RestState = transform.localPosition;
	}

	void LateUpdate()
	{
		Vector2 look = FPPlayer != null ? FPPlayer.InputSmoothLook.Get() : Vector2.zero;
		if (look != Vector2.zero || m_Roll != m_LastRoll)
			SetRotation(new Vector2(Pitch(transform.eulerAngles.x) + look.y, transform.eulerAngles.y + look.x));
		m_LastRoll = m_Roll;
		m_Roll = 0f;
		if (m_PositionSpring.RestState != m_LastRest)
			transform.localPosition = m_LastRest = m_PositionSpring.RestState;
	}
}

public class vp_SimpleCrosshair : vp_Component
{
	public Texture m_ImageCrosshair;

	protected virtual Texture OnValue_Crosshair { get { return m_ImageCrosshair; } set { m_ImageCrosshair = value; } }
}

public class vp_FPWeapon : MonoBehaviour
{
}

public class vp_WeaponHandler : vp_Component
{
	int m_Index;

	public vp_FPWeapon CurrentWeapon
	{
		get { vp_FPWeapon[] w = Weapons; return m_Index > 0 && m_Index <= w.Length ? w[m_Index - 1] : null; }
	}

	vp_FPWeapon[] Weapons
	{
		get
		{
			vp_FPWeapon[] w = GetComponentsInChildren<vp_FPWeapon>(true);
			Array.Sort(w, (a, b) => string.CompareOrdinal(a.name, b.name));
			return w;
		}
	}

	protected virtual int OnValue_CurrentWeaponIndex { get { return m_Index; } }

	protected virtual string OnValue_CurrentWeaponName { get { vp_FPWeapon w = CurrentWeapon; return w != null ? w.name : ""; } }

	protected virtual bool CanStart_SetWeapon() { return FPPlayer.SetWeapon.Argument >= 0 && FPPlayer.SetWeapon.Argument <= Weapons.Length; }

	protected virtual void OnStart_SetWeapon()
	{
		m_Index = FPPlayer.SetWeapon.Argument;
		RefreshAllWeapons();
	}

	public void RefreshAllWeapons()
	{
		vp_FPWeapon[] w = Weapons;
		for (int i = 0; i < w.Length; i++) w[i].gameObject.SetActive(i + 1 == m_Index);
	}
}

public class vp_FPWeaponHandler : vp_WeaponHandler
{
}

public class vp_PlayerInventory : MonoBehaviour
{
	public vp_FPWeapon CurrentWeaponIdentifier
	{
		get { vp_WeaponHandler h = GetComponent<vp_WeaponHandler>(); return h != null ? h.CurrentWeapon : null; }
	}
}
