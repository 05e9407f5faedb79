/*
 * Drives one caterpillar track through its WheelCollider, using the inputX, inputY and inputY2
 * inputs and the parentVehicle from VehiclePart. PartStart finds the rigidbody, a named track mesh
 * among its direct children, and a child mesh renderer to spin. FixedUpdate runs a steer helper,
 * adds speed-scaled downforce and, while grounded, applies yaw torque to the main vehicle from the
 * turn input. PartUpdate picks motor torque, brake torque, drag and sideways stiffness for
 * coasting, turning in place, or driving and braking. It then scrolls the track texture, spins the
 * wheel mesh, clamps stiffness to 1 and caps speed.
 */
using UnityEngine;

public class CaterpillarTrackVehiclePart : VehiclePart
{
	public enum TrackSides
	{
		Left,
		Right
	}

	public enum TrackMeshOffsetAxes
	{
		x,
		y
	}

	public float rotateOnStandBrakeTorque;

	public GameObject skidParticlesPrefab;

	public TrackSides trackSide;

	public string trackMeshName;

	public int trackMeshMaterialSlot;

	private Renderer trackMeshRenderer;

	public TrackMeshOffsetAxes trackMeshOffsetAxis;

	private MeshRenderer childWheelMeshRenderer;

	public float noInputXBreakTorque = 1f;

	public float m_Downforce = 1f;

	public float m_Topspeed = 1f;

	public float motorTorque = 100f;

	public float reverseTorque = 100f;

	public float m_BrakeTorque = 100f;

	public float rotateOnStandTorque = 100f;

	public float rotateOnMoveBrakeTorque = 100f;

	/// <summary>
	/// Lowest sideways stiffness when turning in place: the stiffness is 1 + this - |turn|, so a
	/// full turn of 1 gives 0.06.
	/// </summary>
	public float minOnStayStiffness = 0.06f;

	public float minOnMoveStiffness = 0.05f;

	public float trackMeshRotationRatio = 1f;

	public bool rotateChildMeshRenderers = true;

	public float baseDrag = 0.1f;

	public float stopDrag = 2f;

	public float stopRotateDrag = 2f;

	/// <summary>
	/// Scaled by 0.04 in FixedUpdate before being applied as yaw torque.
	/// </summary>
	public float rotatePower = 100000f;

	/// <summary>
	/// Extra factor on yaw torque once the forward speed exceeds 0.2 in either direction.
	/// </summary>
	public float rotateMultiplierOMove = 1f;

	private Rigidbody m_Rigidbody;

	private WheelCollider wheelCollider;

	private float acceleration;

	private float footbrake;

	/// <summary>
	/// Fraction of each step's yaw change that is also applied to the rigidbody's velocity
	/// direction; 0 disables it.
	/// </summary>
	public float m_SteerHelper;

	private float m_OldRotation;

	/// <summary>
	/// Accumulated texture offset that makes the track look like it moves.
	/// </summary>
	private float trackOffset;

	private float CurrentSpeed
	{
		get
		{
			// 2.2369363 is the factor from metres per second to miles per hour.
			return m_Rigidbody.velocity.magnitude * 2.2369363f;
		}
	}

	protected override void PartStart()
	{
		base.PartStart();
		wheelCollider = GetComponent<WheelCollider>();
		m_Rigidbody = wheelCollider.attachedRigidbody;
		// Searches only the rigidbody's direct children; if several share the name, the last one
		// wins.
		if (trackMeshName != string.Empty)
		{
			for (int i = 0; i < m_Rigidbody.transform.childCount; i++)
			{
				if (m_Rigidbody.transform.GetChild(i).name == trackMeshName)
				{
					trackMeshRenderer = m_Rigidbody.transform.GetChild(i).GetComponent<Renderer>();
				}
			}
		}
		if (skidParticlesPrefab != null)
		{
			// Parented to this part so the particles follow it.
			GameObject skidParticles = Object.Instantiate(skidParticlesPrefab, base.transform.position, base.transform.rotation);
			skidParticles.transform.parent = base.transform;
		}
		childWheelMeshRenderer = GetComponentInChildren<MeshRenderer>();
	}

