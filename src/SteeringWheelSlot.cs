/*
 * A component that holds one flag, isRightHand, and has no behaviour.
 */
using UnityEngine;

public class SteeringWheelSlot : MonoBehaviour {
	public bool isRightHand;
}
