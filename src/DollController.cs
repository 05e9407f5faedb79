/*
 * Drives the animator's hand IK toward two optional target transforms, and can hide or show every
 * renderer under this object.
 */
using UnityEngine;

public class DollController : MonoBehaviour {

	public Transform rightHandObj;
	public Transform leftHandObj;
	Animator animator;

	void Start () {
		animator = GetComponent<Animator> ();
	}

	public void ToggleRenders ( bool isOn ) {
		// Passing true includes inactive children, so hidden parts are switched too.
		foreach ( Renderer r in GetComponentsInChildren<Renderer> ( true ) )
			r.enabled = isOn;
	}

	void OnAnimatorIK () {
		// The animator is cached in Start. A weight of 1 puts each assigned hand fully on its
		// target's position and rotation, while a null target leaves that hand to the animation.
		if ( !animator )
			return;
		if ( rightHandObj != null ) {
			animator.SetIKPositionWeight ( AvatarIKGoal.RightHand, 1f );
			animator.SetIKRotationWeight ( AvatarIKGoal.RightHand, 1f );
			animator.SetIKPosition ( AvatarIKGoal.RightHand, rightHandObj.position );
			animator.SetIKRotation ( AvatarIKGoal.RightHand, rightHandObj.rotation );
		}
		if ( leftHandObj != null ) {
			animator.SetIKPositionWeight ( AvatarIKGoal.LeftHand, 1f );
			animator.SetIKRotationWeight ( AvatarIKGoal.LeftHand, 1f );
			animator.SetIKPosition ( AvatarIKGoal.LeftHand, leftHandObj.position );
			animator.SetIKRotation ( AvatarIKGoal.LeftHand, leftHandObj.rotation );
		}
	}
}
