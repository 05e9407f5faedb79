/*
 * While its vp_ThiefGrab holds the item, each solid, non-player collider it touches is recorded
 * and marks a collision that lasts the next 0.2 seconds.
 */
using UnityEngine;

public class BigItemCollision : MonoBehaviour
{
	public vp_ThiefGrab thiefGrab;

	public void OnTriggerStay(Collider other)
	{
		if (other == null || !thiefGrab.m_IsGrabbed || other.GetComponent<vp_FPController>() != null || other.isTrigger)
		{
			return;
		}
		thiefGrab.onCollision = Time.time + 0.2f;
		thiefGrab.collisionObject = other.gameObject;
		// Also marked when the other is an item, this object is furniture, or the other is tagged
		// DecorBlock.
		if (other.GetComponent<ItemObject>() != null)
		{
			thiefGrab.onCollisionOtherItem = Time.time + 0.2f;
		}
		if (GetComponent<ItemObject>() != null && GetComponent<ItemObject>().itemAsset.isFurniture)
		{
			thiefGrab.onCollisionOtherItem = Time.time + 0.2f;
		}
		if (other.tag == "DecorBlock")
		{
			thiefGrab.onCollisionOtherItem = Time.time + 0.2f;
		}
	}
}
