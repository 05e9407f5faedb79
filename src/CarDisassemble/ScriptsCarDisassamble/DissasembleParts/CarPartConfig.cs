/*
 * Item asset for a car part. It holds runtime removable and removed flags, prerequisite configs,
 * and whether removal sends the part to storage; CarPart sets the removed flag when the part comes
 * off.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Thief/CarPart")]
public class CarPartConfig : ItemAsset
{
	[Header("Car Part Config")]
	[SerializeField]
	private CarPart carPart;

	[SerializeField]
	private List<CarPartConfig> requiredPartToRemove;

	private bool isRemovable;

	private bool isRemoved;

	/// <summary>
	/// CarPart.RemovePart adds the item to storage and reports it for saving only when this is
	/// true.
	/// </summary>
	public bool isGoingToStorage = true;

	public void SetIsRemovable(bool boolToSet)
	{
		isRemovable = boolToSet;
	}

	public bool GetIsRemovable()
	{
		return isRemovable;
	}

	public void SetIsRemoved(bool boolToSet)
	{
		isRemoved = boolToSet;
	}

	public bool GetIsRemoved()
	{
		return isRemoved;
	}

	public List<CarPartConfig> GetRequiredPartToRemove()
	{
		return requiredPartToRemove;
	}
}
