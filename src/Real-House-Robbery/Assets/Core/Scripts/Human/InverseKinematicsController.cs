/*
 * Drives the Animator's IK pass for a human: head look-at toward the player's camera or a chosen
 * object, a right hand pinned to a target, and a left hand blended in during the Shocked state.
 * LookAtPlayerFor sets a deadline that OnAnimatorIK reads to ease a timed glance in and out.
 */
using UnityEngine;

public class InverseKinematicsController : MonoBehaviour
{
	protected Animator animator;

	public bool ikActive = true;

	public float ikLookWeight = 0.4f;

	public Transform rightHandObj;

	public Transform leftHandObj;

	public Transform lookObj;

	public bool lookAtPlayer;

	public bool lookAtPlayerTimed;

	private float lookAtPlayerTime;

	private float smoothWeight;

	private float vel;

	private float smoothLeftIk;

	private float velLeft;

	private void Start()
	{
		animator = GetComponent<Animator>();
	}

	public void LookAtPlayerFor(float lookTime)
	{
		lookAtPlayerTime = Time.time + lookTime;
	}

	private void OnAnimatorIK()
	{
		if (!animator)
		{
			return;
		}
		if (ikActive)
		{
			// The timed glance eases its weight toward 0.4 until one second before the deadline,
			// then toward 0 in the last second. For example, LookAtPlayerFor(3) at time 10 eases
			// in until 12 and out from 12 to 13. The camera is aimed at only while the player is
			// not in a vehicle.
			if (lookAtPlayerTimed && lookAtPlayerTime - 1f > Time.time)
			{
				smoothWeight = Mathf.SmoothDamp(smoothWeight, 0.4f, ref vel, 1f);
				animator.SetLookAtWeight(smoothWeight);
				if (PlayerController.currentControllableVehicle == null)
				{
					animator.SetLookAtPosition(PlayerController.instance.GetCurrentCamera().transform.position);
				}
			}
			else if (lookAtPlayerTimed && lookAtPlayerTime > Time.time)
			{
				smoothWeight = Mathf.SmoothDamp(smoothWeight, 0f, ref vel, 1f);
				animator.SetLookAtWeight(smoothWeight);
				if (PlayerController.currentControllableVehicle == null)
				{
					animator.SetLookAtPosition(PlayerController.instance.GetCurrentCamera().transform.position);
				}
			}
			// These later calls overwrite the weight set above in the same pass, so lookAtPlayer
			// or a lookObj wins over the timed glance. The lookObj target is raised 1.7 m above
			// its pivot.
			if (lookAtPlayer)
			{
				animator.SetLookAtWeight(0.4f);
				if (PlayerController.currentControllableVehicle == null)
				{
					animator.SetLookAtPosition(PlayerController.instance.GetCurrentCamera().transform.position);
				}
			}
			else if (lookObj != null)
			{
				animator.SetLookAtWeight(ikLookWeight);
				animator.SetLookAtPosition(lookObj.transform.position + new Vector3(0f, 1.7f, 0f));
			}
			if (rightHandObj != null)
			{
				animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
				animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1f);
				animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
				animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
			}
			// The left hand ramps in only while layer 0 is in Shocked. The ramp value is kept
			// between states and is cleared only when IK is turned off.
			if (leftHandObj != null && animator.GetCurrentAnimatorStateInfo(0).IsName("Shocked"))
			{
				smoothLeftIk = Mathf.SmoothDamp(smoothLeftIk, 1f, ref velLeft, 1f);
				animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, smoothLeftIk);
				animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, smoothLeftIk);
				animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandObj.position);
				animator.SetIKRotation(AvatarIKGoal.LeftHand, leftHandObj.rotation);
			}
		}
		else
		{
			smoothLeftIk = 0f;
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0f);
			animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0f);
			animator.SetLookAtWeight(0f);
		}
	}
}
