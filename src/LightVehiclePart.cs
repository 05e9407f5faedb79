/*
 * Reads the parent vehicle's main rigidbody velocity in this light's local axes during physics
 * steps. Halo starts disabled. Fast reversing or braking against the motion pushes the next check
 * one second later.
 */
using UnityEngine;

public class LightVehiclePart : VehiclePart {
	public enum LightType
	{
		Break,
		Reverse
	}

	public LightType lightType;
	private Rigidbody m_Rigidbody;

	Behaviour halo;
	GameObject particleLight;

	float lastSpeed;
	float nextUpdate;

	protected override void PartStart ()
	{
		base.PartStart ();
		halo = (Behaviour)GetComponent("Halo");
		halo.enabled = false;
	}

	void FixedUpdate () 
	{
		if (parentVehicle != null && nextUpdate < Time.time) 
		{
			if ( m_Rigidbody == null )
				m_Rigidbody = parentVehicle.mainVehicle.GetComponent<Rigidbody>();

			var localVel = transform.InverseTransformDirection ( m_Rigidbody.velocity );
			if ( lightType == LightType.Reverse && localVel.z < -11f )
			{
				Debug.Log ("localVel.z " + localVel.z);
				nextUpdate = Time.time + 1f;
			}

			if ( lightType == LightType.Break )
			{
				// Braking means forward speed dropped by more than 0.2 per step while input points
				// the other way.
				if ( localVel.z > 0 && lastSpeed - localVel.z > 0.2f && inputY < 0f )
				{
					nextUpdate = Time.time + 1f;
				}
				else if ( localVel.z < 0 && lastSpeed - localVel.z < -0.2f && inputY > 0f )
				{
					nextUpdate = Time.time + 1f;
				}
			}

			lastSpeed = localVel.z;
		}
	}
}