	private void FixedUpdate()
	{
		SteerHelper();
		AddDownForce();
		if (parentVehicle == null)
		{
			return;
		}
		WheelHit hit;
		wheelCollider.GetGroundHit(out hit);
		// GetGroundHit leaves a zero normal when there is no ground contact, so torque is applied
		// only while grounded.
		if (hit.normal != Vector3.zero && parentVehicle.mainVehicle != null)
		{
			float turnInput = inputX;
			// Input inside ±0.05 is treated as no turn.
			if (turnInput < 0.05f && turnInput > -0.05f)
			{
				turnInput = 0f;
			}
			// For example, turnInput 0.5 with rotatePower 100000 gives a torque of 2000.
			float torque = turnInput * rotatePower * 0.04f;
			// When reversing or stopped with reverse input, the turn direction flips.
			if (parentVehicle.localSpeed.z <= 0f && inputY < 0f)
			{
				torque = (0f - turnInput) * rotatePower * 0.04f;
			}
			// No yaw torque while rolling backward faster than 2 with no drive input, or while
			// moving forward with reverse input.
			if (parentVehicle.localSpeed.z < -2f && inputY == 0f)
			{
				torque = 0f;
			}
			if (parentVehicle.localSpeed.z > 0f && inputY < 0f)
			{
				torque = 0f;
			}
			if (Mathf.Abs(parentVehicle.localSpeed.z) > 0.2f)
			{
				torque *= rotateMultiplierOMove;
			}
			parentVehicle.mainVehicle.GetComponent<Rigidbody>().AddTorque(parentVehicle.mainVehicle.transform.up * torque);
		}
	}

	private void SteerHelper()
	{
		WheelHit hit;
		wheelCollider.GetGroundHit(out hit);
		if (hit.normal == Vector3.zero || parentVehicle == null || parentVehicle.mainVehicle == null)
		{
			return;
		}
		// Skips steps where the yaw jumps by 10 degrees or more, for example wrapping from 359 to
		// 1.
		if (Mathf.Abs(m_OldRotation - parentVehicle.mainVehicle.transform.eulerAngles.y) < 10f)
		{
			Vector3 eulerAngles = parentVehicle.mainVehicle.transform.eulerAngles;
			// For example, yaw from 30 to 34 with m_SteerHelper 0.5 turns the velocity by 2
			// degrees.
			float turnAngle = (eulerAngles.y - m_OldRotation) * m_SteerHelper;
			Quaternion rotation = Quaternion.AngleAxis(turnAngle, Vector3.up);
			m_Rigidbody.velocity = rotation * m_Rigidbody.velocity;
		}
		m_OldRotation = parentVehicle.mainVehicle.transform.eulerAngles.y;
	}

