/*
 * Marks one storage point; its type must match an item's bigItemType (Thick by default).
 */
using UnityEngine;

public class CarBigItemSubSpot : MonoBehaviour
{
	public ItemObject.BigItemSubSlotType bigItemType = ItemObject.BigItemSubSlotType.Thick;
}
