// Stand-in for UFPS (Opsive): interaction with things in front of the player's camera (switches, grabbing, climbing).
using System;
using UnityEngine;

public class vp_Interactable : MonoBehaviour
{
	public string InteractText = "";
	public float DelayShowingText = 2f;
	public Texture m_InteractCrosshair;
	protected vp_PlayerEventHandler m_Player;
	protected vp_FPController m_Controller;
	protected vp_FPCamera m_Camera;

	protected vp_FPPlayerEventHandler FPPlayer { get { return m_Player as vp_FPPlayerEventHandler; } }

	public virtual bool TryInteract(vp_PlayerEventHandler player) { return false; }

	public virtual void FinishInteraction() { if (m_Player != null) m_Player.Interactable.Set(null); }
}

public class vp_Switch : vp_Interactable
{
	public GameObject Target;
	public string TargetMessage = "";

	public override bool TryInteract(vp_PlayerEventHandler player)
	{
		if (Target == null) return false;
		Target.SendMessage(TargetMessage, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

public class vp_Grab : vp_Interactable
{
	public Texture GrabStateCrosshair;
	public float ThrowStrength = 6f;
	public Vector3 CarryingOffset = new Vector3(0f, -0.3f, 1.5f);
	protected AudioSource m_Audio;
	protected vp_WeaponHandler m_WeaponHandler;
	Rigidbody m_Rigidbody;

	public bool m_IsGrabbed { get; protected set; }

	protected Rigidbody Rigidbody { get { if (m_Rigidbody == null) m_Rigidbody = GetComponent<Rigidbody>(); return m_Rigidbody; } }

	protected virtual void StartGrab()
	{
		m_IsGrabbed = true;
		transform.parent = null;  // taken from where it lay: carried in the world
		if (Rigidbody != null) { Rigidbody.useGravity = false; Rigidbody.velocity = Vector3.zero; }
	}

	protected virtual void StopGrab()
	{
		m_IsGrabbed = false;
		transform.parent = null;  // let go in the world
		if (Rigidbody != null) Rigidbody.useGravity = true;
	}

	public override void FinishInteraction()
	{
		if (m_IsGrabbed) StopGrab();
		if (!m_IsGrabbed) base.FinishInteraction();
	}

	protected virtual void Update()
	{
		if (!m_IsGrabbed) return;
		UpdateInput();
		if (m_IsGrabbed) transform.position = m_Camera.transform.position + m_Camera.transform.rotation * CarryingOffset;
	}

	protected virtual void UpdateInput()
	{
		if (!m_Player.Attack.Active) return;
		FinishInteraction();
		if (!m_IsGrabbed && Rigidbody != null) Rigidbody.velocity = m_Camera.transform.forward * ThrowStrength;
	}
}

public class vp_Climb : vp_Interactable
{
	[Serializable]
	public class ClimbSounds
	{
		public AudioSource AudioSource;
	}

	public float MinVelocityToClimb = 7f;
	public ClimbSounds Sounds = new ClimbSounds();
	protected bool m_IsClimbing;
	protected float m_CanClimbAgain;

	protected virtual void OnStart_Climb() { m_IsClimbing = m_Player.Interactable.Get() == this; }

	protected virtual void OnStop_Climb()
	{
		if (!m_IsClimbing) return;
		m_IsClimbing = false;
		m_CanClimbAgain = Time.time + 0.5f;
		base.FinishInteraction();
		m_Player.Unregister(this);
	}

	public override void FinishInteraction()
	{
		m_Player.Climb.TryStop();
		base.FinishInteraction();
	}

	protected virtual void Update()
	{
		if (!m_IsClimbing) return;
		Transform body = m_Controller.transform;
		float climb = FPPlayer.InputClimbVector.Get();
		body.position += Vector3.up * (climb * 2f * Time.deltaTime);
		Bounds b = GetComponent<Collider>().bounds;
		if (body.position.y > b.max.y)
		{
			body.position += body.forward * 0.5f;
			m_Player.Climb.Stop();
		}
		else if (climb < 0f && body.position.y <= b.min.y)
			m_Player.Climb.Stop();
	}
}

public class vp_FPInteractManager : vp_Component
{
	public float InteractDistance = 2f;
	protected vp_Interactable m_LastInteractable;
	protected float CrosshairTimeoutTimer;
	protected bool m_CanInteract;
	protected vp_Timer.Handle m_ShowTextTimer = new vp_Timer.Handle();
	Texture m_OriginalCrosshair;
	vp_FPCamera m_Camera;

	protected vp_FPPlayerEventHandler m_Player { get { return FPPlayer; } }

	public virtual void LateUpdate()
	{
		if (m_OriginalCrosshair == null) m_OriginalCrosshair = m_Player.Crosshair.Get();
		InteractCrosshair();
	}

	protected virtual void InteractCrosshair()
	{
		// Only m_CanInteract is updated: the crosshair is not swapped and no InteractText is
		// shown, whereas UFPS shows the interactable's crosshair and text here.
		vp_Interactable interactable;
		m_CanInteract = FindInteractable(out interactable);
	}

	protected bool FindInteractable(out vp_Interactable interactable)
	{
		interactable = null;
		if (m_Camera == null) m_Camera = GetComponentInChildren<vp_FPCamera>();
		RaycastHit hit;
		if (Physics.Raycast(m_Camera.transform.position, m_Camera.transform.forward, out hit, InteractDistance, Physics.DefaultRaycastLayers & ~LayerMask.GetMask("LocalPlayer")))
			interactable = hit.collider.GetComponent<vp_Interactable>();
		return interactable != null && interactable.enabled;
	}

	protected void ResetCrosshair(bool reset = true)
	{
		m_LastInteractable = null;
		if (reset) m_Player.Crosshair.Set(m_OriginalCrosshair);
	}

	protected bool ShouldFinishInteraction()
	{
		vp_Interactable current = m_Player.Interactable.Get();
		if (current == null) return false;
		current.FinishInteraction();
		return true;
	}

	protected virtual bool CanStart_Interact()
	{
		vp_Interactable interactable;
		if (ShouldFinishInteraction()) return false;
		return m_CanInteract && FindInteractable(out interactable) && interactable.TryInteract(m_Player);
	}
}