	protected override void PartUpdate()
	{
		base.PartUpdate();
		Debug.Log("inputY2 " + inputY2);
		float drag = baseDrag;
		if (parentVehicle != null)
		{
			drag += parentVehicle.additionalDrag;
		}
		float turnInput = inputX;
		// Mirrors turn input on the right track so the two tracks push in opposite directions when
		// turning.
		if (trackSide == TrackSides.Right)
		{
			turnInput = 0f - inputX;
		}
		WheelFrictionCurve sidewaysFriction = wheelCollider.sidewaysFriction;
		float turnSign = 0f;
		if (turnInput < 0f)
		{
			turnSign = -1f;
		}
		if (turnInput > 0f)
		{
			turnSign = 1f;
		}
		m_Rigidbody.drag = drag;
		if (m_Rigidbody.angularVelocity.magnitude > 1f)
		{
			// Halves angular velocity whenever its magnitude is above 1.
			m_Rigidbody.angularVelocity /= 2f;
		}
		// No input at all brakes fully; extra stop drag applies only above a forward speed of 12.
		if (inputY == 0f && inputY2 == 0f && turnInput == 0f)
		{
			wheelCollider.brakeTorque = m_BrakeTorque;
			sidewaysFriction.stiffness = 1f;
			if (Mathf.Abs(parentVehicle.localSpeed.z) > 12f)
			{
				m_Rigidbody.drag = stopDrag;
			}
			wheelCollider.motorTorque = 0f;
		}
		else if (inputY == 0f && inputY2 == 0f)
		{
			// Below a speed of 12, the track turns in place with torque proportional to input, no
			// brake and reduced grip; for example, turn 1 gives stiffness 0.06.
			if (Mathf.Abs(parentVehicle.localSpeed.z) < 12f)
			{
				wheelCollider.motorTorque = turnInput * rotateOnStandTorque;
				wheelCollider.brakeTorque = 0f;
				sidewaysFriction.stiffness = 1f + minOnStayStiffness - Mathf.Abs(turnInput);
				m_Rigidbody.drag = stopRotateDrag;
			}
			else
			{
				wheelCollider.motorTorque = turnSign * motorTorque;
				wheelCollider.brakeTorque = rotateOnStandBrakeTorque;
				sidewaysFriction.stiffness = 1f + minOnMoveStiffness - Mathf.Abs(turnInput);
			}
			if (turnInput == 0f)
			{
				sidewaysFriction.stiffness = 1f;
			}
		}
		else if (inputY > 0f || inputY2 > 0f)
		{
			m_Rigidbody.drag = drag;
			acceleration = inputY;
			footbrake = inputY2;
			float driveTorque = acceleration * motorTorque;
			// Pressing forward while rolling backward faster than 1 brakes instead of driving.
			if (parentVehicle.localSpeed.z < -1f && acceleration > 0f)
			{
				wheelCollider.brakeTorque = m_BrakeTorque;
				m_Rigidbody.drag = stopDrag;
			}
			else if (acceleration > 0f || acceleration < 0f)
			{
				wheelCollider.motorTorque = driveTorque;
				if (Mathf.Abs(turnInput) > 0.1f)
				{
					// For example, acceleration 1, motorTorque 100 and turnInput 0.5 give 100.
					wheelCollider.motorTorque = wheelCollider.motorTorque * turnInput * 2f;
				}
				wheelCollider.brakeTorque = 0f;
			}
			// inputY2 brakes while moving forward faster than 1; otherwise it drives backwards
			// with reverseTorque.
			if (parentVehicle.localSpeed.z > 1f && footbrake > 0f)
			{
				wheelCollider.brakeTorque = m_BrakeTorque;
				m_Rigidbody.drag = stopDrag;
			}
			else if (footbrake > 0f)
			{
				wheelCollider.brakeTorque = 0f;
				wheelCollider.motorTorque = (0f - reverseTorque) * footbrake;
				if (Mathf.Abs(turnInput) > 0.1f)
				{
					wheelCollider.motorTorque = wheelCollider.motorTorque * (0f - turnInput) * 2f;
				}
			}
			// While turning, these assignments override the ones above: forward and reverse torque
			// become 70% of their straight-line values, whatever the turn amount.
			if (turnInput < 0f || turnInput > 0f)
			{
				if (parentVehicle.localSpeed.z < -1f && acceleration > 0f)
				{
					wheelCollider.brakeTorque = m_BrakeTorque;
					m_Rigidbody.drag = stopDrag;
				}
				else if (acceleration > 0f)
				{
					wheelCollider.motorTorque = driveTorque * 0.7f;
					wheelCollider.brakeTorque = 0f;
				}
				if (parentVehicle.localSpeed.z > 1f && footbrake > 0f)
				{
					wheelCollider.brakeTorque = m_BrakeTorque;
					m_Rigidbody.drag = stopDrag;
				}
				else if (footbrake > 0f)
				{
					wheelCollider.brakeTorque = 0f;
					wheelCollider.motorTorque = (0f - reverseTorque) * footbrake * 0.7f;
				}
			}
			else
			{
				sidewaysFriction.stiffness = 1f;
			}
		}
		if (trackMeshRenderer != null)
		{
			float speed = parentVehicle.localSpeed.z;
			// For example, speed 8, turnInput 0 and deltaTime 0.02 lower the offset by 0.04.
			trackOffset -= speed / 4f * Time.deltaTime + turnInput / 2f * Time.deltaTime;
			if (trackMeshOffsetAxis == TrackMeshOffsetAxes.x)
			{
				trackMeshRenderer.materials[trackMeshMaterialSlot].SetTextureOffset("_MainTex", new Vector3(trackOffset * trackMeshRotationRatio, 0f));
			}
			if (trackMeshOffsetAxis == TrackMeshOffsetAxes.y)
			{
				trackMeshRenderer.materials[trackMeshMaterialSlot].SetTextureOffset("_MainTex", new Vector3(0f, trackOffset * trackMeshRotationRatio));
			}
		}
		if (childWheelMeshRenderer != null && rotateChildMeshRenderers)
		{
			// Spins the wheel mesh at 400 times the rate the texture offset changes, in degrees
			// about its local x axis.
			childWheelMeshRenderer.gameObject.transform.Rotate(new Vector3(parentVehicle.localSpeed.z / 4f * Time.deltaTime * 400f + turnInput / 2f * Time.deltaTime * 400f, 0f, 0f));
		}
		// Small turn inputs can push 1 + min - |turn| above 1, for example 1.05 at turn 0.01; this
		// clamps it.
		if (sidewaysFriction.stiffness > 1f)
		{
			sidewaysFriction.stiffness = 1f;
		}
		// WheelFrictionCurve is a struct, so the edited copy must be written back.
		wheelCollider.sidewaysFriction = sidewaysFriction;
		CapSpeed();
	}

	private void AddDownForce()
	{
		// Pushes along the part's down axis with force growing with linear plus angular speed.
		m_Rigidbody.AddForce((-base.transform.up) * m_Downforce * (m_Rigidbody.velocity.magnitude + m_Rigidbody.angularVelocity.magnitude));
	}

	private void CapSpeed()
	{
		float speed = m_Rigidbody.velocity.magnitude;
		speed *= 2.2369363f;
		// m_Topspeed is in miles per hour; for example, 20 caps velocity at about 8.94 m/s while
		// keeping its direction.
		if (speed > m_Topspeed)
		{
			m_Rigidbody.velocity = m_Topspeed / 2.2369363f * m_Rigidbody.velocity.normalized;
		}
	}
}
